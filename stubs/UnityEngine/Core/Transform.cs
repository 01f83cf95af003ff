// Stand-in for Unity's UnityEngine.Transform (engine not available here): hierarchy and TRS math through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>
        /// Enumerates a copy of the child list taken at the start, so children added or removed
        /// during a foreach are not seen; Unity's enumerator reads the live list by index on each
        /// step.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
            {
                return;
            }
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("SetParent: cannot make '" + name + "' a child of its own descendant");
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Detach();
            if (p != null)
            {
                AttachTo(p);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = m_parent != null ? m_parent.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            // Only component state is refreshed after reparenting; no
            // OnBeforeTransformParentChanged or OnTransformParentChanged message is sent, unlike
            // Unity.
            EngineHost.RefreshTree(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        internal void Detach()
        {
            if (m_parent != null)
            {
                m_parent.children.Remove(this);
                m_parent = null;
            }
        }

        internal void AttachTo(Transform p)
        {
            m_parent = p;
            p.children.Add(this);
        }

        internal virtual void CopyFrom(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_parent)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        /// <summary>
        /// A root always reports 0 here, while Unity gives a root its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent != null ? m_parent.children.IndexOf(this) : 0; }

        public virtual Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent != null ? m_parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
            set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
        }

        public Vector3 lossyScale
        {
            get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localRotation * Vector3.Scale(m_localScale, p) + localPosition;
            return m_parent != null ? m_parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_parent != null ? m_parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(m_localRotation) * (local - localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
