/*
 * Switch whose clicks only report to Lua and leave its own state unchanged; the background sprite
 * follows whatever is later passed to SetValue. Init registers func and sets the starting sprite
 * without raising the event.
 */
using System;
using LuaInterface;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace FenroLix.UI.Extension
{
	//UI开关组件
    [AddComponentMenu("UI/UISwitch2"), DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
    public class UISwitch2 : Selectable, IPointerClickHandler
	{
		[SerializeField]
		public Image bgImage;

		[SerializeField]
		public Sprite bgHighLightSprite;

		[SerializeField]
		public Sprite bgNormalSprite;

		[Serializable]
        public class SwitchEvent : UnityEvent
		{

		}

        public SwitchEvent onChangeValue = new SwitchEvent();

		public void Init(LuaFunction func, bool yn)
		{
			onChangeValue.AddListener(() =>
			{
				func.Call();
			});

            _IsOn = yn;
            if (_IsOn)
            {
                bgImage.sprite = bgHighLightSprite;
            }
            else 
            {
                bgImage.sprite = bgNormalSprite;
            }
		}

		public void SetValue(bool yn)
		{
			// Updates the sprite only on an actual change and never raises onChangeValue.
			if (_IsOn != yn)
			{
				_IsOn = yn;
                OnStateChange();
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
            // Raises the event without toggling _IsOn, so the look changes only when the listener
            // calls SetValue.
            if (onChangeValue != null)
            {
                onChangeValue.Invoke();
            }
		}

        private void OnStateChange()
        {
			if(_IsOn)
			{
				bgImage.sprite = bgHighLightSprite;
			}else
			{
				bgImage.sprite = bgNormalSprite;
			}
        }

        private bool _IsOn = false;
	}
}
