// Stand-in for Unity's GameObject: a named node of the scene tree holding its components.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0,
        Cube = 3,
        Plane = 4
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        // Part of a loaded asset (a view template): never in the scene, never runs.
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        Transform m_Transform;
        int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = Engine.s_BuildingAsset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.AddRoot(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public int layer
        {
            get { return m_Layer; }
            // This stub stores any value; Unity rejects a layer outside 0 to 31 with an error.
            set { m_Layer = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !m_IsAsset && activeInTree; }
        }

        // Active counting only the activeSelf flags up the tree (assets too).
        bool activeInTree
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object, this stub silently does nothing; Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        internal void ReplaceTransform(Transform t)
        {
            m_Transform = t;
            m_Components[0] = t;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponentInternal(typeof(T), true);
        }

        internal Component AddComponentInternal(Type type, bool runMessages)
        {
            if (type == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_IsAsset) Engine.Register(mb);
            if (runMessages && mb != null && activeInHierarchy) Engine.AwakeAndEnable(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>
        /// Components of this object and its descendants, depth first; only active objects unless includeInactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInTree) CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_ActiveSelf) CollectInChildren(child.m_GameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, false, null);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, true, value);
        }

        /// <summary>
        /// The first active object in the scene with this name, or at this path ("a/b").
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.FindActive(name);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // This stub adds only a MeshRenderer; Unity's primitives also get a MeshFilter holding
            // the mesh and a collider.
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }
}
