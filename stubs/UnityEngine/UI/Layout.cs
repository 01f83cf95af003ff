// Stand-in for Unity's UnityEngine.UI layout system (engine not available here): layout groups, ContentSizeFitter and LayoutRebuilder with real layout math.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }

    public interface ILayoutSelfController : ILayoutController { }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }
        public static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0f); }
        public static float GetPreferredWidth(RectTransform rect) { return Mathf.Max(GetMinWidth(rect), GetLayoutProperty(rect, e => e.preferredWidth, 0f)); }
        public static float GetFlexibleWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleWidth, 0f); }
        public static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0f); }
        public static float GetPreferredHeight(RectTransform rect) { return Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, 0f)); }
        public static float GetFlexibleHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleHeight, 0f); }

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
        {
            ILayoutElement source;
            return GetLayoutProperty(rect, property, defaultValue, out source);
        }

        // The highest-priority layout elements on the object decide; among equal priorities the largest value wins; negatives are ignored.
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0f;
            float value = defaultValue;
            int maxPriority = int.MinValue;
            foreach (Component c in rect.GetComponents<Component>())
            {
                ILayoutElement e = c as ILayoutElement;
                Behaviour b = c as Behaviour;
                if (e == null || (b != null && !b.isActiveAndEnabled)) continue;
                int priority = e.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(e);
                if (prop < 0f) continue;
                if (priority > maxPriority)
                {
                    value = prop;
                    maxPriority = priority;
                    source = e;
                }
                else if (prop > value)
                {
                    value = prop;
                    source = e;
                }
            }
            return value;
        }
    }

    // Lays out one root: layout inputs bottom-up, then layout top-down, horizontal before vertical.
    public class LayoutRebuilder : ICanvasElement
    {
        internal static readonly List<UIBehaviour> s_Controllers = new List<UIBehaviour>();
        RectTransform m_ToRebuild;

        LayoutRebuilder(RectTransform root) { m_ToRebuild = root; }

        public Transform transform { get { return m_ToRebuild; } }

        public bool IsDestroyed() { return m_ToRebuild == null; }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.Layout) ForceRebuildLayoutImmediate(m_ToRebuild);
        }

        public void LayoutComplete() { }

        public void GraphicUpdateComplete() { }

        public override bool Equals(object obj)
        {
            LayoutRebuilder o = obj as LayoutRebuilder;
            return o != null && ReferenceEquals(o.m_ToRebuild, m_ToRebuild);
        }

        public override int GetHashCode() { return m_ToRebuild != null ? m_ToRebuild.GetHashCode() : 0; }

        static List<T> Enabled<T>(RectTransform rect) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in rect.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.isActiveAndEnabled)) list.Add(c as T);
            }
            return list;
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            Calculate(layoutRoot, 0);
            Control(layoutRoot, 0);
            Calculate(layoutRoot, 1);
            Control(layoutRoot, 1);
        }

        static void Calculate(RectTransform rect, int axis)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            List<ILayoutElement> elements = Enabled<ILayoutElement>(rect);
            if (elements.Count == 0 && Enabled<ILayoutGroup>(rect).Count == 0) return;
            for (int i = 0; i < rect.childCount; i++) Calculate(rect.GetChild(i) as RectTransform, axis);
            foreach (ILayoutElement e in elements)
            {
                if (axis == 0) e.CalculateLayoutInputHorizontal();
                else e.CalculateLayoutInputVertical();
            }
        }

        static void Control(RectTransform rect, int axis)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            List<ILayoutController> controllers = Enabled<ILayoutController>(rect);
            if (controllers.Count == 0) return;
            controllers.Sort((a, b) => (b is ILayoutSelfController).CompareTo(a is ILayoutSelfController));
            foreach (ILayoutController c in controllers)
            {
                if (axis == 0) c.SetLayoutHorizontal();
                else c.SetLayoutVertical();
            }
            for (int i = 0; i < rect.childCount; i++) Control(rect.GetChild(i) as RectTransform, axis);
        }

        static bool HasGroup(Transform t)
        {
            RectTransform rt = t as RectTransform;
            return rt != null && Enabled<ILayoutGroup>(rt).Count > 0;
        }

        // Queues the outermost layout group chain above rect (or rect itself when it controls layout).
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || rect.gameObject == null) return;
            RectTransform root = rect;
            while (root.parent != null && HasGroup(root.parent)) root = (RectTransform)root.parent;
            if (root == rect && Enabled<ILayoutController>(rect).Count == 0) return;
            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(root));
        }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [ExecuteInEditMode]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        [NonSerialized] List<RectTransform> m_RectChildren = new List<RectTransform>();
        Vector2 m_TotalMinSize, m_TotalPreferredSize, m_TotalFlexibleSize;

        protected LayoutGroup() { }

        public RectOffset padding { get { return m_Padding; } set { SetProperty(ref m_Padding, value); } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { SetProperty(ref m_ChildAlignment, value); } }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        // Collects the active child rects that take part in layout.
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren = new List<RectTransform>();
            for (int i = 0; i < rectTransform.childCount; i++)
            {
                RectTransform rt = rectTransform.GetChild(i) as RectTransform;
                if (rt == null || !rt.gameObject.activeInHierarchy) continue;
                bool ignore = false;
                foreach (Component c in rt.GetComponents<Component>())
                {
                    ILayoutIgnorer ig = c as ILayoutIgnorer;
                    Behaviour b = c as Behaviour;
                    if (ig != null && ig.ignoreLayout && (b == null || b.isActiveAndEnabled)) ignore = true;
                }
                if (!ignore) m_RectChildren.Add(rt);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        public virtual float minWidth { get { return GetTotalMinSize(0); } }
        public virtual float preferredWidth { get { return GetTotalPreferredSize(0); } }
        public virtual float flexibleWidth { get { return GetTotalFlexibleSize(0); } }
        public virtual float minHeight { get { return GetTotalMinSize(1); } }
        public virtual float preferredHeight { get { return GetTotalPreferredSize(1); } }
        public virtual float flexibleHeight { get { return GetTotalFlexibleSize(1); } }
        public virtual int layoutPriority { get { return 0; } }

        protected float GetTotalMinSize(int axis) { return axis == 0 ? m_TotalMinSize.x : m_TotalMinSize.y; }
        protected float GetTotalPreferredSize(int axis) { return axis == 0 ? m_TotalPreferredSize.x : m_TotalPreferredSize.y; }
        protected float GetTotalFlexibleSize(int axis) { return axis == 0 ? m_TotalFlexibleSize.x : m_TotalFlexibleSize.y; }

        // Where a block of the given size starts along the axis, from padding and child alignment.
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float required = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float available = axis == 0 ? rectTransform.rect.width : rectTransform.rect.height;
            return (axis == 0 ? padding.left : padding.top) + (available - required) * GetAlignmentOnAxis(axis);
        }

        protected float GetAlignmentOnAxis(int axis) { return axis == 0 ? ((int)childAlignment % 3) * 0.5f : ((int)childAlignment / 3) * 0.5f; }

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect != null)
                rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, rect.sizeDelta[axis]);
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect != null) rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue))) return;
            currentValue = newValue;
            SetDirty();
        }

        protected void SetDirty()
        {
            if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!LayoutRebuilder.s_Controllers.Contains(this)) LayoutRebuilder.s_Controllers.Add(this);
            SetDirty();
        }

        protected override void OnDisable()
        {
            LayoutRebuilder.s_Controllers.Remove(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange() { SetDirty(); }

        protected virtual void OnTransformChildrenChanged() { SetDirty(); }

        protected override void OnDidApplyAnimationProperties() { SetDirty(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;

        public float spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
        public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { SetProperty(ref m_ChildForceExpandWidth, value); } }
        public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { SetProperty(ref m_ChildForceExpandHeight, value); } }
        public bool childControlWidth { get { return m_ChildControlWidth; } set { SetProperty(ref m_ChildControlWidth, value); } }
        public bool childControlHeight { get { return m_ChildControlHeight; } set { SetProperty(ref m_ChildControlHeight, value); } }

        void GetChildSizes(RectTransform child, int axis, bool control, bool forceExpand, out float min, out float preferred, out float flexible)
        {
            if (!control)
            {
                min = child.sizeDelta[axis];
                preferred = min;
                flexible = 0f;
            }
            else
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }
            if (forceExpand) flexible = Mathf.Max(flexible, 1f);
        }

        // Sums the children along the layout axis (plus spacing), takes the largest across it.
        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            float pad = axis == 0 ? padding.horizontal : padding.vertical;
            bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            bool expand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
            float totalMin = pad, totalPreferred = pad, totalFlexible = 0f;
            bool alongOther = isVertical ^ (axis == 1);
            foreach (RectTransform child in rectChildren)
            {
                float min, preferred, flexible;
                GetChildSizes(child, axis, control, expand, out min, out preferred, out flexible);
                if (alongOther)
                {
                    totalMin = Mathf.Max(min + pad, totalMin);
                    totalPreferred = Mathf.Max(preferred + pad, totalPreferred);
                    totalFlexible = Mathf.Max(flexible, totalFlexible);
                }
                else
                {
                    totalMin += min + spacing;
                    totalPreferred += preferred + spacing;
                    totalFlexible += flexible;
                }
            }
            if (!alongOther && rectChildren.Count > 0)
            {
                totalMin -= spacing;
                totalPreferred -= spacing;
            }
            totalPreferred = Mathf.Max(totalMin, totalPreferred);
            SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
        }

        // Places and sizes the children: one after another along the layout axis, aligned across it.
        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            float size = axis == 0 ? rectTransform.rect.width : rectTransform.rect.height;
            bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            bool expand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
            float alignment = GetAlignmentOnAxis(axis);
            bool alongOther = isVertical ^ (axis == 1);
            float min, preferred, flexible;
            if (alongOther)
            {
                float inner = size - (axis == 0 ? padding.horizontal : padding.vertical);
                foreach (RectTransform child in rectChildren)
                {
                    GetChildSizes(child, axis, control, expand, out min, out preferred, out flexible);
                    float required = Mathf.Clamp(inner, min, flexible > 0f ? size : preferred);
                    float start = GetStartOffset(axis, required);
                    if (control) SetChildAlongAxis(child, axis, start, required);
                    else SetChildAlongAxis(child, axis, start + (required - child.sizeDelta[axis]) * alignment);
                }
                return;
            }
            float pos = axis == 0 ? padding.left : padding.top;
            float flexMultiplier = 0f;
            float surplus = size - GetTotalPreferredSize(axis);
            if (surplus > 0f)
            {
                if (GetTotalFlexibleSize(axis) == 0f)
                    pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
                else flexMultiplier = surplus / GetTotalFlexibleSize(axis);
            }
            float minMaxLerp = 0f;
            if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
                minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));
            foreach (RectTransform child in rectChildren)
            {
                GetChildSizes(child, axis, control, expand, out min, out preferred, out flexible);
                float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * flexMultiplier;
                if (control) SetChildAlongAxis(child, axis, pos, childSize);
                else SetChildAlongAxis(child, axis, pos + (childSize - child.sizeDelta[axis]) * alignment);
                pos += childSize + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup() { }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, false);
        }

        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, false); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, false); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, false); }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup() { }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, true);
        }

        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, true); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, true); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, true); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        protected GridLayoutGroup() { }

        public Corner startCorner { get { return m_StartCorner; } set { SetProperty(ref m_StartCorner, value); } }
        public Axis startAxis { get { return m_StartAxis; } set { SetProperty(ref m_StartAxis, value); } }
        public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }
        public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
        public Constraint constraint { get { return m_Constraint; } set { SetProperty(ref m_Constraint, value); } }
        public int constraintCount { get { return m_ConstraintCount; } set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); } }

        int Count { get { return rectChildren.Count; } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            int minColumns, preferredColumns;
            if (m_Constraint == Constraint.FixedColumnCount) minColumns = preferredColumns = m_ConstraintCount;
            else if (m_Constraint == Constraint.FixedRowCount)
                minColumns = preferredColumns = Mathf.CeilToInt(Count / (float)m_ConstraintCount - 0.001f);
            else
            {
                minColumns = 1;
                preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(Count));
            }
            SetLayoutInputForAxis(
                padding.horizontal + (cellSize.x + spacing.x) * minColumns - spacing.x,
                padding.horizontal + (cellSize.x + spacing.x) * preferredColumns - spacing.x, -1f, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int minRows;
            if (m_Constraint == Constraint.FixedColumnCount) minRows = Mathf.CeilToInt(Count / (float)m_ConstraintCount - 0.001f);
            else if (m_Constraint == Constraint.FixedRowCount) minRows = m_ConstraintCount;
            else
            {
                float width = rectTransform.rect.width;
                int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                minRows = Mathf.CeilToInt(Count / (float)cellCountX);
            }
            float minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1f, 1);
        }

        public override void SetLayoutHorizontal() { SetCellsAlongAxis(0); }

        public override void SetLayoutVertical() { SetCellsAlongAxis(1); }

        // Cells fill rows (or columns) from the start corner; the block is placed by child alignment.
        void SetCellsAlongAxis(int axis)
        {
            if (axis == 0)
            {
                foreach (RectTransform r in rectChildren)
                {
                    r.anchorMin = Vector2.up;
                    r.anchorMax = Vector2.up;
                    r.sizeDelta = cellSize;
                }
                return;
            }
            float width = rectTransform.rect.width, height = rectTransform.rect.height;
            int cellCountX = 1, cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                if (Count > cellCountX) cellCountY = Count / cellCountX + (Count % cellCountX > 0 ? 1 : 0);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                if (Count > cellCountY) cellCountX = Count / cellCountY + (Count % cellCountY > 0 ? 1 : 0);
            }
            else
            {
                cellCountX = cellSize.x + spacing.x <= 0f ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                cellCountY = cellSize.y + spacing.y <= 0f ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
            }
            int cornerX = (int)m_StartCorner % 2, cornerY = (int)m_StartCorner / 2;
            int perMainAxis, actualX, actualY;
            if (m_StartAxis == Axis.Horizontal)
            {
                perMainAxis = cellCountX;
                actualX = Mathf.Clamp(cellCountX, 1, Count);
                actualY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(Count / (float)perMainAxis));
            }
            else
            {
                perMainAxis = cellCountY;
                actualY = Mathf.Clamp(cellCountY, 1, Count);
                actualX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(Count / (float)perMainAxis));
            }
            float startX = GetStartOffset(0, actualX * cellSize.x + (actualX - 1) * spacing.x);
            float startY = GetStartOffset(1, actualY * cellSize.y + (actualY - 1) * spacing.y);
            for (int i = 0; i < Count; i++)
            {
                int x = m_StartAxis == Axis.Horizontal ? i % perMainAxis : i / perMainAxis;
                int y = m_StartAxis == Axis.Horizontal ? i / perMainAxis : i % perMainAxis;
                if (cornerX == 1) x = actualX - 1 - x;
                if (cornerY == 1) y = actualY - 1 - y;
                SetChildAlongAxis(rectChildren[i], 0, startX + (cellSize.x + spacing.x) * x, cellSize.x);
                SetChildAlongAxis(rectChildren[i], 1, startY + (cellSize.y + spacing.y) * y, cellSize.y);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    [ExecuteInEditMode]
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        protected ContentSizeFitter() { }

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; SetDirty(); } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; SetDirty(); } }

        RectTransform rectTransform { get { return transform as RectTransform; } }

        void Fit(int axis)
        {
            FitMode fit = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            if (fit == FitMode.Unconstrained) return;
            float size = fit == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        public virtual void SetLayoutHorizontal() { Fit(0); }

        public virtual void SetLayoutVertical() { Fit(1); }

        protected void SetDirty()
        {
            if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!LayoutRebuilder.s_Controllers.Contains(this)) LayoutRebuilder.s_Controllers.Add(this);
            SetDirty();
        }

        protected override void OnDisable()
        {
            LayoutRebuilder.s_Controllers.Remove(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange() { SetDirty(); }
    }
}
