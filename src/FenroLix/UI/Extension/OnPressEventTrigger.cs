using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace FenroLix.UI.Extension
{
    /// <summary>
    /// Reports press, release and cancel: a press ends either in up, or in cancel when the pointer
    /// leaves the object or it is disabled first.
    /// </summary>
    public class OnPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public UnityEvent onPointerDownCallback = new UnityEvent();
        public UnityEvent onPointerUpCallback = new UnityEvent();
        public UnityEvent onPointerCancelCallback = new UnityEvent();

        private bool pressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            onPointerDownCallback.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (pressed)
            {
                pressed = false;
                onPointerUpCallback.Invoke();
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Cancel();
        }

        void OnDisable()
        {
            Cancel();
        }

        void Cancel()
        {
            if (pressed)
            {
                pressed = false;
                onPointerCancelCallback.Invoke();
            }
        }
    }
}
