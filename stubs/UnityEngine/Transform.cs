// Stand-in for Unity's Transform and RectTransform: the parent/children tree with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only World exists here; Unity's Space also has Self, so a move relative to the object's own
    /// axes can't be asked for.
    /// </summary>
    public enum Space
    {
        World = 0
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        protected internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return Divide(p, m_LocalScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        /// <summary>
        /// The descendant at a path of child names ("a/b/c"), searching direct children only at each step, inactive ones too.
        /// </summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("n");
            return FindPath(n, false);
        }

        // Find's walk; with activeOnly it passes only active children (GameObject.Find).
        internal Transform FindPath(string path, bool activeOnly)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                {
                    if ((!activeOnly || c.m_GameObject.m_ActiveSelf) && c.m_GameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the List's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException saying the child is out of bounds.
            return m_Children[index];
        }

        public void SetAsFirstSibling()
        {
            // At the scene root this does nothing, while Unity moves a root object to the front of
            // the scene's root order.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(0, this);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == parent) return true;
            }
            return false;
        }

        /// <summary>
        /// Moves this under parent (last child) or to the scene root, keeping the world position, rotation and scale.
        /// </summary>
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, null) || parent.m_Destroyed) parent = null;
            if (parent == m_Parent) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Can't set the parent of '" + name + "' to one of its own children");
                return;
            }
            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            Attach(parent);
            position = wp;
            rotation = wr;
            localScale = parent == null ? ws : Divide(ws, parent.lossyScale);
            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive) Engine.Activate(go);
            else if (wasActive && !nowActive) Engine.Deactivate(go);
        }

        // Links this under parent (or to the roots) without touching local values or activation.
        internal void Attach(Transform parent)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.RemoveRoot(m_GameObject);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            else Engine.AddRoot(m_GameObject);
        }

        internal void CopyLocal(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalRotation = from.m_LocalRotation;
            m_LocalScale = from.m_LocalScale;
        }

        // Puts t in this transform's place (AddComponent<RectTransform> on a plain object).
        internal void ReplaceWith(Transform t)
        {
            t.m_GameObject = m_GameObject;
            t.CopyLocal(this);
            t.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            t.m_Children = m_Children;
            foreach (Transform c in m_Children) c.m_Parent = t;
            m_Children = new List<Transform>();
            m_Parent = null;
            m_GameObject.ReplaceTransform(t);
            m_Destroyed = true;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Empty here: Unity's RectTransform adds anchors, pivot, sizeDelta, anchoredPosition and rect,
    /// none of which exist on this class.
    /// </summary>
    public sealed class RectTransform : Transform
    {
    }
}
