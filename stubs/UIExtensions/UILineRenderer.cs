// Stand-in for the Unity UI Extensions UILineRenderer (package not available here): a Graphic that builds one quad per line segment.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        [SerializeField] Vector2[] m_points = new Vector2[0];
        [SerializeField] float lineThickness = 2f;

        // Points are relative to the rect's bottom-left corner.
        public Vector2[] Points
        {
            get { return m_points; }
            set
            {
                if (m_points == value) return;
                m_points = value ?? new Vector2[0];
                SetAllDirty();
            }
        }

        // Removes every point.
        public void Clear() { Points = new Vector2[0]; }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            if (m_points == null || m_points.Length < 2) return;
            Rect r = GetPixelAdjustedRect();
            Vector2 offset = new Vector2(r.xMin, r.yMin);
            Color32 c = color;
            // Each segment is drawn as its own quad, with no joins or caps between segments; the
            // package's renderer can join segments, so corners look different in this stub.
            for (int i = 0; i + 1 < m_points.Length; i++)
            {
                Vector2 a = offset + m_points[i], b = offset + m_points[i + 1];
                Vector2 dir = (b - a).normalized;
                Vector2 n = new Vector2(-dir.y, dir.x) * (lineThickness * 0.5f);
                int s = vh.currentVertCount;
                vh.AddVert(a - n, c, new Vector2(0f, 0f));
                vh.AddVert(a + n, c, new Vector2(0f, 1f));
                vh.AddVert(b + n, c, new Vector2(1f, 1f));
                vh.AddVert(b - n, c, new Vector2(1f, 0f));
                vh.AddTriangle(s, s + 1, s + 2);
                vh.AddTriangle(s + 2, s + 3, s);
            }
        }
    }
}
