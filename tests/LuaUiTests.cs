using System;
using FenroLix.Common.Singleton;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LuaUiTests : GameTest
{
    const string M = "local m = FenroLix.Common.Singleton.TSingleton_uGUI_LuaManager.Instance ";

    static GameObject Scene()
    {
        GameObject panel = new GameObject("T3Panel", typeof(RectTransform));
        panel.transform.SetParent(MainUIRoot, false);
        GameObject btn = new GameObject("OkBtn", typeof(RectTransform), typeof(Image), typeof(Button));
        btn.transform.SetParent(panel.transform, false);
        new GameObject("T3Win");
        return btn;
    }

    /// <summary>Job 13: from Lua, bind a button found in a panel (the latest binding replaces the earlier), re-parent a window; a real mouse click reaches Lua; the button's image turns gray.</summary>
    [Fact]
    public void LuaBindsButtonAndParentsWindow()
    {
        GameObject btn = Scene();
        Lua.DoString(M + "t3clicked, t3old, t3clicks = nil, nil, nil local panel = m:FindObject('T3Panel') " +
            "m:LuaToCSharpUIButtonClick(m:GetUIButtonObjInChildren(panel), function() t3old = true end) " +
            "m:LuaToCSharpUIButtonClick(panel, 'OkBtn', function(go) t3clicked = go t3clicks = (t3clicks or 0) + 1 end) " +
            "m:SetRectTransformParent(m:FindObject('T3Win'), panel)");
        Transform win = GameObject.Find("T3Win").transform;
        Assert.True(win is RectTransform);
        Assert.Equal("T3Panel", win.parent.name);

        Frames(1);
        Vector3 center = new Vector3(Screen.width / 2, Screen.height / 2);
        Click(center);
        Click(Vector3.zero);
        TSingletonMono<uGUI_Init>.Instance.GetUINode(uGUI_Init.UINodeEnum.UILock).SetActive(true);
        Click(center);
        Assert.Same(btn, Lua["t3clicked"]);
        Assert.Equal(1.0, Lua["t3clicks"]);
        Assert.Null(Lua["t3old"]);

        Lua.DoString(M + "m:SetImageGray(t3clicked)");
        Color gray = btn.GetComponent<Image>().color;
        Assert.True(gray.r == gray.g && gray.g == gray.b && gray.r < 1f, gray.r + " " + gray.g + " " + gray.b);
    }

    /// <summary>AddRepeatFunction from Lua rejects an empty key or a non-positive interval and first calls one interval after registration, up to its count.</summary>
    [Fact]
    public void LuaRepeatFunctionRules()
    {
        Lua.DoString(M + "t3rep = 0 local f = function() t3rep = t3rep + 1 end " +
            "t3adds = tostring(m:AddRepeatFunction('', 1, f)) .. tostring(m:AddRepeatFunction('t3', 0, f)) .. tostring(m:AddRepeatFunction('t3', 0.5, f, 2))");
        Assert.Equal("falsefalsetrue", Lua["t3adds"]);
        Frames(1, 0.25f);
        Assert.Equal(0L, Convert.ToInt64(Lua["t3rep"]));
        Frames(1, 0.25f);
        Assert.Equal(1L, Convert.ToInt64(Lua["t3rep"]));
        Frames(8, 0.25f);
        Assert.Equal(2L, Convert.ToInt64(Lua["t3rep"]));
    }

    /// <summary>A wrap given the wrong argument count (checked count, and an unmatched overload) raises a Lua error; later calls still work.</summary>
    [Fact]
    public void WrongArgumentCountRaisesLuaError()
    {
        Scene();
        Lua.DoString(M + "local ok, e = pcall(m.SetRectTransformParent, m, m:FindObject('T3Win')) t3e1 = tostring(ok) .. ' ' .. tostring(e) " +
            "ok, e = pcall(m.FindChild, m) t3e2 = tostring(ok) .. ' ' .. tostring(e) " +
            "t3alive = m:FindChildByPath(m:FindObject('MainUIRoot'), 'T3Panel/OkBtn')");
        Assert.StartsWith("false ", (string)Lua["t3e1"]);
        Assert.Contains("takes '2' arguments (expected 3)", (string)Lua["t3e1"]);
        Assert.StartsWith("false ", (string)Lua["t3e2"]);
        Assert.Contains("invalid arguments to method: uGUI_LuaManager.FindChild", (string)Lua["t3e2"]);
        Assert.Equal("OkBtn", ((GameObject)Lua["t3alive"]).name);
    }
}
