using System;
using System.Collections.Generic;
using UnityEngine;

//资源管理器
public class ResourceManager : Singleton<ResourceManager>
{
	private Dictionary<EAssetType , List<ResourceData>> m_ResourceData;

    public static bool isUseBundle = false;

    public ResourceManager()
    {
        // Every asset type gets a list. A type missing here makes CreateResource and
        // ReleaseResource reject the name.
        m_ResourceData = new Dictionary<EAssetType, List<ResourceData>>()
        {
            { EAssetType.Lua,				new List<ResourceData>() },
			{ EAssetType.Sound,				new List<ResourceData>() },
            { EAssetType.Effect,			new List<ResourceData>() },
            { EAssetType.Model,				new List<ResourceData>() },
            { EAssetType.Scene,				new List<ResourceData>() },
            { EAssetType.Txt,				new List<ResourceData>() },
            { EAssetType.Animation,			new List<ResourceData>() },
            { EAssetType.Texture,			new List<ResourceData>() },
            { EAssetType.UI,				new List<ResourceData>() },
            { EAssetType.Font,				new List<ResourceData>() },
            { EAssetType.Icon,				new List<ResourceData>() },
            { EAssetType.Atlas,				new List<ResourceData>() },
            { EAssetType.Other,				new List<ResourceData>() }
        };
    }

	/// <summary>
	/// 加载资源
	/// </summary>
	/// <returns>资源创建id，>0 成功，-1 失败，=0 异步加载中</returns>
	/// <param name = "szResourceName">Sz resource name.</param>
	/// <param name = "callBack">Call back.</param>
	/// <param name = "callBackParam">Call back parameter.</param>
	/// <param name = "progressCallBack">Progress call back.</param>
	public int CreateResource(string szResourceName, AssetLoadFinish callBack = null, System.Object callBackParam = null, AssetLoadProgress progressCallBack = null)
    {
		// Returns -1 for an empty name or an unknown type. Returns 0 while an earlier load is
		// pending or when AssetManager gives no result. Otherwise returns the loader's id.
		if (string.IsNullOrEmpty (szResourceName)) {
			return -1;
		}
		ResourceData tempData;
		// The type comes from the name as passed in, before it is mapped to a bundle name.
		EAssetType type = FilePath.GetAssetType (szResourceName);
		if (m_ResourceData.ContainsKey (type) == false || string.IsNullOrEmpty (szResourceName)) {
            if (!string.IsNullOrEmpty(szResourceName))
            {
                Debug.LogError("资源加载出错  name=" + szResourceName);
            }
			return -1;
		}
        // Entries are keyed by bundle name, so asset names that map to one bundle share a single
        // entry and its callbacks.
        szResourceName = GetBundleName(szResourceName);

		tempData = GetResource(type, szResourceName);

		if (tempData == null)
        {
			tempData = new ResourceData ();
			tempData.m_szAssetName = szResourceName;
			tempData.m_ProgressCallBack = progressCallBack;
			if (callBack != null) {
				tempData.m_callBackList.Add (callBack);
			}
			m_ResourceData [type].Add (tempData);
		} else {

			if (callBack != null) {
				// The completing load may be another caller's, so the callback keeps its own parameter.
				tempData.m_callBackList.Add ((id, param) => callBack (id, callBackParam));
			}

			if (tempData.m_ProgressCallBack != null) {
				// Progress callbacks join one multicast delegate, so every caller gets every
				// progress report.
				tempData.m_ProgressCallBack += progressCallBack;
			} else {
				tempData.m_ProgressCallBack = progressCallBack;
			}
            //这个bundle正在加载呢 在加载玩后开始加载回调
            if(tempData.m_AssetBundle == null && tempData.m_resObject == null)
            {
                // An entry with neither bundle nor object is still loading; the callback queued
                // above runs when that load completes and drains the list.
                return 0;
            }
		}

		// A request for an entry that already holds a bundle or object calls the loader again, and
		// that completion runs every queued callback.
		AssetLoadRet ret = AssetManager.Instance.LoadLocalResource(type, szResourceName, LoadLocalResourceCallback, LoadLocalProgress, callBackParam);
		if (ret != null) {
			return ret.id;
		}

		return 0;
    }

	/// <summary>
	/// 释放资源
	/// </summary>
	public void ReleaseResource(string szResourceName)
    {
        if (string.IsNullOrEmpty(szResourceName))
        {
            return;
        }
        // Here the type comes from the mapped bundle name.
        szResourceName = GetBundleName(szResourceName);

		EAssetType type = FilePath.GetAssetType(szResourceName);

		if (m_ResourceData.ContainsKey (type) == false) {
			Debug.LogError ("ReleaseResource   type null  name=" + szResourceName);
			return;
		}
		List<ResourceData> tempList = m_ResourceData [type];
		for (int i = 0; i < tempList.Count; i++)
        {
			if (tempList [i].m_szAssetName == szResourceName) {
				// If AssetManager refuses the delete, the entry stays cached so a later release
				// can try again. Only the first matching entry is handled.
				if (AssetManager.Instance.DeleteAsset (szResourceName)) {
					m_ResourceData[type].RemoveAt(i);
				}              
				return;
			}
		}
	}
    /// <summary>
    /// Releases the use less resource.
    /// </summary>
    public void ReleaseUselessResource()
    {
        // Only sound assets are released here.
        ReleaseResourceType(EAssetType.Sound);
    }

    /// <summary>
    /// Releases the resource type.
    /// </summary>
    /// <param name="type">Type.</param>
    private void ReleaseResourceType(EAssetType type)
    {
        // Names containing "ui019" are skipped. For the rest the asset is deleted and, as in
        // ReleaseResource, the entry goes too, so a later request loads it again.
        List<ResourceData> dataList = m_ResourceData[type];
        for (int i = 0; i < dataList.Count; i++)
        {
            //主界面的icon资源暂不删除
            if (dataList[i].m_szAssetName.Contains("ui019"))
            {
                continue;
            }
            if (AssetManager.Instance.DeleteAsset(dataList[i].m_szAssetName))
            {
                dataList.RemoveAt(i--);
            }
        }
    }


    //获取资源信息
    public AssetBundle FindResourceBundle(EAssetType eType, string szResourceName)
    {
        ResourceData tempData = GetResource(eType, szResourceName);
        if(tempData == null)
        {
            return null;
        }
        return tempData.m_WWW != null ? tempData.m_WWW.assetBundle : null;
    }

    //获取资源信息
    public byte[] FindResourceBytes(EAssetType eType, string szResourceName)
    {
        ResourceData tempData = GetResource(eType, szResourceName);
        if (tempData == null)
        {
            return null;
        }
        return tempData.m_WWW != null ? tempData.m_WWW.bytes : null;
    }

    /// <summary>
    /// 加载本地资源回调
    /// </summary>
    /// <param name = "strName"> 资源名称 </param>
    /// <param name = "www"> 资源 </param>
    /// <param name = "eType"> 资源类型 </param>
    /// <param name = "nResId"> 资源加载id </param>
    /// <param name = "param"> 加载时传入的参数 </param>
    private void LoadLocalAssetCallback(EAssetType eType, string strName, WWW www, int nResId, System.Object param)
    {
        ResourceData tempData = GetResource(eType, strName);
        if (tempData == null)
        {
            return;
        }
        if (eType != EAssetType.Lua)
        {
            if (www.assetBundle != null)
            {
                tempData.m_AssetBundle = www.assetBundle;
            }
        }
        tempData.m_WWW = www;

        try
        {
            //当有多个相同的资源加载时 一同加载完之后通知外面资源加载完一直调用
            while (tempData.m_callBackList.Count > 0)
            {
                AssetLoadFinish tempCallBack = tempData.m_callBackList[0];
                if (tempCallBack != null)
                {
                    tempCallBack(nResId, param);
                }
                tempData.m_callBackList.RemoveAt(0);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("资源加载回调出错 name=" + strName + e);
            tempData.m_callBackList.Clear();
        }
    }

    /// <summary>
    /// 加载本地资源回调
    /// </summary>
    /// <param name = "strName"> 资源名称 </param>
    /// <param name = "obj"> 资源 </param>
    /// <param name = "eType"> 资源类型 </param>
    /// <param name = "nResId"> 资源加载id </param>
    /// <param name = "param"> 加载时传入的参数 </param>
    private void LoadLocalResourceCallback(EAssetType eType, string strName, UnityEngine.Object obj, int nResId, System.Object param)
    {
        // A completion for a name that no longer has an entry is ignored.
        ResourceData tempData = GetResource(eType, strName);
        if (tempData == null)
        {
            return;
        }
        tempData.m_resObject = obj;

        try
        {
            // Progress is forced to 1 before the finish callbacks. Clearing it afterwards drops
            // any later reports until a new request adds a callback.
            if (tempData.m_ProgressCallBack != null)
            {
                // 安全处理，最后执行以此防止进度条未反馈
                tempData.m_ProgressCallBack(nResId, param, 1);
                tempData.m_ProgressCallBack = null;
            }
            //当有多个相同的资源加载时 一同加载完之后通知外面资源加载完一直调用
            while (tempData.m_callBackList.Count > 0)
            {
                // Each callback is removed only after it returns, so one queued during this loop
                // also runs in this pass. Every caller gets this load's nResId; a callback queued
                // on an existing entry gets its own callBackParam.
                AssetLoadFinish tempCallBack = tempData.m_callBackList[0];
                if (tempCallBack != null)
                {

                    tempCallBack(nResId, param);
                }
                tempData.m_callBackList.RemoveAt(0);
            }
        }
        catch (Exception e)
        {
            // After an exception the callbacks not yet run are dropped, not retried.
            Debug.LogError("资源加载回调出错 name=" + strName + e);
            tempData.m_callBackList.Clear();
        }
    }

    /// <summary>
    /// Loads the local progress.
    /// </summary>
    /// <param name="strName">String name.</param>
    /// <param name="fProgress">F progress.</param>
    /// <param name="eType">E type.</param>
    /// <param name="nResId">N res identifier.</param>
    /// <param name="param">Parameter.</param>
    private void LoadLocalProgress(EAssetType eType, string strName, float fProgress, int nResId, System.Object param)
    {
        ResourceData tempData = GetResource(eType, strName);
        if (tempData == null)
        {
            return;
        }
        if (tempData.m_ProgressCallBack != null)
        {
            tempData.m_ProgressCallBack(nResId, param, fProgress);
        }
    }

    /// <summary>
    /// Gets the resource.
    /// </summary>
    /// <returns>The resource.</returns>
    /// <param name="eType">E type.</param>
    /// <param name="szResourceName">Sz resource name.</param>
    private ResourceData GetResource(EAssetType eType, string szResourceName)
    {
        // Names are mapped again before comparing, then matched exactly and case-sensitively by a
        // linear scan.
        if (!m_ResourceData.ContainsKey(eType) || string.IsNullOrEmpty(szResourceName))
        {
            return null;
        }
        szResourceName = GetBundleName(szResourceName);
        List<ResourceData> tempList = m_ResourceData[eType];
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i].m_szAssetName.Equals(szResourceName))
            {
                return tempList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取资源
    /// </summary>
    /// <param name="szResourceName">Sz resource name.</param>
    public UnityEngine.Object GetResource(string szResourceName)
    {
        EAssetType type = FilePath.GetAssetType(szResourceName);
        ResourceData tempData = GetResource(type, szResourceName);
        if (tempData == null)
        {
            return null;
        }
        // A loaded object wins. Otherwise the asset named by the given name is loaded from the
        // cached bundle.
        if (tempData.m_resObject != null)
        {
            return tempData.m_resObject;
        }
        else if (tempData.m_AssetBundle != null)
        {
            return tempData.m_AssetBundle.LoadAsset(szResourceName);
        }
        return null;
    }

    public AssetBundle GetResourceBundle(string szResourceName)
    {
        EAssetType type = FilePath.GetAssetType(szResourceName);
        ResourceData tempData = GetResource(type, szResourceName);
        if (tempData == null)
        {
            return null;
        }
        return tempData.m_AssetBundle;
    }

    /// <summary>
    /// 获取bundle
    /// </summary>
    public UnityEngine.Object GetResourceFromBundle(string szResourceName)
    {
        EAssetType type = FilePath.GetAssetType(szResourceName);
        ResourceData tempData = GetResource(type, szResourceName);
        if (tempData == null)
        {
            return null;
        }

        AssetBundle bundle = tempData.m_WWW != null ? tempData.m_WWW.assetBundle : null;
        if (null == bundle)
        {
            Debug.LogError("szResourceName : " + szResourceName + " create assetbundle faild");
            return null;
        }

        return bundle.LoadAsset<UnityEngine.Object>(szResourceName);
    }

    /// <summary>
    /// 获取用于lua加载字节数组
    /// </summary>
    public byte[] GetBytesResource(string szResourceName)
    {
        EAssetType type = FilePath.GetAssetType(szResourceName);
        ResourceData tempData = GetResource(type, szResourceName);
        if (tempData == null)
        {
            return null;
        }
        if (tempData.m_WWW != null && tempData.m_WWW.bytes != null)
        {
            return tempData.m_WWW.bytes;
        }
        else if(tempData.m_resObject != null)
        {
            // m_resObject must be a TextAsset here; the as-cast gives null for any other type.
            return (tempData.m_resObject as TextAsset).bytes;
        }
        return null;
    }

    public string GetBundleName(string rname)
    {
        // In resource-path mode names are used unchanged, so cache keys are raw resource names.
        if (GlobalVariable.isResourcePath)
        {
            return rname;
        }
        else
        {
            return FilePath.GetBundleName(rname);
        }
    }
}
