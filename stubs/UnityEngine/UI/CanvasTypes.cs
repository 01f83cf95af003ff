// Stand-in for Unity's UnityEngine-namespace UI types (engine not available here): Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility, UIVertex, Font, text enums; real geometry, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    public static class UISystemProfilerApi
    {
        /// <summary>
        /// Records nothing in this stub. Unity adds a named marker to the UI profiler.
        /// </summary>
        public static void AddMarker(string name, Object obj) { }
    }

    // Font metrics are approximate: a glyph is half the font size wide (a full size for wide CJK glyphs).
    public class Font : Object
    {
        static Font s_Default;
        public int fontSize = 16;

        public Font(string name) { this.name = name; }

        /// <summary>
        /// Fixed at fontSize times 1.15, rounded; the default 16 gives 18. Unity reads the line
        /// height from the font's own data.
        /// </summary>
        public int lineHeight { get { return Mathf.RoundToInt(fontSize * 1.15f); } }

        internal static Font Default
        {
            get
            {
                if (s_Default == null) s_Default = new Font("Arial");
                return s_Default;
            }
        }

        internal static float GlyphWidth(char c, float size)
        {
            if (c == '\n' || c == '\r') return 0f;
            return c >= 0x2E80 ? size : size * 0.5f;
        }
    }

    public sealed class Canvas : Behaviour
    {
        static Material s_DefaultMaterial;

        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting;
        public float planeDistance = 100f;
        public float scaleFactor = 1f;
        public float referencePixelsPerUnit = 100f;

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled) return false;
                }
                return true;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled) root = c;
                }
                return root;
            }
        }

        public static Material GetDefaultCanvasMaterial()
        {
            if (s_DefaultMaterial == null)
            {
                // The default material is built with no shader here. Unity's default canvas
                // material uses its built-in UI shader.
                s_DefaultMaterial = new Material((Shader)null);
                s_DefaultMaterial.name = "Default UI Material";
            }
            return s_DefaultMaterial;
        }

        // Nearest enabled canvas at or above t.
        internal static Canvas Find(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled) return c;
            }
            return null;
        }

        // Runs pending layout and graphic rebuilds now (the engine also runs them once a frame after LateUpdate).
        public static void ForceUpdateCanvases()
        {
            CanvasUpdateRegistry.PerformUpdate();
        }

        // A root screen-space canvas drives its own RectTransform: screen size over scaleFactor, placed before the camera.
        internal void DriveRootRect()
        {
            if (renderMode == RenderMode.WorldSpace || !isActiveAndEnabled || !isRootCanvas) return;
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            float sw = Screen.width, sh = Screen.height, s = scaleFactor <= 0f ? 1f : scaleFactor;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(sw / s, sh / s);
            Camera cam = worldCamera;
            if (renderMode == RenderMode.ScreenSpaceOverlay || cam == null)
            {
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(sw * 0.5f, sh * 0.5f, 0f);
                rt.localScale = new Vector3(s, s, s);
                return;
            }
            float worldHeight = cam.orthographic ? 2f * cam.orthographicSize
                : 2f * planeDistance * (float)Math.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float k = worldHeight / sh * s;
            rt.rotation = cam.transform.rotation;
            rt.position = cam.transform.position + cam.transform.forward * planeDistance;
            rt.localScale = new Vector3(k, k, k);
        }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float m_Alpha = 1f;
        bool m_Interactable = true;
        bool m_BlocksRaycasts = true;
        bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; Notify(); } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; Notify(); } }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }

        // Tells the selectables below that the group changed (Unity's OnCanvasGroupChanged).
        void Notify()
        {
            if (gameObject == null) return;
            foreach (Selectable s in gameObject.GetComponentsInChildren<Selectable>(true)) s.CanvasGroupChanged();
        }

        // Walks the enabled groups above t: interactable unless one of them says otherwise.
        internal static bool AllowsInteraction(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }

    // Keeps what a Graphic would hand to the renderer: color/alpha, material, texture and the last built mesh.
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;

        public bool cull { get; set; }

        // The mesh of the last rebuild (stand-in inspection point, no drawing).
        public List<UIVertex> vertices { get; private set; } = new List<UIVertex>();
        public List<int> indices { get; private set; } = new List<int>();

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }

        /// <summary>
        /// Ignores both arguments in this stub. Unity's CanvasRenderer uses the material and
        /// texture to draw.
        /// </summary>
        public void SetMaterial(Material material, Texture texture) { }

        internal void SetMesh(List<UIVertex> verts, List<int> inds)
        {
            vertices = verts;
            indices = inds;
        }

        public void Clear()
        {
            vertices = new List<UIVertex>();
            indices = new List<int>();
        }
    }

    public static class RectTransformUtility
    {
        static void ScreenRay(Camera cam, Vector2 screenPos, out Vector3 origin, out Vector3 dir)
        {
            if (cam != null)
            {
                Ray r = cam.ScreenPointToRay(screenPos);
                origin = r.origin;
                dir = r.direction;
            }
            else
            {
                origin = new Vector3(screenPos.x, screenPos.y, -100f);
                dir = Vector3.forward;
            }
        }

        // Intersects the screen ray with the rect's plane (null camera = screen-space overlay: screen pixels are world units).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 o, d;
            ScreenRay(cam, screenPoint, out o, out d);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(d, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - o, normal) / denom;
            if (t < 0f) return false;
            worldPoint = o + d * t;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }
}
