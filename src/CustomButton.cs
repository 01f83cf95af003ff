using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

/* To use these custom button's functions you must delete the Button script on the Button's Component
 * and remember it must be changed the referenced gameobject on the properties of the Custom Button 
 * that will be created
 * */
public class CustomButton : Selectable,IPointerClickHandler
{
    private Outline outline;//自定义Button中 Text 的 Outline 描边 组件
    private Shadow shadow;// 自定义Button中 Text 的 Shadow 阴影 组件

    public Color TextColorNormal;// Button 在未操作状态时 Text 的颜色
    public Color TextColorDisabled;// Button 在禁用状态时 Text 的颜色

    public Color ImageColorNormal;//Button 在未操作状态时 Image 的颜色
    public Color ImageColorDisabled;//Button 在禁用状态时 Image 的颜色

    //阴影系列
    public bool enableShadow;
    public Color shadowColorNormal;
    public Color shadowColorDisabled;
    public Vector2 shadowDistance;

    //描边系列
    public bool enableOutline;
    public Color outLineColorNormal;
    public Color outLineColorDisabled;
    public Vector2 outlineDistance;

    public Text btnText;//Button 中的 Text 组件
    public Image btnImage;//Button 中的 Image 组件

    [System.Serializable]

    public class ButtonClickedEvent : UnityEvent { }

    /// <summary>
    /// The old field name lets data serialized as "onClick" load into m_OnClick.
    /// </summary>
    [FormerlySerializedAs("onClick")]
    [SerializeField]
    private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick
    {
        get { return m_OnClick; }
        set { m_OnClick = value; }
    }

    /**********************OnPointerClick Methods******************/
    private void Press()
    {
        // A click on an inactive or non-interactable button is dropped, matching the stock Button.
        if (!IsActive() || !IsInteractable())
            return;
        UISystemProfilerApi.AddMarker("Button.onClick", this);
        m_OnClick.Invoke();
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // Only the left button or a primary touch counts as a click; right and middle clicks are
        // ignored.
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        Press();
    }
    /*********************Update Button Component Params*****************************/
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // The base transition runs first so the Selectable's own tint or swap still applies, then
        // the label and image colours set here are laid over it.
        base.DoStateTransition(state, instant);
        OnSetTextColor(state);
        OnSetImageColor(state);
        OnShadow(state);
        OnSetOutLine(state);
    }


    private void OnSetOutLine(SelectionState state)
    {
        if (btnText == null)
            return;

        // The Outline is looked up on every transition and added once if absent, so it always
        // exists after the first state change; enableOutline only toggles it.
        outline = btnText.GetComponent<Outline>();

        //初始化Outline 描边组件
        if (outline == null)
        {
            outline = btnText.gameObject.AddComponent<Outline>();
        }
        outline.enabled = enableOutline;
        outline.effectDistance = outlineDistance;
        // Only Normal and Disabled have colours; Highlighted, Pressed and Selected keep whatever
        // colour was last set.
        switch (state)
        {
            case SelectionState.Normal:
                outline.effectColor = outLineColorNormal;
                break;
            case SelectionState.Disabled:
                outline.effectColor = outLineColorDisabled;
                break;

        }
    }
    private void OnShadow(SelectionState state)
    {
        if (btnText == null)
            return;

        // Outline derives from Shadow in Unity UI, so with an Outline already present this lookup
        // may return it rather than a separate Shadow component.
        shadow = btnText.GetComponent<Shadow>();
        //初始化 Shadow 阴影组件
        if (shadow == null)
        {
            shadow = btnText.gameObject.AddComponent<Shadow>();
        }
        shadow.enabled = enableShadow;
        shadow.effectDistance = shadowDistance;
        switch (state)
        {
            case SelectionState.Normal:
                shadow.effectColor = shadowColorNormal;
                break;
            case SelectionState.Disabled:
                shadow.effectColor = shadowColorDisabled;
                break;
        }
    }

    private void OnSetTextColor(SelectionState state)
    {
        if (btnText == null)
            return;

        // States other than Normal and Disabled leave the text colour unchanged.
        switch (state)
        {

            case SelectionState.Normal:
                btnText.color = TextColorNormal;
                break;

            case SelectionState.Disabled:
                btnText.color = TextColorDisabled;
                break;

        }

    }

    private void OnSetImageColor(SelectionState state)
    {
        if (btnImage == null)
            return;
        switch (state)
        {

            case SelectionState.Normal:
                btnImage.color = ImageColorNormal;
                break;

            case SelectionState.Disabled:
                btnImage.color = ImageColorDisabled;
                break;
        }

    }

}
