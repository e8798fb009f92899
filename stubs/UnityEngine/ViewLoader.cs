// Stand-in for Unity's prefab loading: builds a view template GameObject tree from a .prefab text file (the format is in Build's summary).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity keeps a prefab as a serialized asset (YAML text or binary) whose references use file
    /// IDs; this reads its own text format of one line per object instead and sets members through
    /// reflection.
    /// </summary>
    internal static class ViewLoader
    {
        static readonly string[] s_Namespaces = { "", "UnityEngine.", "Spine.Unity." };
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
        /// its name, then component type names and key=value tokens, all separated by spaces.
        /// active=false hides the GameObject; another key sets that field or property of the nearest
        /// component named before it on the line that has it, else of the Transform. Values: text,
        /// numbers, x,y,z vectors, r,g,b colours, @a/b for the GameObject (or its component) at a/b
        /// under the root. # starts a comment.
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
                            go.m_ActiveSelf = t.value == "true";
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

        // Splits a line at spaces; key=value pairs are split at the first '='.
        static List<Token> Tokenize(string s)
        {
            List<Token> tokens = new List<Token>();
            foreach (string text in s.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                Token t = new Token { text = text };
                int eq = text.IndexOf('=');
                if (eq > 0)
                {
                    t.key = text.Substring(0, eq);
                    t.value = text.Substring(eq + 1);
                }
                tokens.Add(t);
            }
            return tokens;
        }

        // A component class by simple name: global namespace first, then UnityEngine, Spine.Unity, in every loaded assembly.
        static Type FindComponentType(string name)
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

        static float[] Floats(string s)
        {
            string[] parts = s.Split(',');
            if (parts.Length != 3) throw new FormatException("expected 3 numbers");
            float[] f = new float[3];
            for (int i = 0; i < 3; i++) f[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            return f;
        }

        static object Parse(string s, Type type, GameObject root)
        {
            if (type == typeof(string)) return s;
            if (s.StartsWith("@"))
            {
                Transform t = root.transform.Find(s.Substring(1));
                if (t == null) throw new FormatException("no object at " + s);
                if (type == typeof(GameObject)) return t.gameObject;
                if (typeof(Component).IsAssignableFrom(type))
                {
                    Component c = t.gameObject.GetComponent(type);
                    if (c == null) throw new FormatException("no " + type.Name + " at " + s);
                    return c;
                }
                throw new FormatException("a reference can't be a " + type.Name);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(s);
                return new Vector3(f[0], f[1], f[2]);
            }
            if (type == typeof(Color))
            {
                float[] f = Floats(s);
                return new Color(f[0], f[1], f[2]);
            }
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            throw new FormatException("a " + type.Name + " can't be written in a view");
        }
    }
}
