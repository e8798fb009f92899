/*
 * Holds one hero's level, five equipped card UIDs and five training bonuses, and derives stats,
 * star count and weapon sprites from its config and cards. The config is looked up in init, which
 * the ID constructor and Load both call; the parameterless constructor leaves heroConfig unset.
 * bshilian decides whether card UIDs resolve through ShiLianData or GameData. The display and star
 * methods read only slots 0 to 2.
 */
using UnityEngine;
using System.IO;

public class HeroData
{
    public int ID;
	public HeroConfig heroConfig;

    public int Level = 1;

	public int[] EquipCardUID = new int[5];

	public int[] TrainData = new int[5];

	public bool bshilian = false;

	public int[] baseAtt = null;

    public HeroData(int id)
    {
		ID = id;
		init ();
    }
	public HeroData()
	{
	}
	void init()
	{
		heroConfig = Singleton<DataManager>.Instance.GetHeroData(ID);
		if (heroConfig == null) {
			Debug.LogError ("herodata not fin heroconfig id="+ID);
			return;
		}
		TrainData = new int[5];
	}
	public string GetIcon()
	{
		return heroConfig.Icon;
	}
	public string GetName()
	{
		return heroConfig.Name;
	}
	public int[] GetBaseAtt()
	{
		baseAtt = new int[35];
		// Each stat is the config base plus growth for each level past the first, then the
		// matching training bonus: base 100, growth 10, level 3 and training 5 give 125.
		baseAtt [(int)ATTENUM.GJ] = heroConfig.Att_value [0] + (Level-1) * heroConfig.Level_att [0];
		baseAtt [(int)ATTENUM.MF] = heroConfig.Att_value [1] + (Level-1) * heroConfig.Level_att [1];
		baseAtt [(int)ATTENUM.FY] = heroConfig.Att_value [2] + (Level-1) * heroConfig.Level_att [2];

		baseAtt [(int)ATTENUM.GJ] += TrainData [0];
		baseAtt [(int)ATTENUM.MF] += TrainData [1];
		baseAtt [(int)ATTENUM.FY] += TrainData [2];
		baseAtt [(int)ATTENUM.BJ] +=TrainData [3];
		baseAtt [(int)ATTENUM.SD] += TrainData [4];
		return baseAtt;
	}
	public void Save(BinaryWriter w)
	{
		// Writes ID, Level, five card UIDs and five training values; Load reads them in this exact
		// order.
		w.Write (ID);
		w.Write (Level);
		for (int i = 0; i < 5; i++) {
			w.Write (EquipCardUID[i]);
		}
		for (int i = 0; i < 5; i++) {
			w.Write (TrainData[i]);
		}
	}
	public void Load(BinaryReader r)
	{
		ID = r.ReadInt32 ();
		Level = r.ReadInt32 ();
		// init must run before the arrays are read, because it replaces TrainData with a fresh
		// array that the loop below then fills.
		init ();
		for (int i = 0; i < 5; i++) {
			EquipCardUID[i] = r.ReadInt32 ();
		}
		for (int i = 0; i < 5; i++) {
			TrainData[i] = r.ReadInt32 ();
		}
	}
	public void InitHeroShow(Transform modeltrans)
	{
		string W1Str = heroConfig.W1_str;
		string W2Str = heroConfig.W2_str;

		// Later slots override earlier ones, so with two subtype-1 weapons the one in the higher
		// slot sets the sprite.
		for (int i = 0; i < 3; i++) 
		{
			if (EquipCardUID [i] > 0) 
			{
				CardData card = null;
				if (!bshilian)
				{
					card = Singleton<GameData>.Instance.GetItemData (EquipCardUID [i]);
				}
				else
				{
					card = Singleton<ShiLianData>.Instance.GetCardData (EquipCardUID [i]);
				}
				if (card != null) {
					if (card.Config.Type == (int)ECardType.Equip && card.Config.Subtype == 1) {
						W1Str = card.Config.Icon;
					} else if (card.Config.Type == (int)ECardType.Equip && card.Config.Subtype == 2) {
						W2Str = card.Config.Icon;
					}
				}
			}
		}
		modeltrans.Find ("weapon1/Sprite").gameObject.GetComponent<UISprite> ().spriteName = W1Str;
		// An empty weapon-2 string hides that sprite; models without a weapon2 node are left
		// alone.
		if (!string.IsNullOrEmpty (W2Str)) {
			if (modeltrans.Find ("weapon2/Sprite") != null) {
				modeltrans.Find ("weapon2/Sprite").gameObject.GetComponent<UISprite> ().spriteName = W2Str;
				modeltrans.Find ("weapon2/Sprite").gameObject.SetActive (true);
			}
		} else {
			if (modeltrans.Find ("weapon2/Sprite") != null) {
				modeltrans.Find ("weapon2/Sprite").gameObject.SetActive (false);
			}
		}
	}
	public int GetStarNum()
	{
		int starnum = 0;
		// Sums Quality over equip-type cards in the first three slots; a UID with no card adds
		// nothing.
		for (int i = 0; i < 3; i++) 
		{
			if (EquipCardUID [i] > 0) {
				CardData card = null;

				if (!bshilian)
				{
					card = Singleton<GameData>.Instance.GetItemData (EquipCardUID [i]);
				}
				else
				{
					card = Singleton<ShiLianData>.Instance.GetCardData (EquipCardUID [i]);
				}
				if (card != null) {
					if (card.Config.Type == (int)ECardType.Equip) {
						starnum += card.Config.Quality;
					}
				}
			}
		}
		return starnum;
	}
}
