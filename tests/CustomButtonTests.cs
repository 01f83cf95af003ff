/*
 * Builds a CustomButton under the main UI root and calls it from Lua through uGUI_LuaManager. It
 * then checks that only left clicks on an interactable button reach Lua, and that the interactable
 * flag swaps the text, image, outline and shadow colours straight away.
 */
using FenroLix.Common.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CustomButtonTests : GameTest
{
    /// <summary>A left click reaches Lua with the button; other buttons and a disabled button don't; Normal and Disabled set their colours.</summary>
    [Fact]
    public void ClickReachesLuaAndStatesSetColours()
    {
        // With a 1152x2048 screen, (576, 1024) is the screen centre, where the 200x100 button
        // sits. x = 900 is expected to miss it.
        EngineHost.ScreenWidth = 1152;
        EngineHost.ScreenHeight = 2048;
        GameObject go = new GameObject("btn", typeof(RectTransform));
        // The object stays inactive while every colour and reference is set, so the button is
        // fully set up when it first enables.
        go.SetActive(false);
        go.transform.SetParent(MainUIRoot, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 100);
        Text label = new GameObject("label", typeof(RectTransform)).AddComponent<Text>();
        label.transform.SetParent(go.transform, false);
        CustomButton btn = go.AddComponent<CustomButton>();
        btn.btnImage = go.AddComponent<Image>();
        btn.btnText = label;
        btn.TextColorNormal = Color.white;
        btn.TextColorDisabled = Color.gray;
        btn.ImageColorNormal = Color.green;
        btn.ImageColorDisabled = Color.black;
        btn.enableOutline = true;
        btn.outLineColorNormal = Color.red;
        btn.outLineColorDisabled = Color.blue;
        btn.shadowColorNormal = Color.yellow;
        btn.shadowColorDisabled = Color.cyan;
        go.SetActive(true);
        Lua.DoString("btnClicks = 0 function OnBtn(o) btnClicks = btnClicks + 1 btnArg = o end");
        TSingleton<uGUI_LuaManager>.Instance.LuaToCSharpUICustomButtonClick(go, Lua.GetFunction("OnBtn"));
        Frames(1);

        // In Unity UI, Outline derives from Shadow, so the first Shadow component could have been
        // the outline. NotSame proves a separate plain Shadow comes first on the label.
        Outline outline = label.GetComponent<Outline>();
        Shadow shadow = label.GetComponents<Shadow>()[0];
        Assert.NotSame(outline, shadow);
        Assert.Equal(Color.white, label.color);
        Assert.Equal(Color.green, btn.btnImage.color);
        Assert.True(outline.enabled);
        Assert.Equal(Color.red, outline.effectColor);
        // In the normal state the shadow is turned off even though its colour is already set.
        Assert.False(shadow.enabled);
        Assert.Equal(Color.yellow, shadow.effectColor);

        Click(new Vector3(576, 1024));
        Assert.Equal(1.0, Lua["btnClicks"]);
        Assert.Same(go, Lua["btnArg"]);
        // A right click sent straight to OnPointerClick, and a screen click that misses the
        // button, must both leave the count at 1.
        PointerEventData right = new PointerEventData(EventSystem.current);
        right.button = PointerEventData.InputButton.Right;
        btn.OnPointerClick(right);
        Click(new Vector3(900, 1024));
        Assert.Equal(1.0, Lua["btnClicks"]);

        // Setting interactable changes the colours with no frame in between, and a click while it
        // is false must not reach Lua.
        btn.interactable = false;
        Assert.Equal(Color.gray, label.color);
        Assert.Equal(Color.black, btn.btnImage.color);
        Assert.Equal(Color.blue, outline.effectColor);
        Assert.Equal(Color.cyan, shadow.effectColor);
        Click(new Vector3(576, 1024));
        Assert.Equal(1.0, Lua["btnClicks"]);
        btn.interactable = true;
        Assert.Equal(Color.white, label.color);
        Click(new Vector3(576, 1024));
        Assert.Equal(2.0, Lua["btnClicks"]);
    }
}
