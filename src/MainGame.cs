/*
 * MainGame is a singleton that AppMain drives. OnStart stores the host object and script,
 * initializes TimeControl and adds GameStartLogic to that host, so it must run before MainObject
 * is used. Each frame, Update advances AssetManager and then GameManager and passes any exception
 * to the overridable ExceptionProcessor. On quit, the optional CallbackOnQuit delegate is invoked.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class MainGame : Singleton<MainGame>
{
    public delegate void CallbackApplicationQuit();
    /// <summary>
    /// Subscribers are chained; the field is null when there are none.
    /// </summary>
    public CallbackApplicationQuit CallbackOnQuit;

    public GameObject MainObject { get; private set; }
    public AppMain MainScript { get; private set; }

    public void OnStart(GameObject p_mainObj, AppMain p_main)
    {
        // Must be assigned before AddComponent below, which uses MainObject.
        this.MainObject = p_mainObj;
        this.MainScript = p_main;

        //游戏中一些系统的初始化
        TimeControl.Instance.InitializeTimecontrol();

        //启动预登录逻辑
        MainObject.AddComponent<GameStartLogic>();
    }

    public void Update()
    {
        try
        {
            // If AssetManager throws, GameManager skips that frame.
            Singleton<AssetManager>.Instance.Update();
            Singleton<GameManager>.Instance.Update();
        }
        catch (Exception e)
        {
            ExceptionProcessor(e);
        }
    }

    private void OnExitCallBack(bool ok)
    {
        if (ok)
        {
            UnityEngine.Application.Quit();
        }
    }

    public void OnApplicationQuit()
    {
        if (CallbackOnQuit != null)
            CallbackOnQuit();
    }

    public void OnApplicationPause(bool pause)
    {
    }

    /// <summary>
    /// Virtual so subclasses can change handling; the prefix names the update phase in the log.
    /// </summary>
    protected virtual void ExceptionProcessor(Exception e)
    {
        UnityEngine.Debug.LogError("[Application Update] " + e.Message + " " + e.StackTrace);
    }

    protected virtual void LateExceptionProcessor(Exception e)
    {
        UnityEngine.Debug.LogError("[Application LateUpdate] " + e.Message + " " + e.StackTrace);
    }

    protected virtual void FixedExceptionProcessor(Exception e)
    {
        UnityEngine.Debug.LogError("[Application FixedUpdate] " + e.Message + " " + e.StackTrace);
    }

    protected virtual void GUIExceptionProcessor(Exception e)
    {
        UnityEngine.Debug.LogError("[Application OnGUI] " + e.Message + " " + e.StackTrace);
    }
}
