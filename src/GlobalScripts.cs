using UnityEngine;

/// <summary>
/// Shared scene objects and the screen size in UI space.
/// </summary>
public class GlobalScripts : Singleton<GlobalScripts>
{
    public GameCamera mGameCamera
    {
        get { return GameCamera.Instance; }
    }

    public static float ScreenWidth
    {
        get { return Screen.width; }
    }

    public static float ScreenHeight
    {
        get { return Screen.height; }
    }

    /// <summary>
    /// Width over height: 0.75 on a 3:4 (portrait 4:3) screen.
    /// </summary>
    public static float GetScreenScale()
    {
        return ScreenWidth / ScreenHeight;
    }
}
