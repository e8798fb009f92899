using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the language, the title screen, the save slots and the tutorial (J01-J06), and a
/// save loaded back on the next start.
/// </summary>
[Collection("Game")]
public class TitleTests
{
    [Fact]
    public void StartShowsTheLoadingScreenThenTheTitle()
    {
        GameFixture.Start();
        Program.Execute("quit");
        Program.LoadFirstScene();
        Program.RunFrames(0.2f);
        Assert.True(Screen.Shown("LoadingUI/BottomAnchor/ProgressBar"));
        Assert.Null(Screen.Find("LoginUI"));
        Program.RunFrames(2);
        Assert.Null(Screen.Find("LoadingUI"));
        Assert.True(Screen.Shown("LoginUI/Grid/new"));
    }

    [Fact]
    public void StartTakesTheSavedLanguageElseTheSystemsWithOthersInSimplifiedChinese()
    {
        string system = Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE");
        try
        {
            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "English");
            PlayerPrefs.SetInt(Language.LanguageTag, 2);
            Taps.Restart();
            Assert.Equal(2, Language.Type);
            Assert.Equal("劍盾衞士", Singleton<DataManager>.Instance.GetHeroData(2).Name);

            // GameData.bPay is false: a system in another language gets Simplified Chinese.
            PlayerPrefs.SetInt(Language.LanguageTag, 0);
            Taps.Restart();
            Assert.Equal(1, Language.Type);

            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "ChineseTraditional");
            Taps.Restart();
            Assert.Equal(2, Language.Type);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", system);
            PlayerPrefs.SetInt(Language.LanguageTag, 0);
            Taps.Restart();
        }
    }

    [Fact]
    public void LanguageChoiceSwitchesEveryTextThatHasARowAndIsKept()
    {
        try
        {
            GameFixture.Title();
            // Only GameSetUI opens it, and only when GameData.bPay is true.
            LanguageUI.Instance.Open();
            Program.RunFrames(0.5f);
            Taps.Tap("LanguageUI/setting/Grid/3");
            Assert.Equal(3, PlayerPrefs.GetInt(Language.LanguageTag));
            Assert.Equal("Assassin", Singleton<DataManager>.Instance.GetHeroData(1).Name);
            Assert.Equal("Iron Sword", Singleton<DataManager>.Instance.GetItemConfig(1).Name);
            // It goes on to MainUI, whose stage map's check ends the game.
            Assert.True(Taps.Quit);

            GameFixture.Start();
            Assert.Equal(3, Language.Type);
            Taps.Tap("LoginUI/TR/btn/Button");
            Assert.Equal("Settings", Screen.Text("GameSetUI/setting/titleLabel"));
            TeamUI.Instance.Open(true);
            Program.RunFrames(0.5f);
            Assert.Equal("Start Adventure", Screen.Text("TeamUI/start/Label"));
            Assert.Equal("Back", Screen.Text("TeamUI/back/Label"));
        }
        finally
        {
            PlayerPrefs.SetInt(Language.LanguageTag, 0);
            Taps.Restart();
        }
    }

    [Fact]
    public void TitleScreenShowsTheDiamondsAndOpensAndClosesItsScreens()
    {
        GameFixture.NewGame();
        Singleton<GameData>.Instance.AddDiamond(55);
        GameFixture.Title();
        Assert.Equal("55", Screen.Text("LoginUI/TR/Panel/Button/Label"));

        string[][] screens =
        {
            new[] { "Grid/new", "LoadGameUI", "LoadGameUI/B/info/Sprite2/Button" },
            new[] { "Grid/hero", "HeroListUI", "HeroListUI/B/info/Sprite2/Button" },
            new[] { "Grid/card", "CardUI", "CardUI/B/info/Sprite2/Button" },
            new[] { "Grid/chengjiu", "ChengJiuUI", "ChengJiuUI/B/info/Sprite2/Button" },
            new[] { "TR/btn/Button", "GameSetUI", "GameSetUI/bg" },
        };
        foreach (string[] screen in screens)
        {
            Taps.Tap("LoginUI/" + screen[0]);
            Assert.True(Screen.Shown(screen[1]), screen[1]);
            Taps.Tap(screen[2]);
            Assert.Null(Screen.Find(screen[1]));
        }
        Assert.True(Screen.Shown("LoginUI/Grid"));
    }

    [Fact]
    public void NewSlotGoesThroughTheTeamScreenIntoTheGameAndLoadsOnTheNextVisit()
    {
        Taps.DeleteSlots();
        GameFixture.NewGame();
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/new");
        Assert.Equal("存档2:空", Screen.Text("LoadGameUI/info/Grid/2/Label"));
        Taps.Tap("LoadGameUI/info/Grid/2/Sprite1/Button");
        Assert.True(Screen.Shown("TeamUI/start"));
        Assert.Equal("刺客", Screen.Text("TeamUI/team/1/1/name"));

        Taps.Tap("TeamUI/start");
        Assert.True(File.Exists(Taps.SlotFile(2)));
        Assert.True(Taps.Quit);

        GameFixture.Start();
        Taps.Tap("LoginUI/Grid/new");
        Assert.Equal("存档2:地牢1", Screen.Text("LoadGameUI/info/Grid/2/Label"));
        // A saved slot goes straight into the game, where the stage map's check ends it.
        Taps.Tap("LoadGameUI/info/Grid/2/Sprite1/Button");
        Assert.True(Taps.Quit);
        GameFixture.Start();
    }

    [Fact]
    public void SlotIsDeletedOnlyWhenTheBoxIsConfirmed()
    {
        Taps.DeleteSlots();
        Singleton<TeamData>.Instance.TeamIndex = 1;
        Singleton<TeamData>.Instance.init(new System.Collections.Generic.List<int> { 1 });
        Singleton<TeamData>.Instance.Save();
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/new");
        Taps.Tap("LoadGameUI/B/info/Sprite1/Button");
        Assert.Equal("取消删除", Screen.Text("LoadGameUI/B/info/Sprite1/Button/Label"));

        Taps.Tap("LoadGameUI/info/Grid/1/Sprite2/Button");
        Assert.Equal("确定[FF3B57]删除[-]此存档吗？", Screen.Text("MessageBoxUI/infoLabel"));
        Taps.Tap("MessageBoxUI/ButtonCancle/Button");
        Assert.Null(Screen.Find("MessageBoxUI"));
        Assert.True(File.Exists(Taps.SlotFile(1)));

        Taps.Tap("LoadGameUI/info/Grid/1/Sprite2/Button");
        Taps.Tap("MessageBoxUI/ButtonConfim/Button");
        Assert.False(File.Exists(Taps.SlotFile(1)));
        Assert.Equal("存档1:空", Screen.Text("LoadGameUI/info/Grid/1/Label"));
        Assert.True(Screen.Shown("LoadGameUI/info/Grid/1/Sprite1/Button"));
    }

    [Fact]
    public void SlotCutShortIsListedWithTheOthers()
    {
        Taps.DeleteSlots();
        Singleton<TeamData>.Instance.TeamIndex = 1;
        Singleton<TeamData>.Instance.init(new System.Collections.Generic.List<int> { 1 });
        Singleton<TeamData>.Instance.Save();
        byte[] whole = File.ReadAllBytes(Taps.SlotFile(1));
        File.WriteAllBytes(Taps.SlotFile(1), whole.Take(whole.Length / 2).ToArray());
        GameFixture.Title();
        Taps.Tap("LoginUI/Grid/new");

        Assert.Equal("存档2:空", Screen.Text("LoadGameUI/info/Grid/2/Label"));
        Taps.Tap("LoadGameUI/B/info/Sprite2/Button");
        Taps.DeleteSlots();
    }

    [Fact]
    public void SaveCutShortInTheSlimesIsLoadedAndSavedAgain()
    {
        GameFixture.NewGame();
        GameData data = Singleton<GameData>.Instance;
        FileUtils.DeleteFile(Taps.SaveFile);
        data.Save();
        // The save ends with the five slime entries and the trials: three slime entries are kept.
        MemoryStream slime = new MemoryStream();
        data.GetShilaimuData(0).Save(new BinaryWriter(slime));
        MemoryStream trials = new MemoryStream();
        Singleton<ShiLianData>.Instance.Save(new BinaryWriter(trials));
        byte[] whole = File.ReadAllBytes(Taps.SaveFile);
        File.WriteAllBytes(Taps.SaveFile, whole.Take(whole.Length - (int)trials.Length - 2 * (int)slime.Length).ToArray());

        data.Load();
        data.Save();
        data.Load();
        Assert.NotNull(data.GetShilaimuData(4));
    }

    [Fact]
    public void TutorialEndsWith900DiamondsOnceAndIsSaved()
    {
        GameFixture.NewGame();
        GameFixture.Title();
        FileUtils.DeleteFile(Taps.SaveFile);
        // MainUI opens the tutorial and stays behind it; opened here, it would open the stage
        // map, whose check ends the game. Its view stands in for it as the diamonds' target.
        MainUI.Instance.transform = (Resources.Load("ResUI/UIPKG/MainUI_uipkg") as GameObject).transform;
        try
        {
            TeachUI.Instance.Open();
            Program.RunFrames(0.5f);
            for (int i = 1; i < Language.tipinfo.Length; i++)
            {
                Taps.Tap("TeachUI/B/info/Sprite1/Button");
                Assert.Equal(0, Singleton<GameData>.Instance.GetDiamond());
            }
            Assert.Equal(Language.GetLanguage(Language.tipinfo[Language.tipinfo.Length - 1]), Screen.Text("TeachUI/info/Label"));
            Taps.Tap("TeachUI/B/info/Sprite1/Button");
        }
        finally
        {
            MainUI.Instance.transform = null;
        }
        Assert.Null(Screen.Find("TeachUI"));
        Assert.Equal(900, Singleton<GameData>.Instance.GetDiamond());
        Assert.Equal(200, Singleton<GameData>.Instance.TeachIndex);
        Assert.True(File.Exists(Taps.SaveFile));
    }

    [Fact]
    public void SaveIsLoadedBackByTheTitleScreenOnTheNextStart()
    {
        GameFixture.NewGame();
        GameData data = Singleton<GameData>.Instance;
        data.AddDiamond(321);
        data.AddHero(5);
        data.AddItem(2000, 7);
        data.TeamIdList[0] = 5;
        data.ChengjiuStar[5] = 1;
        GameFixture.Title();
        FileUtils.DeleteFile(Taps.SaveFile);
        // Settings' way back to the title saves.
        Taps.Tap("LoginUI/TR/btn/Button");
        Taps.Tap("GameSetUI/setting/4");

        string device = Path.Combine(Path.GetTempPath(), "game-tests-next-start-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(device + "/android");
        File.Copy(Taps.SaveFile, device + "/android/" + data.FileName);
        string shown = Taps.RunPlayer(device, "tap LoginUI/Grid/hero", "show", "tap HeroListUI/B/info/Sprite2/Button",
            "tap LoginUI/Grid/card", "show", "tap CardUI/B/info/Sprite2/Button", "tap LoginUI/Grid/chengjiu", "show");
        Directory.Delete(device, true);

        Assert.Contains("Label label=\"321\"", shown);
        // Heroes 1 and 5 are owned: the other 19 are locked.
        Assert.Equal(19, shown.Split('\n').Count(l => l.Trim() == "lock"));
        Assert.Contains("name label=\"精炼石\"\n          num label=\"x7\"", shown);
        Assert.Contains("star0 sprite=c42\n          star1 sprite=c41", shown);
    }
}

/// <summary>
/// The Player's commands as the tests use them, and what they look at.
/// </summary>
internal static class Taps
{
    /// <summary>
    /// A tap through the Player, and the moment a player takes to look before the next one.
    /// </summary>
    public static void Tap(string path)
    {
        Program.Execute("tap " + path);
        Program.RunFrames(0.75f);
    }

    /// <summary>
    /// Taps as quick as a finger does: the Player's own taps, with only its moment between them.
    /// </summary>
    public static void QuickTaps(string path, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Program.Execute("tap " + path);
        }
    }

    /// <summary>
    /// Whether the game has quit (the stage map's check ends it).
    /// </summary>
    public static bool Quit
    {
        get { return GameObject.Find("AppMain") == null; }
    }

    /// <summary>
    /// Quits the game and starts it again, as a player does.
    /// </summary>
    public static void Restart()
    {
        GameFixture.Start();
        Program.Execute("quit");
        GameFixture.Start();
    }

    public static string SaveFile
    {
        get { return FilePath.GetDataFilePath(Singleton<GameData>.Instance.FileName); }
    }

    public static string SlotFile(int slot)
    {
        return FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + slot);
    }

    public static void DeleteSlots()
    {
        for (int i = 1; i <= 4; i++)
        {
            FileUtils.DeleteFile(SlotFile(i));
        }
    }

    /// <summary>
    /// Starts the Player in its own process on the given save folder, types the commands after the
    /// title screen is up, and returns what it printed.
    /// </summary>
    public static string RunPlayer(string persistentDataPath, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"");
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.Environment["GAME_PERSISTENT_DATA_PATH"] = persistentDataPath;
        start.Environment["GAME_DATA_PATH"] = Application.dataPath;
        using (Process player = Process.Start(start))
        {
            player.BeginErrorReadLine();
            player.StandardInput.WriteLine("wait 2");
            foreach (string command in commands)
            {
                player.StandardInput.WriteLine(command);
            }
            player.StandardInput.Close();
            string output = player.StandardOutput.ReadToEnd();
            Assert.True(player.WaitForExit(60000));
            return output.Replace("\r", "");
        }
    }
}
