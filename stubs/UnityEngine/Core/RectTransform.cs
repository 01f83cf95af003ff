// Stand-in for Unity's UnityEngine.RectTransform (engine not available here): anchors, offsets, pivot and rect math.

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_anchoredPosition = Vector2.zero;
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// These five setters only store the value; no OnRectTransformDimensionsChange message goes
        /// to the component or its children, unlike Unity, which sends it when the rect changes.
        /// </summary>
        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }

        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }

        public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; } }

        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_anchoredPosition.x, m_anchoredPosition.y, m_localPosition.z); }
            set
            {
                m_anchoredPosition = new Vector2(value.x, value.y);
                m_localPosition.z = value.z;
            }
        }

        // The parent's rect in the parent's local space; a root (or non-UI parent) counts as an empty rect at the origin.
        Rect ParentRect
        {
            get
            {
                RectTransform p = m_parent as RectTransform;
                return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
            }
        }

        // Where anchoredPosition is measured from, in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float fx = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
                float fy = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
                return new Vector2(pr.x + pr.width * fx, pr.y + pr.height * fy);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 r = AnchorReference;
                return new Vector3(r.x + m_anchoredPosition.x, r.y + m_anchoredPosition.y, m_localPosition.z);
            }
            set
            {
                Vector2 r = AnchorReference;
                m_anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
                m_localPosition.z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = pr.width * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
                float h = pr.height * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(m_anchoredPosition.x - m_sizeDelta.x * m_pivot.x, m_anchoredPosition.y - m_sizeDelta.y * m_pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                m_sizeDelta -= d;
                m_anchoredPosition += new Vector2(d.x * (1f - m_pivot.x), d.y * (1f - m_pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(m_anchoredPosition.x + m_sizeDelta.x * (1f - m_pivot.x), m_anchoredPosition.y + m_sizeDelta.y * (1f - m_pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                m_sizeDelta += d;
                m_anchoredPosition += new Vector2(d.x * m_pivot.x, d.y * m_pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Rect pr = ParentRect;
            float parentSize = i == 0 ? pr.width : pr.height;
            Vector2 sd = m_sizeDelta;
            sd[i] = size - parentSize * (m_anchorMax[i] - m_anchorMin[i]);
            m_sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1f : 0f;
            Vector2 min = m_anchorMin, max = m_anchorMax, sd = m_sizeDelta, ap = m_anchoredPosition;
            min[i] = a;
            max[i] = a;
            sd[i] = size;
            ap[i] = end ? -inset - size * (1f - m_pivot[i]) : inset + size * m_pivot[i];
            m_anchorMin = min;
            m_anchorMax = max;
            m_sizeDelta = sd;
            m_anchoredPosition = ap;
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            RectTransform r = src as RectTransform;
            if (r != null)
            {
                m_anchorMin = r.m_anchorMin;
                m_anchorMax = r.m_anchorMax;
                m_anchoredPosition = r.m_anchoredPosition;
                m_sizeDelta = r.m_sizeDelta;
                m_pivot = r.m_pivot;
            }
        }
    }
}
