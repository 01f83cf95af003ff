// Stand-in for Unity's UnityEngine.EventSystems (engine not available here): UIBehaviour, event data, handlers, ExecuteEvents, EventSystem with a mouse input module.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { CanvasUpdateRegistry.Init(); }

        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }

        protected virtual void OnCanvasGroupChanged() { }

        public bool IsDestroyed() { return this == null; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, unlike Unity's BaseEventData, which keeps it so
        /// that currentInputModule and selectedObject can be read from the event.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1 }

        public List<GameObject> hovered = new List<GameObject>();

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            useDragThreshold = true;
        }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
    }

    public struct RaycastResult
    {
        GameObject m_GameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingOrder;

        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Raycasters.Contains(this)) s_Raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            s_Raycasters.Remove(this);
            base.OnDisable();
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T t = data as T;
            if (t == null)
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().Name, typeof(T).Name));
            return t;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }

        // Components of go implementing T (Behaviours only when active and enabled).
        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.isActiveAndEnabled)) list.Add((T)(object)c);
            }
            return list;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                try
                {
                    functor(h, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }
    }

    [DisallowMultipleComponent]
    public class EventSystem : UIBehaviour
    {
        internal static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [SerializeField] int m_DragThreshold = 10;
        GameObject m_CurrentSelected;
        BaseInputModule m_CurrentInputModule;
        bool m_SelectionGuard;

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
        }

        public int pixelDragThreshold { get { return m_DragThreshold; } }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        // Sends OnDeselect to the old selection and OnSelect to the new one.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        // Topmost first: overlay canvases, then higher sorting order, then drawing order, then distance.
        static int CompareResults(RaycastResult a, RaycastResult b)
        {
            // Unlike Unity's raycast comparer, camera depth, renderOrderPriority and sorting
            // layers are never compared here, and of two different modules the one whose
            // eventCamera is null is ranked first before sortOrderPriority is checked.
            if (a.module != b.module)
            {
                bool ao = a.module.eventCamera == null, bo = b.module.eventCamera == null;
                if (ao != bo) return ao ? -1 : 1;
                if (a.module.sortOrderPriority != b.module.sortOrderPriority) return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
            }
            if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
            if (a.module == b.module && a.depth != b.depth) return b.depth.CompareTo(a.depth);
            if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
            return a.index.CompareTo(b.index);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in BaseRaycaster.s_Raycasters.ToArray())
            {
                if (r != null && r.IsActive()) r.Raycast(eventData, raycastResults);
            }
            raycastResults.Sort(CompareResults);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            m_CurrentInputModule = null;
            s_Systems.Remove(this);
            base.OnDisable();
        }

        /// <summary>
        /// Each frame this takes the first active input module on this object and calls only
        /// Process; Unity's EventSystem also calls UpdateModule on every module and switches
        /// modules through ShouldActivateModule, ActivateModule and DeactivateModule.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule module = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
            {
                if (m.IsActive())
                {
                    module = m;
                    break;
                }
            }
            m_CurrentInputModule = module;
            if (m_CurrentInputModule != null) m_CurrentInputModule.Process();
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public abstract void Process();

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (RaycastResult r in candidates)
            {
                if (r.gameObject != null) return r;
            }
            return new RaycastResult();
        }

        // Sends exit to the objects the pointer left and enter to those it entered, up to their common parent.
        protected void HandlePointerExitAndEnter(PointerEventData e, GameObject newEnter)
        {
            if (newEnter == null || e.pointerEnter == null)
            {
                foreach (GameObject h in e.hovered.ToArray()) ExecuteEvents.Execute(h, e, ExecuteEvents.pointerExitHandler);
                e.hovered.Clear();
                if (newEnter == null)
                {
                    e.pointerEnter = null;
                    return;
                }
            }
            if (e.pointerEnter == newEnter && newEnter != null) return;
            Transform common = null;
            for (Transform a = e.pointerEnter != null ? e.pointerEnter.transform : null; a != null && common == null; a = a.parent)
            {
                for (Transform b = newEnter.transform; b != null; b = b.parent)
                {
                    if (a == b)
                    {
                        common = a;
                        break;
                    }
                }
            }
            if (e.pointerEnter != null)
            {
                for (Transform t = e.pointerEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerExitHandler);
                    e.hovered.Remove(t.gameObject);
                }
            }
            e.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
                e.hovered.Add(t.gameObject);
            }
        }
    }

    // Turns the mouse (Input.mousePosition / left button) into pointer events, as Unity's standalone module does.
    public class StandaloneInputModule : BaseInputModule
    {
        PointerEventData m_Mouse;

        /// <summary>
        /// Handles the left mouse button only, with no touch, scroll, keyboard navigation, submit,
        /// cancel or UpdateSelected events, all of which Unity's standalone module sends.
        /// </summary>
        public override void Process()
        {
            EventSystem es = eventSystem;
            Vector2 pos = Input.mousePosition;
            if (m_Mouse == null)
            {
                m_Mouse = new PointerEventData(es);
                m_Mouse.position = pos;
            }
            PointerEventData m = m_Mouse;
            m.delta = pos - m.position;
            m.position = pos;
            m.button = PointerEventData.InputButton.Left;
            es.RaycastAll(m, m_RaycastResultCache);
            m.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();
            GameObject current = m.pointerCurrentRaycast.gameObject;
            if (Input.GetMouseButtonDown(0)) Press(es, m, current);
            if (Input.GetMouseButtonUp(0)) Release(m, current);
            HandlePointerExitAndEnter(m, current);
            if (Input.GetMouseButton(0)) Drag(es, m);
        }

        void Press(EventSystem es, PointerEventData m, GameObject current)
        {
            m.eligibleForClick = true;
            m.delta = Vector2.zero;
            m.dragging = false;
            m.useDragThreshold = true;
            m.pressPosition = m.position;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(current) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, m);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(current, m, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
            m.pointerPress = pressed;
            m.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(current);
            if (m.pointerDrag != null) ExecuteEvents.Execute(m.pointerDrag, m, ExecuteEvents.initializePotentialDrag);
        }

        /// <summary>
        /// No drop event is sent and no click count or click time is kept, unlike Unity's
        /// standalone module, which sends a drop to the object under the pointer before end-drag
        /// and counts repeated clicks.
        /// </summary>
        void Release(PointerEventData m, GameObject current)
        {
            ExecuteEvents.Execute(m.pointerPress, m, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
            if (m.pointerPress != null && m.pointerPress == clickHandler && m.eligibleForClick)
                ExecuteEvents.Execute(m.pointerPress, m, ExecuteEvents.pointerClickHandler);
            m.eligibleForClick = false;
            m.pointerPress = null;
            if (m.pointerDrag != null && m.dragging) ExecuteEvents.Execute(m.pointerDrag, m, ExecuteEvents.endDragHandler);
            m.dragging = false;
            m.pointerDrag = null;
        }

        void Drag(EventSystem es, PointerEventData m)
        {
            if (!m.IsPointerMoving() || m.pointerDrag == null) return;
            float threshold = es.pixelDragThreshold;
            if (!m.dragging && (!m.useDragThreshold || (m.pressPosition - m.position).sqrMagnitude >= threshold * threshold))
            {
                ExecuteEvents.Execute(m.pointerDrag, m, ExecuteEvents.beginDragHandler);
                m.dragging = true;
            }
            if (m.dragging)
            {
                if (m.pointerPress != m.pointerDrag)
                {
                    ExecuteEvents.Execute(m.pointerPress, m, ExecuteEvents.pointerUpHandler);
                    m.eligibleForClick = false;
                    m.pointerPress = null;
                }
                ExecuteEvents.Execute(m.pointerDrag, m, ExecuteEvents.dragHandler);
            }
        }
    }
}
