/*
 * Tests the activity screens end to end, driving them the way a player would. Each test starts
 * with Economy.NewGame and sets fields on the GameData, Battlelogic and ShiLianData singletons to
 * set up its case. It then taps named UI objects by slash paths with Taps.Tap and checks what
 * Screen finds, shows, pops or reads. Play, AssertBattleOn, Results and Continue chain one
 * activity's round trip: press an entry, check and close the battle it starts, fake that battle's
 * end on BattleResultUI, then leave the results. [Collection("Game")] keeps these tests from
 * running in parallel with others in that collection, since the state they touch sits in shared
 * Singleton instances. Map IDs 100, 200, 300 and 400 mark the arena, bosses, slimes and trials.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The activity jobs behind the stage map's check (J29-J32, J34): the events tab, the arena, world
/// bosses, the slime dungeon, the trials tower and the codex. Their rewards are paid by
/// BattleResultUI, opened with the battle state a finished battle leaves.
/// </summary>
[Collection("Game")]
public class ActivityTests
{
    private static GameData Data
    {
        get { return Singleton<GameData>.Instance; }
    }

    private static Battlelogic Battle
    {
        get { return Singleton<Battlelogic>.Instance; }
    }

    /// <summary>
    /// The events tab with item index (1 arena, 2 bosses, 3 slimes, 4 trials) chosen and played.
    /// </summary>
    private static void Play(int item)
    {
        // Opening is skipped while the events tab is still on screen, as it is after a refused
        // tap, so a test can call Play again straight away; the frames run after Open let the
        // panel build before its buttons are tapped.
        if (Screen.Find("ActivityUI") == null)
        {
            ActivityUI.Instance.Open();
            Program.RunFrames(0.5f);
        }
        Taps.Tap("ActivityUI/info/item" + item);
        Taps.Tap("ActivityUI/info/play/Button");
    }

    /// <summary>
    /// Asserts a battle on the map has begun in place of the events, then ends it.
    /// </summary>
    private static void AssertBattleOn(int mapID)
    {
        Assert.NotNull(Screen.Find("BattleUI"));
        Assert.Null(Screen.Find("ActivityUI"));
        Assert.Equal(mapID, Battle.mapID);
        // RunFrames(2) lets the battle run before CloseBattle, and the short run after lets the
        // close take effect before the test goes on.
        Program.RunFrames(2);
        BattleUI.Instance.CloseBattle();
        Program.RunFrames(0.1f);
    }

    /// <summary>
    /// The results of a battle on the map, the gold and bones picked up in it zero, until their
    /// continue button shows.
    /// </summary>
    private static void Results(int mapID, bool success)
    {
        // Closing every panel first means only the results are open, whatever screen the test left
        // behind.
        PanelManager.Instance.CloseAllPanel();
        Battle.mapID = mapID;
        Battle.bSuccess = success;
        // Adding the negative of each count sets it to zero (35 gold picked up plus -35 gives 0),
        // so picked-up gold and Gutou add nothing to what the tests then check.
        Battle.AddGoldNum(-Battle.GetGoldNum());
        Battle.AddGutouNum(-Battle.GetGutouNum());
        BattleResultUI.Instance.Open();
        Program.RunFrames(1.6f);
    }

    /// <summary>
    /// The results' continue button, back to the main menu.
    /// </summary>
    private static void Continue()
    {
        // MainUI has to exist after leaving, even in the boss and slime tests where their list
        // also shows afterwards.
        Taps.Tap("BattleResultUI/info/jixu");
        Assert.NotNull(Screen.Find("MainUI"));
        Assert.Null(Screen.Find("BattleResultUI"));
    }

    [Fact]
    public void TheArenaOpensAfterStage1WithFourHeroesInTheTeam()
    {
        Economy.NewGame();
        Play(1);
        // On a new game the arena is refused with the stage-1 message. StageID 2 gets past that
        // check, so the next refusal is the team-size one, and no battle starts.
        Assert.True(Screen.Popped(Language.GetLanguage(Language.tongguanfuben1kaiqi)));
        Data.StageID = 2;
        Play(1);
        Assert.True(Screen.Popped(Language.GetLanguage(Language.duiwurenshubuzu6ren)));
        Assert.Null(Screen.Find("BattleUI"));

        // The entry's tip button opens InfoTipUI with its description; tapping the tip's
        // background closes it.
        Taps.Tap("ActivityUI/info/item1/tip");
        Assert.True(Screen.Shown("InfoTipUI/info/des1"));
        Taps.Tap("InfoTipUI/bg");
        Assert.Null(Screen.Find("InfoTipUI"));

        for (int id = 2; id <= 4; id++)
        {
            // Heroes 2, 3 and 4 are added and placed at those same indices of TeamIdList, which
            // lets the third Play start the arena on map 100.
            Data.AddHero(id);
            Data.TeamIdList[id] = id;
        }
        Play(1);
        AssertBattleOn(100);
        Economy.AssertSaved();
    }

    [Fact]
    public void WorldBossesOpenAfterStage2AndTheFirstBossLeadsToItsBattle()
    {
        Economy.NewGame();
        // StageID 2 still refuses the bosses. At 3 the list opens with six bosses and all six
        // attempts, and only 1101 can be fought while 1102 shows its lock.
        Data.StageID = 2;
        Play(2);
        Assert.True(Screen.Popped(Language.GetLanguage(Language.tongguanfuben2kaiqi)));
        Data.StageID = 3;
        Play(2);
        Assert.Equal(6, Screen.Find("BossListUI/info/ScrollView/Grid").transform.childCount);
        Assert.Equal("6/6", Screen.Text("BossListUI/info/time/num"));
        Assert.True(Screen.Shown("BossListUI/info/ScrollView/Grid/1101/Sprite1/Button"));
        Assert.True(Screen.Shown("BossListUI/info/ScrollView/Grid/1102/lock"));
        Assert.False(Screen.Shown("BossListUI/info/ScrollView/Grid/1102/Sprite1"));

        Taps.Tap("BossListUI/info/ScrollView/Grid/1101/Sprite1/Button");
        // Assert.Same requires the battle to hold the very BossData object that GetBossData
        // returns, not a copy.
        Assert.Same(Data.GetBossData(1101), Battle.KongjianBossData);
        Assert.Null(Screen.Find("BossListUI"));
        AssertBattleOn(200);
        // Entering the battle spends no attempt; the count only drops when the results are shown,
        // as the kill test's fall from 6 to 5 shows.
        Assert.Equal(6, Data.BossTimes);
    }

    [Fact]
    public void BossAttemptsComeBackOneEvery600SecondsUpTo6AndNoneLeftIsRefused()
    {
        Economy.NewGame();
        int now = Economy.Now();
        Data.BossTimes = 0;
        Data.BossTimesAddTime = now - 1300;
        BossListUI.Instance.Open();
        Program.RunFrames(0.5f);
        // Two whole periods are added; the stamp keeps the 100 s left over.
        Assert.Equal("2/6", Screen.Text("BossListUI/info/time/num"));
        Assert.Equal(now - 100, Data.BossTimesAddTime);
        Assert.True(Screen.Shown("BossListUI/info/time/times"));
        BossListUI.Instance.CloseUI();

        // 5 attempts with 1200 s gone would reach 5 + 2 = 7, past the cap. So the count stops at
        // 6, the stamp is cleared to 0 and the countdown is hidden.
        Data.BossTimes = 5;
        Data.BossTimesAddTime = now - 1200;
        BossListUI.Instance.Open();
        Program.RunFrames(0.5f);
        Assert.Equal(6, Data.BossTimes);
        Assert.Equal(0, Data.BossTimesAddTime);
        Assert.False(Screen.Shown("BossListUI/info/time/times"));

        // With no attempts left the tap is refused with a popup, no battle starts and the list
        // stays open.
        Data.BossTimes = 0;
        Taps.Tap("BossListUI/info/ScrollView/Grid/1101/Sprite1/Button");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.cishubuzu)));
        Assert.Null(Screen.Find("BattleUI"));
        Assert.NotNull(Screen.Find("BossListUI"));
    }

    [Fact]
    public void KillingABossPaysItsChestsAndDiamondsUnlocksTheNextAndReturnsToTheList()
    {
        Economy.NewGame();
        BossData boss = Data.GetBossData(1101);
        Battle.KongjianBossData = boss;
        // A win with boss 1101 in the battle data brings item 1002 to 3 (against 1 after the loss
        // in the next test). It also pays 100 diamonds, spends an attempt, unlocks 1102 and raises
        // the boss from level 10 to 15 at full HP.
        Results(200, true);

        Assert.Equal(3, Data.GetItemNum(1002));
        Assert.Equal(100, Data.GetDiamond());
        Assert.Equal(5, Data.BossTimes);
        Assert.Contains(1102, Data.OpenBossIDList);
        Assert.Equal(15, boss.GetLevel());
        Assert.Equal(boss.GetBossMaxHP(), boss.getBossCurrentHP());
        // The range allows a few seconds between setting the cooldown and reading it.
        Assert.InRange(boss.GetBossLefeCDTime(), 1795, 1800);
        Economy.AssertSaved();

        Continue();
        // Back in the list, the killed boss shows its times object instead of its fight button,
        // 1102's button now shows, and the battle's boss data is cleared.
        Assert.True(Screen.Shown("BossListUI/info/ScrollView/Grid/1101/times"));
        Assert.False(Screen.Shown("BossListUI/info/ScrollView/Grid/1101/Sprite1"));
        Assert.True(Screen.Shown("BossListUI/info/ScrollView/Grid/1102/Sprite1/Button"));
        Assert.Null(Battle.KongjianBossData);
    }

    [Fact]
    public void ABossLeftAliveKeepsItsHPAndUnlocksNothing()
    {
        Economy.NewGame();
        BossData boss = Data.GetBossData(1101);
        // The surviving enemy's 1000 HP is what the boss keeps after the loss. Its level stays at
        // 10, no diamonds are paid, 1102 stays locked, and an attempt is still spent.
        Enemy left = new Enemy(1101, Vector3.zero);
        left.HP = 1000;
        Battle.KongjianBossData = boss;
        Battle.EnemyList.Add(left);
        Results(200, false);

        Assert.Equal(1000, boss.getBossCurrentHP());
        Assert.Equal(10, boss.GetLevel());
        Assert.Equal(0, Data.GetDiamond());
        Assert.Equal(1, Data.GetItemNum(1002));
        Assert.Equal(5, Data.BossTimes);
        Assert.DoesNotContain(1102, Data.OpenBossIDList);
        Economy.AssertSaved();
    }

    [Fact]
    public void TheSlimeDungeonOpensAfterStage3AndItsFirstLevelLeadsToItsBattle()
    {
        Economy.NewGame();
        Data.ShilaimuTimes = 6;
        Data.StageID = 3;
        Play(3);
        Assert.True(Screen.Popped(Language.GetLanguage(Language.tongguanfuben3kaiqi)));
        Data.StageID = 4;
        Play(3);
        // Five levels are listed; level 0 is playable and level 1 is locked.
        Assert.Equal(5, Screen.Find("ShilaimuListUI/info/ScrollView/Grid").transform.childCount);
        Assert.Equal("6/6", Screen.Text("ShilaimuListUI/info/time/num"));
        Assert.True(Screen.Shown("ShilaimuListUI/info/ScrollView/Grid/0/Sprite1/Button"));
        Assert.True(Screen.Shown("ShilaimuListUI/info/ScrollView/Grid/1/lock"));

        // 0 attempts refuse the level. 1 attempt is enough, and the battle gets level 0's own
        // ShilaimuData object.
        Data.ShilaimuTimes = 0;
        Taps.Tap("ShilaimuListUI/info/ScrollView/Grid/0/Sprite1/Button");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.cishubuzu)));
        Assert.Null(Screen.Find("BattleUI"));

        Data.ShilaimuTimes = 1;
        Taps.Tap("ShilaimuListUI/info/ScrollView/Grid/0/Sprite1/Button");
        Assert.Same(Data.GetShilaimuData(0), Battle.ShilaimuData);
        AssertBattleOn(300);
    }

    [Fact]
    public void TwentySlimesPayTheLevelsGoldAndOpenTheNextLevelAndEveryRunSpendsAnAttempt()
    {
        Economy.NewGame();
        Data.ShilaimuTimes = 6;
        // With level 1 the highest open one, 20 kills on it win. The balance reaches 20000 gold,
        // the open index moves to 2, attempts go from 6 to 5, and level 1's data reads 25.
        Data.ShilaimuOpenIndex = 1;
        Battle.ShilaimuData = Data.GetShilaimuData(1);
        Battle.killShilaimuNum = 20;
        Results(300, true);
        Assert.Equal(20000, Data.GetGold());
        Assert.Equal(2, Data.ShilaimuOpenIndex);
        Assert.Equal(5, Data.ShilaimuTimes);
        Assert.Equal(25, Data.GetShilaimuData(1).GetLevel());
        Economy.AssertSaved();

        // A replay of an earlier level one slime short pays no gold and opens nothing.
        Battle.ShilaimuData = Data.GetShilaimuData(0);
        Battle.killShilaimuNum = 19;
        Results(300, false);
        Assert.Equal(20000, Data.GetGold());
        Assert.Equal(2, Data.ShilaimuOpenIndex);
        // The failed run still costs an attempt: 5 becomes 4.
        Assert.Equal(4, Data.ShilaimuTimes);

        // After Continue the list shows level 2 playable and level 3 locked, matching the open
        // index of 2, and the battle's slime data is cleared.
        Continue();
        Assert.True(Screen.Shown("ShilaimuListUI/info/ScrollView/Grid/2/Sprite1/Button"));
        Assert.True(Screen.Shown("ShilaimuListUI/info/ScrollView/Grid/3/lock"));
        Assert.Null(Battle.ShilaimuData);
    }

    [Fact]
    public void TheTrialsShowTheEnemyTeamReRollItAndLeadToItsBattle()
    {
        Economy.NewGame();
        // From layer 11 on every enemy hero holds a card.
        Singleton<ShiLianData>.Instance.Layer = 11;
        Singleton<ShiLianData>.Instance.Init();
        Data.StageID = 4;
        Play(4);
        // The label is the cengshu text, a colon and the layer number; all six team slots show a
        // hero.
        Assert.Equal(Language.GetLanguage(Language.cengshu) + ":11", Screen.Text("ShiLianUI/info/layer/Label"));
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Screen.Shown("ShiLianUI/info/teamGrid/" + i + "/hero"));
        }
        HeroData first = Singleton<ShiLianData>.Instance.Herodatas[0];
        Taps.Tap("ShiLianUI/info/teamGrid/0/hero");
        Assert.Equal(first.heroConfig.Name, Screen.Text("ShiLianHeroInfoUI/info/title"));
        // FindIndex gives the first card slot holding a UID above 0. A result of -1 would mean no
        // card, which the layer set above rules out.
        int slot = System.Array.FindIndex(first.EquipCardUID, uid => uid > 0);
        Taps.Tap("ShiLianHeroInfoUI/info/hero/card/" + slot);
        Assert.Equal(Singleton<ShiLianData>.Instance.GetCardData(first.EquipCardUID[slot]).Config.Name, Screen.Text("CardInfoUI/info/card/name"));
        // The enemy's card opens without its button row, and closing both pages returns to
        // ShiLianUI.
        Assert.False(Screen.Shown("CardInfoUI/info/btnGrid"));
        Taps.Tap("CardInfoUI/bg");
        Taps.Tap("ShiLianHeroInfoUI/B/info/Sprite2/Button");
        Assert.Null(Screen.Find("ShiLianHeroInfoUI"));

        // The re-roll replaces the team objects but keeps the layer. Each name label must read the
        // hero's name, '·', its profession text and its LevelN entry.
        Taps.Tap("ShiLianUI/info/changeButton");
        Assert.NotSame(first, Singleton<ShiLianData>.Instance.Herodatas[0]);
        Assert.Equal(11, Singleton<ShiLianData>.Instance.Layer);
        for (int i = 0; i < 6; i++)
        {
            HeroData hero = Singleton<ShiLianData>.Instance.Herodatas[i];
            string name = hero.GetName() + "·" + Language.GetLanguage(Language.profession[hero.heroConfig.Profession]) + Language.LevelN[hero.Level];
            Assert.Equal(name, Screen.Text("ShiLianUI/info/teamGrid/" + i + "/hero/name"));
        }

        Taps.Tap("ShiLianUI/info/Button");
        Assert.Null(Screen.Find("ShiLianUI"));
        AssertBattleOn(400);
    }

    [Fact]
    public void ATrialsWinClimbsALayerAndPays2000BonesUpToLayer60AndALossNothing()
    {
        Economy.NewGame();
        // A loss at the starting layer 1 moves nothing and pays no bones.
        Results(400, false);
        Assert.Equal(1, Singleton<ShiLianData>.Instance.Layer);
        Assert.Equal(0, Data.GetBone());

        HeroData before = Singleton<ShiLianData>.Instance.Herodatas[0];
        // A win climbs one layer, pays 2000 and rolls a new team, as the changed Herodatas[0]
        // object shows.
        Results(400, true);
        Assert.Equal(2, Singleton<ShiLianData>.Instance.Layer);
        Assert.Equal(2000, Data.GetBone());
        Assert.NotSame(before, Singleton<ShiLianData>.Instance.Herodatas[0]);
        Economy.AssertSaved();

        // At layer 60 a win leaves the layer at 60. After Continue the label ends in (Max), and
        // mapID reads 1, not the 400 that Results set.
        Singleton<ShiLianData>.Instance.Layer = 60;
        Results(400, true);
        Assert.Equal(60, Singleton<ShiLianData>.Instance.Layer);
        Continue();
        Assert.Equal(Language.GetLanguage(Language.cengshu) + ":60(Max)", Screen.Text("ShiLianUI/info/layer/Label"));
        Assert.Equal(1, Battle.mapID);
    }

    [Fact]
    public void TheCodexListsHeroesMonstersAndCardsAndOpensTheirPages()
    {
        Economy.NewGame();
        TujianUI.Instance.Open();
        Program.RunFrames(0.5f);
        // The grid holds 21 hero entries, and the entry named 3 opens the page of the hero with ID
        // 3.
        Assert.Equal(21, Screen.Find("TujianUI/info/1/ScrollView/Grid").transform.childCount);
        Taps.Tap("TujianUI/info/1/ScrollView/Grid/3");
        Assert.Equal(Singleton<DataManager>.Instance.GetHeroData(3).Name, Screen.Text("HeroCardInfoUI/info/title"));
        Taps.Tap("HeroCardInfoUI/B/info/Sprite2/Button");
        Assert.Null(Screen.Find("HeroCardInfoUI"));
        // The entry's tip child opens HeroTipUI with the same hero's name, closed by tapping its
        // background.
        Taps.Tap("TujianUI/info/1/ScrollView/Grid/3/tip");
        Assert.Equal(Singleton<DataManager>.Instance.GetHeroData(3).Name, Screen.Text("HeroTipUI/title"));
        Taps.Tap("HeroTipUI/bg");

        Taps.Tap("TujianUI/tab/2");
        Assert.False(Screen.Shown("TujianUI/info/1"));
        // The monster tab colours the label of the first scene's boss red.
        int boss = Singleton<DataManager>.Instance.GetSceneConfig(1).Bossid;
        Assert.Equal(Color.red, Screen.Find("TujianUI/info/2/ScrollView/Grid/" + boss).transform.GetComponentInChildren<UILabel>().color);

        Taps.Tap("TujianUI/tab/3");
        // The card tab holds 36 entries; entry 13 opens ShowCardUI with its name, and the shouji
        // button closes it.
        Assert.Equal(36, Screen.Find("TujianUI/info/3/ScrollView/Grid").transform.childCount);
        Taps.Tap("TujianUI/info/3/ScrollView/Grid/13");
        Assert.Equal("屠龙剑:", Screen.Text("ShowCardUI/info/card/name"));
        Taps.Tap("ShowCardUI/info/shouji/Button");
        Assert.Null(Screen.Find("ShowCardUI"));
    }
}
