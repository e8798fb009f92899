/*
 * Boots the game and keeps it running from one persistent MonoBehaviour. Awake keeps the screen
 * awake, keeps this object across level loads and records it as the static instance. Start hands
 * the object to MainGame.OnStart and initializes TimerManager. After that, each frame drives
 * MainGame and TimerManager, and quit, pause and focus events are forwarded. Coroutine helpers
 * load levels asynchronously and run delayed callbacks.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

/// <summary>
///整个游戏的启动设置
///</summary>
public class AppMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null before then, and each AppMain that wakes overwrites it.
    /// </summary>
    private static AppMain sInstance;
    public static AppMain Singleton
    {
        get { return sInstance; }
    }

    /// <summary>
    /// Initializes the game manager
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 25;

        DontDestroyOnLoad(gameObject);
        sInstance = this;
    }

    void Start()
    {
        float hvRate = 1.0f * Screen.width / Screen.height;
        // Start runs after Awake, so 30 replaces the 25 set there.
        Application.targetFrameRate = 30;
        
        // MainGame adds GameStartLogic to this same object.
        MainGame.Instance.OnStart(this.gameObject, this);

        TimerManager.Instance.Init();
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled instance is no longer called.
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
    }

    void OnDestroy()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        if (Singleton<GameManager>.Instance.CurScene != null)
            Singleton<GameManager>.Instance.CurScene.OnLevelLoadEnd(level);
    }

    public void LoadLevelAsync(string name)
    {
        StartCoroutine(LoadLevelAsynchroniusly(name));
    }

    IEnumerator LoadLevelAsynchroniusly(string name)
    {
        AsyncOperation loader = Application.LoadLevelAsync(name);
        if (Application.isLoadingLevel)
        {
            yield return loader;
        }

    }

    /// <summary>
    /// Updates the game manager
    /// </summary>
    void Update()
    {
        try
        {
            // MainGame.Update catches its own errors, so this mainly keeps a TimerManager
            // exception from escaping the frame.
            MainGame.Instance.Update();
            TimerManager.Instance.OnUpdate();
        }
        catch(Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    void OnApplicationQuit()
    {
        MainGame.Instance.OnApplicationQuit();
    }

    void OnApplicationPause(bool pause)
    {
    
        MainGame.Instance.OnApplicationPause(pause);
    }

    /// <summary>
    /// Invoketmp(cb, 2f) runs cb once about two scaled seconds later; a null callback throws only
    /// when it fires.
    /// </summary>
    public  void Invoketmp(Action callback ,float timeSecond)
    {
        StartCoroutine(Invoke_Impl(callback, timeSecond));
    }

    IEnumerator Invoke_Impl(Action callback, float timeSecond)
    {
        yield return new WaitForSeconds(timeSecond);
        callback();
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Only losing focus is reported; regaining it does nothing.
        if (!hasFocus)
        {
            MainUI.Instance.Onpause();
        }
    }
}
