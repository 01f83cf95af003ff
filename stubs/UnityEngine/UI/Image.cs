// Stand-in for Unity's UnityEngine.UI Image and RawImage (engine not available here): meshes built, nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ICanvasRaycastFilter, ILayoutElement
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public enum OriginHorizontal { Left = 0, Right = 1 }
        public enum OriginVertical { Bottom = 0, Top = 1 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] bool m_PreserveAspect;
        [SerializeField] bool m_FillCenter = true;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_FillClockwise = true;
        [SerializeField] int m_FillOrigin;
        [SerializeField] float m_AlphaHitTestMinimumThreshold;
        [SerializeField] bool m_UseSpriteMesh;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set
            {
                if (m_OverrideSprite == value) return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        Sprite activeSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } }

        public Type type { get { return m_Type; } set { if (m_Type != value) { m_Type = value; SetVerticesDirty(); } } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { if (m_PreserveAspect != value) { m_PreserveAspect = value; SetVerticesDirty(); } } }
        public bool fillCenter { get { return m_FillCenter; } set { if (m_FillCenter != value) { m_FillCenter = value; SetVerticesDirty(); } } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { if (m_FillMethod != value) { m_FillMethod = value; SetVerticesDirty(); m_FillOrigin = 0; } } }
        public float fillAmount { get { return m_FillAmount; } set { float v = Mathf.Clamp01(value); if (m_FillAmount != v) { m_FillAmount = v; SetVerticesDirty(); } } }
        public bool fillClockwise { get { return m_FillClockwise; } set { if (m_FillClockwise != value) { m_FillClockwise = value; SetVerticesDirty(); } } }
        public int fillOrigin { get { return m_FillOrigin; } set { if (m_FillOrigin != value) { m_FillOrigin = value; SetVerticesDirty(); } } }
        public float alphaHitTestMinimumThreshold { get { return m_AlphaHitTestMinimumThreshold; } set { m_AlphaHitTestMinimumThreshold = value; } }
        public bool useSpriteMesh { get { return m_UseSpriteMesh; } set { if (m_UseSpriteMesh != value) { m_UseSpriteMesh = value; SetVerticesDirty(); } } }

        public bool hasBorder { get { return activeSprite != null && activeSprite.border.sqrMagnitude > 0f; } }

        // Sprite pixels per UI unit: the sprite's pixelsPerUnit over the canvas reference (100 without a canvas).
        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = activeSprite != null ? activeSprite.pixelsPerUnit : 100f;
                Canvas c = canvas;
                float refPpu = c != null ? c.referencePixelsPerUnit : 100f;
                return spritePpu / refPpu;
            }
        }

        public override Texture mainTexture
        {
            get
            {
                if (activeSprite != null) return activeSprite.texture;
                return material != null ? material.mainTexture : null;
            }
        }

        // The rect becomes the sprite's size in UI units (anchors collapsed to anchorMin).
        public override void SetNativeSize()
        {
            Sprite s = activeSprite;
            if (s == null) return;
            float w = s.rect.width / pixelsPerUnit;
            float h = s.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }

        // No pixel access here: alpha testing only rejects everything above a threshold of 1.
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return m_AlphaHitTestMinimumThreshold <= 1f; }

        Rect DrawingRect()
        {
            Rect r = GetPixelAdjustedRect();
            Sprite s = activeSprite;
            if (!m_PreserveAspect || s == null || s.rect.height <= 0f || r.height <= 0f) return r;
            float spriteRatio = s.rect.width / s.rect.height;
            Vector2 pivot = rectTransform.pivot;
            if (r.width / r.height > spriteRatio)
            {
                float w = r.height * spriteRatio;
                r.x += (r.width - w) * pivot.x;
                r.width = w;
            }
            else
            {
                float h = r.width / spriteRatio;
                r.y += (r.height - h) * pivot.y;
                r.height = h;
            }
            return r;
        }

        // Sliced and tiled sprites are drawn as one quad (no 9-slicing or tiling); fills cut the quad.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            Sprite s = activeSprite;
            if (s == null)
            {
                base.OnPopulateMesh(toFill);
                return;
            }
            toFill.Clear();
            Rect r = DrawingRect();
            Vector4 uv = DataUtility.GetOuterUV(s);
            if (m_Type != Type.Filled || m_FillAmount >= 1f)
            {
                AddPolygon(toFill, r, uv, new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin));
                return;
            }
            if (m_FillAmount <= 0f) return;
            Rect f = r;
            if (m_FillMethod == FillMethod.Horizontal)
            {
                f.width = r.width * m_FillAmount;
                if (m_FillOrigin == 1) f.x = r.xMax - f.width;
            }
            else if (m_FillMethod == FillMethod.Vertical)
            {
                f.height = r.height * m_FillAmount;
                if (m_FillOrigin == 1) f.y = r.yMax - f.height;
            }
            else
            {
                AddRadial(toFill, r, uv);
                return;
            }
            AddPolygon(toFill, r, uv, new Vector2(f.xMin, f.yMin), new Vector2(f.xMin, f.yMax), new Vector2(f.xMax, f.yMax), new Vector2(f.xMax, f.yMin));
        }

        // A fan from the rect centre over fillAmount of a full turn, from the origin side, along the rect border.
        void AddRadial(VertexHelper vh, Rect r, Vector4 uv)
        {
            float start = new float[] { 270f, 0f, 90f, 180f }[Mathf.Clamp(m_FillOrigin, 0, 3)];
            float sweep = 360f * m_FillAmount * (m_FillClockwise ? -1f : 1f);
            Vector2 c = r.center;
            List<float> angles = new List<float>();
            int steps = Mathf.Max(2, Mathf.CeilToInt(Mathf.Abs(sweep) / 5f) + 1);
            for (int i = 0; i < steps; i++) angles.Add(start + sweep * i / (steps - 1));
            List<Vector2> pts = new List<Vector2>();
            pts.Add(c);
            foreach (float a in angles)
            {
                Vector2 d = new Vector2(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad));
                float tx = Mathf.Abs(d.x) > 1e-6f ? r.width * 0.5f / Mathf.Abs(d.x) : float.MaxValue;
                float ty = Mathf.Abs(d.y) > 1e-6f ? r.height * 0.5f / Mathf.Abs(d.y) : float.MaxValue;
                pts.Add(c + d * Mathf.Min(tx, ty));
            }
            AddPolygon(vh, r, uv, pts.ToArray());
        }

        // Convex polygon (fan from the first point), UVs mapped from the drawing rect onto the sprite's atlas rect.
        void AddPolygon(VertexHelper vh, Rect r, Vector4 uv, params Vector2[] pts)
        {
            int start = vh.currentVertCount;
            Color32 c = color;
            foreach (Vector2 p in pts)
            {
                float u = r.width != 0f ? (p.x - r.xMin) / r.width : 0f;
                float v = r.height != 0f ? (p.y - r.yMin) / r.height : 0f;
                vh.AddVert(new Vector3(p.x, p.y), c, new Vector2(Mathf.Lerp(uv.x, uv.z, u), Mathf.Lerp(uv.y, uv.w, v)));
            }
            for (int i = 1; i + 1 < pts.Length; i++) vh.AddTriangle(start, start + i, start + i + 1);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return activeSprite == null ? 0f : activeSprite.rect.width / pixelsPerUnit; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return activeSprite == null ? 0f : activeSprite.rect.height / pixelsPerUnit; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect == value) return;
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture { get { return m_Texture; } }

        public override void SetNativeSize()
        {
            if (m_Texture == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Rect u = m_UVRect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(u.xMin, u.yMin));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(u.xMin, u.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(u.xMax, u.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(u.xMax, u.yMin));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
