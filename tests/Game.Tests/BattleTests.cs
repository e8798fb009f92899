using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle (J07-J13, J33) and the save it leaves. All of it lies behind the stage map's check,
/// so each test begins at the screen the job starts from, opened directly, and drives it by taps.
/// </summary>
[Collection("Game")]
public class BattleTests : IDisposable
{
    public void Dispose()
    {
        // A test that failed while paused would leave the clock stopped for the next one.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// A new game with hero 2 beside the first start's hero 1 in the team; a strong team has both
    /// at level 5 and trained to HeroTrainUI's limits.
    /// </summary>
    private static GameData Team(bool strong)
    {
        GameFixture.Start();
        PanelManager.Instance.CloseAllPanel();
        GameFixture.NewGame();
        GameData data = Singleton<GameData>.Instance;
        data.AddHero(2);
        data.TeamIdList[0] = 2;
        foreach (HeroData hero in data.HeroDataList)
        {
            hero.Level = strong ? 5 : 1;
            hero.TrainData = strong ? (int[])HeroTrainUI.Instance.transMax.Clone() : new int[5];
        }
        Program.RunFrames(0.1f);
        return data;
    }

    /// <summary>
    /// What MainUI.Awake requests for the battle before the stage map opens.
    /// </summary>
    private static void MainUIRequests()
    {
        Singleton<ResourceManager>.Instance.CreateResource(GlobalVariable.HudTextName);
        Singleton<ResourceManager>.Instance.CreateResource("unitbase_modelpkg");
    }

    /// <summary>
    /// Opens the battle of a map as the stage map does, at a speed setting.
    /// </summary>
    private static Battlelogic OpenBattle(int mapID, int speed)
    {
        PlayerPrefs.SetInt("battlespeed", speed);
        MainUIRequests();
        Singleton<Battlelogic>.Instance.mapID = mapID;
        BattleUI.Instance.Open();
        Program.RunFrames(0.1f);
        return Singleton<Battlelogic>.Instance;
    }

    /// <summary>
    /// Runs frames until the object at the path is shown, for at most the given frame time.
    /// </summary>
    private static bool RunUntil(string path, float seconds)
    {
        for (float run = 0f; run < seconds; run += 0.1f)
        {
            if (Screen.Shown(path))
            {
                return true;
            }
            Program.RunFrames(0.1f);
        }
        return Screen.Shown(path);
    }

    /// <summary>
    /// The stage map's play button. Its panel can't be opened (PlayUI.Awake quits at the check), so
    /// its handler, PlayUI.GotoBattle, is called on the screen's logic, with the stage that
    /// PlayUI.InitMap puts under the button: the player's StageID.
    /// </summary>
    private static void GotoBattle()
    {
        typeof(PlayUI).GetField("currentStage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PlayUI.Instance, Singleton<GameData>.Instance.StageID);
        typeof(PlayUI).GetMethod("GotoBattle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PlayUI.Instance, new object[] { null });
    }

    [Fact]
    public void StoryStageStartsFromTheStageMapAndRunsItsRoundsToAWin()
    {
        GameData data = Team(false);
        // A summoning card (87) on hero 1's part slot.
        data.AddItem(87);
        CardData horn = data.CardList[data.CardList.Count - 1];
        horn.bEquip = true;
        data.GetHeroData(1).EquipCardUID[3] = horn.UID;
        string save = Taps.SaveFile;
        FileUtils.DeleteFile(save);
        PlayerPrefs.SetInt("battlespeed", 1);

        MainUIRequests();
        GotoBattle();
        Assert.True(FileUtils.FileExists(save));
        Assert.True(RunUntil("BattleUI/top/pause", 1f));
        Battlelogic battle = Singleton<Battlelogic>.Instance;
        Assert.Equal(1, battle.mapID);
        Assert.Equal(2, battle.HeroList.Count);
        Assert.Equal(6, battle.EnemyList.Count);
        Program.RunFrames(1f);
        Assert.Single(battle.jiubingList);
        // A tap on a back-row enemy makes it the heroes' target.
        Taps.Tap("BattleUI/c/enemypos/enemy_5");
        Assert.True(Screen.Shown("BattleUI/c/enemypos/enemy_5/jihuoeffect"));
        BUnitbase marked = battle.EnemyList.Find(e => e.PosIndex == 5);
        for (float run = 0f; run < 120f && battle.EnemyList.Count == 6; run += 0.1f)
        {
            Program.RunFrames(0.1f);
        }
        Assert.True(marked.BDie());

        Assert.True(RunUntil("SelectSkillUI", 120f));
        Assert.Empty(battle.EnemyList);
        Assert.True(battle.RoundNum > 1);
        Assert.Equal(1, battle.currentStage);
        // The six kills count for the monsters-killed achievement.
        Assert.Equal(6, data.ChengjiuData[2]);
        // The loot flew to the counters.
        Assert.True(battle.GetGoldNum() > 0);
        Assert.Equal(battle.GetGoldNum().ToString(), Screen.Text("BattleUI/top/m1/Label"));
        // The stage's begin and end are reported with its mission id, map 1 stage 1.
        List<string> reports = TalkingDataManager.GetInstance().Events;
        Assert.Equal(new[] { "OnBegin 101", "OnCompleted 101" }, reports.GetRange(reports.Count - 2, 2));
        // A drop of 20 gold and 7 bones reaches the counters whole.
        int gold = battle.GetGoldNum(), bones = battle.GetGutouNum();
        BattleGoldFlyManager.Instance.AddGold(Vector3.zero, 20);
        BattleGoldFlyManager.Instance.AddGutou(Vector3.zero, 7);
        Program.RunFrames(1f);
        Assert.Equal(new[] { gold + 20, bones + 7 }, new[] { battle.GetGoldNum(), battle.GetGutouNum() });
    }

    [Fact]
    public void ABuffRunningOutLetsTheNextBuffCountItsRound()
    {
        Team(false);
        BUnitbase hero = OpenBattle(1, 4).HeroList[0];
        // A freeze of one round (109), then a bleed of three (107).
        Buff freeze = hero.buffManager.AddBuff(109, null);
        Buff bleed = hero.buffManager.AddBuff(107, null);
        hero.buffManager.UpdateRound();
        hero.buffManager.UpdateRound();
        Assert.DoesNotContain(freeze, hero.buffManager.buffList);
        Assert.Equal(2, bleed.currentBuffTime);
    }

    [Fact]
    public void HpDamageBonusAddsTheCastersHpToItsHit()
    {
        Team(false);
        Battlelogic battle = OpenBattle(1, 4);
        Program.RunFrames(1f);
        BUnitbase hero = battle.HeroList[0];
        // A bonus of the whole HP, with no MP left.
        hero.ChangAtt(EAttID.EAID_skill_addHPdamage, 100);
        hero.DecMp(hero.MP);
        Assert.True(new Skill_normal(1000, hero).GetDamage(battle.EnemyList[0]).Damage >= hero.HP);
    }

    [Fact]
    public void CurseAndPoisonDartStrikeWhenTheirEffectHasNotLoadedInTime()
    {
        Team(false);
        Battlelogic battle = OpenBattle(1, 4);
        Program.RunFrames(1f);
        BUnitbase hero = battle.HeroList[0];
        // The effects of the 0.3 s step are asked for at the cast, and no frame runs to load them.
        Singleton<ResourceManager>.Instance.ReleaseResource("w_hongxi_effectpkg");
        Singleton<ResourceManager>.Instance.ReleaseResource("toudu_effectpkg");
        SkillBase curse = new Skill_nvwu_26(26, hero), dart = new Skill_toudu_56(56, hero);
        curse.OnPlay();
        dart.OnPlay();
        for (float run = 0f; run < 0.5f; run += Time.deltaTime)
        {
            curse.Update();
            dart.Update();
        }
        Assert.True(curse.TargetList[0].buffManager.BHaveBuffType(EBuffType.BuffType_zuzhou));
        Assert.True(battle.EnemyList.TrueForAll(e => e.buffManager.BHaveBuffType(EBuffType.BuffType_zhongdu)));
    }

    [Fact]
    public void StageMapRefusesABattleWithOneHeroInTheTeam()
    {
        GameFixture.Start();
        PanelManager.Instance.CloseAllPanel();
        GameFixture.NewGame();
        Program.RunFrames(0.1f);

        GotoBattle();
        Program.RunFrames(1f);
        Assert.Null(Screen.Find("BattleUI"));
        Assert.True(Screen.Popped(Language.GetLanguage(Language.duiwurenshubuzu2ren)));
    }

    [Fact]
    public void WonRunPaysGoldBonesChestsDiamondsAndProgressAndItsSaveLoadsBack()
    {
        GameData data = Team(true);
        // A summoning card (87) on each hero's part slot.
        foreach (HeroData hero in data.HeroDataList)
        {
            data.AddItem(87);
            data.CardList[data.CardList.Count - 1].bEquip = true;
            hero.EquipCardUID[3] = data.CardList[data.CardList.Count - 1].UID;
        }
        Battlelogic battle = OpenBattle(1, 4);
        // Each stage won offers the skill choice; the merchant may come after stage 8.
        for (float run = 0f; run < 600f && !Screen.Shown("BattleResultUI"); run += 0.5f)
        {
            Program.RunFrames(0.5f);
            // The skeletons, however they die and come again, never stand on one spot.
            Assert.Equal(battle.jiubingList.Count, battle.jiubingList.Select(j => j.startPosition).Distinct().Count());
            if (Screen.Shown("SelectSkillUI/info/Grid/0/Button"))
            {
                Taps.Tap("SelectSkillUI/info/Grid/0/Button");
            }
            if (Screen.Shown("ShopUI/B/info/Sprite2/Button"))
            {
                Taps.Tap("ShopUI/B/info/Sprite2/Button");
            }
        }
        Assert.True(battle.bSuccess);
        Assert.Equal(10, battle.currentStage);
        int gold = battle.GetGoldNum();
        Assert.True(gold > 0);
        Assert.Equal(gold, data.GetGold());
        Assert.Equal(battle.GetGutouNum(), data.GetBone());
        Assert.Equal(10, data.GetDiamond());
        // One chest for the 7 stages passed, beside the first start's one of each kind.
        Assert.Equal(4, data.GetItemNum(1000) + data.GetItemNum(1001) + data.GetItemNum(1002));
        Assert.Equal(2, data.StageID);
        Assert.Equal(0, data.StageProgressNum);

        // What the results saved is what the next start loads.
        int[] chests = { data.GetItemNum(1000), data.GetItemNum(1001), data.GetItemNum(1002) };
        GameFixture.NewGame();
        data.Load();
        Assert.Equal(gold, data.GetGold());
        Assert.Equal(battle.GetGutouNum(), data.GetBone());
        Assert.Equal(10, data.GetDiamond());
        Assert.Equal(chests, new[] { data.GetItemNum(1000), data.GetItemNum(1001), data.GetItemNum(1002) });
        Assert.Equal(2, data.StageID);
        Assert.Equal(new[] { 2, 1, 0, 0, 0, 0 }, data.TeamIdList);
        Assert.Equal(5, data.GetHeroData(2).Level);
        Assert.Equal(HeroTrainUI.Instance.transMax, data.GetHeroData(2).TrainData);

        // The ad pays the gold and bones once more; continue goes back to the main menu, whose
        // stage map quits the game at its check.
        Taps.Tap("BattleResultUI/info/movie");
        Assert.Equal(2 * gold, data.GetGold());
        Assert.Equal(2 * battle.GetGutouNum(), data.GetBone());
        Assert.False(Screen.Shown("BattleResultUI/info/movie"));
        Taps.Tap("BattleResultUI/info/jixu");
        Assert.Null(GameObject.Find("AppMain"));
    }

    [Fact]
    public void PauseStopsTheBattleResumeGoesOnAtItsSpeedAndQuitEndsInTheResults()
    {
        GameData data = Team(false);
        Battlelogic battle = OpenBattle(1, 2);
        // A skill chosen earlier in the run, as SelectSkillUI's pick adds it.
        BattleSkillConfig skill = Singleton<DataManager>.Instance.GetBattleSkillConfigTable().Data[0];
        Singleton<BattleSkillManager>.Instance.AddBattleSkill(skill.Id);
        Program.RunFrames(4f);

        Taps.Tap("BattleUI/top/pause");
        Assert.Equal(0f, Time.timeScale);
        int round = battle.RoundNum;
        EBattleState state = battle.battleState;
        Program.RunFrames(10f);
        Assert.Equal(round, battle.RoundNum);
        Assert.Equal(state, battle.battleState);
        Assert.Equal(skill.Name, Screen.Text("BattlePauseUI/info/ScrollView/Grid/0/name"));
        Taps.Tap("BattlePauseUI/info/ScrollView/Grid/0");
        Assert.Equal(UITools.GetBattleSkillDesc(skill, 1), Screen.Text("BattlePauseUI/info/desc"));

        Taps.Tap("BattlePauseUI/info/jixu");
        Assert.Null(Screen.Find("BattlePauseUI"));
        Assert.Equal(1.35f, Time.timeScale);
        Program.RunFrames(5f);
        Assert.True(battle.RoundNum > round);

        Taps.Tap("BattleUI/top/pause");
        Taps.Tap("BattlePauseUI/info/jieshu");
        Taps.Tap("MessageBoxUI/ButtonConfim/Button");
        Assert.True(Screen.Shown("BattleResultUI"));
        Assert.Null(Screen.Find("BattlePauseUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(EBattleState.EBattleState_null, battle.battleState);
        Assert.False(battle.bSuccess);
        Assert.Equal(battle.GetGoldNum(), data.GetGold());
        Assert.Equal(0, data.GetDiamond());
    }

    [Fact]
    public void SpeedCyclesAndIsKeptForTheNextBattleAndPotionsServeTheHeroTheyAreTappedFor()
    {
        GameData data = Team(false);
        // A team card (88) brings 4 more HP potions.
        data.AddItem(88);
        data.TeamEquipCardUIDs[0] = data.CardList[data.CardList.Count - 1].UID;
        Battlelogic battle = OpenBattle(1, 1);
        string speed = Language.GetLanguage(Language.sudu) + "x";

        // Potions, once the battle has begun and before the first round's blows (hero 1 is in team
        // slot 1).
        Program.RunFrames(0.6f);
        BUnitbase hero = battle.HeroList.Find(h => h.ID == 1);
        Assert.Equal("6", Screen.Text("BattleUI/info2/itemGrid/0/Label"));
        Taps.QuickTaps("BattleUI/info2/ScrollView/Grid/1/HP", 1);
        Assert.Equal("6", Screen.Text("BattleUI/info2/itemGrid/0/Label"));
        hero.DecHp(new DamageResult { Damage = 250, Type = EDamageType.Normal });
        Taps.QuickTaps("BattleUI/info2/ScrollView/Grid/1/HP", 1);
        Assert.Equal(hero.MaxHp - 50, hero.HP);
        Assert.Equal("5", Screen.Text("BattleUI/info2/itemGrid/0/Label"));
        hero.DecMp(80);
        Taps.QuickTaps("BattleUI/info2/ScrollView/Grid/1/MP", 1);
        Assert.Equal(hero.MaxMP - 30, hero.MP);
        Assert.Equal("1", Screen.Text("BattleUI/info2/itemGrid/1/Label"));
        Assert.False(Screen.Shown("BattleUI/info2/ScrollView/Grid/1/fuhuo"));
        hero.DecHp(new DamageResult { Damage = hero.HP, Type = EDamageType.Normal });
        Assert.True(RunUntil("BattleUI/info2/ScrollView/Grid/1/fuhuo", 1f));
        Taps.QuickTaps("BattleUI/info2/ScrollView/Grid/1/fuhuo", 1);
        Assert.Equal(hero.MaxHp, hero.HP);
        Assert.Equal("1", Screen.Text("BattleUI/info2/itemGrid/2/Label"));
        Assert.True(Screen.Shown("BattleUI/info2/ScrollView/Grid/1/HP"));
        // With auto on, a hero whose HP falls below a fifth takes an HP potion by itself.
        Taps.QuickTaps("BattleUI/info2/Button1", 1);
        Assert.Equal(Language.GetLanguage(Language.Auto) + " " + Language.GetLanguage(Language.kai), Screen.Text("BattleUI/info2/Button1/Label"));
        hero.DecHp(new DamageResult { Damage = hero.MaxHp - 10, Type = EDamageType.Normal });
        Assert.Equal(210, hero.HP);
        Assert.Equal("4", Screen.Text("BattleUI/info2/itemGrid/0/Label"));
        Taps.QuickTaps("BattleUI/info2/Button1", 1);

        Assert.Equal(speed + "1", Screen.Text("BattleUI/info2/Button/Label"));
        Assert.Equal(1f, Time.timeScale);
        Taps.Tap("BattleUI/info2/Button");
        Assert.Equal(speed + "2", Screen.Text("BattleUI/info2/Button/Label"));
        Assert.Equal(1.35f, Time.timeScale);
        Taps.Tap("BattleUI/info2/Button");
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("battlespeed"));

        BattleUI.Instance.CloseBattle();
        Program.RunFrames(0.1f);
        BattleUI.Instance.Open();
        Program.RunFrames(0.1f);
        Assert.Equal(speed + "4", Screen.Text("BattleUI/info2/Button/Label"));
        Assert.Equal(2f, Time.timeScale);
        Taps.Tap("BattleUI/info2/Button");
        Assert.Equal(speed + "1", Screen.Text("BattleUI/info2/Button/Label"));
        Assert.Equal(1f, Time.timeScale);
    }

    private static string[] Offered()
    {
        return new[] { Screen.Text("SelectSkillUI/info/Grid/0/name"), Screen.Text("SelectSkillUI/info/Grid/1/name"), Screen.Text("SelectSkillUI/info/Grid/2/name") };
    }

    [Fact]
    public void SkillChoiceAfterAStageRerollsForAnAdAndItsPickLeadsIntoTheNextStage()
    {
        Team(true);
        Battlelogic battle = OpenBattle(1, 4);
        Assert.True(RunUntil("SelectSkillUI/info/ad/bg", 120f));
        Assert.Equal(Language.GetLanguage(Language.chongzhijineng) + "(0/2)", Screen.Text("SelectSkillUI/info/ad/Label"));
        string[] first = Offered();
        Taps.Tap("SelectSkillUI/info/ad/bg");
        Assert.Equal(1, battle.ShowAdTimes);
        Assert.False(Screen.Shown("SelectSkillUI/info/ad"));
        Assert.Empty(Offered().Intersect(first));

        // The pick is learned, but for the one that heals at once.
        BattleSkillConfig picked = Singleton<DataManager>.Instance.GetBattleSkillConfigTable().Data.First(c => c.Name == Offered()[2]);
        Taps.Tap("SelectSkillUI/info/Grid/2/Button");
        Assert.Null(Screen.Find("SelectSkillUI"));
        Assert.Equal(picked.Type == (int)EBattleSkillType.EBST_keepHeroHp ? 0 : 1, Singleton<BattleSkillManager>.Instance.GetBattleSkillNum(picked.Id));
        Program.RunFrames(1f);
        Assert.Equal(2, battle.currentStage);
        Assert.Equal(6, battle.EnemyList.Count);
        Assert.NotEqual(EBattleState.EBattleState_End, battle.battleState);
    }

    [Fact]
    public void SkillRerollsStopAtTheBattlesLimitAndComeBackInTheNextBattle()
    {
        Team(true);
        OpenBattle(1, 4);
        for (int i = 0; i < 3; i++)
        {
            SelectSkillUI.Instance.Open();
            Program.RunFrames(0.1f);
            Assert.Equal(i < 2, Screen.Shown("SelectSkillUI/info/ad"));
            if (i < 2)
            {
                Assert.Equal(Language.GetLanguage(Language.chongzhijineng) + "(" + i + "/2)", Screen.Text("SelectSkillUI/info/ad/Label"));
                Taps.Tap("SelectSkillUI/info/ad/bg");
            }
            SelectSkillUI.Instance.CloseUI();
            Program.RunFrames(0.1f);
        }

        BattleUI.Instance.CloseBattle();
        Program.RunFrames(0.1f);
        OpenBattle(1, 4);
        SelectSkillUI.Instance.Open();
        Program.RunFrames(0.1f);
        Assert.True(Screen.Shown("SelectSkillUI/info/ad"));
    }

    [Fact]
    public void MerchantGivesAnItemForAnAdSellsForDiamondsRefusesWithoutAndLeadsIntoTheNextStage()
    {
        GameData data = Team(true);
        Battlelogic battle = OpenBattle(1, 4);
        // A stage won: the merchant opens where Battlelogic.CheckEvnet opens it, after the skill
        // choice (closed here without a pick).
        Assert.True(RunUntil("SelectSkillUI", 120f));
        SelectSkillUI.Instance.CloseUI();
        ShopUI.Instance.Open();
        Program.RunFrames(0.1f);
        int cards = data.CardList.Count;

        Taps.Tap("ShopUI/info/Grid/0/Sprite1/Button");
        Assert.Equal(cards + 1, data.CardList.Count);
        Assert.True(Screen.Shown("ShopUI/info/Grid/0/haveLabel"));
        Taps.QuickTaps("ShopUI/info/Grid/1/Sprite2/Button", 1);
        Assert.Equal(cards + 1, data.CardList.Count);
        Assert.True(Screen.Popped(Language.GetLanguage(Language.zhanshibuzu)));
        data.AddDiamond(40);
        Taps.Tap("ShopUI/info/Grid/1/Sprite2/Button");
        Assert.Equal(cards + 2, data.CardList.Count);
        Assert.Equal(10, data.GetDiamond());
        Assert.Equal("10", Screen.Text("ShopUI/info/diamond/Label"));
        Assert.False(Screen.Shown("ShopUI/info/Grid/1/Sprite2"));

        string save = Taps.SaveFile;
        FileUtils.DeleteFile(save);
        Taps.Tap("ShopUI/B/info/Sprite2/Button");
        Assert.Null(Screen.Find("ShopUI"));
        Assert.True(FileUtils.FileExists(save));
        Assert.Equal(2, battle.currentStage);
        Assert.Equal(6, battle.EnemyList.Count);
    }

    [Fact]
    public void ReviveByDiamondsIsRefusedWithoutThemAndBringsTheTeamBackIntoTheBattle()
    {
        GameData data = Team(false);
        Battlelogic battle = OpenBattle(6, 4);
        Assert.True(RunUntil("FuhuoUI/info/Button1", 300f));
        Assert.True(battle.HeroList.TrueForAll(h => h.BDie()));

        Taps.Tap("FuhuoUI/info/Button1");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.zhanshibuzu)));
        Assert.True(battle.HeroList.TrueForAll(h => h.BDie()));
        data.AddDiamond(30);
        Taps.Tap("FuhuoUI/info/Button1");
        Assert.Null(Screen.Find("FuhuoUI"));
        Assert.Equal(0, data.GetDiamond());
        Assert.True(battle.HeroList.TrueForAll(h => !h.BDie()));
        Assert.Equal(2f, Time.timeScale);
        int round = battle.RoundNum;
        Program.RunFrames(3f);
        Assert.True(battle.RoundNum > round);
    }

    [Fact]
    public void AdReviveBringsTheTeamBackAtAThirdAndTheNextLossEndsInTheResults()
    {
        Team(false);
        Battlelogic battle = OpenBattle(6, 4);
        Assert.True(RunUntil("FuhuoUI/info/Button", 300f));
        Taps.QuickTaps("FuhuoUI/info/Button", 1);
        Assert.True(battle.HeroList.TrueForAll(h => h.HP > 0 && h.HP <= h.MaxHp * 0.3f + 1));
        Program.RunFrames(1f);
        Assert.Null(Screen.Find("FuhuoUI"));

        Assert.True(RunUntil("BattleResultUI", 300f));
        Assert.Null(Screen.Find("FuhuoUI"));
        Assert.True(battle.HeroList.TrueForAll(h => h.BDie()));
    }

    [Fact]
    public void ReviveOfferRunsOutAfterItsCountdownIntoTheResults()
    {
        Team(false);
        Battlelogic battle = OpenBattle(6, 4);
        Assert.True(RunUntil("FuhuoUI", 300f));
        Program.RunFrames(5.5f);
        Assert.Equal("0", Screen.Text("FuhuoUI/info/count"));
        Program.RunFrames(1f);
        Assert.True(Screen.Shown("BattleResultUI"));
        Assert.True(battle.HeroList.TrueForAll(h => h.BDie()));
    }
}
