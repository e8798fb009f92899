using System;
using System.IO;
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
        Program.LoadFirstScene();
        Program.RunFrames(2);
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>
/// What the tests look at on the screen.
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
}
