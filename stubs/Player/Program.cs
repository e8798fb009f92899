// Stand-in for the Unity player: builds what the first scene held, runs the frames, shows the UI as text and takes taps as typed lines.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Frames run after a command that acts on the game, in seconds of frame time.
    /// </summary>
    private const float CommandSeconds = 0.25f;

    private static bool quit;

    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        LoadFirstScene();
        // The first frames: AppMain starts the game and the loading screen comes up.
        RunFramesUntilUIRoot(CommandSeconds);

        string line;
        while (!quit && (line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        if (!quit)
        {
            Execute("quit");
        }
        return 0;
    }

    /// <summary>
    /// What the first scene held, since nothing else creates it: the "AppMain" object (the game's
    /// start, the ad managers and the notifications, which helpers find on "AppMain"), and the
    /// game camera under its rig, which GameCamera keeps across level loads and GlobalScripts hands
    /// to the battle's head texts.
    /// </summary>
    public static void LoadFirstScene()
    {
        quit = false;
        GameObject appMain = new GameObject("AppMain");
        appMain.AddComponent<AppMain>();
        appMain.AddComponent<AdManager>();
        appMain.AddComponent<ChjManager>();
        appMain.AddComponent<GDTManager>();
        appMain.AddComponent<LocalPushManager>();

        GameObject cameraRig = new GameObject("CameraRig");
        GameObject camera = new GameObject("GameCamera");
        camera.transform.parent = cameraRig.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCamera>();
    }

    public static void Execute(string line)
    {
        string rest = line;
        string command = NextToken(ref rest);
        switch (command)
        {
            case "show":
                Show();
                return;
            case "wait":
                float seconds;
                if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("error: wait needs a number of seconds");
                    return;
                }
                RunFrames(seconds);
                return;
            case "quit":
                Application.Quit();
                RunFrames(float.MaxValue);
                return;
            case "tap":
            case "press":
            case "release":
            case "type":
            case "drag":
                break;
            default:
                Console.WriteLine("error: unknown command " + command);
                return;
        }

        string path = NextToken(ref rest);
        GameObject go = FindUI(path);
        if (go == null)
        {
            return;
        }
        UICamera.hoveredObject = go;
        switch (command)
        {
            case "tap":
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "press":
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                break;
            case "release":
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                break;
            case "type":
                UIInput input = go.GetComponent<UIInput>();
                if (input == null)
                {
                    Console.WriteLine("error: no UIInput at " + path);
                    return;
                }
                input.value = rest;
                break;
            case "drag":
                string targetPath = NextToken(ref rest);
                GameObject target = FindUI(targetPath);
                if (target == null)
                {
                    return;
                }
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
                UICamera.hoveredObject = target;
                Vector3 delta = target.transform.position - go.transform.position;
                go.SendMessage("OnDrag", new Vector2(delta.x, delta.y), SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                break;
        }
        RunFrames(CommandSeconds);
    }

    /// <summary>
    /// The next word of rest; rest keeps what follows, trimmed.
    /// </summary>
    private static string NextToken(ref string rest)
    {
        int end = rest.IndexOf(' ');
        string token = end < 0 ? rest : rest.Substring(0, end);
        rest = end < 0 ? "" : rest.Substring(end + 1).Trim();
        return token;
    }

    /// <summary>
    /// The shown object at a path under UIRoot; an error line and null when there is none, or
    /// when it is hidden (a player can't touch it).
    /// </summary>
    private static GameObject FindUI(string path)
    {
        GameObject root = GameObject.Find("UIRoot");
        Transform found = root == null || path.Length == 0 ? null : root.transform.Find(path);
        if (found == null)
        {
            Console.WriteLine("error: no object at " + path);
            return null;
        }
        for (Transform t = found; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf)
            {
                Console.WriteLine("error: " + path + " is not shown");
                return null;
            }
        }
        return found.gameObject;
    }

    /// <summary>
    /// Prints the shown objects under UIRoot, two spaces of indent a level, each with what its
    /// widgets show.
    /// </summary>
    private static void Show()
    {
        GameObject root = GameObject.Find("UIRoot");
        if (root == null)
        {
            Console.WriteLine("(no UIRoot)");
            return;
        }
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Show(root.transform.GetChild(i), 0);
        }
    }

    private static void Show(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder();
        line.Append(' ', depth * 2).Append(go.name);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            line.Append(" label=").Append(Quote(label.text));
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            line.Append(" sprite=").Append(sprite.spriteName);
        }
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null && texture.mainTexture != null)
        {
            line.Append(" texture=").Append(texture.mainTexture.name);
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input != null)
        {
            line.Append(" input=").Append(Quote(input.value));
        }
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            line.Append(" slider=").Append(slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        Console.WriteLine(line.ToString());
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1);
        }
    }

    private static string Quote(string text)
    {
        return "\"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
    }

    /// <summary>
    /// Runs frames for the given seconds of frame time (1/targetFrameRate each, whatever the time
    /// scale, so a paused game still gets its frames), or until the game has quit.
    /// </summary>
    public static void RunFrames(float seconds)
    {
        for (float run = 0f; run < seconds && !quit; run += FrameSeconds())
        {
            Step();
        }
    }

    /// <summary>
    /// Runs frames until the UI root is there, for at most the given seconds.
    /// </summary>
    private static void RunFramesUntilUIRoot(float seconds)
    {
        for (float run = 0f; run < seconds && !quit && GameObject.Find("UIRoot") == null; run += FrameSeconds())
        {
            Step();
        }
    }

    private static void Step()
    {
        if (!Application.RunFrame())
        {
            quit = true;
            Console.WriteLine("The game quit.");
        }
    }

    private static float FrameSeconds()
    {
        return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30;
    }
}
