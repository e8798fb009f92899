/*
 * Tracks one boss's base level, kill count, current HP and last kill time. Each KillBoss raises
 * the effective level by 5, stamps the kill in seconds since a fixed UTC epoch and refills HP to
 * the new maximum; the 30-minute cooldown counts from that stamp. Save and Load use the same
 * six-int order.
 */
using System;
using System.IO;
using UnityEngine;
public class BossData
{
	public int ID;
	public int Index;
	private int Level;


	public int killTime;
	private int killNum;
	
	private int HP;
	public BossData ()
	{

	}
	public BossData (int id,int lv,int i)
	{
		ID = id;
		Level = lv;
		Index = i;
	}
	public void SetHP(int value)
	{
		HP = value;
	}
	public void Init()
	{
		killNum = 0;
		killTime = 0;
		reInit();
	}
	private void reInit()
	{
		HP = GetBossMaxHP();
	}
	public void KillBoss ()
	{
		killNum ++;

		TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
		killTime = (int)ts.TotalSeconds;
		
		reInit();
	}
	public int GetLevel()
	{
		return Level + killNum * 5;
	}
	public float GetHossHpBarValue()
	{
		return (float)HP/GetBossMaxHP();
	}
	public int getBossCurrentHP()
	{
		return HP;
	}
	public int GetBossMaxHP ()
	{
		int lv = GetLevel();
		// Example: level 10 gives 70 * 71 * 10 + 1000 = 50700.
		return (60+ lv) * ( 61 + lv) * lv +1000;
	}
	/// <summary>
	/// 获取boss 倒计时
	/// </summary>
	/// <returns>The boss lefe CD time.</returns>
	public int GetBossLefeCDTime ()
	{
		TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
		int lefttime = 30 * 60 - ((int)ts.TotalSeconds - killTime);
		if(lefttime < 0)
			lefttime = 0;
		// A kill stamp ahead of the clock leaves more than 1800 seconds and reads as no cooldown.
		if(lefttime > 30 * 60)
			lefttime = 0;
		return lefttime;
	}
	public void Save (BinaryWriter w)
	{
		w.Write (ID);
		w.Write (Level);
		w.Write(Index);
		
		w.Write (killNum);
		w.Write (killTime);
		
		w.Write(HP);
	}
	public void Load (BinaryReader r)
	{
		ID = r.ReadInt32 ();
		Level = r.ReadInt32 ();
		Index = r.ReadInt32 ();
		
		killNum = r.ReadInt32 ();
		killTime = r.ReadInt32();
		
		HP = r.ReadInt32();
		// Caps HP at the maximum the loaded level allows.
		if(HP > GetBossMaxHP())
		{
			HP = GetBossMaxHP();
		}
	}
}
