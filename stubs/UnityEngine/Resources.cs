// Stand-in for Unity's Resources: loads what lies in Application.dataPath/Resources (views, text, art, sound), one cached asset per file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly string[] s_TextExt = { ".bytes", ".txt", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif", ".tiff", ".exr" };
        static readonly string[] s_AudioExt = { ".ogg", ".wav", ".mp3", ".aif", ".aiff" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// Resources/path.prefab gives a view template (a GameObject), .bytes/.txt a TextAsset, images a Texture2D,
        /// sounds an AudioClip, any other file a blank asset of the type asked for; no file gives null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Load(path, typeof(GameObject)) as GameObject;
                return go != null ? go.GetComponent(type) : null;
            }
            List<string> files = FindFiles(path);
            if (files.Count == 0) return null;
            string file = null;
            Type kind = null;
            foreach (string f in files)
            {
                Type k = KindOf(f, type);
                if (k != null && type.IsAssignableFrom(k))
                {
                    file = f;
                    kind = k;
                    break;
                }
            }
            if (file == null)
            {
                // Only files of other kinds: a blank asset of the kind asked for, if there is one of no known kind.
                file = files.Find(f => KindOf(f, type) == typeof(Object));
                if (file == null) return null;
                kind = type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null ? typeof(Object) : type;
                if (!type.IsAssignableFrom(kind)) return null;
            }
            string key = file + "|" + kind.FullName;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset) && asset) return asset;
            asset = Make(file, kind);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        // The files Resources/path.* (any extension but .meta), the name matched exactly first, then ignoring case.
        static List<string> FindFiles(string path)
        {
            List<string> found = new List<string>();
            string full = Application.dataPath + "/Resources/" + path.Replace('\\', '/');
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return found;
            List<string> loose = new List<string>();
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name) found.Add(f);
                else if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose.Add(f);
            }
            if (found.Count == 0) found = loose;
            found.Sort((a, b) => Rank(a) != Rank(b) ? Rank(a) - Rank(b) : string.CompareOrdinal(a, b));
            return found;
        }

        // Views first, then text, images, sounds, other files.
        static int Rank(string file)
        {
            Type k = KindOf(file, typeof(Object));
            return k == typeof(GameObject) ? 0 : k == typeof(TextAsset) ? 1 : k == typeof(Texture2D) ? 2 : k == typeof(AudioClip) ? 3 : 4;
        }

        // What a file loads as: GameObject, TextAsset, Texture2D (or Sprite when asked), AudioClip, or Object for any other file.
        static Type KindOf(string file, Type asked)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".prefab") return typeof(GameObject);
            if (Array.IndexOf(s_TextExt, ext) >= 0) return typeof(TextAsset);
            if (Array.IndexOf(s_ImageExt, ext) >= 0) return asked == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D);
            if (Array.IndexOf(s_AudioExt, ext) >= 0) return typeof(AudioClip);
            return typeof(Object);
        }

        static Object Make(string file, Type kind)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (kind == typeof(GameObject))
            {
                asset = ViewLoader.Build(file);
            }
            else if (kind == typeof(TextAsset))
            {
                asset = new TextAsset(File.ReadAllBytes(file), name);
            }
            else if (kind == typeof(Texture2D) || kind == typeof(Sprite))
            {
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = name;
                asset = tex;
                if (kind == typeof(Sprite)) asset = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            else if (kind == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            else
            {
                asset = (Object)Activator.CreateInstance(kind);
            }
            // A view keeps the root name its file gives.
            if (asset != null && kind != typeof(GameObject)) asset.name = name;
            return asset;
        }
    }
}
