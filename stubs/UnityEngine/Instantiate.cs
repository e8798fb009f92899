// Stand-in for Unity's Object.Instantiate: deep copy of a GameObject tree with its components, references into the tree re-pointed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// [Serializable] is read as Unity reads it, not for formatter serialization.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Cloner
    {
        // Unity's serialization depth limit for nested plain classes.
        const int MaxDepth = 7;

        static readonly Dictionary<Type, FieldInfo[]> s_Plans = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_Stubs = typeof(Object).Assembly;

        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null) source = sourceComponent.gameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = Engine.s_BuildingAsset;
            Engine.s_BuildingAsset = false;
            GameObject root;
            try
            {
                root = CopyTree(source, null, map);
            }
            finally
            {
                Engine.s_BuildingAsset = wasBuilding;
            }
            root.name = source.name + "(Clone)";

            Transform st = source.transform;
            Transform rt = root.transform;
            rt.position = st.position;
            rt.rotation = st.rotation;

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null || from.GetType() == typeof(Transform)) continue;
                Component to = (Component)pair.Value;
                Behaviour b = from as Behaviour;
                if (b != null) ((Behaviour)to).m_Enabled = b.m_Enabled;
                CopyFields(from, to, PlanFor(from.GetType(), true), map, 0);
            }

            if (root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        // New objects and empty components for the tree, in the same order; no Awake yet.
        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            if (source.transform is RectTransform) go.transform.ReplaceWith(new RectTransform());
            go.transform.CopyLocal(source.transform);
            if (parent != null) go.transform.Attach(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                map[c] = go.AddComponentInternal(c.GetType(), false);
            }
            foreach (Transform child in source.transform.m_Children) CopyTree(child.m_GameObject, go.transform, map);
            return go;
        }

        // The fields Instantiate copies for a class: public ones (not readonly);
        // every instance field of the stand-ins' own classes; only of the types CanCopy accepts.
        static FieldInfo[] PlanFor(Type type, bool component)
        {
            FieldInfo[] plan;
            if (s_Plans.TryGetValue(type, out plan)) return plan;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
            {
                if (component && (k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour) || k == typeof(MonoBehaviour) || k == typeof(Transform))) break;
                bool all = k.Assembly == s_Stubs;
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied even when marked NonSerialized, and private fields
                    // marked SerializeField are skipped; Unity's Instantiate goes by those
                    // attributes.
                    if (!all && (!f.IsPublic || f.IsInitOnly)) continue;
                    if (CanCopy(f.FieldType)) list.Add(f);
                }
            }
            plan = list.ToArray();
            s_Plans[type] = plan;
            return plan;
        }

        static bool CanCopy(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && CanCopyElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanCopyElement(t.GetGenericArguments()[0]);
            return CanCopyElement(t);
        }

        static bool CanCopyElement(Type t)
        {
            if (t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef) return false;
            if (t.IsValueType) return !t.ContainsGenericParameters;
            return IsPlainSerializable(t);
        }

        static bool IsPlainSerializable(Type t)
        {
            if (!t.IsClass || t.IsAbstract || t.IsArray || t.ContainsGenericParameters) return false;
            if ((t.Attributes & TypeAttributes.Serializable) == 0) return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return true;
        }

        static void CopyFields(object from, object to, FieldInfo[] plan, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in plan) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // In this stub, a null plain-class field stays null in the copy; Unity's serializer
            // keeps no null there and gives the clone a new default instance.
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            // This stub builds the copy from the value's runtime type, so a subclass instance
            // stays a subclass; Unity serializes by the field's declared type and drops the
            // subclass part.
            Type t = v.GetType();
            if (t.IsValueType || t == typeof(string)) return v;
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // This stub returns null for values nested deeper than seven levels, with array and
            // list levels counted; Unity's serializer allows ten levels.
            if (depth >= MaxDepth || !IsPlainSerializable(t)) return null;
            object plain;
            try
            {
                plain = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                plain = RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(v, plain, PlanFor(t, false), map, depth + 1);
            return plain;
        }
    }
}
