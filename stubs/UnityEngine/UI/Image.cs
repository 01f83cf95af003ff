// Stand-in for Unity's UnityEngine.UI Image (engine not available here): meshes built, nothing drawn.
using System;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;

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

        // No pixel access here: every point counts as opaque.
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }

        // The sprite is drawn as one quad over the rect.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            Sprite s = activeSprite;
            if (s == null)
            {
                base.OnPopulateMesh(toFill);
                return;
            }
            toFill.Clear();
            Rect r = GetPixelAdjustedRect();
            Vector4 uv = DataUtility.GetOuterUV(s);
            AddPolygon(toFill, r, uv, new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin));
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
    }
}
