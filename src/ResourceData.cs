/*
 * Holds one named asset's loaded bundle, object or WWW, and the progress and finish callbacks
 * waiting on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceData
{
    public string m_szAssetName;
    public UnityEngine.Object m_resObject;//资源

    public AssetBundle m_AssetBundle;
    public WWW m_WWW;

    public AssetLoadProgress m_ProgressCallBack;

    public List<AssetLoadFinish> m_callBackList = new List<AssetLoadFinish>();

}
