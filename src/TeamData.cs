/*
 * Manages the team save slot: the hero list, an offset gold total, and the map state saved with
 * them. init builds fresh heroes from IDs and resets the map data to map 1; Save and Load use one
 * file named from FileName and TeamIndex. Gold is stored minus randomseed, and every gold method
 * adds or clamps against that offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


/// <summary> 
/// 队伍信息 管理类
/// </summary>
public class TeamData : Singleton<TeamData> {

    public int TeamIndex = 1;
	int gold;
	int diamond;
	int randomseed = 10;
    public List<HeroData> HeroDataList = new List<HeroData>();
    public string FileName = "teamdata";
    public TeamData()
    {
    }
    public void init(List<int> heroidlist)
    {
        HeroDataList.Clear();
        for(int i = 0; i < heroidlist.Count; ++i)
        {
            HeroData hero = new HeroData(heroidlist[i]);
            HeroDataList.Add(hero);
        }

		// A new offset from 20 to 50 is rolled and gold is set to its negative, so GetGold starts
		// at 0.
		randomseed = BattleFuncion.GetRandom (20,50);
		gold = -randomseed;
        Singleton<MapData>.Instance.ReInit();

		Singleton<MapData>.Instance.mapConfigID =1;
		Singleton<MapData>.Instance.mapID =1;
    }

	//获取指定id的英雄数据
	public HeroData GetHeroData(int hid)
	{
		// Returns the first hero with the ID, or null; GetHeroDataByID below does the same.
		for (int i = 0; i < HeroDataList.Count; ++i)
		{
			if (HeroDataList [i].ID == hid) 
			{
				return HeroDataList[i];
			}
		}
		return null;
	}

	public int GetTeamNum()
	{
		return 0;
	}

    public HeroData GetHeroDataByID(int id)
    {
        for (int i = 0; i < HeroDataList.Count; ++i)
        {
            if (HeroDataList[i].ID == id)
                return HeroDataList[i];
        }
        return null;
    }

    public void ChangeHeroPos(List<int> newpos)
    {

    }

	public int GetGold()
	{
		// Adds the offset back: with randomseed 30 and stored gold 70, GetGold returns 100.
		return gold+randomseed;
	}
	public void AddGold(int num)
	{
		gold += num;
		Singleton<GameEventMgr>.Instance.ExecuteEvent (BattleConfig.GoldChange_event);
	}
	public void UseGold(int num)
	{
		gold -= num;
		// Clamping at the negative offset keeps GetGold from dropping below 0; spending 150 out of
		// 100 reports 0.
		if (gold < (-randomseed)) {
			gold = -randomseed;
		}
		Singleton<GameEventMgr>.Instance.ExecuteEvent (BattleConfig.GoldChange_event);
	}
    public void Save()
    {
        FileUtils.ensureFolder(FilePath.GetDataFilePath(FileName + TeamIndex.ToString()));
        using FileStream fs = new FileStream(FilePath.GetDataFilePath(FileName + TeamIndex.ToString()), FileMode.OpenOrCreate);
        using BinaryWriter w = new BinaryWriter(fs);

        // Order: offset, stored gold, hero count, each hero, then MapData; Load reads the same
        // sequence.
        w.Write(randomseed);
        w.Write(gold);
        w.Write (HeroDataList.Count);

		for (int i = 0; i < HeroDataList.Count; i++) {
			HeroDataList [i].Save (w);
		}

        Singleton<MapData>.Instance.Save(w);
        w.Close();
        fs.Close();
    }
    public void Load()
    {

        FileStream fs = new FileStream(FilePath.GetDataFilePath(FileName + TeamIndex.ToString()), FileMode.Open, FileAccess.Read);
        BinaryReader r = new BinaryReader(fs);

        // On a read error (a file cut short), what was read so far is kept, as GameData.Load does.
        try
        {
            randomseed = r.ReadInt32();
            gold = r.ReadInt32();
            int count = r.ReadInt32();
            HeroDataList.Clear();
            for (int i = 0; i < count; i++)
            {
                HeroData data = new HeroData();
                data.Load(r);
                HeroDataList.Add(data);
            }

            Singleton<MapData>.Instance.Load(r);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }

        r.Close();
        fs.Close();
    }
}
