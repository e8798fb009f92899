using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game once for every test, as the Player does, with the save folder in a new
/// temporary folder; the tests then drive it through the Player's own commands.
/// </summary>
public class GameFixture
{
    public static readonly string SavePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", SavePath);
        Start();
    }

    /// <summary>
    /// Starts the game again, as the Player does, when a test left it quit (the stage map's check
    /// quits it); the title screen is up afterwards. A panel asked for in the frame the game quit
    /// stays in the loader's queue (a new process would have none) and opens in the new start;
    /// when that is the stage map, its check ends the new start too, so the game is started again.
    /// </summary>
    public static void Start()
    {
        for (int i = 0; i < 3 && GameObject.Find("AppMain") == null; i++)
        {
            Program.LoadFirstScene();
            Program.RunFrames(2);
        }
    }

    /// <summary>
    /// A new game's data, as a first start makes it.
    /// </summary>
    public static void NewGame()
    {
        Singleton<GameData>.Instance.CardList.Clear();
        Singleton<GameData>.Instance.Init();
    }

    /// <summary>
    /// The running game with only the title screen open, as GameSetUI's way back leaves it.
    /// </summary>
    public static void Title()
    {
        Start();
        PanelManager.Instance.CloseAllPanel();
        Program.RunFrames(0.1f);
        LoginUI.Instance.Open();
        Program.RunFrames(0.5f);
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>
/// What the game logs while a test does something.
/// </summary>
public static class Logs
{
    public static List<string> During(Action action)
    {
        List<string> logs = new List<string>();
        Application.LogCallback record = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += record;
        try
        {
            action();
        }
        finally
        {
            Application.logMessageReceived -= record;
        }
        return logs;
    }
}

/// <summary>
/// What the tests look at on the screen, by path under the UI root as the Player's commands take it.
/// </summary>
public static class Screen
{
    public static GameObject Find(string path)
    {
        GameObject root = GameObject.Find("UIRoot");
        Transform t = root == null ? null : root.transform.Find(path);
        return t == null ? null : t.gameObject;
    }

    public static bool Shown(string path)
    {
        GameObject go = Find(path);
        for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf)
            {
                return false;
            }
        }
        return go != null;
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Whether a message popped with the given text is on the screen.
    /// </summary>
    public static bool Popped(string text)
    {
        GameObject layer = Find("Tip/PopWordUI");
        return layer != null && layer.transform.GetComponentsInChildren<UILabel>().Any(l => l.gameObject.activeSelf && l.text == text);
    }
}
