// Stand-in for Unity's prefab loading: builds a view template GameObject tree from a .prefab text file (the format is in Build's summary).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        static readonly string[] s_Namespaces = { "", "UnityEngine.", "UnityEngine.UI.", "Spine.Unity." };
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        class Token
        {
            public string text;
            public string key;
            public string value;
        }

        class Assignment
        {
            public GameObject go;
            public List<Component> components;
            public int before;
            public string key;
            public string value;
            public int line;
        }

        /// <summary>
        /// The template: an asset tree (never in the scene, no Awake) that Instantiate copies. The file
        /// has one line per GameObject, indented two spaces a level under the root (the first line):
        /// its name (quoted if it has spaces), then component type names and key=value tokens.
        /// active= and layer= set the GameObject; another key sets that field or property of the
        /// nearest component named before it on the line that has it (else of any on the line, else
        /// of the Transform). Values: "quoted" or bare; numbers, bools, enum names, x,y[,z[,w]]
        /// vectors, r,g,b[,a] colours, @a/b for the object at a/b under the root. # starts a comment.
        /// </summary>
        internal static GameObject Build(string file)
        {
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            string where = Path.GetFileName(file);
            bool wasBuilding = Engine.s_BuildingAsset;
            Engine.s_BuildingAsset = true;
            try
            {
                GameObject root = null;
                List<GameObject> stack = new List<GameObject>();
                List<Assignment> assignments = new List<Assignment>();
                for (int n = 0; n < lines.Length; n++)
                {
                    string line = lines[n].TrimEnd();
                    string body = line.TrimStart(' ');
                    if (body.Length == 0 || body.StartsWith("#")) continue;
                    int level = (line.Length - body.Length) / 2;
                    List<Token> tokens = Tokenize(body);
                    GameObject go = new GameObject(tokens[0].text);
                    if (root == null)
                    {
                        root = go;
                    }
                    else
                    {
                        if (level == 0)
                        {
                            Debug.LogError(where + ":" + (n + 1) + ": a view has exactly one root; '" + go.name + "' is put under it");
                            level = 1;
                        }
                        level = Math.Min(level, stack.Count);
                        go.transform.Attach(stack[level - 1].transform);
                    }
                    if (stack.Count > level) stack.RemoveRange(level, stack.Count - level);
                    stack.Add(go);
                    List<Component> components = new List<Component>();
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        Token t = tokens[i];
                        if (t.key == null)
                        {
                            Type type = FindComponentType(t.text);
                            if (type == null) Debug.LogError(where + ":" + (n + 1) + ": no component type '" + t.text + "'");
                            else components.Add(go.AddComponentInternal(type, false));
                        }
                        else if (t.key == "active")
                        {
                            go.m_ActiveSelf = ParseBool(t.value);
                        }
                        else if (t.key == "layer")
                        {
                            go.layer = int.Parse(t.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            assignments.Add(new Assignment { go = go, components = components, before = components.Count, key = t.key, value = t.value, line = n + 1 });
                        }
                    }
                }
                if (root == null)
                {
                    Debug.LogError(where + ": the view is empty");
                    return null;
                }
                foreach (Assignment a in assignments) Apply(a, root, where);
                return root;
            }
            finally
            {
                Engine.s_BuildingAsset = wasBuilding;
            }
        }

        // Splits a line at spaces; "..." quotes a name or a value (\" and \\ inside); key=value pairs are split at the first bare '='.
        static List<Token> Tokenize(string s)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == ' ' || s[i] == '\t')
                {
                    i++;
                    continue;
                }
                StringBuilder sb = new StringBuilder();
                int eq = -1;
                while (i < s.Length && s[i] != ' ' && s[i] != '\t')
                {
                    if (s[i] == '"')
                    {
                        i++;
                        while (i < s.Length && s[i] != '"')
                        {
                            if (s[i] == '\\' && i + 1 < s.Length && (s[i + 1] == '"' || s[i + 1] == '\\')) i++;
                            sb.Append(s[i]);
                            i++;
                        }
                        i++;
                    }
                    else
                    {
                        if (s[i] == '=' && eq < 0) eq = sb.Length;
                        sb.Append(s[i]);
                        i++;
                    }
                }
                Token t = new Token { text = sb.ToString() };
                if (eq > 0)
                {
                    t.key = t.text.Substring(0, eq);
                    t.value = t.text.Substring(eq + 1);
                }
                tokens.Add(t);
            }
            return tokens;
        }

        // A component class by simple name: global namespace first, then UnityEngine, UnityEngine.UI, Spine.Unity, in every loaded assembly.
        internal static Type FindComponentType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (string ns in s_Namespaces)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic) continue;
                    Type t = asm.GetType(ns + name, false);
                    if (t != null && typeof(Component).IsAssignableFrom(t))
                    {
                        s_Types[name] = t;
                        return t;
                    }
                }
            }
            return null;
        }

        static void Apply(Assignment a, GameObject root, string where)
        {
            object target = null;
            MemberInfo member = null;
            for (int i = a.before - 1; i >= 0 && member == null; i--)
            {
                member = FindMember(a.components[i].GetType(), a.key);
                target = a.components[i];
            }
            for (int i = 0; i < a.components.Count && member == null; i++)
            {
                member = FindMember(a.components[i].GetType(), a.key);
                target = a.components[i];
            }
            if (member == null)
            {
                member = FindMember(typeof(Transform), a.key);
                target = a.go.transform;
            }
            if (member == null)
            {
                Debug.LogError(where + ":" + a.line + ": no component of '" + a.go.name + "' has a member '" + a.key + "'");
                return;
            }
            FieldInfo field = member as FieldInfo;
            Type type = field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
            object value;
            try
            {
                value = Parse(a.value, type, root);
            }
            catch (Exception e)
            {
                Debug.LogError(where + ":" + a.line + ": can't read '" + a.value + "' for " + a.key + " (" + type.Name + "): " + e.Message);
                return;
            }
            try
            {
                if (field != null) field.SetValue(target, value);
                else ((PropertyInfo)member).SetValue(target, value);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(where + ":" + a.line + ": setting " + a.key + " failed: " + (e.InnerException ?? e).Message);
            }
        }

        // A public field, or a public property with a public setter, most derived class first.
        static MemberInfo FindMember(Type type, string name)
        {
            for (Type k = type; k != null; k = k.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                FieldInfo f = k.GetField(name, flags);
                if (f != null && !f.IsInitOnly) return f;
                foreach (PropertyInfo p in k.GetProperties(flags))
                {
                    if (p.Name == name && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0) return p;
                }
            }
            return null;
        }

        static bool ParseBool(string s)
        {
            return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
        }

        static float[] Floats(string s, int min, int max)
        {
            string[] parts = s.Split(',');
            if (parts.Length < min || parts.Length > max) throw new FormatException("expected " + min + " to " + max + " numbers");
            float[] f = new float[max];
            for (int i = 0; i < parts.Length; i++) f[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            return f;
        }

        static object Parse(string s, Type type, GameObject root)
        {
            if (type == typeof(string)) return s;
            if (s.StartsWith("@"))
            {
                string path = s.Substring(1);
                Transform t = path.Length == 0 || path == "." ? root.transform : root.transform.Find(path);
                if (t == null) throw new FormatException("no object at " + s);
                if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                if (typeof(Component).IsAssignableFrom(type))
                {
                    Component c = t.gameObject.GetComponent(type);
                    if (c == null) throw new FormatException("no " + type.Name + " at " + s);
                    return c;
                }
                throw new FormatException("a reference can't be a " + type.Name);
            }
            if (type == typeof(bool)) return ParseBool(s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(Vector2))
            {
                float[] f = Floats(s, 2, 2);
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(s, 2, 3);
                return new Vector3(f[0], f[1], f[2]);
            }
            if (type == typeof(Vector4))
            {
                float[] f = Floats(s, 4, 4);
                return new Vector4(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Color))
            {
                float[] f = Floats(s, 3, 4);
                return new Color(f[0], f[1], f[2], s.Split(',').Length == 4 ? f[3] : 1f);
            }
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            throw new FormatException("a " + type.Name + " can't be written in a view");
        }
    }
}
