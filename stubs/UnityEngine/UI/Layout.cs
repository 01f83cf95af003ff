// Stand-in for Unity's UnityEngine.UI layout system (engine not available here): the LayoutGroup base and LayoutRebuilder.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }

    // Lays out one root top-down, horizontal before vertical.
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
            // Only SetLayoutHorizontal and SetLayoutVertical run in this stub; Unity's rebuild
            // also runs the CalculateLayoutInput passes on layout elements before each axis.
            Control(layoutRoot, 0);
            Control(layoutRoot, 1);
        }

        static void Control(RectTransform rect, int axis)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            List<ILayoutController> controllers = Enabled<ILayoutController>(rect);
            if (controllers.Count == 0) return;
            // Controllers run in component order here, while Unity calls layout self controllers
            // such as ContentSizeFitter before the other controllers on the same object.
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
    public abstract class LayoutGroup : UIBehaviour, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected LayoutGroup() { }

        /// <summary>
        /// Padding and alignment have only getters in this stub; Unity's LayoutGroup also has
        /// setters that mark the layout for rebuild.
        /// </summary>
        public RectOffset padding { get { return m_Padding; } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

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
    }
}
