// Stand-in for Unity's UnityEngine.EventSystems (engine not available here): UIBehaviour, event data, handlers, ExecuteEvents, EventSystem with a mouse input module, EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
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

        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnBeforeTransformParentChanged() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnDidApplyAnimationProperties() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }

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
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used { get { return m_Used; } }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        public BaseInputModule currentInputModule { get { return m_EventSystem != null ? m_EventSystem.currentInputModule : null; } }

        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set
            {
                if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this);
            }
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }

        GameObject m_PointerPress;
        public List<GameObject> hovered = new List<GameObject>();

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            useDragThreshold = true;
        }

        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public GameObject pointerPress
        {
            get { return m_PointerPress; }
            set
            {
                if (m_PointerPress == value) return;
                lastPress = m_PointerPress;
                m_PointerPress = value;
            }
        }

        public Camera enterEventCamera { get { return pointerCurrentRaycast.module != null ? pointerCurrentRaycast.module.eventCamera : null; } }
        public Camera pressEventCamera { get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; } }

        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
        public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
    }

    public struct RaycastResult
    {
        GameObject m_GameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;

        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }

        public bool isValid { get { return module != null && gameObject != null; } }

        public void Clear() { this = new RaycastResult(); }

        public override string ToString() { return isValid ? "Name: " + gameObject + " depth " + depth + " distance " + distance : ""; }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }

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
        public static EventFunction<IDropHandler> dropHandler { get { return (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IScrollHandler> scrollHandler { get { return (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d)); } }
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return (h, d) => h.OnUpdateSelected(d); } }
        public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }
        public static EventFunction<IMoveHandler> moveHandler { get { return (h, d) => h.OnMove(ValidateEventData<AxisEventData>(d)); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }
        public static EventFunction<ICancelHandler> cancelHandler { get { return (h, d) => h.OnCancel(d); } }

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

        [SerializeField] GameObject m_FirstSelected;
        [SerializeField] bool m_sendNavigationEvents = true;
        [SerializeField] int m_DragThreshold = 10;
        GameObject m_CurrentSelected;
        BaseInputModule m_CurrentInputModule;
        bool m_SelectionGuard;

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set
            {
                int i = s_Systems.IndexOf(value);
                if (i >= 0)
                {
                    s_Systems.RemoveAt(i);
                    s_Systems.Insert(0, value);
                }
            }
        }

        public bool sendNavigationEvents { get { return m_sendNavigationEvents; } set { m_sendNavigationEvents = value; } }
        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }
        public BaseInputModule currentInputModule { get { return m_CurrentInputModule; } }
        public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }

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

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        // Raycasts at the current mouse position.
        public bool IsPointerOverGameObject(int pointerId)
        {
            PointerEventData e = new PointerEventData(this);
            e.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            RaycastAll(e, results);
            return results.Count > 0;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = null;
            }
            s_Systems.Remove(this);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule module = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
            {
                if (m.IsActive() && m.IsModuleSupported())
                {
                    module = m;
                    break;
                }
            }
            if (module != m_CurrentInputModule)
            {
                if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = module;
                if (module != null)
                {
                    module.ActivateModule();
                    if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
                }
            }
            if (m_CurrentInputModule != null) m_CurrentInputModule.Process();
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public abstract void Process();
        public virtual bool IsModuleSupported() { return true; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }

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

    public abstract class PointerInputModule : BaseInputModule { public const int kMouseLeftId = -1; }

    // Turns the mouse (Input.mousePosition / left button) into pointer events, as Unity's standalone module does.
    public class StandaloneInputModule : PointerInputModule
    {
        PointerEventData m_Mouse;

        public override void Process()
        {
            EventSystem es = eventSystem;
            if (es.currentSelectedGameObject != null)
                ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.updateSelectedHandler);
            Vector2 pos = Input.mousePosition;
            if (m_Mouse == null)
            {
                m_Mouse = new PointerEventData(es);
                m_Mouse.position = pos;
            }
            PointerEventData m = m_Mouse;
            m.Reset();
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
            m.pointerPressRaycast = m.pointerCurrentRaycast;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(current) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, m);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(current, m, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
            float time = Time.unscaledTime;
            if (pressed != null && pressed == m.lastPress && time - m.clickTime < 0.3f) m.clickCount++;
            else m.clickCount = 1;
            m.clickTime = time;
            m.pointerPress = pressed;
            m.rawPointerPress = current;
            m.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(current);
            if (m.pointerDrag != null) ExecuteEvents.Execute(m.pointerDrag, m, ExecuteEvents.initializePotentialDrag);
        }

        void Release(PointerEventData m, GameObject current)
        {
            ExecuteEvents.Execute(m.pointerPress, m, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
            if (m.pointerPress != null && m.pointerPress == clickHandler && m.eligibleForClick)
                ExecuteEvents.Execute(m.pointerPress, m, ExecuteEvents.pointerClickHandler);
            else if (m.pointerDrag != null && m.dragging) ExecuteEvents.ExecuteHierarchy(current, m, ExecuteEvents.dropHandler);
            m.eligibleForClick = false;
            m.pointerPress = null;
            m.rawPointerPress = null;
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
                    m.rawPointerPress = null;
                }
                ExecuteEvents.Execute(m.pointerDrag, m, ExecuteEvents.dragHandler);
            }
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16
    }

    // Receives every event and invokes the entries registered for its type.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler,
        IScrollHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler, IMoveHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null) m_Delegates = new List<Entry>();
                return m_Delegates;
            }
            set { m_Delegates = value; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
            {
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnDrop(PointerEventData eventData) { Execute(EventTriggerType.Drop, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { Execute(EventTriggerType.Deselect, eventData); }
        public virtual void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll, eventData); }
        public virtual void OnMove(AxisEventData eventData) { Execute(EventTriggerType.Move, eventData); }
        public virtual void OnUpdateSelected(BaseEventData eventData) { Execute(EventTriggerType.UpdateSelected, eventData); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Execute(EventTriggerType.InitializePotentialDrag, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
        public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }
        public virtual void OnCancel(BaseEventData eventData) { Execute(EventTriggerType.Cancel, eventData); }
    }
}
