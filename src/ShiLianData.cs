/*
 * Builds and stores a generated six-hero team for a layered challenge, along with the equipment
 * cards those heroes use. Init reads the layer's config, draws three tank or defender heroes and
 * three others, rolls each hero's level, equipment and training, then picks a leader. Cards live
 * in EquipsList under UIDs from index, and heroes flagged bshilian resolve their UIDs through
 * GetCardData. Save and Load share one fixed field order.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

public class ShiLianData : Singleton<ShiLianData> {

	public int Layer = 0;

	public HeroData[] Herodatas;

	public int TeamLaderId ;

	public List<CardData> EquipsList;

	int index ;

	/// <summary>
	/// Hero IDs preferred as team leader when one of them is drawn.
	/// </summary>
	List<int> teamleaderid;
	public ShiLianData()
	{
		Herodatas = new HeroData[6];
		
		TeamLaderId = 1;

		EquipsList = new List<CardData>();

		index = 1;

		List<int> taid = new List<int> ();
		taid.Add (21);
		taid.Add (20);
		taid.Add (19);
		taid.Add (18);
		taid.Add (15);
		taid.Add (16);

		taid.Add (12);
		taid.Add (10);
		taid.Add (8);
		taid.Add (7);
		taid.Add (6);
		taid.Add (4);
		taid.Add (2);
		teamleaderid = taid;

	}

	public void ReInit()
	{
		Layer = 1;
		Init ();
	}
	public void Init()
	{

		// Layers above 60 are capped, so every layer past 60 uses layer 60's config.
		if (Layer > 60)
			Layer = 60;
		EquipsList.Clear ();

		ShiLianConfig config = Singleton<DataManager>.Instance.GetShiLianConfig (Layer);
		List<HeroConfig> tanks = new List<HeroConfig> ();
		List<HeroConfig> fdps = new List<HeroConfig> ();

		List<HeroConfig> herolist = Singleton<DataManager>.Instance.GetHeroList ();
		for (int i = 0; i < herolist.Count; i++)
		{
			// Tank and defender professions feed the first three slots; every other profession
			// feeds the last three.
			if (herolist [i].Profession == (int)PROFESSION.TANK || herolist [i].Profession == (int)PROFESSION.DEFEND) {
				tanks.Add (herolist [i]);
			} else {
				fdps.Add (herolist [i]);
			}
		}

		for (int i = 0; i < 6; i++) {

			HeroData data = new HeroData ();
			data.bshilian = true;
			Herodatas [i] = data;

			HeroConfig heroconfig = null;
			// Each pick removes the hero from its list so no hero appears twice; each list needs
			// at least three entries.
			if (i < 3) 
			{
				int r = BattleFuncion.GetRandom (0, tanks.Count - 1);
				heroconfig = tanks [r];
				tanks.RemoveAt (r);
			}
			else
			{
				int r= BattleFuncion.GetRandom (0, fdps.Count - 1);
				heroconfig = fdps [r];
				fdps.RemoveAt (r);
			}


			data.ID = heroconfig.Id;

			data.heroConfig = heroconfig;

			//level 
			data.Level = BattleFuncion.GetRandom (config.Hero_level_min, config.Hero_level_max);


			//equip 
			int equipnum = BattleFuncion.GetRandom (config.Equip_num_min, config.Equip_num_max);

			ItemConfigTable itemtb = Singleton<DataManager>.Instance.GetItemTable ();
			try {
				for (int n = 0; n < equipnum; n++) {
					//term item
					List<int> gotids = new List<int> ();//已经获取到的配置表id
					List<int> gotsid = new List<int> ();//玩家已有的武器副类型

					int gotnum = 0;
					// Collects config IDs and weapon subtypes already on this hero so the
					// candidate filter can skip repeats.
					for (int m = 0; m < 5; m++) {
						if (data.EquipCardUID [m] > 0) {
							gotnum++;
							CardData card = GetCardData (data.EquipCardUID [m]);
							if (card != null) {
								gotids.Add (card.ID);//已获得配置表id
								if (card.Config.Type == (int)EQUIPTYPE.WEAPON) {
									gotsid.Add (card.Config.Subtype);
								}
							}
						}
					}
					//item star
					int itemstar = BattleFuncion.GetRandom (config.Equip_star_min, config.Equip_star_max);
					List<ItemConfig> canitems = new List<ItemConfig> ();
					for (int l = 0; l < itemtb.Data.Count; l++) {
						// Candidates are items whose type is at least WEAPON, excluding fragments
						// and three listed IDs.
						if (itemtb.Data [l].Type >= (int)EQUIPTYPE.WEAPON && itemtb.Data [l].Type != (int)EQUIPTYPE.FRAGMENTS) {
							if (itemtb.Data [l].Id == 76 || itemtb.Data [l].Id == 82 || itemtb.Data [l].Id == 87) {
								continue;
							}
							if (gotids.Contains (itemtb.Data [l].Id)) {
								continue;
							}
							if (gotsid.Contains (itemtb.Data [l].Subtype) && itemtb.Data [l].Subtype > 0) {
								continue;
							}
							// Shields are skipped when slots 3 and 4 are both filled, or, for a
							// hero rolling fewer than three items who already holds one, on a 50
							// percent roll.
							if (itemtb.Data [l].Type == (int)EQUIPTYPE.SHIELD) {
								if ((data.EquipCardUID [3] > 0 && data.EquipCardUID [4] > 0) ||
								    (equipnum < 3 && BattleFuncion.GetRandomPCT () < 50 && gotnum > 0)) {
									continue;
								}
							}
							if (itemtb.Data [l].Type == (int)EQUIPTYPE.WEAPON) {

								// A weapon must match the rolled star, needs a free slot among 0
								// to 2, and, as the first of several items, must be of the ATTACK
								// subtype.
								if (itemtb.Data [l].Quality != itemstar ||
								   (data.EquipCardUID [0] > 0 && data.EquipCardUID [1] > 0 && data.EquipCardUID [2] > 0)
								   ||(gotnum ==0 && equipnum>1 && itemtb.Data [l].Subtype!=(int)HEROTYPE.ATTACK))
									continue;
								// Any positive profession limit blocks the weapon unless some
								// entry equals the hero's Type; an all-zero or empty list allows
								// every hero.
								bool bsave = true;
								for (int g = 0; g < itemtb.Data [l].Professionlimit.Count; g++) {
									if (itemtb.Data [l].Professionlimit [g] > 0) {
										bsave = false;
									} 
									if (heroconfig.Type == itemtb.Data [l].Professionlimit [g]) {
										bsave = true;
										break;
									}

								}
								if (!bsave)
									continue;
							}
							canitems.Add (itemtb.Data [l]);
						}
					}

					// When nothing qualifies, this roll adds no item. Otherwise the card takes the
					// next UID from index, which Init never resets, so UIDs keep rising across
					// layers; only weapons roll a level.
					if (canitems.Count > 0) {
						int itemr = BattleFuncion.GetRandom (0, canitems.Count - 1);
						ItemConfig tempconfig = canitems [itemr];
						CardData carddata = new CardData (tempconfig.Id);
						carddata.UID = index++;
						if (tempconfig.Type == (int)EQUIPTYPE.WEAPON) {
							carddata.Level = BattleFuncion.GetRandom (config.Equip_level_min, config.Equip_level_max);
						}
						EquipsList.Add(carddata);
						// Weapons take the first empty slot among 0 to 2; shields take slot 3, or
						// slot 4 once 3 is used.
						if (tempconfig.Type == (int)EQUIPTYPE.WEAPON) {
							for (int h = 0; h < 3; h++) {
								if (data.EquipCardUID [h] == 0) {
									data.EquipCardUID [h] = carddata.UID;
									break;
								}
							}
						} else if (tempconfig.Type == (int)EQUIPTYPE.SHIELD) {
							if (data.EquipCardUID [3] > 0) {
								data.EquipCardUID [4] = carddata.UID;
							} else
							{
								data.EquipCardUID [3] = carddata.UID;
							}
						}
					}
				}
			} catch (System.Exception e) {
				// An exception ends the equipment rolls for this hero only; training and the
				// remaining heroes still run.
				Debug.LogError (e);
			}

			int trnum = BattleFuncion.GetRandom (config.Train_min, config.Train_max);

			if (trnum > 0) {
				for (int j = 0; j < 5; j++)
				{
					// Each training bonus is transMax times the roll times 0.3, truncated:
					// transMax 100 and a roll of 2 give 60.
					data.TrainData[j]=(int)(HeroTrainUI.Instance.transMax[j]*trnum*0.3f);
				}
			}


		}


		//leader
		List<int> leaderids = new List<int> ();
		// The leader is drawn from heroes on the preferred list, or from all six when none of them
		// was drawn.
		for (int i = 0; i < 6; i++) {
			if (teamleaderid.Contains (Herodatas [i].ID)) {
				leaderids.Add (Herodatas [i].ID);
			}
		}
		if (leaderids.Count > 0)
		{
			TeamLaderId = leaderids[BattleFuncion.GetRandom (0,leaderids.Count-1)];
		}
		else
		{
			TeamLaderId = Herodatas [BattleFuncion.GetRandom (0, 5)].ID;
		}
	}
	public CardData GetCardData(int uid)
	{
		// Linear search by UID; a miss logs an error and returns null.
		for (int i = 0; i < EquipsList.Count; i++) 
		{
			if (EquipsList [i].UID == uid) 
			{
				return EquipsList [i];
			}
		}
		Debug.LogError ("shilian error GetCardData null uid="+uid);
		return null;
	}
	public void Save(BinaryWriter w)
	{
		// Write order: layer, leader, card count, each card, then exactly six heroes; Load reads
		// the same sequence.
		w.Write (Layer);
		w.Write (TeamLaderId);

		w.Write (EquipsList.Count);
		for (int i = 0; i < EquipsList.Count; i++) {
			EquipsList [i].Save (w);
		}
		for (int i = 0; i < 6; i++) {
			Herodatas [i].Save (w);
		}

	}
	public void Load(BinaryReader r)
	{
		Layer = r.ReadInt32 ();
		TeamLaderId = r.ReadInt32 ();


		int count = r.ReadInt32 ();
		EquipsList.Clear ();
		for (int i = 0; i < count; i++) {
			CardData card = new CardData ();
			card.Load (r);
			EquipsList.Add (card);
		}
		// Cards are loaded before heroes, and the heroes are flagged bshilian so their card
		// lookups go through this list.
		for (int i = 0; i < 6; i++) {
			HeroData data = new HeroData ();
			data.bshilian = true;
			data.Load (r);
			Herodatas [i] = data;
		}
	}
}
