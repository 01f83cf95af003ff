// Stand-in for Unity's UnityEngine.Rect (engine not available here): 2D rectangle by position and size.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        float m_X;
        float m_Y;
        float m_Width;
        float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

        public float x { get { return m_X; } set { m_X = value; } }
        public float y { get { return m_Y; } set { m_Y = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        public Vector2 size
        {
            get { return new Vector2(m_Width, m_Height); }
            set { m_Width = value.x; m_Height = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(m_X + m_Width / 2f, m_Y + m_Height / 2f); }
            set { m_X = value.x - m_Width / 2f; m_Y = value.y - m_Height / 2f; }
        }

        // Setting a min edge keeps the opposite edge where it is.
        public float xMin
        {
            get { return Math.Min(m_X, m_X + m_Width); }
            set { float old = xMax; m_X = value; m_Width = old - m_X; }
        }

        public float yMin
        {
            get { return Math.Min(m_Y, m_Y + m_Height); }
            set { float old = yMax; m_Y = value; m_Height = old - m_Y; }
        }

        public float xMax
        {
            get { return Math.Max(m_X, m_X + m_Width); }
            set { m_Width = value - m_X; }
        }

        public float yMax
        {
            get { return Math.Max(m_Y, m_Y + m_Height); }
            set { m_Height = value - m_Y; }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
    }
}
