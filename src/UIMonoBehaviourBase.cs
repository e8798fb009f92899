/*
 * Base component for UI prefabs, linking each prefab to the logic object registered under its
 * GameObject name, which receives Awake and Destroy calls from it. Every resource it loads is
 * recorded in resourceList. OnDestroy releases the "<name>_uipkg" package and then each recorded
 * name once per request. Texture setters load asynchronously and assign the result in a callback.
 * Event helpers forward widget events to delegates with the registered object, and Update runs
 * UpdateAction each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每一个界面的Prefab必须带有该脚本
/// </summary>
public class UIMonoBehaviourBase : MonoBehaviour
{
    /// <summary>
    /// One entry per load request, duplicates included, matching the per-request releases in
    /// OnDestroy.
    /// </summary>
    private List<string> resourceList = new List<string>();
    private float lastLoadTex = -1;
    private int deIndex = 0;
    public Action UpdateAction;

    void Awake()
    {
        // The language pass and the logic Awake run only for prefabs whose name has registered
        // logic.
        UILogicBase uilogic = UILogicManager.GetUILogic(gameObject.name);
        if (null != uilogic)
        {
            Language.ChangLanguage(transform);//多语言处理 
            uilogic.Awake(this);
        }
    }

    public void LoadAsset(string _name, ResourceLoadFinish loadfinish)
    {
        resourceList.Add(_name);
        // Names containing "_uipkg" load through the dependency manager and yield a GameObject,
        // null if the resource is of another type; other names go through ResourceManager.
        if (_name.Contains("_uipkg"))
        {
            Singleton<DependResourceManager>.Instance.CreateResource(_name, () =>
            {
                if (loadfinish != null)
                {
                    GameObject obj = Singleton<ResourceManager>.Instance.GetResource(_name) as GameObject;
                    loadfinish(obj);
                }
            });
        }
        else
        {
            Singleton<ResourceManager>.Instance.CreateResource(_name, (id, param) =>
            {
                // null != this uses Unity's equality, which treats a destroyed component as null.
                // A load that finishes after the UI has closed therefore does not invoke the
                // callback.
                if (loadfinish != null && null != this)
                {
                    UnityEngine.Object tex = Singleton<ResourceManager>.Instance.GetResource(_name);
                    loadfinish(tex);
                }
            });
        }

    }

    public void SetUITextureNow(UITexture tex, string resource)
    {
        if (tex == null)
        {
            Debug.LogWarning("SetUITexture  UITexture=null ");
            return;
        }
        if (string.IsNullOrEmpty(resource))
        {
            tex.mainTexture = null;
            return;
        }

        // A texture whose name already equals resource is kept, with no new request or list entry.
        // Otherwise the old texture is cleared so it does not show while the new one loads.
        if (tex.mainTexture != null && tex.mainTexture.name.Equals(resource))
            return;
        tex.mainTexture = null;
        resourceList.Add(resource);
        Singleton<ResourceManager>.Instance.CreateResource(resource, (id, param) =>
        {
            UnityEngine.Object obj = Singleton<ResourceManager>.Instance.GetResource(resource);
            tex.mainTexture = obj as Texture;
        });
    }

    public void SetUITexture(UITexture tex, string resource)
    {
        SetUITextureNow(tex, resource);
    }

    public void SetUITexturePerfect(UITexture tex, string resource)
    {
        if (tex == null)
        {
            Debug.LogWarning("SetUITexture  UITexture=null ");
            return;
        }
        if (string.IsNullOrEmpty(resource))
        {
            tex.mainTexture = null;
            return;
        }

        if (tex.mainTexture != null && tex.mainTexture.name.Equals(resource))
            return;

        resourceList.Add(resource);
        tex.mainTexture = null;
        Singleton<ResourceManager>.Instance.CreateResource(resource, (id, param) =>
        {
            UnityEngine.Object obj = Singleton<ResourceManager>.Instance.GetResource(resource);
            tex.mainTexture = obj as Texture;
            // Resizes the widget to the loaded texture's pixel size.
            tex.MakePixelPerfect();
        });
    }

    public void SetRenderMainTexture(GameObject obj, string resource)
    {
        resourceList.Add(resource);
        Singleton<ResourceManager>.Instance.CreateResource(resource, (id, param) =>
        {
            UnityEngine.Object texobj = Singleton<ResourceManager>.Instance.GetResource(resource);
            // Renderer.material gives this renderer its own material copy, so other objects
            // sharing the material keep their texture.
            obj.GetComponent<MeshRenderer>().material.mainTexture = texobj as Texture;
        });
    }

    public void AddClick(GameObject go, VoidDelegate luafunc)
    {
        if (go == null || luafunc == null) return;
        // Assigning replaces any earlier handler on this listener, and the delegate receives go,
        // the object it was registered on.
        UIEventListener.Get(go).onClick = (o) =>
        {
            luafunc(go);
        };
    }

    public void AddPress(GameObject go, BoolDelegate luafunc)
    {
        if (go == null || luafunc == null) return;
        UIEventListener.Get(go).onPress = (o, state) => { luafunc(go, state); };
    }

    public void AddHover(GameObject go, BoolDelegate luafunc)
    {
        if (go == null || luafunc == null) return;
        UIEventListener.Get(go).onHover = (o, state) => { luafunc(go, state); };
    }

    public void AddDragOut(GameObject go, VoidDelegate luafunc)
    {
        if (go == null || luafunc == null) return;
        UIEventListener.Get(go).onDragOut = (o) => { luafunc(go); };
    }

    public void AddDragEnd(GameObject go, VoidDelegate luafunc)
    {
        if (go == null || luafunc == null) return;
        UIEventListener.Get(go).onDragEnd = (o) => { luafunc(go); };
    }

    public void AddOnDrag(GameObject go, VoidDelegate luafunc)
    {
        if (go == null || luafunc == null)
            return;
        // This binds the drag-start event, not each drag step.
        UIEventListener.Get(go).onDragStart = (o) => { luafunc(go); };
    }

    public void BehaviourInvoke(Action action, float time)
    {
        if (action != null)
        {
            Singleton<TimerManager>.Instance.Schedule(time, (timer) =>
            {
                // The timer is disposed on its first tick, so the action runs once after the given
                // time.
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                if (action != null)
                    action();
            }, true);
        }
    }

    public void SetButtonID(GameObject btnobj, int id)
    {
        UIButton btn = btnobj.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.ButtonDataID = id;
        }
    }

    public int GetButtonID(GameObject btnobj)
    {
        UIButton btn = btnobj.GetComponent<UIButton>();
        if (btn != null)
        {
            return btn.ButtonDataID;
        }
        // -1 marks an object without a UIButton.
        return -1;
    }

    protected virtual void OnDestroy()
    {
        // The package name uses the same "_uipkg" suffix that LoadAsset routes through the
        // dependency manager.
        string uiPkgName = this.name + "_uipkg";
        Singleton<DependResourceManager>.Instance.ReleaseResource(uiPkgName);

        for (int i = 0; i < resourceList.Count; i++)
        {
            Singleton<ResourceManager>.Instance.ReleaseResource(resourceList[i]);
        }
        resourceList.Clear();
        // Logic is looked up by name again, so the same registered object that got Awake gets
        // Destroy.
        UILogicBase uilogic = UILogicManager.GetUILogic(gameObject.name);
        if (uilogic != null)
        {
            uilogic.Destroy();
        }
    }
    void Update()
    {
        if (UpdateAction != null)
            UpdateAction();
    }
}
