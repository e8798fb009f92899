/*
 * Loads scenes either directly by name or, in bundle mode, through ResourceManager, keyed by the
 * load id it returns. CreateScene stores a SceneInfo under that id; the resource layer later calls
 * LoadSceneCallBack and LoadSceneProgressCallBack with the same id, which look the SceneInfo up,
 * forward progress, open the level and run the caller's callback. ReleaseScene drops both the
 * resource and the entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneInfo
{
    /// <summary>
    /// Set by LoadSceneCallBack to the loaded bundle; null until then.
    /// </summary>
    public AssetBundle scene;
    public string name = "";
    public SceneLoadFinish callback;
    public ObjectLoadProgress progresscallback;
    public SceneInfo(string name, SceneLoadFinish callback = null, ObjectLoadProgress progresscallback = null)
    {
        this.name = name;
        this.callback = callback;
        this.progresscallback = progresscallback;
    }
}

public class SceneManager : Singleton<SceneManager>
{
    /// <summary>
    /// 场景信息字典
    /// </summary>
    private Dictionary<int, SceneInfo> m_SceneInfo = new Dictionary<int, SceneInfo>();

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="info">场景信息</param>
    /// <returns>创建的场景ID</returns>
    public int CreateScene(SceneInfo info)
    {
        // In this mode no id is kept: the level load is started, then progress 1 and the finish
        // callback are reported straight after that call returns, and -1 is returned.
        if (GlobalVariable.isResourcePath)
        {
            AppMain.Singleton.LoadLevelAsync(info.name);
            if (info.progresscallback != null)
                info.progresscallback(1.0f);
            if (info == null)
                Debug.Log("CreateScene   info = null ");
            if (info.callback != null)
                info.callback();
            return -1;
        }
        else
        {
            // A copy is stored, so later changes to the caller's info don't reach the pending
            // load.
            SceneInfo scene = new SceneInfo(info.name, info.callback, info.progresscallback);

            int sceneID = ResourceManager.Instance.CreateResource(scene.name, LoadSceneCallBack, null, LoadSceneProgressCallBack);

            // The key is CreateResource's return value: -1 on failure, 0 while the same name is
            // already loading, otherwise the load id; Add throws if that key is already stored.
            m_SceneInfo.Add(sceneID, scene);
            return sceneID;
        }
    }

    /// <summary>
    /// 移除场景
    /// </summary>
    /// <param name="id">场景ID</param>
    public void ReleaseScene(int id)
    {
        SceneInfo scene = GetSceneInfo(id);
        if (scene == null)
        {
            return;
        }
        ResourceManager.Instance.ReleaseResource(scene.name);

        m_SceneInfo.Remove(id);
    }

    /// <summary>
    /// 获取场景信息
    /// </summary>
    /// <param name="id">场景ID</param>
    private SceneInfo GetSceneInfo(int id)
    {
        SceneInfo scene;
        if (m_SceneInfo.TryGetValue(id, out scene))
        {
            return scene;
        }
        return null;
    }

    /// <summary>
    /// 场景加载进来的回调
    /// </summary>
    /// <param name="nResId">场景创建的ID</param>
    /// <param name="param">参数</param>
    private void LoadSceneCallBack(int nResId, System.Object param)
    {
        SceneInfo scene = GetSceneInfo(nResId);
        if (scene == null)
        {
            return;
        }
        // GetResource returns the stored object or loads one from the bundle; if the result isn't
        // an AssetBundle, the failure is logged and the caller's callback never runs.
        scene.scene = ResourceManager.Instance.GetResource(scene.name) as AssetBundle;
        if (scene.scene == null)
        {
            Debug.LogError(scene.name + ": Load scene resource failed!");
            return;
        }
        Application.LoadLevel(scene.name);
        if (scene.callback != null)
            scene.callback();
    }

    /// <summary>
    /// 场景加载的进度回调
    /// </summary>
    /// <param name="nResId">场景创建的ID</param>
    /// <param name="param">参数</param>
    /// <param name="progress">进度</param>
    private void LoadSceneProgressCallBack(int nResId, System.Object param, float progress)
    {
        SceneInfo scene = GetSceneInfo(nResId);
        if (scene == null)
        {
            return;
        }
        if (scene.progresscallback != null)
        {
            scene.progresscallback(progress);
        }
    }

    /// <summary>
    /// 获取当前场景
    /// </summary>
    /// <returns>场景信息</returns>
    public SceneInfo GetActiveScene()
    {
        return null;
    }
}
