/*
 * Drives the hero, team, card and achievement screens by tapping paths under the UI root and
 * reading them back through Screen. Each test first resets GameData with GameFixture.NewGame, then
 * seeds gold, items or heroes directly on that shared singleton. It reaches a screen from the
 * title through OpenHeroInfo or GameFixture.Title, taps, and checks both the data and the labels
 * shown. Uid maps a card ID to the UID of its first copy in CardList, and Listed reads the card
 * picker's grid, whose children are named by UID.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Heroes, the team, cards and achievements from the title screen and the team screen (J14-J17,
/// J19-J22, J28).
/// </summary>
[Collection("Game")]
public class HeroTests
{
    private static GameData Data
    {
        get { return Singleton<GameData>.Instance; }
    }

    /// <summary>
    /// The hero's info from the title screen's hero list.
    /// </summary>
    private static void OpenHeroInfo(int id)
    {
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/hero");
        Taps.Tap("HeroListUI/info/ScrollView/Grid/" + id);
    }

    private static int Uid(int id)
    {
        // First throws when no card with that ID is owned.
        return Data.CardList.First(c => c.ID == id).UID;
    }

    /// <summary>
    /// The cards the card picker lists, by UID.
    /// </summary>
    private static int[] Listed()
    {
        Transform grid = Screen.Find("SelectCardUI/info/ScrollView/Grid").transform;
        // Child names are parsed as UIDs and sorted, so the display order does not affect the
        // comparison.
        return Enumerable.Range(0, grid.childCount).Select(i => int.Parse(grid.GetChild(i).name)).OrderBy(u => u).ToArray();
    }

    [Fact]
    public void HeroListShowsEveryHeroAndOpensTheirInfo()
    {
        GameFixture.NewGame();
        Data.AddHero(3);
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/hero");
        // Every hero is listed, owned or not; the lock shows only on heroes not owned.
        Assert.Equal(GameData.AllHeroNum, Screen.Find("HeroListUI/info/ScrollView/Grid").transform.childCount);
        Assert.False(Screen.Shown("HeroListUI/info/ScrollView/Grid/3/lock"));
        Assert.True(Screen.Shown("HeroListUI/info/ScrollView/Grid/2/lock"));

        Taps.Tap("HeroListUI/info/ScrollView/Grid/3");
        Assert.Equal("巨剑士", Screen.Text("HeroInfoUI/info/title"));
        // The owned hero 3 shows the Sprite6 button, while the unowned hero 2 lacks Sprite6
        // entirely.
        Assert.True(Screen.Shown("HeroInfoUI/B/info/Sprite6/Button"));
        Taps.Tap("HeroInfoUI/B/info/Sprite2/Button");
        Taps.Tap("HeroListUI/info/ScrollView/Grid/2");
        Assert.Equal("剑盾卫士", Screen.Text("HeroInfoUI/info/title"));
        Assert.False(Screen.Shown("HeroInfoUI/B/info/Sprite6"));
    }

    [Fact]
    public void HeroInfoMakesALeaderAndRemovesOthersFromTheTeam()
    {
        GameFixture.NewGame();
        Data.AddHero(2);
        // A new game has hero 1 in slot 1; putting hero 2 in slot 0 gives the team [2, 1, 0, 0, 0,
        // 0].
        Data.TeamIdList[0] = 2;
        OpenHeroInfo(2);
        Taps.Tap("HeroInfoUI/info/btnGrid/leader");
        Assert.Equal(2, Data.TeamLeaderID);
        // Making a leader closes the info panel.
        Assert.Null(Screen.Find("HeroInfoUI"));

        // The leader can't be made leader again nor removed.
        Taps.Tap("HeroListUI/info/ScrollView/Grid/2");
        Assert.False(Screen.Shown("HeroInfoUI/info/btnGrid/leader"));
        Taps.Tap("HeroInfoUI/info/btnGrid/remove");
        Assert.Contains(2, Data.TeamIdList);

        Taps.Tap("HeroInfoUI/B/info/Sprite2/Button");
        Taps.Tap("HeroListUI/info/ScrollView/Grid/1");
        Taps.Tap("HeroInfoUI/info/btnGrid/remove");
        // Removing hero 1 clears slot 1, which leaves only the leader in slot 0.
        Assert.Equal(new[] { 2, 0, 0, 0, 0, 0 }, Data.TeamIdList);
    }

    [Fact]
    public void HeroEightIsGivenAfterThreeAds()
    {
        GameFixture.NewGame();
        // Deleting the save first means its reappearance shows that the grant was saved.
        FileUtils.DeleteFile(Taps.SaveFile);
        OpenHeroInfo(8);
        Assert.Equal("观看视频获得(0/3)", Screen.Text("HeroInfoUI/B/info/Sprite4/Button/Label"));
        Taps.Tap("HeroInfoUI/B/info/Sprite4/Button");
        Taps.Tap("HeroInfoUI/B/info/Sprite4/Button");
        Assert.Equal("观看视频获得(2/3)", Screen.Text("HeroInfoUI/B/info/Sprite4/Button/Label"));
        // Two ads are not enough to grant the hero.
        Assert.False(Data.BHaveHero(8));

        Taps.Tap("HeroInfoUI/B/info/Sprite4/Button");
        Assert.Equal(3, Data.Hero8MovieNum);
        Assert.True(Data.BHaveHero(8));
        Assert.True(Data.bBuyHero);
        // The third ad grants hero 8 and writes the save.
        Assert.True(File.Exists(Taps.SaveFile));
    }

    [Fact]
    public void PromotionCostsRefiningStonesAndGold()
    {
        GameFixture.NewGame();
        Data.AddGold(1000);
        // Exactly the promotion cost, 1000 gold and 50 refining stones (item 2000), so both end at
        // 0.
        Data.AddItem(2000, 50);
        OpenHeroInfo(1);
        Taps.Tap("HeroInfoUI/B/info/Sprite6/Button");
        Assert.Equal("1000", Screen.Text("HeroUpUI/info/use/m/Label"));
        Taps.Tap("HeroUpUI/B/info/Sprite4/Button");
        Assert.Equal(2, Data.GetHeroData(1).Level);
        Assert.Equal(0, Data.GetGold());
        Assert.Equal(0, Data.GetItemNum(2000));
        Assert.Null(Screen.Find("HeroUpUI"));
        Assert.Equal("战士Ⅱ", Screen.Text("HeroInfoUI/info/hero/profession/info"));
    }

    [Fact]
    public void PromotionIsRefusedWhenStonesOrGoldAreShort()
    {
        GameFixture.NewGame();
        Data.AddGold(1000);
        // One stone short of the 50 needed.
        Data.AddItem(2000, 49);
        OpenHeroInfo(1);
        Taps.Tap("HeroInfoUI/B/info/Sprite6/Button");
        Taps.Tap("HeroUpUI/B/info/Sprite4/Button");
        Assert.True(Screen.Popped("精炼石不足"));

        Data.AddItem(2000, 1);
        // Stones are now 50 but gold is 999, one short.
        Data.UseGold(1);
        Taps.Tap("HeroUpUI/B/info/Sprite4/Button");
        Assert.True(Screen.Popped("金币不足"));
        Assert.Equal(1, Data.GetHeroData(1).Level);
        Assert.Equal(999, Data.GetGold());
        // A refused promotion charges nothing and leaves the level at 1.
        Assert.Equal(50, Data.GetItemNum(2000));
    }

    [Fact]
    public void TrainingRaisesAStatForItsGoldUntilTheGoldRunsOut()
    {
        GameFixture.NewGame();
        // 210 gold pays for exactly two trainings of stat 1, written as 100 + 110; after them gold
        // is 0.
        Data.AddGold(100 + 110);
        // Grid rows are numbered from 1 and TrainData from 0, so row 5 is TrainData[4]; 8 puts it
        // at its cap, and row 1 is TrainData[0].
        Data.GetHeroData(1).TrainData[4] = 8;
        OpenHeroInfo(1);
        Taps.Tap("HeroInfoUI/B/info/Sprite7/Button");
        // A stat at its cap has no button.
        Assert.False(Screen.Shown("HeroTrainUI/info/Grid/5/Button"));

        Taps.Tap("HeroTrainUI/info/Grid/1/Button");
        Taps.Tap("HeroTrainUI/info/Grid/1/Button");
        Assert.Equal("2/300", Screen.Text("HeroTrainUI/info/Grid/1"));
        Assert.Equal(0, Data.GetGold());

        Taps.Tap("HeroTrainUI/info/Grid/1/Button");
        Assert.True(Screen.Popped("金币不足"));
        // The third tap is refused and the stat stays at 2.
        Assert.Equal(2, Data.GetHeroData(1).TrainData[0]);
    }

    [Fact]
    public void TeamScreenOfANewSlotAddsMovesSwapsAndRemovesHeroes()
    {
        // With the slots deleted, slot 1 starts a new game and opens the team screen.
        Taps.DeleteSlots();
        GameFixture.NewGame();
        Data.AddHero(2);
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/new");
        Taps.Tap("LoadGameUI/info/Grid/1/Sprite1/Button");

        Taps.Tap("TeamUI/team/0");
        Assert.False(Screen.Shown("SelectHeroUI/info/tipLabel"));
        // Hero 1, already in the team, is not offered.
        Assert.Null(Screen.Find("SelectHeroUI/info/ScrollView/Grid/1"));
        Taps.Tap("SelectHeroUI/info/ScrollView/Grid/2");
        Assert.Equal(new[] { 2, 1, 0, 0, 0, 0 }, Data.TeamIdList);
        Assert.Equal("剑盾卫士", Screen.Text("TeamUI/team/0/2/name"));

        // Dragging onto an empty slot moves the hero, and dragging onto an occupied slot swaps the
        // two.
        Program.Execute("drag TeamUI/team/0/2 TeamUI/team/3");
        Assert.Equal(new[] { 0, 1, 0, 2, 0, 0 }, Data.TeamIdList);
        Program.Execute("drag TeamUI/team/3/2 TeamUI/team/1/1");
        Assert.Equal(new[] { 0, 2, 0, 1, 0, 0 }, Data.TeamIdList);
        // Hero 1's entry, now in slot 3, still shows the leader mark.
        Assert.True(Screen.Shown("TeamUI/team/3/1/leader"));

        Taps.Tap("TeamUI/team/1/2");
        Taps.Tap("HeroInfoUI/info/btnGrid/remove");
        Assert.Equal(new[] { 0, 0, 0, 1, 0, 0 }, Data.TeamIdList);
        // The removed hero's slot is left with no children.
        Assert.Equal(0, Screen.Find("TeamUI/team/1").transform.childCount);
    }

    [Fact]
    public void TeamIsTheMainMenusSecondTabBesideTheOthers()
    {
        // The main menu as a trials battle leaves it, so its stage map tab (and check) stays shut.
        Economy.MainAfterTrials();
        Taps.Tap("MainUI/B/Grid/2/Button");
        Assert.True(Screen.Shown("TeamUI/team/1/1"));
        // This tab hides the start button shown on the new-game team screen.
        Assert.False(Screen.Shown("TeamUI/start"));
        Taps.Tap("MainUI/B/Grid/4/Button");
        Assert.False(Screen.Shown("TeamUI"));
        Assert.True(Screen.Shown("PackageUI"));
        Taps.Tap("MainUI/B/Grid/2/Button");
        Assert.True(Screen.Shown("TeamUI/team/1/1"));
        Assert.False(Screen.Shown("PackageUI"));
    }

    [Fact]
    public void CardsAreEquippedToHeroAndTeamSlots()
    {
        Taps.DeleteSlots();
        GameFixture.NewGame();
        Data.AddItem(1);
        Data.AddItem(88);
        OpenHeroInfo(1);
        Taps.Tap("HeroInfoUI/info/hero/card/0");
        Taps.Tap("SelectCardUI/info/ScrollView/Grid/" + Uid(1));
        // Equipping stores the UID in the hero's slot 0 and marks the card as equipped.
        Assert.Equal(Uid(1), Data.GetHeroData(1).EquipCardUID[0]);
        Assert.True(Data.GetItemData(Uid(1)).bEquip);
        Assert.True(Screen.Shown("HeroInfoUI/info/hero/card/0/card"));

        Taps.Tap("HeroInfoUI/B/info/Sprite2/Button");
        Taps.Tap("HeroListUI/B/info/Sprite2/Button");
        Taps.Tap("LoginUI/Grid/new");
        Taps.Tap("LoadGameUI/info/Grid/1/Sprite1/Button");
        Taps.Tap("TeamUI/card/0");
        Taps.Tap("SelectCardUI/info/ScrollView/Grid/" + Uid(88));
        // Card 88 goes into the team's card slot 0 rather than a hero's.
        Assert.Equal(Uid(88), Data.TeamEquipCardUIDs[0]);
        Assert.True(Data.GetItemData(Uid(88)).bEquip);
        Assert.True(Screen.Shown("TeamUI/card/0/card"));
    }

    [Fact]
    public void CardPickerListsOnlyTheCardsASlotTakes()
    {
        GameFixture.NewGame();
        // Hero 1 is a warrior (type 2).
        foreach (int id in new[] { 1, 2, 4, 10, 82, 88 })
        {
            Data.AddItem(id);
        }
        // Card 4 is pre-equipped in hero slot 0, so the shield kind is already worn.
        Data.GetHeroData(1).EquipCardUID[0] = Uid(4);
        Data.GetItemData(Uid(4)).bEquip = true;
        OpenHeroInfo(1);

        // Weapon slots: equipment for the hero's profession (not the mage's staff 2), and not a
        // second one of a kind it wears (shield 10 beside shield 4).
        Taps.Tap("HeroInfoUI/info/hero/card/1");
        Assert.Equal(new[] { Uid(1) }, Listed());
        // Tapping the background closes the picker.
        Taps.Tap("SelectCardUI/bg");
        Taps.Tap("HeroInfoUI/info/hero/card/3");
        Assert.Equal(new[] { Uid(82) }, Listed());
        Taps.Tap("SelectCardUI/bg");

        TeamUI.Instance.Open(false);
        Program.RunFrames(0.5f);
        Taps.Tap("TeamUI/card/2");
        // Team slot 2 offers only card 88.
        Assert.Equal(new[] { Uid(88) }, Listed());
    }

    [Fact]
    public void CardDetailsUpgradeUnequipAndSalvage()
    {
        GameFixture.NewGame();
        Data.AddItem(7);
        Data.AddItem(2000, 10);
        // Exactly the upgrade cost, 10 stones and 800 gold, so both end at 0.
        Data.AddGold(800);
        int uid = Uid(7);
        Data.GetHeroData(1).EquipCardUID[0] = uid;
        Data.GetItemData(uid).bEquip = true;
        OpenHeroInfo(1);
        Taps.Tap("HeroInfoUI/info/hero/card/0");
        // An equipped card offers no salvage button.
        Assert.False(Screen.Shown("CardInfoUI/info/btnGrid/fenjie"));
        Taps.Tap("CardInfoUI/info/btnGrid/up");
        Assert.Equal(2, Data.GetItemData(uid).Level);
        Assert.Equal(0, Data.GetGold());
        Assert.Equal(0, Data.GetItemNum(2000));

        Taps.Tap("CardInfoUI/info/btnGrid/off");
        Assert.Equal(0, Data.GetHeroData(1).EquipCardUID[0]);
        Assert.False(Data.GetItemData(uid).bEquip);
        Assert.Null(Screen.Find("CardInfoUI"));

        // An unequipped card is opened from the package (behind the stage map's check).
        CardInfoUI.Instance.Open(uid);
        Program.RunFrames(0.5f);
        Taps.Tap("CardInfoUI/info/btnGrid/fenjie");
        Assert.Null(Data.GetItemData(uid));
        // Salvaging this level 2 card removes it and returns 10 stones.
        Assert.Equal(10, Data.GetItemNum(2000));
    }

    [Fact]
    public void CardUpgradeIsRefusedWhenShortOrAtLevelFive()
    {
        GameFixture.NewGame();
        Data.AddItem(7);
        // One stone short of the 10 needed.
        Data.AddItem(2000, 9);
        Data.AddGold(800);
        int uid = Uid(7);
        CardInfoUI.Instance.Open(uid);
        Program.RunFrames(0.5f);
        Taps.Tap("CardInfoUI/info/btnGrid/up");
        Assert.True(Screen.Popped("精炼石不足"));

        Data.AddItem(2000, 1);
        Data.UseGold(1);
        Taps.Tap("CardInfoUI/info/btnGrid/up");
        Assert.True(Screen.Popped("金币不足"));

        // At level 5 the upgrade is refused even with ample resources.
        Data.GetItemData(uid).Level = 5;
        Data.AddGold(100000);
        Taps.Tap("CardInfoUI/info/btnGrid/up");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.yidazuigaodengji)));
        Assert.Equal(5, Data.GetItemData(uid).Level);
        Assert.Equal(10, Data.GetItemNum(2000));
        // 800 - 1 + 100000 = 100799: none of the refused attempts charged gold.
        Assert.Equal(100799, Data.GetGold());
    }

    [Fact]
    public void CardCollectionListsByQualityAndItsSevenQuickTapsPayOncePerDevice()
    {
        GameFixture.NewGame();
        Data.AddItem(2000, 3);
        // The device flag is cleared so that the reward can be paid in this test.
        PlayerPrefs.SetInt("cardcaidan", 0);
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/card");
        Transform grid = Screen.Find("CardUI/info/ScrollView/Grid").transform;
        // Items are listed in this fixed order, and the stones sit second.
        Assert.Equal(new[] { "金宝箱", "精炼石", "银宝箱", "木宝箱" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).Find("name").GetComponent<UILabel>().text));
        Assert.Equal("x3", grid.GetChild(1).Find("num").GetComponent<UILabel>().text);

        // The Player's taps are a second apart: too slow.
        for (int i = 0; i < 7; i++)
        {
            Taps.Tap("CardUI/info/Label");
        }
        Assert.Equal(0, Data.GetDiamond());
        // Seven quick taps pay 200 diamonds and set the device flag to 1.
        Taps.QuickTaps("CardUI/info/Label", 7);
        Assert.Equal(200, Data.GetDiamond());
        Assert.Equal(1, PlayerPrefs.GetInt("cardcaidan"));

        Taps.Tap("CardUI/B/info/Sprite2/Button");
        Taps.Tap("LoginUI/Grid/card");
        Taps.QuickTaps("CardUI/info/Label", 7);
        // With the flag set, another seven quick taps pay nothing.
        Assert.Equal(200, Data.GetDiamond());
    }

    [Fact]
    public void AchievementStarIsClaimedOnceItsGoalIsReached()
    {
        GameFixture.NewGame();
        // Heroes 2 to 5 plus the starting hero 1 make five, meeting the first goal of 5.
        for (int id = 2; id <= 5; id++)
        {
            Data.AddHero(id);
        }
        // Deleting the save first means its reappearance shows that closing the screen saved.
        FileUtils.DeleteFile(Taps.SaveFile);
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/chengjiu");
        Assert.Equal("5/5", Screen.Text("ChengJiuUI/info/ScrollView/Grid/5/progressbar/Label"));
        Assert.True(Screen.Shown("ChengJiuUI/info/ScrollView/Grid/5/effect"));

        Taps.Tap("ChengJiuUI/info/ScrollView/Grid/5/bg");
        Assert.Equal(1, Data.ChengjiuStar[5]);
        Assert.Equal(30, Data.GetDiamond());
        Assert.Equal("5/10", Screen.Text("ChengJiuUI/info/ScrollView/Grid/5/progressbar/Label"));
        // Claiming pays 30 diamonds, moves the goal on to 10 and changes the first star's sprite.
        Assert.Equal("c42", Screen.Find("ChengJiuUI/info/ScrollView/Grid/5/star0").GetComponent<UISprite>().spriteName);

        // Goals not reached pay nothing.
        Taps.Tap("ChengJiuUI/info/ScrollView/Grid/5/bg");
        Taps.Tap("ChengJiuUI/info/ScrollView/Grid/2/bg");
        Assert.Equal(30, Data.GetDiamond());
        // Tapping unmet goals pays nothing and claims no star.
        Assert.Equal(0, Data.ChengjiuStar[2]);

        Taps.Tap("ChengJiuUI/B/info/Sprite2/Button");
        // Closing the achievement screen writes the save.
        Assert.True(File.Exists(Taps.SaveFile));
    }
}
