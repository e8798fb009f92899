using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The economy jobs behind the stage map's check: package, keys, boxes, the shop tab, the timed
/// gift and the ad buffs (J23-J27, J38).
/// </summary>
[Collection("Game")]
public class ShopTests
{
    private static GameData Data
    {
        get { return Singleton<GameData>.Instance; }
    }

    [Fact]
    public void Dbg()
    {
        GameFixture.Start();
        var l = Singleton<DataManager>.Instance.GetHeroList();
        Assert.Equal("", Application.dataPath + "|" + Application.persistentDataPath + "|" + l.Count + System.IO.Directory.GetCurrentDirectory());
    }

    [Fact]
    public void PackageCountsBoxesAndKeysAndSalvagesLowCardsAfterTheConfirm()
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

        Program.Execute("tap PackageUI/info/fenjie");
        Program.Execute("tap MessageBoxUI/ButtonConfim/Button");
        Assert.Equal(15, Data.GetItemNum(2000));
        Assert.Equal(new[] { 2, 13 }, Data.CardList.Where(c => c.ID < 1000).Select(c => c.ID).OrderBy(i => i));
    }
}

/// <summary>
/// What the economy and activity tests share.
/// </summary>
internal static class Economy
{
    /// <summary>
    /// A new game with only the title open, past the tutorial, saved as it starts.
    /// </summary>
    public static void NewGame()
    {
        GameFixture.Title();
        GameFixture.NewGame();
        Singleton<GameData>.Instance.TeachIndex = 200;
        Singleton<GameData>.Instance.Save();
    }

    /// <summary>
    /// Whether a message popped with the given text is on the screen.
    /// </summary>
    public static bool Popped(string text)
    {
        GameObject layer = Screen.Find("Tip/PopWordUI");
        return layer != null && layer.GetComponentsInChildren<UILabel>().Any(l => l.gameObject.activeSelf && l.text == text);
    }
}
