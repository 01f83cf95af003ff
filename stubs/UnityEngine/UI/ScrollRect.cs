// Stand-in for Unity's UnityEngine.UI ScrollRect (engine not available here): drag, inertia, elastic/clamped bounds and normalized position on real rects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_Elasticity = 0.1f;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        Vector2 m_PointerStartLocalCursor;
        Vector2 m_ContentStartPosition;
        Vector2 m_Velocity;
        bool m_Dragging;
        Vector2 m_ViewMin, m_ViewMax, m_ContentMin, m_ContentMax;
        Vector2 m_PrevPosition;
        Vector2 m_PrevViewMin, m_PrevViewMax, m_PrevContentMin, m_PrevContentMax;

        protected ScrollRect() { }

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        // 0 = content's start edge at the view's start edge, 1 = its end edge at the view's end edge.
        float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float contentSize = m_ContentMax[axis] - m_ContentMin[axis], viewSize = m_ViewMax[axis] - m_ViewMin[axis];
            if (contentSize <= viewSize) return m_ViewMin[axis] > m_ContentMin[axis] ? 1f : 0f;
            return (m_ViewMin[axis] - m_ContentMin[axis]) / (contentSize - viewSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            UpdateBounds();
            float hidden = (m_ContentMax[axis] - m_ContentMin[axis]) - (m_ViewMax[axis] - m_ViewMin[axis]);
            float newMin = m_ViewMin[axis] - value * hidden;
            Vector2 pos = m_Content.anchoredPosition;
            float newPos = pos[axis] + newMin - m_ContentMin[axis];
            if (Mathf.Abs(pos[axis] - newPos) > 0.01f)
            {
                pos[axis] = newPos;
                m_Content.anchoredPosition = pos;
                m_Velocity[axis] = 0f;
                UpdateBounds();
            }
        }

        public virtual void StopMovement() { m_Velocity = Vector2.zero; }

        // View rect and content bounds (in view space; content grown to at least the view size around its pivot).
        protected void UpdateBounds()
        {
            RectTransform view = viewRect;
            if (view == null) return;
            Rect vr = view.rect;
            m_ViewMin = vr.min;
            m_ViewMax = vr.max;
            if (m_Content == null)
            {
                m_ContentMin = m_ContentMax = Vector2.zero;
                return;
            }
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 w in corners)
            {
                Vector2 p = view.InverseTransformPoint(w);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            Vector2 excess = (m_ViewMax - m_ViewMin) - (max - min);
            Vector2 pivot = m_Content.pivot;
            for (int axis = 0; axis < 2; axis++)
            {
                if (excess[axis] > 0f)
                {
                    min[axis] -= excess[axis] * pivot[axis];
                    max[axis] += excess[axis] * (1f - pivot[axis]);
                }
            }
            m_ContentMin = min;
            m_ContentMax = max;
        }

        // How far the content (moved by delta) must move back to stay within the view.
        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Vector2 min = m_ContentMin, max = m_ContentMax;
            if (m_Horizontal)
            {
                min.x += delta.x;
                max.x += delta.x;
                if (min.x > m_ViewMin.x) offset.x = m_ViewMin.x - min.x;
                else if (max.x < m_ViewMax.x) offset.x = m_ViewMax.x - max.x;
            }
            if (m_Vertical)
            {
                min.y += delta.y;
                max.y += delta.y;
                if (max.y < m_ViewMax.y) offset.y = m_ViewMax.y - max.y;
                else if (min.y > m_ViewMin.y) offset.y = m_ViewMin.y - min.y;
            }
            return offset;
        }

        static float RubberDelta(float overStretching, float viewSize)
        {
            return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        bool CanDrag(PointerEventData e) { return e.button == PointerEventData.InputButton.Left && IsActive() && m_Content != null; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!CanDrag(eventData)) return;
            UpdateBounds();
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false;
        }

        // The content follows the pointer; beyond the bounds Elastic stretches with resistance, Clamped stops.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !CanDrag(eventData)) return;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local)) return;
            UpdateBounds();
            Vector2 position = m_ContentStartPosition + (local - m_PointerStartLocalCursor);
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                Vector2 viewSize = m_ViewMax - m_ViewMin;
                if (offset.x != 0f) position.x -= RubberDelta(offset.x, viewSize.x);
                if (offset.y != 0f) position.y -= RubberDelta(offset.y, viewSize.y);
            }
            SetContentAnchoredPosition(position);
        }

        // After the frame's input: springs back (Elastic), coasts with inertia, and raises onValueChanged when anything moved.
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            UpdateBounds();
            float dt = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (m_MovementType == MovementType.Elastic && offset[axis] != 0f)
                    {
                        float speed = m_Velocity[axis];
                        position[axis] = Mathf.SmoothDamp(m_Content.anchoredPosition[axis], m_Content.anchoredPosition[axis] + offset[axis], ref speed, m_Elasticity, float.PositiveInfinity, dt);
                        if (Mathf.Abs(speed) < 1f) speed = 0f;
                        m_Velocity[axis] = speed;
                    }
                    else if (m_Inertia)
                    {
                        float v = m_Velocity[axis] * (float)Math.Pow(m_DecelerationRate, dt);
                        if (Mathf.Abs(v) < 1f) v = 0f;
                        m_Velocity[axis] = v;
                        position[axis] += v * dt;
                    }
                    else m_Velocity[axis] = 0f;
                }
                if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && m_Inertia && dt > 0f)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10f);
            }
            if (m_ViewMin != m_PrevViewMin || m_ViewMax != m_PrevViewMax || m_ContentMin != m_PrevContentMin || m_ContentMax != m_PrevContentMax || m_Content.anchoredPosition != m_PrevPosition)
            {
                UISystemProfilerApi.AddMarker("ScrollRect.value", this);
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
        }

        void UpdatePrevData()
        {
            m_PrevPosition = m_Content != null ? m_Content.anchoredPosition : Vector2.zero;
            m_PrevViewMin = m_ViewMin;
            m_PrevViewMax = m_ViewMax;
            m_PrevContentMin = m_ContentMin;
            m_PrevContentMax = m_ContentMax;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateBounds();
            UpdatePrevData();
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }
    }
}
