/*
 * Drives the two switch components directly and through Lua callbacks, using shared on/off
 * sprites. Make builds the bare object each component needs: a RectTransform with an Image that
 * serves as the background. A Lua string collects each callback's arguments so the number and
 * order of calls can be checked.
 */
using FenroLix.UI.Extension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SwitchTests : GameTest
{
    static readonly Sprite OnSprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
    static readonly Sprite OffSprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);

    /// <summary>
    /// The background Image sits on the same object as the component, and is returned via out so
    /// the tests can wire it and watch its sprite.
    /// </summary>
    static T Make<T>(out Image bg) where T : Component
    {
        GameObject go = new GameObject("switch", typeof(RectTransform));
        bg = go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    /// <summary>UISwitch: Init sets the look silently; a click flips state, sprite and handle and tells Lua; SetValue tells only on change.</summary>
    [Fact]
    public void UISwitchClickFlipsAndTellsLua()
    {
        Image bg;
        UISwitch sw = Make<UISwitch>(out bg);
        sw.bgImage = bg;
        sw.handerImage = new GameObject("handle", typeof(RectTransform)).AddComponent<Image>();
        sw.bgHighLightSprite = OnSprite;
        sw.bgNormalSprite = OffSprite;
        // Each call appends its argument and a comma, so the final string records both how many
        // calls were made and what values they passed.
        Lua.DoString("switchLog = '' function OnSwitch(v) switchLog = switchLog .. tostring(v) .. ',' end");
        sw.Init(Lua.GetFunction("OnSwitch"), false);
        Assert.Same(OffSprite, bg.sprite);
        Assert.Equal(new Vector3(-14, -3, 0), sw.handerImage.transform.localPosition);
        Assert.Equal("", Lua["switchLog"]);

        // PointerEventData takes an EventSystem, which null satisfies here because only the
        // handler's response is checked.
        sw.OnPointerClick(new PointerEventData(null));
        Assert.Same(OnSprite, bg.sprite);
        Assert.Equal(new Vector3(14, -3, 0), sw.handerImage.transform.localPosition);
        // SetValue(true) repeats the state the click already set, so it adds nothing.
        // SetValue(false) changes it and logs "false,". This gives "true,false,true," with the two
        // clicks.
        sw.SetValue(true);
        sw.SetValue(false);
        Assert.Same(OffSprite, bg.sprite);
        sw.OnPointerClick(new PointerEventData(null));
        Assert.Equal("true,false,true,", Lua["switchLog"]);
    }

    /// <summary>UISwitch2: a click only calls Lua (no argument, no state change); SetValue only swaps the sprite.</summary>
    [Fact]
    public void UISwitch2ClickOnlyCallsLua()
    {
        Image bg;
        UISwitch2 sw = Make<UISwitch2>(out bg);
        sw.bgImage = bg;
        sw.bgHighLightSprite = OnSprite;
        sw.bgNormalSprite = OffSprite;
        // select('#', ...) counts the arguments, so the log becomes "0" only when the function is
        // called with none.
        Lua.DoString("switch2 = '' function OnSwitch2(...) switch2 = switch2 .. select('#', ...) end");
        sw.Init(Lua.GetFunction("OnSwitch2"), true);
        Assert.Same(OnSprite, bg.sprite);
        // The click leaves the highlighted sprite in place, which shows UISwitch2 keeps no toggle
        // state of its own.
        sw.OnPointerClick(new PointerEventData(null));
        Assert.Same(OnSprite, bg.sprite);
        Assert.Equal("0", Lua["switch2"]);
        sw.SetValue(false);
        Assert.Same(OffSprite, bg.sprite);
        Assert.Equal("0", Lua["switch2"]);
    }
}
