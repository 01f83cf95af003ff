// Stand-in for Unity's UnityEngine.UI ScrollRect (engine not available here): no content can be assigned, so it only takes drags and never scrolls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        protected ScrollRect() { }

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public virtual void OnDrag(PointerEventData eventData) { }
    }
}
