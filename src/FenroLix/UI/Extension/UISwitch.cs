/*
 * Two-state switch that swaps the background sprite, moves the handle between onPos and offPos,
 * and reports the new state through onChangeValue. Init sets the starting look without raising the
 * event; clicks always flip the state, while SetValue acts only when the value differs.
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

	[AddComponentMenu("UI/UISwitch"),DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
	public class UISwitch : Selectable, IPointerClickHandler
	{
		[SerializeField]
		public Image handerImage;

		[SerializeField]
		public Image bgImage;

		[SerializeField]
		public Sprite bgHighLightSprite;

		[SerializeField]
		public Sprite bgNormalSprite;

		[Serializable]
		public class SwitchEvent : UnityEvent<bool>
		{

		}

		public SwitchEvent onChangeValue = new SwitchEvent();
		public Vector2 onPos = new Vector2(14, -3);
		public Vector2 offPos = new Vector2(-14, -3);


		/// <summary>
		/// Each call adds one more listener, so calling Init twice makes func run twice per change.
		/// </summary>
		public void Init(LuaFunction func, bool yn)
		{
			onChangeValue.AddListener((value) =>
			{
				func.Call(value);
			});

			_IsOn = yn;
			bgImage.sprite = _IsOn ? bgHighLightSprite : bgNormalSprite;
			this.handerImage.GetComponent<RectTransform>().localPosition = _IsOn ? onPos : offPos;
		}

		public void SetValue(bool yn)
		{
			if (_IsOn != yn)
			{
				_IsOn = yn;
                OnStateChange();
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// A click flips the state unconditionally and always raises the event with the new
			// value.
			_IsOn = !_IsOn;
            OnStateChange();
		}

        private void OnStateChange()
        {
            bgImage.sprite = _IsOn ? bgHighLightSprite : bgNormalSprite;
            this.handerImage.GetComponent<RectTransform>().localPosition = _IsOn ? onPos : offPos;
            if (onChangeValue != null)
            {
                onChangeValue.Invoke(_IsOn);
            }
        }

		private bool _IsOn= false;
	}
}
