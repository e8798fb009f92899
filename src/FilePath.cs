/*
 * Builds relative and absolute asset paths from an EAssetType, choosing platform base folders from
 * Unity's Application paths. GetAssetType reads the type from the suffix after the last underscore
 * in an asset name. The switch tables GetAssetTypeName, GetResourceFirstPath and
 * GetResourceSecPath turn that type into folder names, and GetResourcePath, GetBuildPath and the
 * GetSavePath overloads join those folder names together. No state is kept, so every result is
 * recomputed from constants and the current platform on each call.
 */
using UnityEngine;
using System.Text;

public static class FilePath
{
	/// <summary>
	/// Prefix for GetBuildPath; being empty, build paths start directly with the type folder name,
	/// e.g. "Txt/".
	/// </summary>
	const string ResourcePath = "";

	//碟片路径
    const string IOS_RelativePath = "/StreamingAssets/iOS";
    /// <summary>
    /// Appended to the platform base folder by GetSavePath; iOS, Android and other non-editor
    /// players each get their own subfolder.
    /// </summary>
    const string Android_RelativePath = "/StreamingAssets/Android";
    const string Desktop_RelativePath = "/StreamingAssets/Web";

    /// <summary>
    /// Joins the build prefix with the type folder, e.g. EAssetType.UI gives "UI/"; types that
    /// GetAssetTypeName does not map, such as Lua, Font or Movie, give just "/".
    /// </summary>
    public static string GetBuildPath(EAssetType eType)
    {
        return GetBuildPath() + GetAssetTypeName(eType) + "/";
    }

	public static string GetBuildPath()
	{
        return ResourcePath;
	}

    /// <summary>
    /// 资源安装路径用于服务器下载网站
    /// eType如果为EAssetType.Max返回一级路径否则返回二级路径
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public static string GetInstallPath(EAssetType eType)
    {
        string path = "";
        // For Max or any unmapped type GetAssetTypeName returns an empty string, so the second
        // level collapses to a lone "/".
        string secPath = GetAssetTypeName(eType) + "/";
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the type folder follows a "!/assets/" segment appended to
            // persistentDataPath, e.g. "<persistentDataPath>!/assets/UI/" for EAssetType.UI.
            path = Application.persistentDataPath + "!/assets/" + secPath;
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        { 
            path = Application.persistentDataPath + "/Raw/" + secPath;
        }
        else if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            // Standalone players get a fixed ResTxt URL that ignores eType; in the Windows and
            // macOS editors no branch matches and the method returns an empty string.
            path = "file://" + Application.dataPath + "/Resources/ResTxt/";
        }
        return path;
    }

    /// <summary>
    /// 获取文件路径
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="isReadStreamingAssets"></param>
    public static string GetDataFilePath(string fileName, bool isReadStreamingAssets = false)
    {   
        // Starts from persistentDataPath plus "/android/" on every platform; when
        // isReadStreamingAssets is true the builder is emptied and rebuilt from
        // streamingAssetsPath, so the two roots are never combined. Example: "cfg.bytes" with
        // false gives "<persistentDataPath>/android/cfg.bytes".
        StringBuilder bu = new StringBuilder();
        //默认先从PersistentDataPath中去读取内容  
        bu.Append(Application.persistentDataPath);
        bu.Append("/android/");
        //如果isReadStreamingAssets为true 文件则没有从PersistentDataPath中读取到  
        //那么接下来我们就从StreamingAssets中读取  
        if (isReadStreamingAssets)
        {
            bu.Remove(0, bu.Length);
            bu.Append(Application.streamingAssetsPath + "/");
        }
        bu.Append(fileName);
        return bu.ToString();
    }

    /// <summary>
    /// 资源安装路径用于服务器下载网站
    /// </summary>
    /// <param name="bWWW"></param>
    /// <returns></returns>
    public static string GetSavePath(bool bWWW)
    {
        string path = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + Android_RelativePath + '/';
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS uses temporaryCachePath rather than persistentDataPath, so unlike Android the
            // files go under the cache folder.
            path = Application.temporaryCachePath + IOS_RelativePath + '/';
        }
        else if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            path = Application.dataPath + Desktop_RelativePath + '/';
        }

        if(bWWW)
        {
            path = "file://" + path;
        }
        return path;
    }
	
	public static string GetSavePath(EAssetType eType, bool bWWW)
	{
        // Appends the type folder to the platform save root, e.g. Android with EAssetType.Model
        // and bWWW false gives "<persistentDataPath>/StreamingAssets/Android/Model/".
        return GetSavePath(bWWW) + GetAssetTypeName(eType) + "/"; 
	}

	/// <summary>
	/// 通过名字获取资源路径类型 
	/// </summary>
	/// <param name="strName"></param>
	/// <returns></returns>
    public static EAssetType GetAssetType(string strName)
    {
		// Empty names and names without an underscore both map to EAssetType.Max, which the path
		// tables treat as unknown.
		if(string.IsNullOrEmpty(strName))
			return EAssetType.Max;
		
        int nIndex = strName.LastIndexOf('_');
        if (nIndex == -1)
            return EAssetType.Max;

        int len = strName.Length;
		// Takes the suffix from the last underscore inclusive and lowercases it, so
		// "eff_ui_HudText_effectPKG" becomes "_effectpkg" and maps to Effect; only the final
		// segment counts.
		string subName = strName.Substring(nIndex, len - nIndex).ToLower();

		switch(subName)
		{
			case "_txtpkg": return EAssetType.Txt;
			case "_versionpkg": return EAssetType.Version;
			case "_uipkg": return EAssetType.UI;
			case "_musicpkg": return EAssetType.Music;
			case "_soundpkg": return EAssetType.Sound;
			case "_effectpkg": return EAssetType.Effect;
			case "_modelpkg": return EAssetType.Model;
			case "_anipkg": return EAssetType.Animation;
			case "_scenepkg": return EAssetType.Scene;
			case "_iconpkg": return EAssetType.Icon;
			case "_texpkg": return EAssetType.Texture;
			case "_moviepkg": return EAssetType.Movie; 
			case "_fontpkg": return EAssetType.Font;
            case "_luapkg": return EAssetType.Lua;
            case "_atlaspkg": return EAssetType.Atlas;
		    default: break;
		}
		// Any suffix not listed in the switch falls through to Max.
		return EAssetType.Max; 	
	}

   /// <summary>
   /// 通过资源名字获资源路径
   /// </summary>
   /// <param name="szResName"></param>
   /// <returns></returns>
   public static string GetResourcePath(string szResName)
   {
       // The type comes from the name suffix, then first- and second-level folders are joined:
       // "point_modelpkg" gives "ResModel/ModelPKG/point_modelpkg". For types with no first-level
       // entry (Lua, Atlas, Max) the result starts with "/".
       EAssetType type = GetAssetType(szResName);
       return GetResourceFirstPath(type) + "/" + GetResourceSecPath(type) + szResName;
   }

   /// <summary>
   /// The bundle that holds an asset: every asset is packed in a bundle of its own name.
   /// </summary>
   public static string GetBundleName(string szResName)
   {
       return szResName;
   }
	/// <summary>
	/// 得到资源类型名称 资源二级路径
	/// </summary>
	/// <param name="eType"></param>
	/// <returns></returns>
	public static string GetAssetTypeName(EAssetType eType)
	{
		// Second-level names per type; Scene maps to "Map" rather than "Scene", and Movie, Font,
		// Lua, Atlas and Max all give an empty string.
		switch(eType)
		{
			case EAssetType.Txt:
				return "Txt";
			case EAssetType.Version:
				return "Version";
			case EAssetType.UI:
				return "UI";
			case EAssetType.Music:
				return "Music";			
			case EAssetType.Effect:
				return "Effect";
			case EAssetType.Model:
				return "Model";
			case EAssetType.Animation:
				return "Animation";
			case EAssetType.Scene:
				return "Map";
			case EAssetType.Sound:
				return "Sound"; 
			case EAssetType.Icon:
				return "Icon";
			case EAssetType.Texture:
				return "Texture";
			default:
				break;
		}
		return "";
	}

    /// <summary>
    /// 资源一级路径
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public static string GetResourceFirstPath(EAssetType eType)
    {
        // Top-level folder per type; Texture is nested inside the UI folder as "ResUI/Texture",
        // and Lua, Atlas and Max give an empty string.
        switch (eType)
        {
            case EAssetType.Txt:
                return "ResTxt";        
            case EAssetType.Version:
                return "Version";
            case EAssetType.UI:
                return "ResUI";     
            case EAssetType.Music:
                return "ResMusic";  
            case EAssetType.Effect:
                return "ResEffect";
            case EAssetType.Model:
                return "ResModel";   
            case EAssetType.Animation:
                return "ResAni";        
            case EAssetType.Scene:
                return "ResMap";   
            case EAssetType.Sound:
                return "ResSound"; 
            case EAssetType.Icon:
                return "ResIcon";
            case EAssetType.Movie:
                return "ResMovie";
            case EAssetType.Font:
                return "ResFont";   
            case EAssetType.Texture:
                return "ResUI/Texture";
            default:                    
                break;
        }
        return "";
    }

    /// <summary>
    /// 资源二级路径
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public static string GetDocumentResource(EAssetType eType)
    {
        // Lower-case document folders; Effect, Model, Animation and Scene share "resScene/", and
        // types not listed, such as UI, Music, Sound, Version, Font, Lua and Atlas, give an empty
        // string.
        switch (eType)
        {
            case EAssetType.Txt:
                return "resTxt/";
            case EAssetType.Effect:
            case EAssetType.Model:
            case EAssetType.Animation:
            case EAssetType.Scene:
                return "resScene/";
            case EAssetType.Movie:
                return "resBundle/";
            case EAssetType.Icon:
                return "resIcon/";
            case EAssetType.Texture:
                return "Texture_5th/";
            default:
                break;
        }
        return "";
    }

	
    /// <summary>
    /// 资源二级路径
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public static string GetResourceSecPath(EAssetType eType)
    {
        // Subfolder inside the first-level folder, ending in "/" when present; only Version, UI,
        // Effect, Model and Scene have one, so GetResourcePath places every other type directly in
        // its first-level folder, while Version becomes "Version/Version/<name>".
        switch (eType)
        {
            case EAssetType.Txt:
                return "";
            case EAssetType.Version:
                return "Version/";
            case EAssetType.UI:
                return "UIPKG/";        
            case EAssetType.Music:
                return "";     
            case EAssetType.Effect:
                return "EffectPKG/";
            case EAssetType.Model:
                return "ModelPKG/";  
            case EAssetType.Animation:
                return "";        
			case EAssetType.Scene:
				return "MapPKG/";   
            case EAssetType.Sound:
                return "";
            case EAssetType.Icon:
                return "";
            case EAssetType.Texture:
                return "";
            case EAssetType.Movie:
                return "";
            default:
                break;
        }
        return "";
    }

    public static string getDatePath()
    {
        return Application.dataPath;
    }
}
