using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loader under ResourceManager. In resource-path mode (GlobalVariable.isResourcePath) an asset
/// is Resources.Load(FilePath.GetResourcePath(name)). A load completes in the next Update, which
/// MainGame runs before GameManager, so scene logic sees the loads completed that frame. A missing
/// file completes with null.
/// </summary>
public class AssetManager : Singleton<AssetManager>
{
    private class LoadRequest
    {
        public int id;
        public EAssetType type;
        public string name;
        public ObjectLoadFinish onLoaded;
        public object param;
    }

    private List<LoadRequest> m_Requests = new List<LoadRequest>();
    private int m_LastId = 0;

    public AssetLoadRet LoadLocalResource(EAssetType type, string name, ObjectLoadFinish onLoaded, ObjectLoadProgressEx onProgress, object param)
    {
        LoadRequest request = new LoadRequest();
        request.id = ++m_LastId;
        request.type = type;
        request.name = name;
        request.onLoaded = onLoaded;
        request.param = param;
        m_Requests.Add(request);

        AssetLoadRet ret = new AssetLoadRet();
        ret.id = request.id;
        return ret;
    }

    public void Update()
    {
        // Loads asked for by these callbacks complete in the next Update.
        List<LoadRequest> requests = m_Requests;
        m_Requests = new List<LoadRequest>();
        for (int i = 0; i < requests.Count; i++)
        {
            LoadRequest request = requests[i];
            Object obj = Resources.Load(FilePath.GetResourcePath(request.name));
            if (obj == null)
            {
                Debug.LogWarning("AssetManager: no resource " + FilePath.GetResourcePath(request.name));
            }
            if (request.onLoaded != null)
            {
                request.onLoaded(request.type, request.name, obj, request.id, request.param);
            }
        }
    }

    /// <summary>
    /// Refuses (false) while a load of the name is waiting, so its entry stays for the callback.
    /// </summary>
    public bool DeleteAsset(string name)
    {
        for (int i = 0; i < m_Requests.Count; i++)
        {
            if (m_Requests[i].name == name)
            {
                return false;
            }
        }
        return true;
    }
}
