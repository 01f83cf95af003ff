using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The group of ring images on screen; touching is true while a pointer is held down on it.
    /// Instance is the live group, if any.
    /// </summary>
    public class RingCuttingGroup : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public static RingCuttingGroup Instance { get; private set; }

        public bool touching;

        void Awake()
        {
            Instance = this;
        }

        void OnDisable()
        {
            touching = false;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            touching = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            touching = false;
        }
    }
}
