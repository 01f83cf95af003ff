/*
 * Repeats a UI event while a pointer is held, timed with Time.realtimeSinceStartup, which ignores
 * Time.timeScale, so repeats keep going while timeScale is zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace FenroLix.UI.Extension
{
    /// <summary>
    /// Fires longPressEvent once on press, then after delay every interval seconds until the
    /// pointer is released or leaves the object.
    /// </summary>
    public class RepeatPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public float delay = 0.5f;
        public float interval = 0.1f;
        public UnityEvent longPressEvent = new UnityEvent();

        private bool pressed;
        private float nextTime;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            // With delay 0.5 and interval 0.1, a press at t = 10.0 fires at once, then at the
            // first frame at or after 10.5, then about every 0.1 after that.
            nextTime = Time.realtimeSinceStartup + delay;
            longPressEvent.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            pressed = false;
        }

        /// <summary>
        /// Disabling halts Update but not the flag; clearing it keeps a re-enabled object from
        /// firing without a new press.
        /// </summary>
        void OnDisable()
        {
            pressed = false;
        }

        void Update()
        {
            if (pressed && Time.realtimeSinceStartup >= nextTime)
            {
                nextTime = Time.realtimeSinceStartup + interval;
                longPressEvent.Invoke();
            }
        }
    }
}
