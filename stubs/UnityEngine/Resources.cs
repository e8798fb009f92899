// Stand-in for Unity's Resources: loads what lies in Application.dataPath/Resources (views, tables, art, sound), one cached asset per file.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>
        /// Resources/path.prefab gives a view template (a GameObject), .bytes a TextAsset, .png a blank Texture2D and
        /// .ogg a silent AudioClip; no file gives null.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Application.dataPath + "/Resources/" + path.Replace('\\', '/');
            Object asset;
            if (s_Cache.TryGetValue(file, out asset) && asset) return asset;
            if (File.Exists(file + ".prefab")) return s_Cache[file] = ViewLoader.Build(file + ".prefab");
            if (File.Exists(file + ".bytes")) asset = new TextAsset(File.ReadAllBytes(file + ".bytes"));
            else if (File.Exists(file + ".png")) asset = new Texture2D(1, 1);
            else if (File.Exists(file + ".ogg")) asset = new AudioClip();
            else return null;
            asset.name = Path.GetFileName(file);
            return s_Cache[file] = asset;
        }
    }
}
