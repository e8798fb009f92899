/*
 * Static helpers shared across the game: folder, suffix and combined resource-path tables per
 * asset type; recursive walks over a GameObject hierarchy to set layers, collect materials, find a
 * child or destroy children; parsing of colour and vector text; a blocking HTTP GET; NGUI rect
 * measurement; restoring shake and bloom from PlayerPrefs; projecting a world object to a
 * screen-centred position; and a screen-ratio test. Most helpers return early on null input. The
 * only state kept here is the private list of device model strings.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections.Generic;

public static class GlobalFunction
{
	/// <summary>
	/// 资源路径.
	/// </summary>
	/// <param name="eType">Resource type.</param>
	public static string GetResourcePath(EAssetType eType)
	{
        // Combines first- and second-level folders into one path with no trailing slash, e.g. UI
        // gives "ResUI/UIPKG"; Atlas has an entry here although FilePath.GetResourceFirstPath has
        // none, and unmapped types give an empty string.
        switch (eType)
        {
            case EAssetType.Txt:
                return "ResTxt";
            case EAssetType.Version:
                return "Version";
            case EAssetType.UI:
				return "ResUI/UIPKG";     
            case EAssetType.Music:
                return "ResMusic";  
			case EAssetType.Effect:
				return "ResEffect/EffectPKG";
			case EAssetType.Model:
				return "ResModel/ModelPKG";   
            case EAssetType.Animation:
                return "ResAni";        
			case EAssetType.Scene:
				return "ResMap/MapPKG";   
            case EAssetType.Sound:
                return "ResSound"; 
			case EAssetType.Icon:
				return "ResIcon";
			case EAssetType.Movie:
				return "ResMovie";
			case EAssetType.Texture:
				return "ResUI/Texture";
			case EAssetType.Font:
				return "Resfont";
			case EAssetType.Atlas: //这个先继续放在UIPKG下想后续再确定路径
				return "ResUI/Atlas";
			default:                    
				break;
        }
        return "";
	}

	/// <summary>
	/// 资源服务器路径.
	/// </summary>
	/// <returns>The asset document path.</returns>
	/// <param name="eType">Resource type.</param>
	public static string GetAssetDocumentPath(EAssetType eType)
	{
		// Server-side folder by type; all bundle types share "ResBundle/", matching the form of
		// GlobalVariable.Resource_AssetBundle_Depends_Name. Music, Movie and Version have no
		// folder here and give an empty string.
		switch(eType)
		{
			case EAssetType.UI:
			case EAssetType.Sound:
			case EAssetType.Effect:
			case EAssetType.Model:
			case EAssetType.Animation:
			case EAssetType.Scene:
			case EAssetType.Icon:
			case EAssetType.Texture:
			case EAssetType.Font:
			case EAssetType.Atlas:
				return "ResBundle/";
			case EAssetType.Lua:
				return "ResLua/";
			case EAssetType.Txt:
				return "ResTxt/";
			default:
				break;
		}

		return "";
	}

	/// <summary>
	/// 资源后缀名
	/// </summary>
	/// <returns>The resource suffix.</returns>
	/// <param name="eType">Resource type.</param>
	public static string GetResourceSuffix(EAssetType eType)
	{
		// Lua uses ".assetBundle" although GetAssetDocumentPath puts it under "ResLua/"; scenes
		// use ".unity3d" and text ".bytes", and Other is given a suffix while having no folder in
		// GetAssetDocumentPath.
		switch(eType)
		{
			case EAssetType.Lua:
			case EAssetType.UI:
			case EAssetType.Sound:
			case EAssetType.Effect:
			case EAssetType.Model:
			case EAssetType.Animation:
			case EAssetType.Icon:
			case EAssetType.Texture:
			case EAssetType.Font:
			case EAssetType.Atlas:
				return ".assetBundle";
			case EAssetType.Scene:
				return ".unity3d";
			case EAssetType.Txt:
				return ".bytes";
			case EAssetType.Other:
				return ".assetBundle";
			default:
				break;
		}
		
		return "";
	}
	
	/// <summary>
	/// 设置GameObject层级
	/// </summary>
	/// <param name="Obj">Object.</param>
	public static void SetLayerRecurrence(GameObject Obj, int LayerName)
    {
        // Sets the layer on this object and then recurses into every child, so the whole subtree
        // ends on the same layer; LayerName is a layer index, not a name, and the recursion depth
        // equals the hierarchy depth.
        if (null == Obj)
        {
            return;
        }
        Obj.layer = LayerName;
        foreach (Transform item in Obj.transform)
        {
            item.gameObject.layer = LayerName;
            SetLayerRecurrence(item.gameObject, LayerName);
        }
    }


	/// <summary>
	/// 设置GameObject层级
	/// </summary>
	/// <param name="Obj">Object.</param>
	public static void SetLayerRecurrence(GameObject Obj,Transform ParentTrans)
	{
		// Same walk as the int overload, but each object copies the current layer of ParentTrans,
		// read again at every level; a null ParentTrans stops the walk without changing anything.
		if (null == Obj||null==ParentTrans)
		{
			return;
		}
		Obj.layer = ParentTrans.gameObject.layer;
		foreach (Transform item in Obj.transform)
		{
			item.gameObject.layer = ParentTrans.gameObject.layer;
			SetLayerRecurrence(item.gameObject, ParentTrans);
		}
	}

	/// <summary>
	/// Fixups the editor materials.
	/// </summary>
	public static void FixupEditorMaterials()
	{
	}
	
	/// <summary>
	/// Fixups the editor materials.
	/// </summary>
	/// <param name="gameobject">Gameobject.</param>
	public static void FixupEditorMaterials(GameObject gameobject)
	{
	}
	
	/// <summary>
	/// 获取GameObject所有渲染材质.
	/// </summary>
	/// <returns>GameObject所有渲染材质列表.</returns>
	/// <param name="obj">获取材质的GameObject对象.</param>
	/// <param name="name">指定材质名字,为空则返回所有材质.</param>
	public static Material[] GatherMaterials(GameObject obj, string name)
	{
        // Collects sharedMaterials, so the returned entries are the material assets shared by
        // every renderer that uses them, not per-object copies; editing them changes all users.
        List<Material> lstMaterial = new List<Material>();
		if(obj != null)
        {
			if (obj.GetComponent<Renderer>() != null)
            {
				// An empty name keeps every material; otherwise only materials whose name contains
				// the text, matched case-sensitively.
				if (string.IsNullOrEmpty(name))
				{
                    foreach (Material item in obj.GetComponent<Renderer>().sharedMaterials)
					{
                        lstMaterial.Add(item);
					}
				}
                else
                {
                    foreach (Material item in obj.GetComponent<Renderer>().sharedMaterials)
                    {
                        if (item.name.Contains(name))
                        {
                            lstMaterial.Add(item);
                        }
                    }
                }
            }

            // Trail renderer materials are added without the name filter.
            TrailRenderer trailRenderer = obj.GetComponent<TrailRenderer>();
            if (null != trailRenderer)
            {
                foreach(Material item in trailRenderer.sharedMaterials)
                {
                    lstMaterial.Add(item);
                }
            }

			// Children are gathered by recursion and appended after the object's own materials,
			// giving a depth-first, parent-first order; duplicates are not removed.
			foreach (Transform item in obj.transform)
            {
				foreach (Material material in GatherMaterials(item.gameObject, name))
                {
                    lstMaterial.Add(material);
                }
            }
        }
        return lstMaterial.ToArray();
    }
	
	/// <summary>
	/// 查找某节点
	/// </summary>
	/// <returns>The child.</returns>
	/// <param name="trans">Trans.</param>
	/// <param name="name">Name.</param>
	public static Transform FindChild(Transform trans,string name)
	{
		if(null == trans)
		{
			return null;
		}
		
		// Depth-first search that tests the start node itself, so FindChild(t, t.name) returns t;
		// names must match exactly, including case.
		if(trans.name.Equals(name))
		{
			return trans;
		}
		
		for(int i = 0; i < trans.childCount; i ++)
		{
			Transform child = trans.GetChild(i);
			// Each child's name is tested before its subtree is searched, and the first hit in
			// child order wins; if child 0 has a grandchild "A" and child 1 is named "A", the
			// grandchild is returned.
			if(child.name.Equals(name))
			{
				return child;
			}
			if(child.childCount > 0)
			{
				child = FindChild(child,name);
				if(null != child)
				{
					return child;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 解析颜色
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="s">S.</param>
	public static bool TryParse(string s,out Color c)
	{
		// c stays white on every failure path. The first four characters are dropped without being
		// checked, so any four-character prefix before the parentheses is accepted.
		c = Color.white;
		if(string.IsNullOrEmpty(s) || s.Length < 6)
			return false;
		
		s = s.Substring(4, s.Length - 4); 	//RGBA( 
		if (s[0]!='(' || s[s.Length-1]!=')') 
			return false;
		
		// Strips the parentheses: "RGBA(1, 0.5, 0, 1)" becomes "1, 0.5, 0, 1", which splits into
		// exactly four parts; float.TryParse accepts the spaces after the commas and uses the
		// current culture's number format.
		string str = s.Substring(1, s.Length - 1);	//()
		str = str.Substring(0, str.Length - 1);	
		
		float r=1.0f,g=1.0f,b=1.0f,a=1.0f;
		char[]separator= new char[]{','};
		string[] strValue = str.Split(separator);
		if (strValue.Length != 4)
			return false;
		if (!float.TryParse(strValue[0], out r))
			return false;
		if (!float.TryParse(strValue[1], out g))
			return false;
		if (!float.TryParse(strValue[2], out b))
			return false;	
		if (!float.TryParse(strValue[3], out a))
			return false;
		
		c = new Color(r, g, b, a);
		return true;
	}
	
	/// <summary>
	/// 解析三维向量
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="s">S.</param>
	public static bool TryParse(string s,out Vector3 v)
	{
		// v stays zero on failure; the input must be "(x, y, z)" with exactly three numbers, e.g.
		// "(0.0, 2, 0.0)" gives (0, 2, 0). Unlike the colour overload, no prefix is stripped.
		v = Vector3.zero;
		if(string.IsNullOrEmpty(s) || s.Length < 2)
			return false;
		
		if (s[0]!='(' || s[s.Length-1]!=')') 
			return false;
		
		string str = s.Substring(1, s.Length - 1);	//()
		str = str.Substring(0, str.Length - 1);								  //(0.0, 2, 0.0)
		
		float x=0.0f,y=0.0f,z=0.0f;
		char[]separator= new char[]{','};
		string[] strValue = str.Split(separator);
		if (strValue.Length != 3)
			return false;
		if (!float.TryParse(strValue[0], out x))
			return false;
		if (!float.TryParse(strValue[1], out y))
			return false;
		if (!float.TryParse(strValue[2], out z))
			return false;
		v = new Vector3(x, y, z);
		return true;
	}
	
	/// <summary>
	/// 计算两个Xz平面坐标差
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="a">The alpha component.</param>
	/// <param name="b">The blue component.</param>
	public static float XZDistance(Vector3 a, Vector3 b) 
	{
		// Drops the y component so height differences are ignored: a=(0,5,0) and b=(3,-2,4) are 5
		// apart.
		Vector2 mVector1 = new Vector2(a.x, a.z);
		Vector2 mVector2 = new Vector2(b.x, b.z);
		return  Vector2.Distance(mVector1, mVector2);
	}

    public static string httpRequest(string path, int timeOut = 20000)
    {
        try
        {
            // Synchronous request: the calling thread blocks until the whole body is read or a
            // timeout elapses, so a call on Unity's main thread stalls the frame. timeOut is in
            // milliseconds and covers both getting the response and reading the stream.
            HttpWebRequest httpWebRequest = WebRequest.Create(path) as HttpWebRequest;
            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            httpWebRequest.Timeout = timeOut;
            httpWebRequest.ReadWriteTimeout = timeOut;
            using StreamReader reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream(), Encoding.UTF8);
            return reader.ReadToEnd();
        }
        catch (System.Exception e)
        {
			// Any exception, including a bad URL, a timeout or an HTTP error status, is logged and
			// becomes an empty string, so callers cannot tell a failed request from an empty body.
			Debug.LogError(e);
        }
        return "";
    }

    /// <summary>
    /// 清除某孩子节点
    /// </summary>
    /// <param name="go"></param>
    public static void ClearChild(Transform go)
    {
        if (go == null)
        {
            return;
        }

        // Object.Destroy takes effect at the end of the frame, so the children still count in
        // childCount until then; walking from the last index down keeps the loop correct either
        // way.
        for (int i = go.childCount - 1; i >= 0; i--)//倒着删
        {
            UnityEngine.Object.Destroy(go.GetChild(i).gameObject);
        }
    }
	
	/// <summary>
	/// 获取UIWidget宽度，
	/// createImageName里面必须是Texture的名字，是为了IOS平台上面字体和纹理区域裁剪
	/// </summary>
	/// <param name="gameObject">GameObject.</param>
	public static void GetWidgetInfo(GameObject gameObject , ref Rect mRect , bool noUsePanel = false)
    {
        // Fills mRect from a widget's bounds relative to its parent, else a clipping panel's
        // rectangle, else the bounds of all widgets under the object; if none applies, mRect keeps
        // the value passed in. noUsePanel skips the panel case.
        UIWidget w = (gameObject == null)? null : gameObject.GetComponent<UIWidget>();
        UIPanel p = (gameObject == null && w == null)? null : gameObject.GetComponent<UIPanel>();
		if(noUsePanel)
			p = null;
		
        if (w != null)
        {
            Bounds bound = w.CalculateBounds(gameObject.transform.parent);
            mRect.x = bound.min.x;
            mRect.y = bound.min.y;
            mRect.width = bound.size.x;
            mRect.height = bound.size.y;
        }
        else if (p != null)
        {
            if (p.clipping != UIDrawCall.Clipping.None)
            {
                // clipRange holds the centre in x,y and the size in z,w, so the origin is centre
                // minus half size: (0, 0, 200, 100) gives x=-100, y=-50, width 200, height 100. A
                // panel without clipping leaves mRect unchanged.
                Vector4 cr = p.clipRange;
                mRect.x = cr.x - cr.z * 0.5f;
                mRect.y = cr.y - cr.w * 0.5f;
                mRect.width = cr.z;
                mRect.height = cr.w;
            }
        }
        else if (gameObject != null)
        {
            // Bounds of every widget under the object, expressed in the object's own local space.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, gameObject.transform, true); 
            mRect.x = bounds.min.x;
            mRect.y = bounds.min.y;
            mRect.width = bounds.size.x;
            mRect.height = bounds.size.y;
        }
    }

    /// <summary>
    /// 读取上次点击设置
    /// </summary>
    public static void InitSetting()
    { 
		//抖动
        string value =UnityEngine.PlayerPrefs.GetString(GlobalVariable.key_shake);
        // A missing key reads as an empty string and leaves the current flag, true by default,
        // unchanged; a stored "0" turns it off and any other text turns it on.
        if (!string.IsNullOrEmpty(value))
        { 
            if (value.Equals("0")) GlobalVariable.BShake = false; 
            else GlobalVariable.BShake = true;  
        } 
		//发光
        string bloomValue = UnityEngine.PlayerPrefs.GetString(GlobalVariable.key_bloom);
        if (!string.IsNullOrEmpty(bloomValue))
        { 
            if (bloomValue.Equals("0")) GlobalVariable.BBloom = false; 
            else GlobalVariable.BBloom = true;

            // Bloom is pushed to the camera only when a value was stored, and
            // GlobalScripts.Instance.mGameCamera must already exist at that point.
            GlobalScripts.Instance.mGameCamera.SetBloomState(GlobalVariable.BBloom);
        } 
    }
	
	/// <summary>
	/// 获取版本号
	/// </summary>
	/// <returns>The app version name.</returns>
	public static string GetAppVersionName()
	{
        return Application.version;
	}
	
	/// <summary>
	/// WorldObj对象屏幕坐标映射
	/// </summary>
	/// <param name="worldobj">Worldobj.</param>
	/// <param name="screenobj">Screenobj.</param>
	public static void WorldObjPositionToScreenObjPosition(GameObject worldobj, GameObject screenobj)
	{
        if (worldobj == null || screenobj == null)
            return;
          
        // Viewport coordinates run from 0 to 1; subtracting half the screen size puts the origin
        // at the screen centre, e.g. viewport x 0.75 with ScreenWidth 1280 gives 0.75*1280 - 640 =
        // 320. Depth is zeroed and the result is written as a local position.
        Vector3 pos = GlobalScripts.Instance.mGameCamera.GetCamera().WorldToViewportPoint(worldobj.transform.position);
        pos.z = 0;
        pos.x = pos.x * GlobalScripts.ScreenWidth - GlobalScripts.ScreenWidth * 0.5f ;
        pos.y = pos.y * GlobalScripts.ScreenHeight - GlobalScripts.ScreenHeight * 0.5f;
        screenobj.transform.localPosition = pos;
    }

    public static void IphoneXInit()
    {
        // Clears first so repeated calls do not add the same entries twice.
        IosXRModelList.Clear();
        IosXRModelList.Add("iPhone10,3");
        IosXRModelList.Add("iPhone10,6");
        IosXRModelList.Add("iPhone11,8");
        IosXRModelList.Add("iPhone11,2");
        IosXRModelList.Add("iPhone11,4");
        IosXRModelList.Add("iPhone11,6");
        IosXRModelList.Add("iPhone12,1");
        IosXRModelList.Add("iPhone12,3");
        IosXRModelList.Add("iPhone12,5");
    }

    public static void AddIosModel(string newmodel)
    {
        // Adds a model string only once; an existing entry is ignored.
        if(!IosXRModelList.Contains(newmodel))
        {
            IosXRModelList.Add(newmodel);
        }
    }

    //判断是否为iphonX
    /// <summary>
    /// 只需要调用这个方法就可以了
    /// </summary>
    public static bool IsIphoneX()
    {
        bool iphonex = false;
        string phone_model = SystemInfo.deviceModel;  //获取机器型号   
      
        if(!iphonex)
        {
            // The result depends only on the ScreenHeight to ScreenWidth ratio, with 1f forcing
            // floating-point division. E.g. 2436 by 1125 gives about 2.165 and returns true, while
            // 1334 by 750 gives about 1.779 and returns false; if height is the smaller side the
            // ratio is below 1 and the result is false.
            if((1f * GlobalScripts.ScreenHeight / GlobalScripts.ScreenWidth) > 1.8277777f)
            {
                iphonex = true;
            }
        }
        return iphonex;
    }
    /// <summary>
    /// Filled only by IphoneXInit and AddIosModel.
    /// </summary>
    private static List<string> IosXRModelList = new List<string>();

}
