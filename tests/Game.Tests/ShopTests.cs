using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The economy jobs behind the stage map's check (J23-J27, J38, J41): package, keys, boxes, the
/// shop tab, the timed gift and the ad buffs.
/// </summary>
[Collection("Game")]
public class ShopTests
{
    private static GameData Data
    {
        get { return Singleton<GameData>.Instance; }
    }

    [Fact]
    public void PackageCountsBoxesAndKeysAndSalvagesLowCardsOnlyAfterTheConfirm()
    {
        Economy.NewGame();
        Data.AddItem(1003, 2);
        Data.AddItem(1);
        Data.AddItem(7);
        Data.AddItem(13);
        Data.AddItem(2);
        Data.CardList.Last().bEquip = true;
        PackageUI.Instance.Open();
        Program.RunFrames(0.5f);
        Assert.EndsWith(":1", Screen.Text("PackageUI/info/box/1/num1"));
        Assert.Equal("2", Screen.Text("PackageUI/info/box/1/num2"));
        Assert.True(Screen.Shown("PackageUI/info/box/1/open"));
        Assert.False(Screen.Shown("PackageUI/info/box/2/open"));

        Taps.Tap("PackageUI/info/fenjie");
        Taps.Tap("MessageBoxUI/ButtonCancle/Button");
        Assert.Equal(4, Economy.Cards().Count);
        Taps.Tap("PackageUI/info/fenjie");
        Taps.Tap("MessageBoxUI/ButtonConfim/Button");
        // Quality 1 and 2 give 5 and 10; the equipped card and the quality 3 card stay.
        Assert.Equal(15, Data.GetItemNum(2000));
        Assert.Equal(new[] { 2, 13 }, Economy.Cards());
        Assert.Equal(1, Data.GetItemNum(1000));
    }

    [Fact]
    public void KeysAreBoughtWithBonesAndRefusedWithoutEnough()
    {
        Economy.NewGame();
        Data.AddBone(3000);
        PackageUI.Instance.Open();
        Program.RunFrames(0.5f);

        Taps.Tap("PackageUI/info/box/1/Button");
        Taps.Tap("BuyKeyUI/info/b2");
        Assert.Equal(10, Data.GetItemNum(1003));
        Assert.Equal(300, Data.GetBone());
        Assert.Null(Screen.Find("BuyKeyUI"));
        Taps.Tap("PackageUI/info/box/1/Button");
        Taps.Tap("BuyKeyUI/info/b1");
        Assert.Equal(11, Data.GetItemNum(1003));
        Assert.Equal(0, Data.GetBone());
        Assert.Equal("11", Screen.Text("PackageUI/info/box/1/num2"));

        Taps.Tap("PackageUI/info/box/2/Button");
        Taps.Tap("BuyKeyUI/info/b1");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.gutoubuzu)));
        Assert.Equal(0, Data.GetItemNum(1004));
        Assert.NotNull(Screen.Find("BuyKeyUI"));
    }

    [Fact]
    public void ABoxOpensWithItsKeyFromThePackageAndItsRewardsAreSaved()
    {
        Economy.NewGame();
        Data.AddItem(1003);
        PackageUI.Instance.Open();
        Program.RunFrames(0.5f);
        // Box 1001 has no key: tapping it opens nothing.
        Taps.Tap("PackageUI/info/box/2/box");
        Assert.Null(Screen.Find("OpenBoxUI"));

        Taps.Tap("PackageUI/info/box/1/box");
        Assert.Equal(0, Data.GetItemNum(1000));
        Assert.Equal(0, Data.GetItemNum(1003));
        Assert.Equal(2, Economy.Cards().Count);
        Economy.AssertSaved();
        // One tap a reward, one to lay them out, one to close.
        for (int i = 0; i < 3; i++)
        {
            Taps.Tap("OpenBoxUI/bg");
        }
        Assert.Equal(2, Screen.Find("OpenBoxUI/info/itemparent/Grid").transform.childCount);
        Taps.Tap("OpenBoxUI/bg");
        Assert.Null(Screen.Find("OpenBoxUI"));
        Assert.EndsWith(":0", Screen.Text("PackageUI/info/box/1/num1"));
    }

    [Fact]
    public void TheShopsAdChestsOpenAfterTheAdAndWaitForTheirCooldown()
    {
        Economy.NewGame();
        BuyUI.Instance.Open();
        Program.RunFrames(0.5f);
        Assert.True(Screen.Shown("BuyUI/info/item2/1/Button/ad"));

        Taps.Tap("BuyUI/info/item2/1/Button");
        Assert.NotNull(Screen.Find("OpenBoxUI"));
        Assert.Equal(3, Economy.Cards().Count);
        Assert.Equal(2, Data.GetDiamond());
        Assert.InRange(Data.GetMovieBoxCDTime(1), 1795, 1800);
        Assert.True(Screen.Shown("BuyUI/info/item2/1/Button/time"));
        Economy.AssertSaved();
        Economy.TapThroughBox();

        // The next ad comes from the other ad network (J41); the gold chest's first opening always
        // holds a hero.
        Taps.Tap("BuyUI/info/item2/2/Button");
        Assert.Equal(2, Data.HeroDataList.Count);
        Assert.Equal(32, Data.GetDiamond());
        Assert.InRange(Data.GetMovieBoxCDTime(2), 3595, 3600);
        Economy.AssertSaved();

        Economy.TapThroughBox();
        Taps.Tap("BuyUI/info/item2/1/Button");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.lengquezhong)));
        Assert.Null(Screen.Find("OpenBoxUI"));
        Assert.Equal(5, Economy.Cards().Count);
    }

    [Fact]
    public void TheHeroChestCosts300DiamondsAndIsRefusedWithFewer()
    {
        Economy.NewGame();
        Data.AddDiamond(299);
        BuyUI.Instance.Open();
        Program.RunFrames(0.5f);
        Taps.Tap("BuyUI/info/item3/1/Button");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.zhanshibuzu)));
        Assert.Null(Screen.Find("OpenBoxUI"));

        Data.AddDiamond(1);
        Taps.Tap("BuyUI/info/item3/1/Button");
        Assert.Equal(0, Data.GetDiamond());
        Assert.Equal(2, Data.HeroDataList.Count);
        Assert.Equal(3, Economy.Cards().Count);
        Assert.Equal(1, Data.GetItemNum(1002));
        Economy.AssertSaved();
    }

    [Fact]
    public void TheShopTabSellsGoldAndBonesForDiamondsAndRefusesWhenShort()
    {
        Economy.MainAfterTrials();
        Data.AddDiamond(110);
        Taps.Tap("MainUI/B/Grid/1/Button");

        Taps.Tap("BuyUI/info/item6/Grid/1");
        Assert.Equal(2700, Data.GetGold());
        Taps.Tap("BuyUI/info/item7/Grid/2");
        Assert.Equal(1500, Data.GetBone());
        Assert.Equal(0, Data.GetDiamond());
        Assert.Equal("2,700", Screen.Text("MainUI/TR/Panel/Button1/Label"));

        Taps.Tap("BuyUI/info/item6/Grid/1");
        Assert.True(Screen.Popped(Language.GetLanguage(Language.zhanshibuzu)));
        Assert.Equal(2700, Data.GetGold());
    }

    [Fact]
    public void TheShopsPaidItemsAreHidden()
    {
        Economy.NewGame();
        BuyUI.Instance.Open();
        Program.RunFrames(0.5f);
        Assert.False(Screen.Shown("BuyUI/info/item1"));
        Assert.False(Screen.Shown("BuyUI/info/item5"));
        Assert.False(Screen.Shown("BuyUI/info/item7/Button"));
        Assert.True(Screen.Shown("BuyUI/info/item6"));
    }

    [Fact]
    public void TheTimedGiftPaysOnceAndStartsItsHourCooldown()
    {
        Economy.MainAfterTrials();
        Assert.Equal(0, Data.GetGiftTime());
        OpenGiftUI.Instance.Open();
        Program.RunFrames(0.5f);
        // Two taps at once: the gift opens once.
        Screen.Find("OpenGiftUI/gift").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Taps.Tap("OpenGiftUI/gift");
        Program.RunFrames(0.5f);

        Assert.Null(Screen.Find("OpenGiftUI"));
        // 1000 gold, 300 bones or 20 diamonds, once.
        Assert.Contains(Data.GetGold() + "/" + Data.GetBone() + "/" + Data.GetDiamond(), new[] { "1000/0/0", "0/300/0", "0/0/20" });
        Assert.InRange(Data.GetGiftTime(), 3595, 3600);
        Economy.AssertSaved();
    }

    [Fact]
    public void TheGiftCooldownEndsAfterAnHourAndIgnoresAStampInTheFuture()
    {
        Economy.NewGame();
        int now = Economy.Now();
        Data.GiftTime = now - 3000;
        Assert.InRange(Data.GetGiftTime(), 595, 600);
        Data.GiftTime = now - 3600;
        Assert.Equal(0, Data.GetGiftTime());
        // A stamp more than two cooldowns ahead (a clock put back) counts as ready.
        Data.GiftTime = now + 4000;
        Assert.Equal(0, Data.GetGiftTime());
    }

    [Fact]
    public void TheAdBuffStartsAfterTheAdAndAnotherAdExtendsIt()
    {
        Economy.NewGame();
        GetAdBuffUI.Instance.Open(1);
        Program.RunFrames(0.5f);
        Taps.Tap("GetAdBuffUI/info/btn/Button");
        Assert.Equal(601, Data.DoubleSpeedTime);
        Assert.Null(Screen.Find("GetAdBuffUI"));

        GetAdBuffUI.Instance.Open(1);
        Program.RunFrames(0.5f);
        Taps.Tap("GetAdBuffUI/info/btn/Button");
        Assert.Equal(1202, Data.DoubleSpeedTime);

        GetAdBuffUI.Instance.Open(2);
        Program.RunFrames(0.5f);
        Taps.Tap("GetAdBuffUI/bg");
        Assert.Null(Screen.Find("GetAdBuffUI"));
        Assert.Equal(0, Data.DoubleGoldTime);
    }
}

/// <summary>
/// What the economy, activity and hero tests share.
/// </summary>
internal static class Economy
{
    /// <summary>
    /// A new game with only the title open, past the tutorial, saved as it starts, and no special
    /// battle just ended (MainUI would reopen its list).
    /// </summary>
    public static void NewGame()
    {
        GameFixture.Title();
        GameFixture.NewGame();
        Singleton<GameData>.Instance.TeachIndex = 200;
        Singleton<GameData>.Instance.Save();
        Battlelogic battle = Singleton<Battlelogic>.Instance;
        battle.KongjianBossData = null;
        battle.ShilaimuData = null;
        battle.EnemyList.Clear();
        battle.mapID = 1;
    }

    /// <summary>
    /// A new game on the main menu as a trials battle leaves it: MainUI reopens the trials over the
    /// events tab instead of the stage map; the trials are closed with their button.
    /// </summary>
    public static void MainAfterTrials()
    {
        NewGame();
        PanelManager.Instance.CloseAllPanel();
        Singleton<Battlelogic>.Instance.mapID = 400;
        MainUI.Instance.Open();
        Program.RunFrames(0.5f);
        Taps.Tap("ShiLianUI/B/info/Sprite2/Button");
    }

    /// <summary>
    /// Taps the opened box until it has shown every reward and closed.
    /// </summary>
    public static void TapThroughBox()
    {
        for (int i = 0; i < 12 && Screen.Find("OpenBoxUI") != null; i++)
        {
            Taps.Tap("OpenBoxUI/bg");
        }
        Assert.Null(Screen.Find("OpenBoxUI"));
    }

    /// <summary>
    /// The ids of the cards held (boxes, keys and stones left out), in order.
    /// </summary>
    public static List<int> Cards()
    {
        return Singleton<GameData>.Instance.CardList.Where(c => c.ID < 1000).Select(c => c.ID).OrderBy(i => i).ToList();
    }

    /// <summary>
    /// Seconds since 2010-01-01 UTC, the game's clock for cooldowns.
    /// </summary>
    public static int Now()
    {
        return (int)(System.DateTime.UtcNow - new System.DateTime(2010, 1, 1)).TotalSeconds;
    }

    /// <summary>
    /// Asserts the save file holds what GameData holds now: loading it back changes nothing.
    /// </summary>
    public static void AssertSaved()
    {
        GameData data = Singleton<GameData>.Instance;
        string before = State(data);
        data.Load();
        Assert.Equal(before, State(data));
    }

    private static string State(GameData data)
    {
        return string.Join(" ", data.GetGold(), data.GetDiamond(), data.GetBone(), data.StageID, data.GiftTime,
            string.Join(",", data.timeStap), string.Join(",", data.CardList.Select(c => c.ID + "x" + c.GetNum())),
            string.Join(",", data.HeroDataList.Select(h => h.ID)), data.BossTimes, string.Join(",", data.OpenBossIDList),
            string.Join(",", data.BossList.Select(b => b.GetLevel() + "/" + b.getBossCurrentHP())), data.ShilaimuTimes,
            data.ShilaimuOpenIndex, Singleton<ShiLianData>.Instance.Layer, data.JingjiChangNum);
    }
}
