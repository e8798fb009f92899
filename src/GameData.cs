/*
 * Keeps the player's whole saved state as a singleton: currencies, owned heroes and cards, team
 * slots, achievement counters, stage and arena progress, world boss and slime boss lists, and
 * countdown stamps. Init builds a fresh state with one hero, three starting items and new boss
 * lists, and also resets ShiLianData. Save writes every field to one binary file in a fixed order
 * and Load reads that order back. After reading, Load rebuilds any empty boss, slime or trial data
 * and clears equipped card UIDs that match no card. Timers are whole seconds since a fixed UTC
 * epoch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class GameData : Singleton<GameData>
{
   	public float DoubleGoldTime;//双倍收益倒计时
    public float DoubleSpeedTime;
    public float DoubleAttackTime;
	
	public List<HeroData> HeroDataList = new List<HeroData>();
	/// <summary>
	/// Achievement counters by index: the code here uses 2 for monster kills, 3 for boss kills, 5
	/// for heroes owned and 6 for box openings. Save and Load handle exactly 10 entries of this
	/// array and of ChengjiuStar.
	/// </summary>
	public int[] ChengjiuData = new int[10];
	public int[] ChengjiuStar = new int[10];
	/// <summary>
	/// Indexes 0 to 4 are used by GetMovieBoxCDTime and SetMovieBoxCDTime; index 2 has the longer
	/// cooldown.
	/// </summary>
	public int[] timeStap = new int[5]; //记录宝箱时间

	int ShopUpdateTime;//自动添加商品的时间点
	
	public int TeachIndex;//教学序号
	
	public bool bBuyfirst;
	public bool bBuyHero; //是否在商城解锁过勇者
	public int GiftTime; //记录礼包时间



	
	public int goldboxOpenTimes;//记录开金箱次数
	public int Hero8MovieNum;

	public bool bduihuan1;
	public bool bduihuan2;
	public bool bduihuan3;

	public int ShilaimuOpenIndex;
	public int ShilaimuTimes;
	/// <summary>
	/// Zero means no recharge stamp is set; DelShilaimuTimes sets it only in that case.
	/// </summary>
	public int ShilaimuTimesAddTime;

	public int BossTimes;
	public int BossTimesAddTime;

	public int StageID;
	public int StageProgressNum;
	public int JingjiChangNum;

	public int TeamLeaderID = 1;
	/// <summary>
	/// Six team slots holding hero IDs, with 0 for an empty slot; GetTeamHeroNum counts entries
	/// above 0 and BInTeam scans all six.
	/// </summary>
	public int[] TeamIdList = new int[6];
	public int[] TeamEquipCardUIDs = new int[5];

	List<int> HeroIDList = new List<int>();
	public List<CardData> CardList = new List<CardData>();

	public static int AllHeroNum = 21;
	/// <summary>
	/// When false, the movie box and gift timers use half-length cooldowns.
	/// </summary>
	public static bool bPay = false;
	
	public void Init ()
	{
        ShilaimuOpenIndex = 0;

		 // Random.Range with ints excludes the upper bound, so the offset is 100 to 999. Each
		 // currency field is set to minus the offset, so every Get method, which adds it back,
		 // reports 0.
		 baseRandom = UnityEngine.Random.Range (100,1000);
		_diamond = - baseRandom;
		_gold = - baseRandom;
		_bone = - baseRandom;
		
		Hero8MovieNum = 0;
		
		GiftTime = 0;
        DoubleSpeedTime = 0;
		goldboxOpenTimes = 0;
		DoubleGoldTime = 0;
        DoubleAttackTime = 0;
		cardUIDIndex = 1;
		
		ChengjiuData = new int[10];
		ChengjiuStar = new int[10];
		ShopUpdateTime = 0;

		TeachIndex = 0;
		HeroDataList.Clear ();
		
		bBuyfirst = false;
		bBuyHero = false;
		
		//默认关卡
		StageID = 1;
		StageProgressNum = 0;//当前进度为0
		
		//默认奖励
		HeroData defaultHero = new HeroData (1);
		HeroDataList.Add (defaultHero);
		
		for (int i = 0; i < 5; i++)
		        timeStap[i] = 0;
		
		TeamIdList = new int[6];
		// The default hero 1 goes into slot index 1, leaving slot 0 empty.
		TeamIdList[1] = 1;
		TeamLeaderID = 1;
		
		TeamEquipCardUIDs = new int[5];
		
		JingjiChangNum = 0;

        bduihuan1 = false;
        bduihuan2 = false;
        bduihuan3 = false;
 
		// Starting items with a count of 1 each; cardUIDIndex was reset to 1 above, so on an empty
		// card list they get UIDs 1, 2 and 3.
		AddItem(1000 ,1);//默认物品
		AddItem(1001,1);
		AddItem(1002,1);	
		
		InitBoss();
        InitShilaimu();
      
		// ShiLianData keeps its own state and is reset here along with this one.
		Singleton<ShiLianData>.Instance.ReInit();

    }

    /// <summary>
    /// Builds the five slime bosses with IDs 600 to 604, base levels 10 to 50 and Index 0 to 4,
    /// each at full HP. Save writes exactly five and Load reads five back.
    /// </summary>
    void InitShilaimu()
    {
        ShilaimuDataList.Clear();
        for (int i = 0; i < 5; i++)
        {
            BossData data = new BossData(600 + i, (i + 1) * 10, i);
            data.Init();
            ShilaimuDataList.Add(data);
        }
    }
    /// <summary>
    /// Spends one slime attempt without going below 0. The recharge stamp is set only when it is 0,
    /// so a recharge already running keeps its start time.
    /// </summary>
    public void DelShilaimuTimes()
    {
        ShilaimuTimes--;

        if (ShilaimuTimes < 0)
            ShilaimuTimes = 0;

        if (ShilaimuTimesAddTime == 0)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);

            ShilaimuTimesAddTime = (int)ts.TotalSeconds;
        }
    
    }
    /// <summary>
    /// Matches on the Index field, not the list position; returns null when none matches.
    /// </summary>
    public BossData GetShilaimuData(int index)
    {
        for (int i = 0; i < ShilaimuDataList.Count; i++)
        {
            if (ShilaimuDataList[i].Index == index)
                return ShilaimuDataList[i];
        }

        return null;
    }
	/// <summary>
	/// World boss IDs in unlock order; the position in this array is the Index stored on each boss
	/// and the argument KillBossCheckOpen takes.
	/// </summary>
	int[] BossID = new int[]{1101,1102,1002,1001,1004,1000};
	public int[] BossDiamond = new int[]{100,150,200,250,300,400};
	public int[] BossCard = new int[]{1,2,3,4,5,6};
	
	public List<BossData> BossList= new List<BossData>();
    List<BossData> ShilaimuDataList = new List<BossData>();
	public List<int> OpenBossIDList = new List<int>();
	
	/// <summary>
	/// Creates the six world bosses at base levels 10, 20 up to 60, opens only the first, and
	/// refills BossTimes to 6 with no recharge running.
	/// </summary>
	void InitBoss()
	{
		BossList.Clear();
		for (int i = 0; i < BossID.Length; i++)
		{
			BossData data = new BossData(BossID[i],(i + 1) * 10,i);
			data.Init();
			BossList.Add(data);
		}
		
		OpenBossIDList.Clear ();
		OpenBossIDList.Add (BossID[0]);

        BossTimes = 6;
        BossTimesAddTime = 0;
	}
	
	/// <summary>
	/// Unlocks the boss after the given position. Example: index 0 opens 1102; index 5, the last,
	/// opens nothing. The Contains check keeps OpenBossIDList free of duplicates.
	/// </summary>
	public void KillBossCheckOpen(int index)
	{
		if(index < BossID.Length -1 && !OpenBossIDList.Contains(BossID[index+1]))
		{
			OpenBossIDList.Add(BossID[index+1]);
		}
	}

    /// <summary>
    /// Same rule as DelShilaimuTimes, for world boss attempts.
    /// </summary>
    public void DelBossTimes()
    {
        BossTimes--;

        if (BossTimes < 0)
            BossTimes = 0;
        
        if(BossTimesAddTime == 0)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
 
            BossTimesAddTime = (int)ts.TotalSeconds;
        }
    
    }

	/// <summary>
	/// Matches on boss ID, unlike GetShilaimuData which matches Index; null when not found.
	/// </summary>
	public BossData GetBossData(int id)
	{
		for (int i = 0; i < BossList.Count; i++)
		{
		    if(BossList[i].ID == id)
		        return BossList[i];
		}
		
		return null;
	}

	/// <summary>
	/// 更新当前关卡战斗进度
	/// </summary>
	/// <returns>The current stage progress.</returns>
	public bool UpdateStageInfo()
	{
		if(Singleton<Battlelogic>.Instance.mapID > 100)//无尽深渊没有进度 
		{
			return false;
		}
		else if(Singleton<Battlelogic>.Instance.mapID == 100)//等于100时为竞技场，单独记录
		{
			// The arena keeps only its best stage: a win records currentStage, a loss records the
			// stage before it, and nothing changes unless currentStage is above the stored value.
			if(JingjiChangNum < Singleton<Battlelogic>.Instance.currentStage)
			{
				if(Singleton<Battlelogic>.Instance.bSuccess)
					JingjiChangNum = Singleton<Battlelogic>.Instance.currentStage;
				else
					JingjiChangNum = Singleton<Battlelogic>.Instance.currentStage - 1;
				
				return true;
			}
			else return false;
		}
		else
		{
			if(Singleton<Battlelogic>.Instance.mapID > StageID)//更新当前进度最大的地图ID
				StageID = Singleton<Battlelogic>.Instance.mapID;
			// Progress counts the stages finished before the current one. Example: StageID 2,
			// StageProgressNum 3, a battle at stage 5 of 10 lost: progress becomes 4 and the
			// method returns true. A win on the last stage unlocks the next map and sets progress
			// back to 0.
			if(Singleton<Battlelogic>.Instance.mapID == StageID && StageProgressNum < Singleton<Battlelogic>.Instance.currentStage)//更新战斗进度
			{
				StageProgressNum = Singleton<Battlelogic>.Instance.currentStage - 1;
				if(Singleton<Battlelogic>.Instance.currentStage == Singleton<Battlelogic>.Instance.MaxStage && Singleton<Battlelogic>.Instance.bSuccess)
				{
					StageID ++;//解锁下一地图
					StageProgressNum = Singleton<Battlelogic>.Instance.currentStage;//显示通关状态
					// StageID stops at 6; on that map progress stays at the cleared stage count
					// and the method returns at once.
					if(StageID > 6)
					{
						StageID = 6;
						return true;
					}
					StageProgressNum = 0;
				}
				// Stage 1 always reports false; without a map clear it leaves StageProgressNum at
				// 0.
				if(Singleton<Battlelogic>.Instance.currentStage == 1)
				{
					return false;
				}
				return true;
			}
			else return false;
		}
	}
	/// <summary>
	/// 判断指定id 的英雄是否在队伍中
	/// </summary>
	/// <returns><c>true</c>, if in team was bed, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool BInTeam(int id)
	{
		// Checks all six slots by hero ID; passing 0 matches any empty slot.
		for(int i =0 ;i < 6 ;i ++)
		{
			if(TeamIdList[i] == id)
				return true;
		}
		return false;
	}
	/// <summary>
	/// 当前队伍英雄数量
	/// </summary>
	/// <returns>The team hero number.</returns>
	public int GetTeamHeroNum()
	{
		int num = 0;
		for(int i =0 ;i < 6 ;i ++)
		{
			if(TeamIdList[i] >0)
				num ++;
		}
		return num;
	}
	/// <summary>
	/// 获取英雄数据
	/// </summary>
	/// <returns>The hero.</returns>
	/// <param name="hid">英雄ID</param>
	public HeroData GetHeroData (int hid)
	{
		for (int i = 0; i < HeroDataList.Count; i++)
		{
				if (HeroDataList [i].ID == hid)
						return HeroDataList [i];
		}
		
		return null;
	}
	/// <summary>
	/// 英雄装备卡片校验 确保玩家有那张卡
	/// </summary>
	void HeroEquipCheck ()
	{
			for (int i = 0; i < HeroDataList.Count; i++)
			{
					HeroData d = HeroDataList [i];
					for (int k = 0; k < d.EquipCardUID.Length; k++)
					{
							if (d.EquipCardUID [k] > 0)
							{
									if(GetItemData (d.EquipCardUID [k])==null)
									{
										d.EquipCardUID [k] = 0;
									}
							}
					}
			}
	}
	/// <summary>
	/// 成就值校验
	/// </summary>
	public void ChengjiuCheck ()
	{
			ChengjiuData [5] = HeroDataList.Count;
	}
	/// <summary>
	/// 获取宝石宝箱戒指时间
	/// </summary>
	/// <returns>The movie box CD time.</returns>
	/// <param name="index">Index.</param>
	public int GetMovieBoxCDTime(int index)
	{
		int gemtime = 3600;
		int gemgold = 7200;
		if(!bPay)
		{
			gemtime = 1800;
			gemgold = 3600;
		}

		TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);

		int endtime = index == 2? gemgold : gemtime;
		int lefttime = endtime - ((int)ts.TotalSeconds - timeStap[index]);
		
		if(lefttime < 0)
			lefttime = 0;
		// A stamp far enough ahead of the clock to leave more than twice the cooldown reads as
		// ready.
		if(lefttime > endtime * 2)
			lefttime = 0;
		
		return lefttime;
	}
	/// <summary>
	/// 设置宝抽奖时间戳
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetMovieBoxCDTime(int index)
	{
		TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);

		timeStap[index] = (int)ts.TotalSeconds;
	}
	/// <summary>
	/// 设置礼包倒计时戳
	/// </summary>
	public void SetGiftTime()
	{
		TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);

		GiftTime = (int)ts.TotalSeconds;
	}
	/// <summary>
	/// 获取礼包倒计时
	/// </summary>
	/// <returns>The gift time.</returns>
	public int GetGiftTime()
	{
		int gemgold = 7200;
		if(!bPay)
			gemgold = 3600;
		
		TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
		int lefttime = gemgold - ((int)ts.TotalSeconds - GiftTime);
		if(lefttime < 0)
			lefttime = 0;
		if(lefttime > gemgold * 2)
			lefttime = 0;
			
		return lefttime;
	}
    #region 金条

    /// <summary>
    /// Each stored balance is the shown amount minus this offset, which the Get methods add back.
    /// Save writes it first, beside the balances it pairs with.
    /// </summary>
    int baseRandom;
    int _diamond;
    public int GetDiamond()
    {
        return _diamond + baseRandom;
    }
    public void AddDiamond(int num)
    {
        _diamond += num;

        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event);
    }
    /// <summary>
    /// Spending more than is held leaves the balance at 0, not below. Example: offset 500, balance
    /// 30, spend 50: 30 - 500 - 50 = -520 is raised to -500, which reports 0. Every add or spend
    /// for each currency fires GoldChange_event.
    /// </summary>
    public void UseDiamond(int num)
    {
        _diamond -= num;

        if (_diamond < -baseRandom)
            _diamond = -baseRandom;

        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event);
    }

    int _gold;
    public int GetGold()
    {
        return _gold + baseRandom;
    }
    public void AddGold(int num)
    {
        _gold += num;

        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event);
    }
    public void UseGold(int num)
    {
        _gold -= num;

        if (_gold < -baseRandom)
            _gold = -baseRandom;

        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event);
    }
    #endregion

    #region 礼盒
    int _bone;
    public int GetBone()
    {
        return _bone + baseRandom;
    }
    public void AddBone(int num)
    {
        _bone += num;
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event);
    }
    public void UseBone(int num)
    {
        _bone -= num;

        if (_bone < -baseRandom)
            _bone = -baseRandom;

        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event);
    }
    #endregion

	/// <summary>
	/// 增加一个英雄
	/// </summary>
	/// <param name="heroid">Heroid.</param>
	public void AddHero (int heroid)
	{
			if (!BHaveHero (heroid))
			{
					HeroData d = new HeroData (heroid);
					HeroDataList.Add (d);
			}

			// Achievement 5 counts the heroes owned, so a new hero raises it here.
			ChengjiuData [5] = HeroDataList.Count;
	}
	/// <summary>
	/// 判断是否拥有指定英雄
	/// </summary>
	/// <returns><c>true</c>, if have hero was bed, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool BHaveHero (int id)
	{
			for (int i = 0; i < HeroDataList.Count; i++)
			{
					if (HeroDataList [i].ID == id)
							return true;
			}
			return false;
	}
	/// <summary>
	/// 增加杀死小怪数量
	/// </summary>
	public void AddKillMonster ()
	{
			ChengjiuData [2]++;
	}
	/// <summary>
	/// 增加杀死boss数量
	/// </summary>
	public void AddKillBoss ()
	{
			ChengjiuData [3]++;
	}
	/// <summary>
	/// 增加宝箱抽奖次数
	/// </summary>
	public void AddOpenBox ()
	{
			ChengjiuData [6]++;
	}
	/// <summary>
	/// 整理英雄卡牌的时候比较排序函数
	/// </summary>
	public void SortCard ()
	{
			CardList.Sort (Cardsort);
	}
	/// <summary>
	/// Comparer for List.Sort: if either card's type is below Equip, the higher UID comes first;
	/// otherwise the higher type comes first, and two Equip cards go by higher quality, then higher
	/// level, then lower subtype, then higher UID. Config must be set on both cards.
	/// </summary>
	int Cardsort (CardData c1, CardData c2)
	{
			if (c1.Config.Type < (int)ECardType.Equip || c2.Config.Type < (int)ECardType.Equip)
			{
					return c2.UID.CompareTo (c1.UID); 
			}
			if (c1.Config.Type != c2.Config.Type)
			{
					return c2.Config.Type.CompareTo (c1.Config.Type); 
			}
			if (c1.Config.Type == c2.Config.Type && c2.Config.Type == (int)ECardType.Equip)
			{
					if (c1.Config.Quality != c2.Config.Quality)
					{
							return c2.Config.Quality.CompareTo (c1.Config.Quality);
					}
					else if (c1.Level != c2.Level)
					{
							return c2.Level.CompareTo (c1.Level);
					}
					else if (c1.Config.Subtype != c2.Config.Subtype)
					{
							return c1.Config.Subtype.CompareTo (c2.Config.Subtype);
					}
			}
			
			return c2.UID.CompareTo (c1.UID);
	}
	/// <summary>
	/// 增加物品
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="num">Number.</param>
	public void AddItem (int id, int num = 1)
	{
			ItemConfig configData = Singleton<DataManager>.Instance.GetItemConfig (id);
			//卡片或材料
			if (id >= 1000)
			{
					for (int i = 0; i < CardList.Count; i++)
					{
							if(CardList[i].ID == id)
							{
									CardList[i].ChangeNum(num);
									return;
							}
					}
			}
			
			CardData data = new CardData(id);
			data.UID = GetCardUID();
			
			if(num > 1)
			{
				data.ChangeNum(num - 1);
			}
			
			data.Level = 1;
			
			CardList.Add (data);
	}

	/// <summary>
	/// Subtracts num from the first card with this ID and removes that card once its count is 0 or
	/// less; an unknown ID does nothing.
	/// </summary>
	public void ChangeItemNum(int id,int num)
	{
		for(int i = 0 ;i <CardList.Count ;i ++)
		{
			if(CardList[i].ID == id)
			{
				CardList[i].ChangeNum(-num);
				
				if(CardList[i].GetNum() <= 0)
				{
					CardList.RemoveAt (i);
				}
				return;
			}
		}
	}

	/// <summary>
	/// 依据id 获取物品数量，只针对 数量型的卡片
	/// </summary>
	/// <returns>The item number.</returns>
	/// <param name="id">Identifier.</param>
	public int GetItemNum(int id)
	{
		for(int i = 0 ;i <CardList.Count ;i ++)
		{
			if(CardList[i].ID == id)
			{
				return CardList[i].GetNum();
			}
		}
		
		return 0;
	}
	/// <summary>
	/// 通过物品唯一 UID 获取物品数据，
	/// </summary>
	/// <returns>The item data.</returns>
	/// <param name="uid">Uid.</param>
	public CardData GetItemData (int uid)
	{
			for (int k = 0; k < CardList.Count; k++)
			{
					if (CardList [k].UID == uid)
							return CardList [k];
			}
			
			return null;
	}
	int cardUIDIndex;
	/// <summary>
	/// Hands out UIDs in rising order from 1 after Init, so 0 stays free to mean no card.
	/// cardUIDIndex is saved, so numbering continues across loads.
	/// </summary>
	int GetCardUID ()
	{
			return cardUIDIndex ++;
	}
	/// <summary>
	/// 通过卡片ID 移除物品
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void RemoveItemByID (int id, int num = 1)
	{
			for (int k = 0; k < CardList.Count; k++)
			{
					if (CardList [k].ID == id)
					{
						if(CardList[k].GetNum() > num)
						{
							CardList[k].ChangeNum(-num);
							return;
						}
							
						CardList.RemoveAt (k);
							return;
					}
			}
	}
	/// <summary>
	/// 通过卡片唯一uid 移除物品
	/// </summary>
	/// <param name="uid">Uid.</param>
	public void RemoveItemByUID (int uid, int num)
	{
			for (int k = 0; k < CardList.Count; k++)
			{
					if (CardList [k].UID == uid)
					{
						if(CardList[k].GetNum() > num)
						{
							CardList[k].ChangeNum(-num);
							return;
						}
							CardList.RemoveAt (k);
							return;
					}
			}
	}

	public string FileName = "gamedata2_";
	/// <summary>
	/// newData
	/// </summary>
	public void Save ()
	{

		
			// Creates the folder for the data file before the file is opened.
			FileUtils.ensureFolder (FilePath.GetDataFilePath (FileName, false));
			using FileStream fs = new FileStream (FilePath.GetDataFilePath (FileName, false), FileMode.OpenOrCreate);
			using BinaryWriter w = new BinaryWriter (fs);

			w.Write(baseRandom);
			w.Write (_diamond);
			w.Write (_gold);
			w.Write (_bone);

			w.Write(cardUIDIndex);
			
			w.Write (HeroDataList.Count);
			for (int k = 0; k < HeroDataList.Count; k++)
					HeroDataList [k].Save (w);

			w.Write (CardList.Count);
			for (int k = 0; k < CardList.Count; k++)
					CardList [k].Save (w);

			for (int i = 0; i < 10; i++)
			{
				w.Write (ChengjiuData [i]);
				w.Write (ChengjiuStar [i]);
			}
			
			w.Write (TeachIndex);
			for (int i = 0; i < 6; i++)
				w.Write (TeamIdList [i]);
			for (int i = 0; i < 5; i++)
				w.Write (TeamEquipCardUIDs [i]);
			w.Write (TeamLeaderID);
			w.Write (bBuyfirst);
			w.Write (bBuyHero);

			w.Write (StageID);
			w.Write (StageProgressNum);

			for (int i = 0; i < 5; i++)
				w.Write (timeStap [i]);
			
			w.Write (GiftTime);
			w.Write (JingjiChangNum);

			w.Write(goldboxOpenTimes);
			w.Write(Hero8MovieNum);
			w.Write(bduihuan1);
			w.Write(bduihuan2);
			w.Write(bduihuan3);
			
			//世界boss 数据
			w.Write (BossList.Count);
			for (int k = 0; k < BossList.Count; k++)
					BossList [k].Save (w);

			w.Write (OpenBossIDList.Count);
			for (int i = 0; i < OpenBossIDList.Count; i++)
				w.Write (OpenBossIDList [i]);

			w.Write (BossTimesAddTime);
			w.Write (BossTimes);

            w.Write(ShilaimuOpenIndex);
            w.Write(ShilaimuTimes);
            w.Write(ShilaimuTimesAddTime);
            // Exactly five slime bosses are written and Load reads five back, so the list must
            // hold at least five.
            for (int i = 0; i < 5; i++)
            {
                ShilaimuDataList[i].Save(w);
            }

			// The trial data is written last, into the same stream.
			Singleton<ShiLianData>.Instance.Save (w);
			w.Close ();
			fs.Close ();
	}
	/// <summary>
	/// loadData
	/// </summary>
	public void Load ()
	{
			FileStream fs = new FileStream (FilePath.GetDataFilePath (FileName, false), FileMode.Open, FileAccess.Read);
			BinaryReader r = new BinaryReader (fs);
			// On a read error, the fields read so far are kept, and the checks below rebuild the
			// empty boss data and the slime and trial data left empty or cut short.
			try
			{
				baseRandom = r.ReadInt32();
				_diamond = r.ReadInt32 ();
				_gold = r.ReadInt32 ();
				_bone = r.ReadInt32 ();

				cardUIDIndex = r.ReadInt32();
				
				int num = r.ReadInt32 ();
				HeroDataList.Clear ();
				for (int k = 0; k < num; k++)
				{
					HeroData d = new HeroData ();
					d.Load (r);
					HeroDataList.Add (d);
				}

				num = r.ReadInt32 ();
				CardList.Clear ();
				for (int k = 0; k < num; k++)
				{
					CardData d = new CardData ();
					d.Load (r);
					CardList.Add (d);
				}
	
                
				for (int i = 0; i < 10; i++)
				{
					ChengjiuData [i] = r.ReadInt32 ();
					ChengjiuStar [i] = r.ReadInt32 ();
				}
	
				TeachIndex = r.ReadInt32 ();
				for (int i = 0; i < 6; i++)
					TeamIdList [i] = r.ReadInt32 ();
				for (int i = 0; i < 5; i++)
					TeamEquipCardUIDs [i] = r.ReadInt32 ();
				TeamLeaderID = r.ReadInt32 ();
				bBuyfirst = r.ReadBoolean ();
				bBuyHero = r.ReadBoolean ();
	
				StageID = r.ReadInt32 ();
				StageProgressNum = r.ReadInt32 ();
	
				for (int i = 0; i < 5; i++)
					timeStap [i] = r.ReadInt32 ();
				
				GiftTime = r.ReadInt32();
				JingjiChangNum = r.ReadInt32();
				
			
				goldboxOpenTimes = r.ReadInt32();
				Hero8MovieNum = r.ReadInt32();
				
				bduihuan1 = r.ReadBoolean();
				bduihuan2 = r.ReadBoolean();
				bduihuan3 = r.ReadBoolean();
				
				
				BossList.Clear ();
				num = r.ReadInt32 ();
				for (int k = 0; k < num; k++)
				{
					BossData d = new BossData ();
					d.Load (r);
					BossList.Add (d);
				}
	
				OpenBossIDList.Clear ();
				num = r.ReadInt32 ();
				for (int i = 0; i < num; i++)
					 OpenBossIDList.Add (r.ReadInt32 ());
	
				BossTimesAddTime = r.ReadInt32 ();
				BossTimes = r.ReadInt32 ();

                ShilaimuOpenIndex = r.ReadInt32();
                ShilaimuTimes = r.ReadInt32();
                ShilaimuTimesAddTime = r.ReadInt32();
                ShilaimuDataList.Clear();
                for (int i = 0; i < 5; i++)
                {
                    BossData d = new BossData();
                    d.Load(r);
                    ShilaimuDataList.Add(d);
                }

                Singleton<ShiLianData>.Instance.Load(r);
			}
			catch (Exception e)
			{
					Debug.LogError (e);
			}
			if (BossList.Count == 0)
					InitBoss ();
            if(ShilaimuDataList.Count < 5)
                InitShilaimu();
			if (Singleton<ShiLianData>.Instance.Herodatas [5] == null)
					Singleton<ShiLianData>.Instance.ReInit ();

			r.Close ();
			fs.Close ();
	
			// Runs after CardList is loaded, so equipped UIDs are checked against the cards just
			// read.
			HeroEquipCheck ();
	}
}
