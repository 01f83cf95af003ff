/*
 * Tests the uGUI_Init singleton: building the UI root, and its timer lists of delayed and
 * repeating Lua calls. Counter makes a Lua function that increments its own slot in table t3n, and
 * Count reads that slot, giving 0 if the function never ran. The invoke test steps 0.25 s frames
 * and checks every counter at the end.
 */
using System;
using FenroLix.Common.Singleton;
using LuaInterface;
using UnityEngine;
using Xunit;

public class UiInitTests : GameTest
{
    static uGUI_Init Init { get { return TSingletonMono<uGUI_Init>.Instance; } }

    static LuaFunction Counter(string key)
    {
        // t3fn is overwritten each call, but GetFunction captures the current function first, so
        // each returned function keeps its own key.
        Lua.DoString("t3n = t3n or {} t3fn = function() t3n." + key + " = (t3n." + key + " or 0) + 1 end");
        return Lua.GetFunction("t3fn");
    }

    static int Count(string key)
    {
        // A slot that was never incremented reads as null, and it is counted as 0.
        return Convert.ToInt32(Lua["t3n." + key] ?? 0);
    }

    /// <summary>Job 12: Initialize builds the UI root from the shipped prefab under uGUI_Init and finds the nine nodes, once.</summary>
    [Fact]
    public void InitializeFindsTheNineNodes()
    {
        Init.Initialize();
        // The second call adds no second root; childCount stays 1.
        Init.Initialize();
        Assert.Equal(1, Init.transform.childCount);
        Transform root = Init.transform.GetChild(0);
        Assert.Equal("UGUI_MainRoot", root.name);
        foreach (uGUI_Init.UINodeEnum node in Enum.GetValues(typeof(uGUI_Init.UINodeEnum)))
        {
            GameObject go = Init.GetUINode(node);
            Assert.True(go != null && go.transform.IsChildOf(root), node.ToString());
        }
        Assert.Equal("TopLayer", Init.GetUINode(uGUI_Init.UINodeEnum.MainUIRootTopLayer).name);
        Assert.Same(Init.BackMask, root.Find("MainUIRoot/BtmLayer/UIBackMask").gameObject);
        Assert.NotNull(Init.uiCamera.cam);
        Assert.Same(Init.uiCamera.gameObject, GameObject.Find("UICamera"));
        Assert.NotNull(Init.uiTopCamera.cam);
        Assert.NotNull(Init.headCamera);
    }

    /// <summary>Delayed Lua invokes fire once after their delay (a named one can be cancelled, also by another's callback); repeats fire at 0, interval... up to their count, then are dropped; a repeat's callback may add another.</summary>
    [Fact]
    public void LuaInvokesFollowFrames()
    {
        uGUI_Init init = Init;
        Lua.DoString("t3n = {} local m = FenroLix.Common.Singleton.TSingleton_uGUI_LuaManager.Instance " +
            "m:DelegateLuaFunctionToUnityInvoke(function() t3n.d = (t3n.d or 0) + 1 end, 0.5) " +
            "m:DelegateLuaFunctionToUnityInvokeName(function() t3n.x = 1 end, 0.5, 'gone') " +
            "m:RemoveDelegateLuaFunctionToUnityInovke('gone') " +
            "m:DelegateLuaFunctionToUnityInvokeName(function() t3n.x = 1 end, 5, 'later') " +
            "m:DelegateLuaFunctionToUnityInvoke(function() t3n.c = (t3n.c or 0) + 1 m:RemoveDelegateLuaFunctionToUnityInovke('later') end, 0.5) " +
            "m:DelegateLuaFunctionToUnityInvoke(function() t3n.e = (t3n.e or 0) + 1 end, 1) " +
            "m:AddRepeatFunction('adder', 0.25, function() m:AddRepeatFunction('added', 0.25, function() t3n.a = (t3n.a or 0) + 1 end) end, 1)");
        init.AddRepeatFunction(new uGUI_Init.LuaRepeatInvokeFunction { key = "r", luaFunc = Counter("r"), interval = 0.5f, expectInvokeCount = 3 });
        init.AddRepeatFunction(new uGUI_Init.LuaRepeatInvokeFunction { key = "z", luaFunc = Counter("z"), interval = 0.5f, expectInvokeCount = 0 });
        init.AddRepeatFunction(new uGUI_Init.LuaRepeatInvokeFunction { key = "k", luaFunc = Counter("k"), interval = 0.5f });
        // Returns false because "z" is still registered.
        Assert.False(init.AddRepeatFunction(new uGUI_Init.LuaRepeatInvokeFunction { key = "z", luaFunc = Counter("z"), interval = 0.5f }));

        // Repeats fire on the first frame after they are added: r reaches 1, and z with a count of
        // 0 is dropped without firing.
        Frames(1, 0.25f);
        Assert.Equal(1, Count("r"));
        // This succeeds because the earlier z has already been removed.
        Assert.True(init.AddRepeatFunction(new uGUI_Init.LuaRepeatInvokeFunction { key = "z", interval = 1 }));
        Frames(1, 0.25f);
        // After two 0.25 s frames, the 0.5 s delay has not yet fired; it fires on the third.
        Assert.Equal(0, Count("d"));
        Frames(1, 0.25f);
        Assert.Equal(1, Count("d"));
        Assert.Equal(2, Count("r"));
        // Removed after its first two fires at 0.25 s and 0.75 s, so k ends at 2.
        init.RemoveRepeatFunction("k");
        Frames(10, 0.25f);
        // Over 13 frames (3.25 s): d and e each fire once. r stops at 3. x stays 0 ('gone' was
        // cancelled, 'later' was cancelled by c's callback). 'added' fires every frame from the
        // second to the thirteenth, for 12.
        Assert.Equal(new[] { 1, 3, 0, 2, 0, 1, 1, 12 }, new[] { Count("d"), Count("r"), Count("z"), Count("k"), Count("x"), Count("c"), Count("e"), Count("a") });
        // r was dropped after its three fires, so its key is free again.
        Assert.True(init.AddRepeatFunction(new uGUI_Init.LuaRepeatInvokeFunction { key = "r" }));
    }
}
