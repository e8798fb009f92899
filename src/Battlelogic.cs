/*
 * Runs a turn-based battle between a hero team and waves of enemies, and keeps the battle UI in
 * step with it. InitBattle reads the scene config for mapID, builds both sides and the hero panel,
 * then schedules the first Start state. After that, ChangeState and a per-frame Update drive a
 * timed state machine: ChangeState enters a state, does its work and sets stateTime, and Update
 * counts stateTime down and moves to the next state. PlaySkillBack, SelectSkillBack and EventBack
 * are callbacks that re-enter the loop after a skill, a skill pick or a shop visit. Gold, gutou
 * and item counts are stored with a per-battle random offset, so they must always be read through
 * the Get methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Resources;

public class Battlelogic : Singleton<Battlelogic>
{
    private UIScrollBar scrollBar;
	public bool bShowTeach;
	public Transform transform;
	/// <summary>
	/// Current phase of the state machine; EBattleState_null stops Update and also blocks the item
	/// buttons.
	/// </summary>
	public EBattleState battleState;
    public UILabel RoundLabel;
	public bool bSuccess;
	/// <summary>
	/// Stored as the real count minus grandom, because InitBattle starts it at -grandom. GetGoldNum
	/// adds grandom back.
	/// </summary>
	private int GoldNum;
	private int GutouNum;
	private UILabel goldLabel;
	private UILabel gutouLabel;
	public int currentStage;
    public int MaxStage;
	public int RoundNum;
	public SceneConfig sceneConfig;
	/// <summary>
	/// Set once a defeat has opened the revive offer, so a second defeat goes straight to the
	/// result screen.
	/// </summary>
	public bool bfuhuo;

    public int ShowAdTimes;
    /// <summary>
    /// Reset in InitBattle for each map: 3 on map 100, 1 on map 200, 2 on the others.
    /// </summary>
    public int ShowAdMaxTimes = 2;

	public BossData KongjianBossData;
    /// <summary>
    /// On map 200 this holds the round after the last skill pick. It stops the pick screen from
    /// reopening when RoundStart is re-entered on the same round.
    /// </summary>
    public int KongjianCheckRound;

    public BossData ShilaimuData;
    public int killShilaimuNum;
    /// <summary>
    /// Number of Shilaimu enemies spawned so far this battle. CreateShiLaimuEnemy stops spawning
    /// once it reaches 20.
    /// </summary>
    public int ShilaimuNum;


	public List<BUnitbase> HeroList = new List<BUnitbase>();
    public List<BUnitbase> EnemyList = new List<BUnitbase>();
	/// <summary>
	/// Extra allied jiubing units, at most two. They are cleared only in InitBattle, so they carry
	/// over from stage to stage.
	/// </summary>
	public List<BUnitbase> jiubingList = new List<BUnitbase>();
	/// <summary>
	/// Reward box counts for three tiers. Index 0 is the lowest tier and index 2 the highest, going
	/// by the roll bands in RewardBox.
	/// </summary>
	public int[] RewardBoxNum = new int[3];
	/// <summary>
	/// Adds the end-of-battle reward boxes. Leader 17 gets a bonus tier-0 box after stage 3. Card
	/// 97 adds a tier-2 box on victory, and card 96 shortens the roll interval. A long map played
	/// to its last stage adds one more tier-2 box.
	/// </summary>
	public void RewardBox(){
		if (Singleton<GameData>.Instance.TeamLeaderID == 17 && currentStage > 3) {
			RewardBoxNum [0] += 1;
		}
		bool bhave = false;
		for (int i = 0; i < Singleton<GameData>.Instance.TeamEquipCardUIDs.Length; i++) {
			if (Singleton<GameData>.Instance.TeamEquipCardUIDs [i] > 0) {
				CardData tempdata = Singleton<GameData>.Instance.GetItemData (Singleton<GameData>.Instance.TeamEquipCardUIDs [i]);
				if (tempdata.ID == 97 && bSuccess) {
					RewardBoxNum [2] += 1;
				} else if (tempdata.ID == 96) {
					bhave = true;
				}
			}
		}
		if (currentStage >= MaxStage && MaxStage>10) {
			RewardBoxNum [2] += 1;
		}
        // Sets the stage interval between random box rolls: 7 by default, 6 with leader 17 or card
        // 96, and 9 on map 100. The map 100 value wins over the others.
        int num = 7;
		if (Singleton<GameData>.Instance.TeamLeaderID == 17 || bhave) {
			num = 6;
		}
		if (mapID == 100) {
			num = 9;
		}
        // Rolls once at every multiple of num below currentStage. For example, with num 7 and
        // currentStage 20, it rolls at 7 and 14, giving two boxes. With num 6, it rolls at 6, 12
        // and 18. A roll below 40 gives tier 0, below 80 gives tier 1, and anything higher gives
        // tier 2.
        for (int i = num; i < currentStage; i+=num) {
			int rand = BattleFuncion.GetRandomPCT ();
			if (rand < 40) {
				RewardBoxNum [0] += 1;
			} else if (rand < 80) {
				RewardBoxNum [1] += 1;
			} else {
				RewardBoxNum [2] += 1;
			}
		}
	}
	/// <summary>
	/// Takes the real amount to add. The offset stored in GoldNum is unaffected because it is added
	/// to, not replaced.
	/// </summary>
	public void AddGoldNum(int num){
		GoldNum+=num;
		updateGoldShow ();
	}
	/// <summary>
	/// Removes the offset. For example, with grandom 150 and 30 gold earned, GoldNum is -120 and
	/// this returns 30.
	/// </summary>
	public int GetGoldNum(){
		return GoldNum + grandom;
	}
	public void AddGutouNum(int num){
		GutouNum+=num;
		updateGoldShow ();
	}
	public int GetGutouNum(){
		return GutouNum + grandom;
	}
	/// <summary>
	/// A null transform means no battle UI is bound, because ClearBattle nulls it. In that case the
	/// labels are left alone.
	/// </summary>
	void updateGoldShow(){
		if (transform == null) {
			return ;
		}
		goldLabel.text = GetGoldNum().ToString();
		gutouLabel.text = GetGutouNum().ToString();
	}
	/// <summary>
	/// Nulling transform first makes later gold updates skip the UI. The state change then halts
	/// Update.
	/// </summary>
	public void ClearBattle(){
		transform = null;
		ChangeState (EBattleState.EBattleState_null);
	}
	/// <summary>
	/// Per-battle offset that InitBattle redraws in the range 100–300. Before the first InitBattle
	/// it is -111 and the item slots are 0, so GetUseItemNum returns -111 until then.
	/// </summary>
	int grandom = -111;
	/// <summary>
	/// Counts for the three consumables, stored offset by -grandom: index 0 is the HP item, 1 the
	/// MP item and 2 the revive item. Index 2 is checked with GetUseItemNum(2) before a revive.
	/// </summary>
	int[] UseItemNum = new int[3];
	public int GetUseItemNum(int index){
		return UseItemNum [index]+grandom;
	}
	public void AddUseItemNum(int index, int num){
		UseItemNum [index] += num;
		UpdateUseItem ();
	}
    #region 战斗初始化
	public int mapID = 1;
	public int TimeScale = 1;
	/// <summary>
	/// Maps the speed setting to Unity's global Time.timeScale: 2 gives 1.35x, 4 gives 2x, and any
	/// other value gives 1x.
	/// </summary>
	public void SetTimeScale()
	{
		if (TimeScale == 2) {
			Time.timeScale = 1.35f;
		} else if (TimeScale == 4) {
			Time.timeScale = 2f;
		} else {
			Time.timeScale = 1f;
		}
	}
    /// <summary>
    /// Resets all per-battle state and must run before Update or any callback. It binds the
    /// BattleUI transform, spawns both teams, sets up the hero panel and item counts, and schedules
    /// the Start state 0.6s later.
    /// </summary>
    public void InitBattle()
    {
        KongjianCheckRound = 0;
		bfuhuo = false;
        ShilaimuNum = 0;
        killShilaimuNum = 0;
        ShowAdTimes = 0;
		// Every later transform.Find and label update depends on this binding, so it comes before
		// any UI work.
		transform = BattleUI.Instance.transform;
		transform.Find ("c/info/tip").localPosition = new Vector3 (-2170f, 515f, 0f);
		goldLabel = transform.Find ("top/m1/Label").gameObject.GetComponent<UILabel> ();
		gutouLabel = transform.Find ("top/m2/Label").gameObject.GetComponent<UILabel> ();
		// A fresh array, so the boxes from an earlier battle do not carry over.
		RewardBoxNum = new int[3];
        Singleton<BattleSkillManager>.Instance.Clear();
		Singleton<BattleSkillManager>.Instance.init ();
		HeroList.Clear ();
        sceneConfig = Singleton<DataManager>.Instance.GetSceneConfig(mapID);
        transform.Find("top/kongjianLabel").gameObject.SetActive(false);
        if (mapID == 100)
        {
            ShowAdMaxTimes = 3;
        }
        else if (mapID == 200)
        {
            ShowAdMaxTimes = 1;
            transform.Find("top/m1").gameObject.SetActive(false);
            transform.Find("top/m2").gameObject.SetActive(false);
        }
        else
        {
            ShowAdMaxTimes = 2;
        }
		if (mapID >= 100) {
			BattleUI.Instance.mono.SetUITexture (transform.Find ("c/info/Texture").gameObject.GetComponent<UITexture> (), "map3_iconpkg");
		}
        currentStage = 1;
		MaxStage = sceneConfig.Stagenum;
		jihuoEnmey = null;
		// A new offset is drawn before the counters are set to -grandom. Each count therefore
		// reads as 0 through its Get method.
		grandom = BattleFuncion.GetRandom (100, 300);
		GoldNum = -grandom;
		GutouNum = -grandom;
		bSuccess = false;
		updateGoldShow ();
		jiubingList.Clear ();

		transform.Find ("box").gameObject.SetActive (false);
		BattleUI.Instance.mono.AddClick (transform.Find ("box/box").gameObject, OpenBox);

        // Heroes are created before the hero panel (InitHeroInfo), because the panel looks up each
        // hero by PosIndex.
        CreateMyTeam();
        CreateEnemy();

        // Each item starts at an actual count of 2: -grandom + 2 read back through GetUseItemNum
        // gives 2.
        for (int i = 0; i < 3; i++)
        {
			UseItemNum [i] = -grandom + 2;
        }
		if (mapID == 200) {
			AudioTools.PlayMusic ("bossTheme_soundpkg", 1f,true);
		} else if(mapID==300){
			AudioTools.PlayMusic ("shilaimu_soundpkg", 1f,true);
		} else {
			AudioTools.PlayMusic ("battle_soundpkg", 1f,true);
		}
		//crad
		for (int i = 0; i < Singleton<GameData>.Instance.TeamEquipCardUIDs.Length; i++) {
			if (Singleton<GameData>.Instance.TeamEquipCardUIDs [i] > 0) {
				CardData tempdata = Singleton<GameData>.Instance.GetItemData (Singleton<GameData>.Instance.TeamEquipCardUIDs [i]);
				// Equipped cards add items: 88 and 89 add 4 and 8 HP items, 90 and 91 add 4 and 8
				// MP items, and 92 and 93 add 2 and 4 revive items. For example, a card 89 makes
				// the HP count 2 + 8 = 10.
				if (tempdata.ID == 88) {
					UseItemNum [0] += 4;
				} else if (tempdata.ID == 89) {
					UseItemNum [0] += 8;
				} else if (tempdata.ID == 90) {
					UseItemNum [1] += 4;
				} else if (tempdata.ID == 91) {
					UseItemNum [1] += 8;
				} else if (tempdata.ID == 92) {
					UseItemNum [2] += 2;
				} else if (tempdata.ID == 93) {
					UseItemNum [2] += 4;
				}
			}
		}
        RoundLabel = transform.Find("top/round").gameObject.GetComponent<UILabel>();
		transform.Find ("c/info/posl").gameObject.SetActive (false);
		transform.Find ("c/info/posr").gameObject.SetActive (false);
		battleState = EBattleState.EBattleState_null;
		transform.Find ("c/info/starteffect").gameObject.SetActive (false);
		transform.Find ("c/enemypos").localPosition = new Vector3(400f,0f,0f);
        // The timer disposes itself on its first tick, so Start is entered exactly once.
        Singleton<TimerManager>.Instance.Schedule(0.6f, delegate(Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            ChangeState(EBattleState.EBattleState_Start);
        }, true);
        
		InitHeroInfo ();
		UpdateStage ();
		RoundNum = 0;
		RoundLabel.text = Language.GetLanguage (Language.zhunbei);
		// PlayerPrefs returns 0 when the key is missing, so a first run is clamped to speed 1.
		TimeScale = PlayerPrefs.GetInt ("battlespeed");
		if (TimeScale < 1) {
			TimeScale = 1;
		}
		// The speed button cycles 1 → 2 → 4 → 1, saves the choice and applies it at once.
		BattleUI.Instance.mono.AddClick (transform.Find ("info2/Button").gameObject, delegate(GameObject go) {
		if(TimeScale==1){
				TimeScale = 2;
			}else if(TimeScale==2)
			{
				TimeScale = 4;
			}else{
				TimeScale = 1;
			}
			PlayerPrefs.SetInt("battlespeed",TimeScale);
			transform.Find ("info2/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.sudu)+"x"+TimeScale.ToString();
			SetTimeScale();
		});
		transform.Find ("info2/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.sudu)+"x"+TimeScale.ToString();
		SetTimeScale ();
		BattleUI.Instance.mono.AddClick (transform.Find ("info2/Button1").gameObject, SetAuto);
		if (!autoUseHPitem) {
			transform.Find ("info2/Button1/Label").gameObject.GetComponent<UILabel> ().text = Language.GetLanguage (Language.Auto) + " " + Language.GetLanguage (Language.guan);
		} else {
			transform.Find ("info2/Button1/Label").gameObject.GetComponent<UILabel> ().text = Language.GetLanguage (Language.Auto) + " " + Language.GetLanguage (Language.kai);
		}
		// Map 400 hides the item bar and auto button and sets all three items to an actual count
		// of 0, overriding the starting 2 and any card bonuses.
		if (mapID == 400) {
			transform.Find ("info2/itemGrid").gameObject.SetActive (false);
			transform.Find ("info2/Button1").gameObject.SetActive (false);
			UseItemNum[0] = -grandom;
			UseItemNum[1] = -grandom;
			UseItemNum[2] = -grandom;
		}
    }
	/// <summary>
	/// Toggles automatic HP-item use. UpdateHeroInfo checks the flag whenever a hero's bars are
	/// refreshed.
	/// </summary>
	void SetAuto(GameObject go){
		autoUseHPitem = !autoUseHPitem;
		UILabel temp = transform.Find ("info2/Button1/Label").gameObject.GetComponent<UILabel>();
		if (autoUseHPitem) {
			temp.text = Language.GetLanguage (Language.Auto)+" " + Language.GetLanguage (Language.kai);
			PopWordUI.Instance.Pop (Language.GetLanguage (Language.zidongtip), Color.green);
		} else {
			temp.text = Language.GetLanguage (Language.Auto)+" " + Language.GetLanguage (Language.guan);
		}
	}
    #endregion
    /// <summary>
    /// Enters a state and does its one-time work. Update later moves on when stateTime runs out.
    /// Several branches call ChangeState again right away, for example to End when ChectResult
    /// reports a winner, so a single call can pass through more than one state.
    /// </summary>
    public void ChangeState(EBattleState state)
	{
		battleState = state;
		switch (battleState)
		{
			case EBattleState.EBattleState_Start:
			TalkingDataManager.GetInstance().TDOnBegin(mapID * 100 + currentStage + "");
			// Two seconds of intro time before Update moves to RoundStart.
			stateTime = 2f;
			transform.Find ("c/info/tip").localPosition = new Vector3(-217f,5515f,0f);
				transform.Find ("c/enemypos").localPosition = new Vector3(400f,0f,0f);
				TweenPosition temp = transform.Find ("c/enemypos").gameObject.GetComponent<TweenPosition> ();
				temp.from = new Vector3(400f,0f,0f);
				temp.to = Vector3.zero;
				temp.ResetToBeginning();
				temp.PlayForward ();
			//
			RoundNum = 0;
			RoundLabel.text = Language.GetLanguage (Language.zhunbei);
			Singleton<BattleSkillManager>.Instance.init ();
			if (mapID != 400) {
				for (int i = 0; i < EnemyList.Count; i++) {
					EnemyList [i].ShowEnemyAppearEffect ();
				}
			}
			for (int i = 0; i < HeroList.Count; i++) {
				HeroList [i].TempAddAttack = 0;
				UpdateHeroAtt (HeroList [i]);
			}
			// Only stage 1 plays the start effect. Later stages give each living hero +5 MaxHP and
			// restore HP and MP between waves instead.
			if (currentStage == 1) {
				Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
				{
					Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
					transform.Find ("c/info/starteffect").gameObject.SetActive (true);
					TweenScale startscale = transform.Find ("c/info/starteffect").gameObject.GetComponent<TweenScale> ();
					startscale.ResetToBeginning ();
					startscale.PlayForward ();
					TweenAlpha startalpha = transform.Find ("c/info/starteffect").gameObject.GetComponent<TweenAlpha> ();
					startalpha.ResetToBeginning ();
					startalpha.PlayForward ();
				}, true);
			} else {
				for (int i = 0; i < HeroList.Count; i++) {
					HeroList [i].ChangAtt(EAttID.EAID_MaxHP,5);
					if (!HeroList [i].BDie ()) {
						// The heal is MaxHp × (0.2 + bonus pct / 100). For example, with MaxHp
						// 1000 and a bonus of 10, the hero gains 300 HP. The MP restore is 40% of
						// MaxMP.
						HeroList [i].IncHp ((int)(HeroList [i].MaxHp * (0.2f + HeroList [i].GetAtt (EAttID.EAID_battlestart_addhp_pct) * 0.01f)),null ,true,"");
						HeroList [i].IncMP ((int)(HeroList [i].MaxMP * 0.4f),null);
                        BattleFuncion.ShowEffect("HealOne_effectpkg", HeroList[i].ModelTrans, Vector3.zero, 1f);
					}
				}
			}
			// Each hero with the jiubing buff adds one jiubing, up to two in total. The new one
			// takes whichever of the two slots (0 or 1) the existing one does not use. A hero with
			// 9 or more stars gives it level 2.
			for (int i = 0; i < HeroList.Count; i++) {
				if (HeroList [i].buffManager.BHaveBuffType (EBuffType.BuffType_jiubing)&&jiubingList.Count<2) {
					int posindex = 0;
					if (jiubingList.Count > 0) {
						if (jiubingList [0].PosIndex == 0) {
							posindex = 1;
						} else {
							posindex = 0;
						}
					}
					Vector3 createpos = transform.Find ("c/info/jiubing/" + posindex.ToString ()).localPosition;
					Jiubing jiubing = new Jiubing (1, createpos);
					jiubing.PosIndex = posindex;
					if (Singleton<GameData>.Instance.GetHeroData(HeroList[i].ID).GetStarNum()>=9) {
						jiubing.Level = 2;
					} else {
						jiubing.Level = 1;
					}
					jiubing.LoadAndInstance();
					jiubingList.Add (jiubing);
				}
			}
			Singleton<BattleSkillManager>.Instance.BattleStartEffect ();
				break;
			// Checks for a winner, then starts a new round. Cooldowns and buffs tick, and bAction
			// is reset so every unit can act once this round.
			case EBattleState.EBattleState_RoundStart:
			transform.Find ("c/info/tip").localPosition = new Vector3(-217f,5515f,0f);
				if (ChectResult () > 0) {
					ChangeState (EBattleState.EBattleState_End);
				} else {
                    // On map 200, every fifth round pauses for a skill pick. At round 5,
                    // KongjianCheckRound becomes 6 and the kongjiantemp state waits. When
                    // SelectSkillBack re-enters RoundStart, 6 < 5 fails and the round goes on to
                    // 6.
                    if (mapID == 200 && RoundNum % 5 == 0 && KongjianCheckRound < RoundNum)
					{
                        KongjianCheckRound = RoundNum + 1;
                        SelectSkillUI.Instance.Open();
                        ChangeState(EBattleState.EBattleState_kongjiantemp);
						return;
					}
					RoundNum++;
					string roundlabeltext = Language.GetLanguage (Language.huihe)+"："+RoundNum.ToString();
					// On map 300 the round label shows "/20", and reaching round 21 ends the
					// battle as a Shilaimu success after 20 full rounds.
					if (mapID == 300)
					{
						roundlabeltext+="/20";
						if (RoundNum >= 21)
						{
                            ChangeState(EBattleState.EBattleState_shilaimu_success);
							return;
						}
					}
					RoundLabel.text = roundlabeltext;
					for (int i = 0; i < HeroList.Count; i++) {
						HeroList [i].bAction = false;
						HeroList [i].skillManager.UpdateCD ();
						HeroList [i].buffManager.UpdateRound ();
						UpdateHeroAtt (HeroList [i]);
					}
					for (int i = 0; i < EnemyList.Count; i++) {
						EnemyList [i].bAction = false;
						EnemyList [i].skillManager.UpdateCD ();
						EnemyList [i].buffManager.UpdateRound ();
						if (mapID == 200) {
							EnemyList [i].Updatekb (RoundNum);
						}
					}
                    // The first round waits 1s and later rounds wait 0.5s. On map 200, rounds 11,
                    // 21 and so on also wait 1s and show the kuangbao level RoundNum/10, for
                    // example 2 at round 21.
                    if (RoundNum == 1)
                    {
                        stateTime = 1f;
                    }
                    else if (mapID == 200 && RoundNum % 10 == 1 && RoundNum>10)
                    {
                        stateTime = 1f;
                        transform.Find("top/kongjianLabel").gameObject.SetActive(true);
                        transform.Find("top/kongjianLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kuangbao)+":"+(RoundNum/10).ToString();
                    }
                    else
                    {
                        stateTime = 0.5f;
                    }
                    Singleton<BattleSkillManager>.Instance.RoundEffect();
				}
				break;
			// Every living enemy whose usable skill is a normal skill acts at the same time and is
			// marked as having acted. If none acted, the wait is 0.2s instead of 1.5s.
			case EBattleState.EBattleState_Enemy_normalskill:
				if (ChectResult () > 0) {
					ChangeState (EBattleState.EBattleState_End);
				} else {
					transform.Find ("c/info/tip").localPosition = new Vector3(217f,515f,0f);
					transform.Find ("c/info/tip/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage (Language.difang);
					bool bhave = false;
					for (int i = 0; i < EnemyList.Count; i++) {
						if (!EnemyList [i].BDie ()) {
							SkillBase skillbase = EnemyList [i].skillManager.GetCanUseSkill ();
							if (skillbase != null && skillbase.bnormalskill) {
								EnemyList [i].bAction = true;
								EnemyList [i].PlayAction (skillbase);
								bhave = true;
							}
						}
					}
					if (!bhave) {
						stateTime = 0.2f;
					} else {
						stateTime = 1.5f;
					}
				}
				break;
			// Same as the enemy normal-skill phase, for heroes. Heroes marked here are skipped in
			// MyTeam_skill, so each hero uses either a normal or a special skill per round.
			case EBattleState.EBattleState_MyTeam_normalskill:
				transform.Find ("c/info/tip").localPosition = new Vector3(-217f,515f,0f);
				transform.Find ("c/info/tip/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage (Language.wofang);
				bool bheroattack = false;
				for (int i = 0; i < HeroList.Count; i++) {
					if (!HeroList [i].BDie ()) {
						SkillBase skillbase = HeroList [i].skillManager.GetCanUseSkill ();
						if (skillbase != null && skillbase.bnormalskill) {
							HeroList [i].bAction = true;
							HeroList [i].PlayAction (skillbase);
							bheroattack = true;
						}
					}
				}
				if (!bheroattack) {
					stateTime = 0.2f;
				} else {
					stateTime = 1.5f;
				}
				break;
			// Starts at most one enemy special skill, then returns. PlaySkillBack re-enters this
			// state to pick the next enemy that has not acted. When none are left, the round moves
			// to RoundStart.
			case EBattleState.EBattleState_Enemy_skill:
				if (ChectResult () > 0) {
					ChangeState (EBattleState.EBattleState_End);
				} else {
					// A 4s limit. If PlaySkillBack does not arrive in time, Update re-enters this
					// state and the already-marked unit is skipped.
					stateTime = 4f;
					for (int i = 0; i < EnemyList.Count; i++) {
						if (!EnemyList [i].bAction&&!EnemyList [i].BDie ()) {
							SkillBase skillbase = EnemyList [i].skillManager.GetCanUseSkill ();
							if (skillbase != null && !skillbase.bnormalskill&& !EnemyList [i].bAction) {
								EnemyList [i].bAction = true;
								EnemyList [i].PlayAction (skillbase);
								return;
							}
						}
					}
					ChangeState (EBattleState.EBattleState_RoundStart);
				}
				break;
			// Hero counterpart of Enemy_skill. When no hero has a special skill left, control
			// passes to the enemy normal-skill phase, so heroes always act before enemies within a
			// round.
			case EBattleState.EBattleState_MyTeam_skill:
				if (ChectResult () > 0) {
					ChangeState (EBattleState.EBattleState_End);
				}else
				{
					stateTime = 4f;
					for (int i = 0; i < HeroList.Count; i++) {
						if (!HeroList [i].bAction&&!HeroList [i].BDie()) {
							SkillBase skillbase = HeroList [i].skillManager.GetCanUseSkill ();
							if (skillbase != null&&!skillbase.bnormalskill) {
								HeroList [i].bAction = true;
								HeroList [i].PlayAction (skillbase);
								return;
							}
						}
					}
					ChangeState (EBattleState.EBattleState_Enemy_normalskill);
				}
				break;
			case EBattleState.EBattleState_End:
            if (battleState == EBattleState.EBattleState_shilaimu_success)
            {
                return;
            }
				#region 战斗失败处理，因为这里面可能战斗未胜负也可能已胜负，所以把部分代码放到这里
				// Result 1 means every enemy is dead and 2 means every hero is dead. Victory leads
				// to StageEndCheck after 1s. Defeat, after 1s, offers one revive through FuhuoUI,
				// except on map 400; otherwise the result screen opens.
				int chectresult = ChectResult ();
				if (chectresult == 1) {
                    Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
                    {
						Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
						StageEndCheck();
					}, true);
					TalkingDataManager.GetInstance().TDOnCompleted(mapID * 100 + currentStage + "");
				} else if (chectresult == 2) {
					TalkingDataManager.GetInstance ().TDOnFailed (mapID * 100 + currentStage + "", "失败");
					Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
					{
						Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
						if (!bfuhuo && mapID!=400) {
							bfuhuo = true;
							FuhuoUI.Instance.Open();
						} else {
							BattleResultUI.Instance.Open ();
						}
					}, true);
				} else {
                    Debug.LogError( "EBattleState_End error");
				}
				#endregion
                break;
            // Reached only from map 300's round limit. It opens the result screen without setting
            // bSuccess.
            case EBattleState.EBattleState_shilaimu_success:
                Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
                {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    BattleResultUI.Instance.Open();
                }, true);
                break;
            // A waiting state with no work and no Update branch. The battle stays here until
            // SelectSkillBack changes state.
            case EBattleState.EBattleState_kongjiantemp:

                break;
		}
	}
	/// <summary>
	/// Called when a unit's skill finishes. It re-enters the skill state for that unit's side: Hero
	/// goes to MyTeam_skill and any other unit type goes to Enemy_skill.
	/// </summary>
	public void PlaySkillBack(BUnitbase bunit)
	{
		if (bunit.unitType == EUnitType.Hero) {
			ChangeState (EBattleState.EBattleState_MyTeam_skill);
		} else {
			ChangeState (EBattleState.EBattleState_Enemy_skill);
		}
	}
	/// <summary>
	/// After a won wave, the last stage ends the battle as a success. Any other stage opens the
	/// skill pick, whose callback is SelectSkillBack.
	/// </summary>
	void StageEndCheck()
	{
		if (currentStage >= MaxStage) {
			bSuccess = true;
			BattleResultUI.Instance.Open ();
			return;
		}
		SelectSkillUI.Instance.Open ();
	}

    /// <summary>
    /// Runs after a 1s delay. Map 200 keeps fighting the same boss: it gives +10 MaxHP, 15% HP
    /// (plus bonus) and 15% MP, then resumes at RoundStart. Other maps go on to the next stage
    /// through CheckEvnet.
    /// </summary>
    public void SelectSkillBack()
    {
        Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
        {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
            if (mapID == 200)
            {
				Singleton<BattleSkillManager>.Instance.init ();
				for (int i = 0; i < HeroList.Count; i++) {
					HeroList [i].ChangAtt(EAttID.EAID_MaxHP,10);
					if (!HeroList [i].BDie ()) {
						HeroList [i].IncHp ((int)(HeroList [i].MaxHp * (0.15f + HeroList [i].GetAtt (EAttID.EAID_battlestart_addhp_pct) * 0.01f)),null,true,"");
						HeroList [i].IncMP ((int)(HeroList [i].MaxMP * 0.15f),null);
                        BattleFuncion.ShowEffect("HealOne_effectpkg", HeroList[i].ModelTrans, Vector3.zero, 1f);
					}
				}
                ChangeState(EBattleState.EBattleState_RoundStart);
            }
            else
            {
                CheckEvnet();
            }
        }, true);
    }
	/// <summary>
	/// On normal maps (mapID below 100), every eighth stage has an 80% chance (a roll below 80) to
	/// open the shop instead. EventBack then advances the stage when the shop closes.
	/// </summary>
	public void CheckEvnet(){
		bool bevent = false;
		if (mapID < 100 && currentStage % 8 == 0 && BattleFuncion.GetRandomPCT() < 80) {
			
			bevent = true;
		}
		if (bevent) {
			ShopUI.Instance.Open ();
			return;
		} 
		// The stage number is raised before the next wave is built, so CreateEnemy and
		// GetEnemyLevel see the new stage.
		currentStage += 1;
		ChangeToNextBattle ();
		UpdateStage ();
	}
	/// <summary>
	/// Delayed by 0.5s, then advances the stage just as CheckEvnet does.
	/// </summary>
	public void EventBack(){
        Singleton<TimerManager>.Instance.Schedule(0.5f, delegate(Timer timer)
        {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			currentStage += 1;
			ChangeToNextBattle ();
			UpdateStage ();
		}, true);
	}
	/// <summary>
	/// Maps 200, 300 and 400 hide the stage bar. Map 300 shows kills out of 20 instead; for
	/// example, 5 kills gives a width of 408 × 5 / 20 = 102.
	/// </summary>
	public void UpdateStage()
	{
		if (mapID == 200 || mapID == 300 || mapID == 400) {
			transform.Find ("top/bar").gameObject.SetActive (false);
			if (mapID == 300) {
				transform.Find ("top/shilaimu").gameObject.SetActive (true);
				transform.Find ("top/shilaimu/Label").gameObject.GetComponent<UILabel>().text = killShilaimuNum.ToString () + "/20";
				transform.Find ("top/shilaimu/bg/Sprite").gameObject.GetComponent<UISprite>().width = (int)(408f*killShilaimuNum/20);
			} else {
				transform.Find ("top/shilaimu").gameObject.SetActive (false);
			}
			return;
		}
		transform.Find ("top/bar").gameObject.SetActive (true);
		transform.Find ("top/shilaimu").gameObject.SetActive (false);
		transform.Find ("top/bar/bar2/Label").gameObject.GetComponent<UILabel> ().text = currentStage.ToString () + "/" + MaxStage.ToString ();
		// For example, stage 3 of 10 gives a bar width of 122 (408 × 3 / 10 = 122.4, truncated).
		// The marker moves from -200 + 400 × 2 / 10 = -120 to -80.
		transform.Find ("top/bar/bar").gameObject.GetComponent<UISprite>().width = (int)(408f*currentStage/MaxStage);
		transform.Find ("top/bar/bar2").localPosition = new Vector3 (-200+400*(currentStage-1) / (float)MaxStage,21f,0f);
		TweenPosition temp = transform.Find ("top/bar/bar2").gameObject.GetComponent<TweenPosition> ();
		temp.from = new Vector3 (-200 + 400 * (currentStage-1) / (float)MaxStage,21f,0f);
		temp.to = new Vector3 (-200 + 400 * (currentStage) / (float)MaxStage,21f,0f);
		temp.ResetToBeginning ();
		temp.PlayForward ();
	}
	/// <summary>
	/// Spawns the next wave off to the side and schedules Start 0.6s later. The Start state then
	/// tweens the enemies into place.
	/// </summary>
	void ChangeToNextBattle(){
        CreateEnemy();
		transform.Find ("c/enemypos").localPosition = new Vector3(400f,0f,0f);
        Singleton<TimerManager>.Instance.Schedule(0.6f, delegate(Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            ChangeState(EBattleState.EBattleState_Start);
        }, true);
    }
	/// <summary>
	/// Leaves the heroes alone when BattleUI's gameObject reports null.
	/// </summary>
	public void ReSetHeroAtt()
	{
		if (BattleUI.Instance.gameObject == null) {
			return;
		}
		for (int i = 0; i < HeroList.Count; i++) {
			HeroList [i].initAtt ();
		}

	}
    #region 战斗循环
	/// <summary>
	/// Not a Unity callback on this class; something must call it every frame. It advances all
	/// units and jiubing, then counts stateTime down by the frame time and moves on once it drops
	/// below 0.
	/// </summary>
	public void Update()
	{
		if (battleState == EBattleState.EBattleState_null) {
			return;
		}
		// Units are updated even during the waiting kongjiantemp and End states; only the state
		// transitions stop there.
		for (int i = 0; i < HeroList.Count; i++) {
			HeroList [i].Update ();
		}
		for (int i = 0; i < EnemyList.Count; i++) {
			EnemyList [i].Update ();
		}
		for (int i = 0; i < jiubingList.Count; i++) {
			jiubingList [i].Update ();
		}
		// Time.deltaTime is already scaled by Time.timeScale, so the speed setting also shortens
		// every state wait.
		this.stateTime -= Time.deltaTime;
		switch (this.battleState)
		{
			case EBattleState.EBattleState_Start:
				if (this.stateTime < 0.0)
				{
					this.ChangeState(EBattleState.EBattleState_RoundStart);
				}
				break;
			case EBattleState.EBattleState_RoundStart:
				if (this.stateTime < 0.0)
				{
					this.ChangeState(EBattleState.EBattleState_MyTeam_normalskill);
				}
				break;
			case EBattleState.EBattleState_Enemy_normalskill:
				if (this.stateTime < 0.0)
				{
					this.ChangeState(EBattleState.EBattleState_Enemy_skill);
				}
				break;
			case EBattleState.EBattleState_MyTeam_normalskill:
				if (this.stateTime < 0.0)
				{
					this.ChangeState(EBattleState.EBattleState_MyTeam_skill);
				}
				break;
			case EBattleState.EBattleState_Enemy_skill:
				// A timeout re-enters the same skill state to skip a skill that never called back.
				// The enemy side also logs an error.
				if (this.stateTime < 0.0)
				{
					Debug.LogError("强制结束技能");
					this.ChangeState(EBattleState.EBattleState_Enemy_skill);
				}
				break;
			case EBattleState.EBattleState_MyTeam_skill:
				if (this.stateTime < 0.0)
				{
					this.ChangeState(EBattleState.EBattleState_MyTeam_skill);
				}
				break;
		}
	}
    private float stateTime;
	private bool autoUseHPitem;
	/// <summary>
	/// Enemies are checked first, so if both sides are dead the result is 1 (victory). An empty
	/// EnemyList also counts as victory. The result is 0 while both sides have a living unit.
	/// </summary>
	int ChectResult(){
		bool benemyalive = false;
		for (int i = 0; i < EnemyList.Count; i++) {
			if (!EnemyList [i].BDie ()) {
				benemyalive = true;
			}
		}
		if (!benemyalive) {
			return 1;
		}
		bool bheroalive = false;
		for (int i = 0; i < HeroList.Count; i++) {
			if (!HeroList [i].BDie ()) {
				bheroalive = true;
			}
		}
		if (!bheroalive) {
			return 2;
		}
		return 0;
	}
    #endregion
    #region 创建角色
    /// <summary>
    /// Places one hero for each positive team id. The slot index becomes PosIndex, which the hero
    /// panel uses to find the hero.
    /// </summary>
    void CreateMyTeam()
    {
        for (int i = 0; i < Singleton<GameData>.Instance.TeamIdList.Length;i++ )
        {
            if (Singleton<GameData>.Instance.TeamIdList[i] > 0 )
            {
                // Spawn position is the posl anchor plus the slot child's local offset.
                Vector3 createpos = transform.Find("c/info/posl").localPosition + transform.Find("c/info/posl/" + i.ToString()).localPosition;
                BHero newhero = new BHero(Singleton<GameData>.Instance.TeamIdList[i], createpos);
                newhero.PosIndex = i;
                newhero.LoadAndInstance();
                HeroList.Add(newhero);
            }
        }
    }
	//怪物创建
	void CreateJingjichangEnemy()
	{
		// Map 100 waves. Every tenth stage spawns a single boss, with id 1000–1005, in the boss
		// slot.
		if (currentStage % 10 == 0) {
			Vector3 createpos = transform.Find ("c/info/posr").localPosition + transform.Find ("c/info/posr/-1").localPosition;
			Enemy newenemy = new Enemy (BattleFuncion.GetRandom (1000, 1005), createpos);
			newenemy.PosIndex = 1;
			newenemy.Level = GetEnemyLevel ();
			newenemy.LoadAndInstance ();
			EnemyList.Add (newenemy);
			return;
		}
		// Borrows the monster ranges of maps 1–3 in turn, changing every ten stages. For example,
		// stage 25 gives 25 / 10 % 3 + 1 = 3, and stage 35 gives 1.
		int mapid = currentStage / 10 % 3 + 1;
		SceneConfig tempsceneconfig = Singleton<DataManager>.Instance.GetSceneConfig(mapid);
		int frontid = 0;
		int backid = 0;

		frontid = BattleFuncion.GetRandom(tempsceneconfig.Monster_pro_id[0], tempsceneconfig.Monster_pro_id[1]);
		backid = BattleFuncion.GetRandom(tempsceneconfig.Monster_back_id[0], tempsceneconfig.Monster_back_id[1]);
		for (int i = 0; i < 6; i++)
		{
			Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/" + i.ToString()).localPosition;
			int monsterid = frontid;
			if (i > 2)
			{
				monsterid = backid;
			}
			// On every third stage, slot 4 is replaced by a random id from 500–527.
			if (i == 4 && currentStage % 3 == 0)
			{
				monsterid = BattleFuncion.GetRandom(500, 527);
			}

			Enemy newenemy = new Enemy(monsterid, createpos);
			newenemy.PosIndex = i;
			newenemy.Level = GetEnemyLevel();
			newenemy.LoadAndInstance();
			EnemyList.Add(newenemy);
		}
	}
    /// <summary>
    /// Clears the previous wave's objects and list, and drops the targeting mark, before building a
    /// new wave by map type.
    /// </summary>
    void CreateEnemy()
    {
        // Under enemypos; Start tweens this container from x = 400 to 0, which moves the whole
        // wave in.
        GlobalFunction.ClearChild(transform.Find("c/enemypos"));
        EnemyList.Clear();
        jihuoEnmey = null;
        if (mapID == 400)
        {
            CreateShiLianEnemy();
            return;
        }
		else if(mapID == 100)
		{
			CreateJingjichangEnemy ();
			return;
		}
        else if (mapID == 200)
        {
            Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/-1").localPosition;
            Enemy newenemy = new Enemy(KongjianBossData.ID, createpos);
            newenemy.PosIndex = 1;
            newenemy.Level = 10;
            newenemy.LoadAndInstance();
            EnemyList.Add(newenemy);
            return;
        }
        else if (mapID == 300)
        {
            CreateShiLaimuEnemy();
            return;
        }
        // The last stage of a normal map spawns only the scene boss in the boss slot (posr/-1,
        // PosIndex 1).
        if (currentStage == MaxStage)
        {
            Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/-1").localPosition;
            Enemy newenemy = new Enemy(sceneConfig.Bossid, createpos);
            newenemy.PosIndex = 1;
            newenemy.Level = GetEnemyLevel();
            newenemy.LoadAndInstance();
            EnemyList.Add(newenemy);
        }
        else
        {

            int frontid = 0;
            int backid = 0;
            // Stage 1 always uses the lowest front and back ids. Later stages draw within each
            // configured range.
            if (currentStage == 1)
            {
                frontid = sceneConfig.Monster_pro_id[0];
                backid = sceneConfig.Monster_back_id[0];
            }
            else
            {
                frontid = BattleFuncion.GetRandom(sceneConfig.Monster_pro_id[0], sceneConfig.Monster_pro_id[1]);
                backid = BattleFuncion.GetRandom(sceneConfig.Monster_back_id[0], sceneConfig.Monster_back_id[1]);
            }
            for (int i = 0; i < 6; i++)
            {
                Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/" + i.ToString()).localPosition;
                int monsterid = frontid;
                if (i > 2)
                {
                    monsterid = backid;
                }
                // Slots 0–2 are the front row and 3–5 the back row. On every third stage, slot 4
                // becomes an elite, or keeps the back id if the scene has no elites.
                if (i == 4 && currentStage % 3 == 0)
                {
                    monsterid = GetEliteID();
                    if (monsterid == 0)
                    {
                        monsterid = backid;
                    }
                }

                Enemy newenemy = new Enemy(monsterid, createpos);
                newenemy.PosIndex = i;
                newenemy.Level = GetEnemyLevel();
                newenemy.LoadAndInstance();
                EnemyList.Add(newenemy);
            }
        }
    }
    /// <summary>
    /// Builds the enemy side from ShiLianData's six hero slots and skips null entries. All spawned
    /// units are level 1.
    /// </summary>
    void CreateShiLianEnemy()
    {
        for(int i = 0;i<6;i++)
        {
            HeroData data = Singleton<ShiLianData>.Instance.Herodatas[i];
            if (data != null)
            {
                Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/" + i.ToString()).localPosition;
                ShiLianHero newhero = new ShiLianHero(data, createpos);
                newhero.PosIndex = i;
                newhero.Level = 1;
                newhero.LoadAndInstance();
                EnemyList.Add(newhero);
            }
        }
    }
    /// <summary>
    /// Map 300 spawning, capped at 20 in total. The first call fills all six slots with the chosen
    /// Shilaimu type. Later calls, made through RemoveEnemy, fill each empty slot with a random
    /// 600–606 enemy until the cap is reached.
    /// </summary>
    void CreateShiLaimuEnemy()
    {
        if (ShilaimuNum >= 20)
        {
            return;
        }
        if (EnemyList.Count == 0)
        {
            for (int i = 0; i < 6; i++)
            {
                Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/" + i.ToString()).localPosition;
                Enemy newenemy = new Enemy(ShilaimuListUI.Instance.mids[ShilaimuData.Index], createpos);
                newenemy.PosIndex = i;
                newenemy.Level = GetEnemyLevel();
                newenemy.LoadAndInstance();
                EnemyList.Add(newenemy);
                ShilaimuNum++;
            }
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                if (!BHaveEnemy(i) && ShilaimuNum < 20)
                {
                    Vector3 createpos = transform.Find("c/info/posr").localPosition + transform.Find("c/info/posr/" + i.ToString()).localPosition;
                    Enemy newenemy = new Enemy(BattleFuncion.GetRandom(600, 606), createpos);
                    newenemy.PosIndex = i;
                    newenemy.Level = GetEnemyLevel();
                    newenemy.LoadAndInstance();
                    EnemyList.Add(newenemy);
                    ShilaimuNum++;
                    BattleFuncion.ShowEffect("dl0" + BattleFuncion.GetRandom(23, 27).ToString() + "_diaoluo2_effectpkg", transform.Find("c/enemypos"), createpos, 1.0f);
                }
            }
        }
    }
    /// <summary>
    /// A slot counts as taken while any unit in EnemyList has that PosIndex.
    /// </summary>
    bool BHaveEnemy(int index)
    {
        for (int i = 0; i < EnemyList.Count; i++)
        {
            if (EnemyList[i].PosIndex == index)
            {
                return true;
            }
        }
        return false;
    }
	/// <summary>
	/// Picks a random positive id from the scene's elite list, or returns 0 when there is none.
	/// CreateEnemy treats 0 as "use the back id".
	/// </summary>
	int GetEliteID(){
		List<int> tempList = new List<int> ();
		for (int i = 0; i < sceneConfig.Monster_elite_id.Count; i++) {
			if (sceneConfig.Monster_elite_id [i] > 0) {
				tempList.Add (sceneConfig.Monster_elite_id [i]);
			}
		}
		if (tempList.Count > 0) {
			return tempList [BattleFuncion.GetRandom(0,tempList.Count-1)];
		} else {
			return 0;
		}
	}
	/// <summary>
	/// Map 100 grows faster the deeper the stage. For example, stage 25 gives 30 + 1 = 31, and
	/// stage 60 gives 72 + 3 + 2 + 1 + 1 = 79.
	/// </summary>
	public int GetEnemyLevel(){
		if (mapID == 100) {
			return (int)(currentStage*1.2f + currentStage/20 +currentStage/30 +currentStage/40 +currentStage/50);
		}
		else if (mapID == 300)
        {
			return ShilaimuData.GetLevel();
        }
		else
		{
			// Other maps start two levels higher for each map id. For example, map 3 stage 4 gives
			// 8. Map 5 adds stage/2 (stage 6 gives 8 + 6 + 3 = 17), and map 6 adds the stage again
			// (stage 6 gives 22).
			int tlevel = (mapID - 1) * 2 + currentStage;
			if (mapID == 5) {
				tlevel+= currentStage/2;
			}
			else if (mapID == 6) {
				tlevel+= (currentStage);
			} 
			return tlevel;
		}
    }
    #endregion
    /// <summary>
    /// Removes a dead enemy. On map 300 it also refills empty slots right away, so a wave keeps
    /// going until 20 have spawned.
    /// </summary>
    public void RemoveEnemy( BUnitbase enemy)
    {
        if (EnemyList.Contains(enemy))
        {
            EnemyList.Remove(enemy);
        }
        if (mapID == 300)
        {
            CreateShiLaimuEnemy();
        }
    }
    /// <summary>
    /// Map 200 has a single boss, so the first entry is taken as the boss. Returns 0 once the list
    /// is empty.
    /// </summary>
    public int GetKongjianBossLeftHP()
    {
        if (EnemyList.Count == 0)
        {
            return 0;
        }
        return EnemyList[0].HP;
    }
    /// <summary>
    /// Returns the living unit on the caster's own side with the lowest HP ratio; on a tie the
    /// earlier unit wins. Returns null if all are dead.
    /// </summary>
    public BUnitbase GetHeroMinHp(BUnitbase player)
    {
        BUnitbase tempresult = null;
        if (player.unitType == EUnitType.Hero)
        {
            for (int i = 0; i < HeroList.Count; i++)
            {
                if (!HeroList[i].BDie())
                {
                    if (tempresult == null)
                    {
                        tempresult = HeroList[i];
                    }
                    else if (tempresult.GetHPSliderValue() > HeroList[i].GetHPSliderValue())
                    {
                        tempresult = HeroList[i];
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < EnemyList.Count; i++)
            {
                if (!EnemyList[i].BDie())
                {
                    if (tempresult == null)
                    {
                        tempresult = EnemyList[i];
                    }
                    else if (tempresult.GetHPSliderValue() > EnemyList[i].GetHPSliderValue())
                    {
                        tempresult = EnemyList[i];
                    }
                }
            }
        }
        return tempresult;
    }
	/// <summary>
	/// Shakes the "c" container by shakexy pixels on both axes for the given time.
	/// </summary>
	public void ShakeEffect(float time=0.4f,int shakexy = 10){
		UIShakeMono shakemono = transform.Find ("c").gameObject.GetComponent<UIShakeMono> ();
		shakemono.shakex = shakexy;
		shakemono.shakey = shakexy;
		shakemono.Shake(time);
	}
	/// <summary>
	/// The enemy currently marked as a forced target. GetSkillTarget sends single-target attacks to
	/// it while it is alive.
	/// </summary>
	Enemy jihuoEnmey;
	/// <summary>
	/// Moves the mark. The effect object on the old target is found by its "jihuoeffect" name and
	/// destroyed. A copy of the jihuo template is placed under the new target with that same name,
	/// so the next call can find it.
	/// </summary>
	public void SetJIHuoEnemy( Enemy enemy)
	{
		if (jihuoEnmey == enemy) {
			return ;
		}
		if (jihuoEnmey != null && !jihuoEnmey.BDie()&&jihuoEnmey.ModelTrans!=null && jihuoEnmey.ModelTrans.Find ("jihuoeffect")!=null) {
            UnityEngine.Object.Destroy(jihuoEnmey.ModelTrans.Find("jihuoeffect").gameObject);
		}
		jihuoEnmey = enemy;
		GameObject tempresult = UnityEngine.Object.Instantiate(transform.Find("c/info/jihuo").gameObject);
		tempresult.transform.parent = jihuoEnmey.ModelTrans;
		tempresult.transform.localScale = Vector3.one;
		tempresult.transform.localPosition = Vector3.zero;
		tempresult.SetActive(true);
		tempresult.name = "jihuoeffect";
	}
    /// <summary>
    /// Resolves targets by type. Self returns the caster. The "all" types return every living unit
    /// of the chosen side. The "one" types return one random living unit, or an empty list if none
    /// are alive.
    /// </summary>
    public List<BUnitbase> GetSkillTarget(BUnitbase player, ETargetType type)
    {
		List<BUnitbase> TList = null;
		List<BUnitbase> tempresult = new List<BUnitbase>();
		if (type == ETargetType.ETarget_self)
		{
			tempresult.Add(player);
		}
		else if (type == ETargetType.ETarget_friend_all || type == ETargetType.ETarget_enemy_all)
		{
			if (type == ETargetType.ETarget_friend_all)
			{
				TList = (player.unitType == EUnitType.Hero) ? HeroList : EnemyList;
			}
			else
			{
				TList = (player.unitType == EUnitType.Hero) ? EnemyList : HeroList;
			}
			for (int i = 0; i < TList.Count; i++)
			{
				if (!TList[i].BDie())
				{
					tempresult.Add(TList[i]);
				}
			}
			// When the caster is a Monster, living jiubing are added to both the friend-all and
			// enemy-all results.
			if (player.unitType == EUnitType.Monster)
			{
				for (int p = 0; p < jiubingList.Count; p++)
				{
					if (!jiubingList[p].BDie())
					{
						tempresult.Add(jiubingList[p]);
					}
				}
			}
		}
		else if (type == ETargetType.ETarget_friend_one)
		{
			TList = new List<BUnitbase>();
			List<BUnitbase> sideList = (player.unitType == EUnitType.Hero) ? HeroList : EnemyList;
			for (int i = 0; i < sideList.Count; i++)
			{
				if (!sideList[i].BDie())
				{
					TList.Add(sideList[i]);
				}
			}
			if (TList.Count > 0)
			{
				tempresult.Add(TList[BattleFuncion.GetRandom(0, TList.Count - 1)]);
			}
		}
		else if (type == ETargetType.ETarget_enemy_one)
		{
			// A Monster's single-target attack goes to the first living jiubing before any hero.
			if (player.unitType == EUnitType.Monster && jiubingList.Count > 0)
			{
				for (int p = 0; p < jiubingList.Count; p++)
				{
					if (!jiubingList[p].BDie())
					{
						tempresult.Add(jiubingList[p]);
						return tempresult;
					}
				}
			}
			TList = new List<BUnitbase>();
			List<BUnitbase> sideList = (player.unitType == EUnitType.Hero) ? EnemyList : HeroList;
			for (int i = 0; i < sideList.Count; i++)
			{
				if (!sideList[i].BDie())
				{
					TList.Add(sideList[i]);
				}
			}
            // A living marked enemy that is among the valid targets is always chosen. A dead one
            // is cleared here.
            if (jihuoEnmey != null)
            {
                if (!jihuoEnmey.BDie())
                {
                    if (TList.Contains(jihuoEnmey))
                    {
                        tempresult.Add(jihuoEnmey);
                        return tempresult;
                    }
                }
                else
                {
                    jihuoEnmey = null;
                }   
            }
			// A roll below 55 prefers the front row (PosIndex 0–2) if any of it is alive.
			// Otherwise any living target can be picked.
			if (BattleFuncion.GetRandomPCT() < 55)
			{
				List<BUnitbase> frontList = new List<BUnitbase>();
				for (int i = 0; i < TList.Count; i++)
				{
					if (TList[i].PosIndex < 3)
					{
						frontList.Add(TList[i]);
					}
				}
				if (frontList.Count > 0)
				{
					tempresult.Add(frontList[BattleFuncion.GetRandom(0, frontList.Count - 1)]);
					return tempresult;
				}
			}
			if (TList.Count > 0)
			{
				tempresult.Add(TList[BattleFuncion.GetRandom(0, TList.Count - 1)]);
			}
		}
		return tempresult;
    }
	/// <summary>
	/// Builds one panel entry for each team slot by cloning the heroitem template. Each clone is
	/// named after its slot index, and the click handlers and UpdateHeroInfo find a clone by that
	/// name matched to the hero's PosIndex.
	/// </summary>
	public void InitHeroInfo(){
		GameObject Item = transform.Find ("info2/heroitem").gameObject;
		Transform Grid = transform.Find ("info2/ScrollView/Grid");
		// The template is switched on so the clones start active, then hidden again after the
		// loop.
		Item.SetActive (true);
		for (int i = 0; i < Singleton<GameData>.Instance.TeamIdList.Length;i++ ) {
			if (Singleton<GameData>.Instance.TeamIdList [i] > 0) {
				GameObject newitem = UnityEngine.Object.Instantiate (Item);
				newitem.transform.parent = Grid;
				newitem.name = i.ToString();
				newitem.transform.localScale = Vector3.one;
				BUnitbase hero = GetMyhero (i);
				HeroData hdata = Singleton<GameData>.Instance.GetHeroData (Singleton<GameData>.Instance.TeamIdList[i]);
				newitem.transform.Find ("Panel/name").gameObject.GetComponent<UILabel> ().text = hdata.heroConfig.Name + "·" + Language.GetLanguage (Language.profession [hdata.heroConfig.Profession])
				+Language.GetLanguage(Language.LevelN[hdata.Level]);
				newitem.transform.Find ("bar").gameObject.GetComponent<UISlider> ().value = hero.GetHPSliderValue ();
				newitem.transform.Find ("bar/num").gameObject.GetComponent<UILabel> ().text = hero.HP.ToString () + "/" + hero.MaxHp.ToString ();
				newitem.transform.Find ("bar1").gameObject.GetComponent<UISlider> ().value = hero.GetMPSliderValue ();
				newitem.transform.Find ("bar1/num").gameObject.GetComponent<UILabel> ().text = hero.MP.ToString () + "/" + hero.MaxMP.ToString ();

				BattleUI.Instance.mono.AddClick (newitem.transform.Find ("HP").gameObject, HPItemClick);
				BattleUI.Instance.mono.AddClick (newitem.transform.Find ("MP").gameObject, MPItemClick);
				BattleUI.Instance.mono.AddClick (newitem.transform.Find ("fuhuo").gameObject, FuhuoItemClick);
				string tmodel = hdata.heroConfig.Model;
				// The hero model loads asynchronously. The callback puts a copy under the entry
				// with its Animator turned off.
				Singleton<ResourceManager>.Instance.CreateResource(tmodel, delegate(int para, object lid)
				{
					GameObject result = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource(tmodel) as GameObject);
					result.transform.parent = newitem.transform.Find("hero/model");
					result.transform.localScale = Vector3.one;
					result.transform.localPosition = Vector3.zero;
					result.name = "hero";
					result.GetComponent<UIPanel>().depth = 400;
					result.GetComponent<Animator> ().enabled = false;
					hdata.InitHeroShow (result.transform);
				}, null, null);
				if (mapID == 400) {
					newitem.transform.Find ("HP").gameObject.SetActive (false);
					newitem.transform.Find ("MP").gameObject.SetActive (false);
					newitem.transform.Find ("fuhuo").gameObject.SetActive (false);
				}
				if (Singleton<GameData>.Instance.TeamIdList[i] == Singleton<GameData>.Instance.TeamLeaderID) {
					newitem.transform.Find ("Panel/leader").gameObject.SetActive (true);
				} else {
					newitem.transform.Find ("Panel/leader").gameObject.SetActive (false);
				}
			}
		}
		Item.SetActive (false);
		UpdateUseItem ();
	}
	/// <summary>
	/// Shows each item count with the grandom offset removed.
	/// </summary>
	void UpdateUseItem(){
		for (int i = 0; i < UseItemNum.Length; i++) {
			transform.Find("info2/itemGrid/"+i.ToString()+"/Label").gameObject.GetComponent<UILabel>().text = GetUseItemNum(i).ToString();
		}
	}
	/// <summary>
	/// Only works on a dead hero during an active battle. It uses one revive item and calls
	/// ReviveHero with 1f. With no revive items left, a red message is shown instead.
	/// </summary>
	void FuhuoItemClick(GameObject go){
		if (EBattleState.EBattleState_End == battleState||battleState==EBattleState.EBattleState_null) {
			return;
		}
		BUnitbase hero = GetMyhero (Convert.ToInt32( go.transform.parent.name));
		if (!hero.BDie ()) {
			return;
		}
		if (GetUseItemNum (2)>0) {
			UseItemNum[2]+=-1;
			UpdateUseItem ();
			(hero as BHero).ReviveHero (1f);
		} else {
			PopWordUI.Instance.Pop (Language.GetLanguage (Language.fuhuoshibuzu), Color.red);
		}
	}
	/// <summary>
	/// Uses one HP item on a living hero who is not at full HP: 300 HP with leader 5, 200 HP
	/// otherwise. Nothing happens when no items are left.
	/// </summary>
	void HPItemClick(GameObject go){
		BUnitbase hero = GetMyhero (Convert.ToInt32( go.transform.parent.name));
		if (hero.BDie () || EBattleState.EBattleState_End == battleState||battleState==EBattleState.EBattleState_null) {
			return;
		}
		if (hero.HP >= hero.MaxHp) {
			return;
		}
		if (GetUseItemNum (0)>0) {
			UseItemNum[0]+=-1;
			UpdateUseItem ();
			if (Singleton<GameData>.Instance.TeamLeaderID == 5) {
				hero.IncHp (300, null,true,"");
			} else {
				hero.IncHp (200, null,true,"");
			}
		}
	}
	/// <summary>
	/// Uses one MP item on a living hero who is not at full MP: 75 MP with leader 5, 50 MP
	/// otherwise.
	/// </summary>
	void MPItemClick(GameObject go){
		BUnitbase hero = GetMyhero (Convert.ToInt32( go.transform.parent.name));
		if (hero.BDie () || EBattleState.EBattleState_End == battleState||battleState==EBattleState.EBattleState_null) {
			return;
		}
		if (hero.MP >= hero.MaxMP) {
			return;
		}
		if (GetUseItemNum (1)>0) {
			UseItemNum[1]+=-1;
			UpdateUseItem ();
			if (Singleton<GameData>.Instance.TeamLeaderID == 5) {
				hero.IncMP (75, null);
			} else {
				hero.IncMP (50, null);
			}
		}
	}
	/// <summary>
	/// Returns null when no hero has that slot index.
	/// </summary>
	BUnitbase GetMyhero(int index){
		for (int i = 0; i < HeroList.Count; i++) {
			if (HeroList [i].PosIndex == index) {
				return HeroList [i];
			}
		}
		return null;
	}
	/// <summary>
	/// Refreshes a hero's bars. It is also where the auto-use setting acts: below 20% HP, one HP
	/// item is used (not on map 400).
	/// </summary>
	public void UpdateHeroInfo(BUnitbase hero){
		Transform item = transform.Find ("info2/ScrollView/Grid/"+hero.PosIndex.ToString());
		item.Find ("bar").gameObject.GetComponent<UISlider> ().value = hero.GetHPSliderValue ();
		item.Find ("bar/num").gameObject.GetComponent<UILabel> ().text = hero.HP.ToString () + "/" + hero.MaxHp.ToString ();
		item.Find ("bar1").gameObject.GetComponent<UISlider> ().value = hero.GetMPSliderValue ();
		item.Find ("bar1/num").gameObject.GetComponent<UILabel> ().text = hero.MP.ToString () + "/" + hero.MaxMP.ToString ();
		if (GetUseItemNum(0)>0&&autoUseHPitem&&hero.GetHPSliderValue()<0.2f && mapID!=400) {
			UseItemNum[0]+=-1;
			UpdateUseItem ();
			if (Singleton<GameData>.Instance.TeamLeaderID == 5) {
				hero.IncHp (300, null,true,"");
			} else {
				hero.IncHp (200, null,true,"");
			}
		}
	}
    public void UpdateHeroAtt(BUnitbase hero)
    {
		UILabel attlabel = transform.Find ("info2/ScrollView/Grid/"+hero.PosIndex.ToString()+"/att").gameObject.GetComponent<UILabel>();
		// Crit is shown capped at 80 and miss at 60. Only the displayed text is capped, not the
		// hero's stats.
		int tcrit = hero.GetAtt (EAttID.EAID_Crit);
		if (tcrit > 80) {
			tcrit = 80;
		} 
		int tmiss = hero.GetAtt (EAttID.EAID_Miss);
		if (tmiss > 60) {
			tmiss = 60;
		} 
		attlabel.text = Language.GetLanguage (Language.attName [(int)EAttID.EAID_AddAttack]) + ":" + hero.Attack.ToString () + "  "+
			Language.GetLanguage (Language.attName [(int)EAttID.EAID_Crit]) + ":" + tcrit.ToString () + "  "+
			Language.GetLanguage (Language.attName [(int)EAttID.EAID_Miss]) + ":" + tmiss.ToString ();
    }
	/// <summary>
	/// Swaps the HP and MP buttons for the revive button. SetHeroRevive swaps them back. Map 400
	/// keeps all three hidden.
	/// </summary>
	public void SetHeroDie(BUnitbase hero){
		if (mapID == 400) {
			return;
		}
		Transform item = transform.Find ("info2/ScrollView/Grid/"+hero.PosIndex.ToString());
		item.Find ("HP").gameObject.SetActive(false);
		item.Find ("MP").gameObject.SetActive(false);
		item.Find ("fuhuo").gameObject.SetActive(true);
	}
	public void SetHeroRevive(BUnitbase hero){
		if (mapID == 400) {
			return;
		}
		Transform item = transform.Find ("info2/ScrollView/Grid/"+hero.PosIndex.ToString());
		item.Find ("HP").gameObject.SetActive(true);
		item.Find ("MP").gameObject.SetActive(true);
		item.Find ("fuhuo").gameObject.SetActive(false);
	}
	/// <summary>
	/// Shows a closed box with a scale-in tween and resets bboxopen so it can be opened again.
	/// </summary>
	public void CreateBox(){
		transform.Find ("box/box").gameObject.GetComponent<UISprite>().spriteName = "box";
		transform.Find ("box").gameObject.SetActive (true);
		TweenScale temp = transform.Find ("box").gameObject.GetComponent<TweenScale> ();
		temp.from = Vector3.zero;
		temp.to = Vector3.one;
		temp.ResetToBeginning ();
		temp.PlayForward ();
		transform.Find ("box/Label").gameObject.GetComponent<UILabel>().text = "";
		bboxopen = false;
	}
	bool bboxopen;
	/// <summary>
	/// bboxopen stops repeat clicks from rolling again. The box hides 2s later unless CreateBox has
	/// reset the flag in the meantime.
	/// </summary>
	void OpenBox(GameObject go){
		if (bboxopen) {
			return;
		}
		bboxopen = true;
		transform.Find ("box/box").gameObject.GetComponent<UISprite>().spriteName = "boxopen";
        Singleton<TimerManager>.Instance.Schedule(2f, delegate(Timer timer)
        {
			Singleton<TimerManager>.Instance.Dispose (timer.onTimerTick);
			if (bboxopen) {
				transform.Find ("box").gameObject.SetActive (false);
			}
		}, true);
		transform.Find ("box/Label").gameObject.GetComponent<UILabel>().text = "";
		// Roll bands: below 5 gives every living hero +100 HP, below 10 gives +50 MP, below 35
		// gives gold, below 50 gutou, below 70 two HP items, below 90 two MP items, and anything
		// higher one revive item.
		int randompct = BattleFuncion.GetRandomPCT();
		if (randompct < 5) {
			for (int i = 0; i < HeroList.Count; i++) {
				if (!HeroList [i].BDie ()) {
					HeroList [i].IncHp(100,null,true,"");
				}
			}
			transform.Find ("box/Label").gameObject.GetComponent<UILabel>().text = "HP+100";
			transform.Find ("box/Label").gameObject.GetComponent<UILabel>().color = Color.green;
		} else if (randompct < 10) {
			for (int i = 0; i < HeroList.Count; i++) {
				if (!HeroList [i].BDie ()) {
					HeroList [i].IncMP(50,null);
				}
			}
			transform.Find ("box/Label").gameObject.GetComponent<UILabel>().text = "MP+50";
			transform.Find ("box/Label").gameObject.GetComponent<UILabel>().color = new Color(0f,220/255f,1f);
		} else if (randompct < 35) {
			// Gold scales with the stage: 50 + 2 × stage, so stage 10 gives 70. Gutou gives 20 +
			// stage.
			BattleGoldFlyManager.Instance.AddGold (transform.Find ("box").position,50+currentStage*2, 0);
		} else if (randompct < 50) {
			BattleGoldFlyManager.Instance.AddGutou (transform.Find ("box").position,20+currentStage, 0);
		} else if (randompct < 70) {
			BattleGoldFlyManager.Instance.AddXueping (transform.Find ("box").position, 2);
		} else if (randompct < 90) {
			BattleGoldFlyManager.Instance.Addmoping (transform.Find ("box").position, 2);
		} else {
			BattleGoldFlyManager.Instance.Addfuhuoshi (transform.Find ("box").position, 1);
		}
		
	}

}
