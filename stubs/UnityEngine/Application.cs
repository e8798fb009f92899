// Stand-in for Unity's Application, Screen, SleepTimeout and SystemInfo: a desktop player whose paths and language come from settings.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static int s_TargetFrameRate = -1;
        static string s_FoundAssets;

        /// <summary>
        /// Every Debug.Log* message.
        /// </summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        /// <summary>
        /// Runs one frame of the player loop (this stand-in's only addition to Unity's API; the Player and the tests call it).
        /// Time advances by 1/targetFrameRate * timeScale; then Start, Update, coroutines, Invoke, LateUpdate,
        /// FixedUpdate, end-of-frame destroys, a pending level load. Returns false for the frame in which Quit was
        /// called: OnApplicationQuit has then been sent and every object destroyed.
        /// </summary>
        public static bool RunFrame()
        {
            return Engine.RunFrame();
        }

        /// <summary>
        /// Frames per second of the simulated clock; 30 when 0 or less.
        /// </summary>
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// Empty: the stand-in is no installed package.
        /// </summary>
        public static string identifier
        {
            get { return ""; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        /// <summary>
        /// The Assets folder: GAME_DATA_PATH, else the first folder named Assets walking up from the current folder, then from the program's folder.
        /// </summary>
        public static string dataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return Slashes(env);
                if (s_FoundAssets == null) s_FoundAssets = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? Slashes(Path.Combine(Directory.GetCurrentDirectory(), "Assets"));
                return s_FoundAssets;
            }
        }

        static string FindAssets(string from)
        {
            for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(candidate)) return Slashes(candidate);
            }
            return null;
        }

        static string Slashes(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }

        /// <summary>
        /// GAME_PERSISTENT_DATA_PATH, else LocalApplicationData/Game; made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                string path = !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                path = Slashes(path);
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception)
                {
                }
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string temporaryCachePath
        {
            get { return persistentDataPath + "/cache"; }
        }

        /// <summary>
        /// GAME_SYSTEM_LANGUAGE (a SystemLanguage name), else ChineseSimplified.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE");
                SystemLanguage lang;
                if (!string.IsNullOrEmpty(env) && Enum.TryParse(env, true, out lang)) return lang;
                return SystemLanguage.ChineseSimplified;
            }
        }

        /// <summary>
        /// Scenes are not written: loading gives an empty scene at the end of this frame (roots not kept by DontDestroyOnLoad are destroyed), then OnLevelWasLoaded.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        /// <summary>
        /// As LoadLevel; the operation is done once the load has happened at the end of this frame.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.RequestLevel(levelName);
        }

        public static bool isLoadingLevel
        {
            get { return Engine.IsLoadingLevel; }
        }

        /// <summary>
        /// Ends the frame loop after the current frame (RunFrame returns false).
        /// </summary>
        public static void Quit()
        {
            Engine.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public sealed class Screen
    {
        const int Width = 1280;
        const int Height = 720;

        public static int width
        {
            get { return Width; }
        }

        public static int height
        {
            get { return Height; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Desktop"; }
        }

        /// <summary>
        /// A stable id for this machine (a hash of its name).
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
