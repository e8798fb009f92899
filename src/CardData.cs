/*
 * Holds one owned card or item stack with its config. The count is stored minus a static offset of
 * 10, so a new card with num = -9 reports 1 from GetNum, and ChangeNum shifts it by any amount.
 * Load fetches Config again after reading.
 */
using UnityEngine;
using System.IO;

public class CardData
{
	public int ID;
	private int num;
	public ItemConfig Config;

	public int UID;
	public int Level;
	public bool bEquip;
	
	static int random = 10;
	public CardData(int id)
	{
		ID = id;
		Level = 1;
		num = -random + 1;
		
		init();
	}

	public int GetNum()
	{
		return num + random;
	}

	public void ChangeNum(int _num)
	{
		num += _num;
	}

	public CardData()
	{
			
	}
	private void init()
	{
		Config = Singleton<DataManager>.Instance.GetItemConfig(ID);
	
	}

	public void Save(BinaryWriter w)
	{
		w.Write(ID);
		w.Write(num);
		w.Write(UID);
		w.Write(Level);
		w.Write(bEquip);
	}
	public void Load(BinaryReader r)
	{
		ID = r.ReadInt32();
		num = r.ReadInt32();
		UID = r.ReadInt32();
		Level = r.ReadInt32();
		bEquip = r.ReadBoolean();
		
		init();
 
	}
}
