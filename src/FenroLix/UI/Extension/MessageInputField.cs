using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenroLix.UI.Extension
{
    /// <summary>
    /// Chat input field: besides the InputField events it reports a click on the field
    /// (OnKeyPointClick, the keyboard comes up) and a submit of a non-empty message (onSend).
    /// </summary>
    public class MessageInputField : InputField
    {
        public UnityEvent OnKeyPointClick = new UnityEvent();
        public UnityEvent onSend = new UnityEvent();

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            OnKeyPointClick.Invoke();
        }

        public override void OnSubmit(BaseEventData eventData)
        {
            base.OnSubmit(eventData);
            if (!string.IsNullOrEmpty(text))
            {
                onSend.Invoke();
            }
        }
    }
}
