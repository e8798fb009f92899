/*
 * Drives the title screen's settings panel through taps and typed input, then checks PlayerPrefs,
 * the GameData singleton, the save file and what is on screen. Each test starts from the title and
 * opens the panel with the title's top-right button through OpenSettings. Tests that change
 * PlayerPrefs or Language.Type put them back in finally blocks, so later tests in the "Game"
 * collection start from the same values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The settings from the title screen: switches, back to the title, feedback mail and redeem codes
/// (J35-J37), and the transition effect (J39).
/// </summary>
[Collection("Game")]
public class SettingsTests
{
    private static GameData Data
    {
        get { return Singleton<GameData>.Instance; }
    }

    /// <summary>
    /// The title must be open first, because the settings button lives on LoginUI; callers expect
    /// GameSetUI to be open afterwards.
    /// </summary>
    private static void OpenSettings()
    {
        GameFixture.Title();
        Taps.Tap("LoginUI/TR/btn/Button");
    }

    /// <summary>
    /// Whether any music or sound source is playing.
    /// </summary>
    private static bool Playing()
    {
        // This finds only active AudioSources and is true if any one of them plays, so it reads
        // false only when both music and sound are off.
        return Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying);
    }

    [Fact]
    public void MusicAndSoundSwitchesAreKept()
    {
        // Both switches start on, so the first taps below turn them off and the labels first read
        // the "on" text.
        PlayerPrefs.SetString("Music", "1");
        PlayerPrefs.SetString("Sound", "1");
        try
        {
            OpenSettings();
            Assert.Equal("开启", Screen.Text("GameSetUI/setting/1/Labels"));
            Assert.True(Playing());
            Taps.Tap("GameSetUI/setting/1");
            Taps.Tap("GameSetUI/setting/2");
            Assert.Equal("0", PlayerPrefs.GetString("Music"));
            Assert.Equal("0", PlayerPrefs.GetString("Sound"));
            Assert.False(Playing());

            // Closing and reopening the panel makes it read its labels again, which proves the "0"
            // values were kept.
            Taps.Tap("GameSetUI/bg");
            Taps.Tap("LoginUI/TR/btn/Button");
            Assert.Equal("关闭", Screen.Text("GameSetUI/setting/1/Labels"));
            Assert.Equal("关闭", Screen.Text("GameSetUI/setting/2/Labels"));
            // Only music is turned back on, and that alone is enough for Playing to be true.
            Taps.Tap("GameSetUI/setting/1");
            Assert.Equal("1", PlayerPrefs.GetString("Music"));
            Assert.Equal("开启", Screen.Text("GameSetUI/setting/1/Labels"));
            Assert.True(Playing());
        }
        finally
        {
            // Restored even when an assertion fails, so the next test hears sound again.
            PlayerPrefs.SetString("Music", "1");
            PlayerPrefs.SetString("Sound", "1");
        }
    }

    [Fact]
    public void BackToTheTitleSavesAndLanguageStaysShutWithoutPay()
    {
        GameFixture.NewGame();
        // The save file is deleted first, so its existence later proves that row 4 wrote it.
        FileUtils.DeleteFile(Taps.SaveFile);
        OpenSettings();
        // GameData.bPay is false: the language button does nothing.
        Taps.Tap("GameSetUI/setting/3");
        Assert.Null(Screen.Find("LanguageUI"));

        Taps.Tap("GameSetUI/setting/4");
        Assert.True(File.Exists(Taps.SaveFile));
        Assert.Null(Screen.Find("GameSetUI"));
        Assert.True(Screen.Shown("LoginUI/Grid/new"));
    }

    [Fact]
    public void FeedbackMailNeedsASubjectAndABodyAndFallsBackToMailto()
    {
        OpenSettings();
        Taps.Tap("GameSetUI/setting/5");
        Taps.Tap("EmailUI/info/Sprite1/Button");
        Assert.True(Screen.Popped("请填写主题"));
        Program.Execute("type EmailUI/info/zhuti/Input hello world");
        Taps.Tap("EmailUI/info/Sprite1/Button");
        Assert.True(Screen.Popped("请填写内容"));

        Program.Execute("type EmailUI/info/neirong/Input body text");
        // The mail host can't be reached from here: the code opens a mailto link instead.
        List<string> logs = Logs.During(() => Taps.Tap("EmailUI/info/Sprite1/Button"));
        // The subject ends in an encoded trailing space, so only the URL's start is matched there;
        // the body has to end the URL.
        Assert.Contains(logs, l => l.StartsWith("OpenURL: mailto:feedback@studio.example?subject=hello%20world%20") && l.EndsWith("&body=body%20text"));
        Assert.True(Screen.Shown("EmailUI"));
        Assert.False(Screen.Popped("发送成功"));
    }

    [Fact]
    public void RedeemCodesPayOnceEachAndAWrongCodeIsRefused()
    {
        GameFixture.NewGame();
        FileUtils.DeleteFile(Taps.SaveFile);
        OpenSettings();
        Taps.Tap("GameSetUI/setting/6");
        // The lowercase form is refused, and no diamonds are added.
        Program.Execute("type DuihuanUI/info/Input azyugks");
        Taps.Tap("DuihuanUI/info/ButtonOK/Button");
        Assert.True(Screen.Popped("兑换码错误"));
        Assert.Equal(0, Data.GetDiamond());

        Program.Execute("type DuihuanUI/info/Input AZYUGKS");
        Taps.Tap("DuihuanUI/info/ButtonOK/Button");
        // A good code adds 300 diamonds, sets its flag, saves, closes the panel and updates the
        // title's diamond label.
        Assert.True(Screen.Popped("兑换成功宝石+300"));
        Assert.Equal(300, Data.GetDiamond());
        Assert.True(Data.bduihuan1);
        Assert.True(File.Exists(Taps.SaveFile));
        Assert.Null(Screen.Find("DuihuanUI"));
        Assert.Equal("300", Screen.Text("LoginUI/TR/Panel/Button/Label"));

        // Using the same code again pops the already-redeemed text; the other code then takes
        // diamonds from 300 to 900, so it is worth 600.
        Taps.Tap("GameSetUI/setting/6");
        Program.Execute("type DuihuanUI/info/Input AZYUGKS");
        Taps.Tap("DuihuanUI/info/ButtonOK/Button");
        Assert.True(Screen.Popped("已兑换"));
        Program.Execute("type DuihuanUI/info/Input UKLKTRS");
        Taps.Tap("DuihuanUI/info/ButtonOK/Button");
        Assert.Equal(900, Data.GetDiamond());
    }

    [Fact]
    public void RedeemButtonIsShownOnlyInSimplifiedChinese()
    {
        try
        {
            // Type 3 hides the redeem and qq rows; finally sets the type back to 1.
            Language.Type = 3;
            OpenSettings();
            Assert.False(Screen.Shown("GameSetUI/setting/6"));
            Assert.False(Screen.Shown("GameSetUI/setting/qq"));
        }
        finally
        {
            Language.Type = 1;
        }
    }

    [Fact]
    public void TransitionEffectClosesItselfAfterItsTime()
    {
        GameFixture.Title();
        ChangeDayEffectUI.Instance.Open(2);
        // Opened with 2, the effect is still up at 1.5 seconds and gone by 2.5 seconds.
        Program.RunFrames(1.5f);
        Assert.True(Screen.Shown("Tip/ChangeDayEffectUI"));
        Program.RunFrames(1);
        Assert.Null(Screen.Find("Tip/ChangeDayEffectUI"));
    }
}
