// Stand-in for Unity's UnityEngine.UI graphic core (engine not available here): canvas update registry, Graphic mesh rebuild, VertexHelper, mesh effects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only the Layout and PreRender stages exist in this stub, and each queued element is rebuilt
    /// once per pass with one of them. Unity also runs Prelayout, PostLayout and LatePreRender over
    /// the same queues.
    /// </summary>
    public enum CanvasUpdate { Layout = 1, PreRender = 3 }

    /// <summary>
    /// This stub's interface has only Rebuild, transform and IsDestroyed. Unity's ICanvasElement
    /// also declares LayoutComplete and GraphicUpdateComplete, and the registry calls them after
    /// each pass.
    /// </summary>
    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        bool IsDestroyed();
    }

    // Queues layout and graphic rebuilds; runs them after LateUpdate each frame and on Canvas.ForceUpdateCanvases.
    public class CanvasUpdateRegistry
    {
        static readonly CanvasUpdateRegistry s_Instance = new CanvasUpdateRegistry();
        readonly List<ICanvasElement> m_Layout = new List<ICanvasElement>();
        readonly List<ICanvasElement> m_Graphic = new List<ICanvasElement>();
        bool m_PerformingLayout;
        bool m_PerformingGraphics;

        static CanvasUpdateRegistry()
        {
            EngineHost.LateFrame += Canvas.ForceUpdateCanvases;
            EngineHost.ResetHook += ResetAll;
        }

        protected CanvasUpdateRegistry() { }

        internal static void Init() { }

        static void ResetAll()
        {
            s_Instance.m_Layout.Clear();
            s_Instance.m_Graphic.Clear();
            s_Instance.m_PerformingLayout = s_Instance.m_PerformingGraphics = false;
            Graphic.s_Active.Clear();
            LayoutRebuilder.s_Controllers.Clear();
            BaseRaycaster.s_Raycasters.Clear();
            EventSystem.s_Systems.Clear();
        }

        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            // A layout registration during the layout pass is refused silently here. Unity refuses
            // it too, but logs an error.
            if (element == null || s_Instance.m_PerformingLayout || s_Instance.m_Layout.Contains(element)) return false;
            s_Instance.m_Layout.Add(element);
            return true;
        }

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            // A graphic registration during the graphic pass is dropped silently here, where Unity
            // logs an error.
            if (element == null || s_Instance.m_PerformingGraphics || s_Instance.m_Graphic.Contains(element)) return;
            s_Instance.m_Graphic.Add(element);
        }

        /// <summary>
        /// Removal is allowed at any time here and only touches the pending queues. Unity logs an
        /// error instead when this is called inside a rebuild loop.
        /// </summary>
        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            s_Instance.m_Layout.Remove(element);
            s_Instance.m_Graphic.Remove(element);
        }

        public static bool IsRebuildingLayout() { return s_Instance.m_PerformingLayout; }

        static bool Valid(ICanvasElement e)
        {
            Object o = e as Object;
            return e != null && !e.IsDestroyed() && (ReferenceEquals(o, null) || o != null);
        }

        static int Depth(Transform t)
        {
            int d = 0;
            for (; t != null; t = t.parent) d++;
            return d;
        }

        static void Run(List<ICanvasElement> list, CanvasUpdate stage)
        {
            foreach (ICanvasElement e in list)
            {
                try
                {
                    if (Valid(e)) e.Rebuild(stage);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        // Unity learns of size and child changes from the engine; here each pass re-lays every active layout
        // controller and rebuilds graphics whose rect changed since their last mesh.
        internal static void PerformUpdate()
        {
            if (s_Instance.m_PerformingLayout || s_Instance.m_PerformingGraphics) return;
            HashSet<Canvas> roots = new HashSet<Canvas>();
            foreach (Graphic g in Graphic.s_Active.ToArray())
            {
                Canvas c = g != null ? g.canvas : null;
                if (c != null) roots.Add(c.rootCanvas);
            }
            foreach (Canvas c in roots) c.DriveRootRect();
            foreach (UIBehaviour c in LayoutRebuilder.s_Controllers.ToArray())
            {
                if (c != null && c.IsActive()) LayoutRebuilder.MarkLayoutForRebuild(c.transform as RectTransform);
            }
            CheckRects();
            s_Instance.m_PerformingLayout = true;
            List<ICanvasElement> layout = new List<ICanvasElement>(s_Instance.m_Layout);
            s_Instance.m_Layout.Clear();
            layout.Sort((a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));
            try
            {
                Run(layout, CanvasUpdate.Layout);
            }
            finally
            {
                s_Instance.m_PerformingLayout = false;
            }
            CheckRects();
            s_Instance.m_PerformingGraphics = true;
            List<ICanvasElement> graphics = new List<ICanvasElement>(s_Instance.m_Graphic);
            s_Instance.m_Graphic.Clear();
            try
            {
                // Graphics run in registration order with no clipping step. Unity culls its
                // clippers between the layout and graphic passes.
                Run(graphics, CanvasUpdate.PreRender);
            }
            finally
            {
                s_Instance.m_PerformingGraphics = false;
            }
        }

        static void CheckRects()
        {
            foreach (Graphic g in Graphic.s_Active.ToArray())
            {
                if (g != null) g.CheckRectChanged();
            }
        }
    }

    // Mesh under construction: real vertex and index lists.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = new UIVertex();
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        // Appends vertices and indices as given (indices are not offset).
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null) m_Verts.AddRange(verts);
            if (indices != null) m_Indices.AddRange(indices);
        }

        // Each three vertices of the stream form one triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = currentVertCount;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }

        // Expands the indexed mesh into a triangle stream (three vertices per triangle).
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        internal void FillCanvasRenderer(CanvasRenderer cr) { cr.SetMesh(new List<UIVertex>(m_Verts), new List<int>(m_Indices)); }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    [ExecuteInEditMode]
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        [NonSerialized] Graphic m_Graphic;

        protected BaseMeshEffect() { }

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Draws a copy of the mesh offset by effectDistance in effectColor, beneath the original.
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] bool m_UseGraphicAlpha = true;
        const float kMaxEffectDistance = 600f;

        protected Shadow() { }

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                value.x = Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance);
                value.y = Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance);
                if (m_EffectDistance == value) return;
                m_EffectDistance = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        // The vertices in [start, end) become the shadow copy; the originals move to the end of the list.
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);
                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                Color32 c = color;
                if (m_UseGraphicAlpha) c.a = (byte)((c.a * verts[i].color.a) / 255);
                vt.color = c;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            List<UIVertex> output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadowZeroAlloc(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }

    // Four shadow copies (one per diagonal) under the original.
    public class Outline : Shadow
    {
        protected Outline() { }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            float dx = effectDistance.x, dy = effectDistance.y;
            int start = 0, end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, end, dx, dy);
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, end, dx, -dy);
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, end, -dx, dy);
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, end, -dx, -dy);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [ExecuteInEditMode]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        internal static readonly List<Graphic> s_Active = new List<Graphic>();

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] RectTransform m_RectTransform;
        [NonSerialized] CanvasRenderer m_CanvasRenderer;
        [NonSerialized] bool m_VertsDirty;
        [NonSerialized] bool m_MaterialDirty;
        [NonSerialized] Rect m_LastRect;
        [NonSerialized] protected UnityAction m_OnDirtyVertsCallback;

        protected Graphic() { }

        public static Material defaultGraphicMaterial { get { return Canvas.GetDefaultCanvasMaterial(); } }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null) m_RectTransform = transform as RectTransform;
                return m_RectTransform;
            }
        }

        public Canvas canvas { get { return Canvas.Find(transform); } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null) m_CanvasRenderer = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
                return m_CanvasRenderer;
            }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>
        /// Returns null in this stub. Unity's base Graphic returns a shared white texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (!IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            if (m_OnDirtyVertsCallback != null) m_OnDirtyVertsCallback();
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive()) return;
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        internal void CheckRectChanged()
        {
            if (IsActive() && rectTransform != null && rectTransform.rect != m_LastRect)
            {
                m_LastRect = rectTransform.rect;
                SetVerticesDirty();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Active.Contains(this)) s_Active.Add(this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            s_Active.Remove(this);
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            if (m_CanvasRenderer != null) m_CanvasRenderer.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (canvasRenderer == null || canvasRenderer.cull || update != CanvasUpdate.PreRender) return;
            if (m_VertsDirty)
            {
                UpdateGeometry();
                m_VertsDirty = false;
            }
            if (m_MaterialDirty)
            {
                UpdateMaterial();
                m_MaterialDirty = false;
            }
        }

        protected virtual void UpdateMaterial() { canvasRenderer.SetMaterial(material, mainTexture); }

        // OnPopulateMesh, then every IMeshModifier on this GameObject, then the result goes to the CanvasRenderer.
        protected virtual void UpdateGeometry()
        {
            VertexHelper vh = new VertexHelper();
            RectTransform rt = rectTransform;
            if (rt != null) m_LastRect = rt.rect;
            if (rt != null && rt.rect.width >= 0f && rt.rect.height >= 0f) OnPopulateMesh(vh);
            foreach (Component c in GetComponents<Component>())
            {
                IMeshModifier m = c as IMeshModifier;
                if (m != null) m.ModifyMesh(vh);
            }
            vh.FillCanvasRenderer(canvasRenderer);
        }

        // Default mesh: one quad over the rect in the graphic's color.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Always returns the unrounded rect here. Unity snaps it to pixels when the canvas is
        /// pixel perfect and not world space.
        /// </summary>
        public Rect GetPixelAdjustedRect() { return rectTransform != null ? rectTransform.rect : Rect.zero; }

        public virtual void SetNativeSize() { }

        // Walks up the hierarchy asking raycast filters and canvas groups (until a canvas that overrides sorting).
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (Component c in t.GetComponents<Component>())
                {
                    Canvas cv = c as Canvas;
                    if (cv != null && cv.overrideSorting) stop = true;
                    ICanvasRaycastFilter filter = c as ICanvasRaycastFilter;
                    if (filter == null) continue;
                    CanvasGroup group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (!group.enabled || ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                        if (!group.IsRaycastLocationValid(sp, eventCamera)) return false;
                    }
                    else if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (stop) return true;
            }
            return true;
        }

        // No tweening: the target is applied at once.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (canvasRenderer == null || (!useRGB && !useAlpha)) return;
            Color c = canvasRenderer.GetColor();
            if (useRGB)
            {
                c.r = targetColor.r;
                c.g = targetColor.g;
                c.b = targetColor.b;
            }
            if (useAlpha) c.a = targetColor.a;
            canvasRenderer.SetColor(c);
        }

        public void RegisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVertsCallback += action; }
        public void UnregisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVertsCallback -= action; }

        // Compares drawing order: parents before children, earlier siblings first.
        internal static int CompareHierarchy(Transform a, Transform b)
        {
            List<int> pa = Path(a), pb = Path(b);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
            {
                if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            }
            return pa.Count.CompareTo(pb.Count);
        }

        static List<int> Path(Transform t)
        {
            List<int> p = new List<int>();
            for (; t != null; t = t.parent) p.Insert(0, t.GetSiblingIndex());
            return p;
        }
    }

    /// <summary>
    /// Adds nothing to Graphic in this stub. Unity's MaskableGraphic supplies masking: the maskable
    /// flag, stencil materials and RectMask2D clipping and culling.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        Canvas canvas { get { return GetComponent<Canvas>(); } }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null))
                    return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override int sortOrderPriority
        {
            get { return canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority; }
        }

        // Every raycast-target graphic of this canvas under the point, topmost first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null) return;
            Camera cam = eventCamera;
            List<Graphic> hits = new List<Graphic>();
            foreach (Graphic g in Graphic.s_Active.ToArray())
            {
                // Unlike Unity's GraphicRaycaster, no blocking objects or blocking mask are tested
                // here, and back-facing graphics are not skipped (Unity skips them by default
                // through ignoreReversedGraphics).
                if (g == null || !g.raycastTarget || !g.IsActive() || g.canvasRenderer.cull || g.canvas != c) continue;
                if (cam != null && Vector3.Dot(cam.transform.forward, g.rectTransform.position - cam.transform.position) < 0f) continue;
                if (RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam) && g.Raycast(eventData.position, cam))
                    hits.Add(g);
            }
            // Hits are ordered by reverse hierarchy position, so children and later siblings come
            // first. Unity instead sorts by each graphic's renderer depth from canvas batching.
            hits.Sort((a, b) => Graphic.CompareHierarchy(b.transform, a.transform));
            for (int i = 0; i < hits.Count; i++)
            {
                Graphic g = hits[i];
                Vector3 world;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, eventData.position, cam, out world);
                // Only gameObject, module, distance, index, depth and sortingOrder are filled.
                // Unity also sets screenPosition, worldPosition, worldNormal, displayIndex and
                // sortingLayer.
                RaycastResult r = new RaycastResult();
                r.gameObject = g.gameObject;
                r.module = this;
                r.distance = cam != null ? Vector3.Distance(cam.transform.position, world) : 0f;
                r.index = resultAppendList.Count;
                // depth is a rank counted down from the hit count; three hits get 3, 2 and 1.
                // Unity stores the graphic's renderer depth instead.
                r.depth = hits.Count - i;
                r.sortingOrder = c.sortingOrder;
                resultAppendList.Add(r);
            }
        }
    }
}
