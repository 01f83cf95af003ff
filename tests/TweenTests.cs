/*
 * Exercises the UI tween components by stepping frames and reading transforms, with Lua callbacks
 * counted in globals. One test changes the screen size, so Dispose puts back the 1152x2048 size
 * the other tests assume. The frame counts in these tests place the default frame at 1/30 s, which
 * the ease check at 15 frames confirms.
 */
using System;
using FenroLix.UI.Extension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests : GameTest
{
    public override void Dispose()
    {
        // Restored before base.Dispose so the next test starts from the reference screen size,
        // whatever size this test set.
        EngineHost.ScreenWidth = 1152;
        EngineHost.ScreenHeight = 2048;
        base.Dispose();
    }

    static int LuaInt(string name)
    {
        // Lua numbers come back as boxed numeric values, so Convert is used instead of a cast.
        return Convert.ToInt32(Lua[name]);
    }

    /// <summary>A rect move asked from Lua jumps to its start, waits its delay, reaches its target and calls back once.</summary>
    [Fact]
    public void RectMoveFromLuaReachesTargetAfterDelayAndTime()
    {
        // The arguments are, in order: the anchor box (min 0.5,0.5 and max 0.5,0.5), start
        // position (-40,0), target (100,50), 1 s of travel and a 0.5 s delay.
        Lua.DoString(@"t5_moved = 0
            function t5_move(go)
                uGUI_LuaManager.Instance:TweenMoveToRectTransformPos(go, {x=0.5,y=0.5,z=0.5,w=0.5}, {x=-40,y=0}, {x=100,y=50}, 1, 0.5,
                    function() t5_moved = t5_moved + 1 end)
            end");
        RectTransform parent = UI("parent", null, new Vector2(800, 600));
        RectTransform rt = UI("panel", parent, new Vector2(200, 100));
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.pivot = new Vector2(0, 1);
        Lua.GetFunction("t5_move").Call(rt.gameObject);
        // The anchors and start position are applied on the call itself, before any frame runs.
        Assert.Equal(new Vector2(0.5f, 0.5f), rt.anchorMax);
        Assert.Equal(new Vector2(-40, 0), rt.anchoredPosition);
        // 14 frames are just short of the 0.5 s delay. No UIEffect_Move exists yet and the panel
        // has not moved.
        Frames(14);
        Assert.Null(rt.GetComponent<UIEffect_Move>());
        Assert.Equal(new Vector2(-40, 0), rt.anchoredPosition);
        Frames(15);
        // After 29 frames, about 0.47 s of the 1 s move has passed. A linear path from -40 to 100
        // gives roughly 25, inside this range.
        Assert.InRange(rt.anchoredPosition.x, 20f, 35f);
        Assert.Equal(0, LuaInt("t5_moved"));
        Frames(20);
        Assert.Equal(100f, rt.anchoredPosition.x, 3);
        Assert.Equal(50f, rt.anchoredPosition.y, 3);
        // The 200x100 size survives the anchors collapsing from stretch to a single point.
        Assert.Equal(200f, rt.rect.width, 3);
        Assert.Equal(100f, rt.rect.height, 3);
        Assert.Equal(1, LuaInt("t5_moved"));
    }

    /// <summary>UITweenCtrler scales to fill the screen by the 1152x2048 canvas rule, and a tween already at its end takes only 0.1s.</summary>
    [Theory]
    [InlineData(2304, 2048, 5.76f)]
    [InlineData(576, 2048, 2.88f)]
    public void TweenCtrlerScalesToFullScreenByCanvasRule(int width, int height, float expected)
    {
        EngineHost.ScreenWidth = width;
        EngineHost.ScreenHeight = height;
        Lua.DoString("t5_scaled = 0; function t5_scaleDone() t5_scaled = t5_scaled + 1 end");
        RectTransform parent = UI("parent", null, new Vector2(1000, 1000));
        RectTransform rt = UI("card", parent, new Vector2(400, 300));
        UITweenCtrler ctrl = rt.gameObject.AddComponent<UITweenCtrler>();
        ctrl.ScaleToFulWidthScreen(Lua.GetFunction("t5_scaleDone"), 1f);
        Frames(20);
        Assert.Equal(0, LuaInt("t5_scaled"));
        Frames(12);
        // The expected values equal 2304/400 and 1152/400: the card's 400 width scaled to the wide
        // screen's 2304, and to the 1152 reference width on the narrow screen.
        Assert.Equal(expected, rt.localScale.x, 3);
        Assert.Equal(1, LuaInt("t5_scaled"));

        rt.localScale = Vector3.one;
        // Scale is already 1, so the 2 s request ends after 0.1 s, within 4 frames, and calls
        // back.
        ctrl.ScaleToInit(Lua.GetFunction("t5_scaleDone"), 2f);
        Frames(4);
        Assert.Equal(1f, rt.localScale.x, 3);
        Assert.Equal(2, LuaInt("t5_scaled"));
    }

    /// <summary>UILocalPosMoveHelper eases in over its time, calling Lua each frame and once at the end.</summary>
    [Fact]
    public void LocalPosMoveEasesInAndCallsBack()
    {
        Lua.DoString("t5_upd = 0; t5_end = 0; function t5_onUpd() t5_upd = t5_upd + 1 end; function t5_onEnd() t5_end = t5_end + 1 end");
        GameObject go = new GameObject("mover");
        UILocalPosMoveHelper helper = go.AddComponent<UILocalPosMoveHelper>();
        helper.Play(Vector3.zero, new Vector3(100, 0, 0), 1f, Lua.GetFunction("t5_onUpd"), Lua.GetFunction("t5_onEnd"));
        Frames(15);
        // An ease-in of 1 - cos(t·π/2) at half time gives about 29.3. This places 15 frames at 0.5
        // s.
        Assert.Equal(100f * (1f - Mathf.Cos(Mathf.PI / 4)), go.transform.localPosition.x, 1);
        // The update callback runs once per frame, 15 calls for 15 frames.
        Assert.Equal(15, LuaInt("t5_upd"));
        Frames(20);
        Assert.Equal(new Vector3(100, 0, 0), go.transform.localPosition);
        Assert.Equal(1, LuaInt("t5_end"));
    }

    /// <summary>UISystemMsgPop keeps one notice: it grows, fades, is removed and then the panel hides itself.</summary>
    [Fact]
    public void SystemMsgPopShowsOneNoticeThenHides()
    {
        GameObject prefab = new GameObject("tip", typeof(RectTransform));
        prefab.AddComponent<Image>();
        GameObject tips = new GameObject("tipsText", typeof(RectTransform));
        tips.transform.SetParent(prefab.transform, false);
        tips.AddComponent<Text>();
        tips.AddComponent<Outline>();
        GameObject panel = new GameObject("pop", typeof(RectTransform));
        UISystemMsgPop pop = panel.AddComponent<UISystemMsgPop>();
        pop.prefabText = prefab;
        // The notice starts at half width, so its scale rises from 0.5 to 1.
        pop.scale = new Vector2(0.5f, 1f);
        Frames(2);
        Assert.True(panel.activeSelf);

        pop.Show("first", true);
        Transform first = panel.transform.GetChild(0);
        // A second notice replaces the first instead of stacking, so only one child is left after
        // the frame.
        pop.Show("second", false);
        Frames(1);
        // Unity's overloaded == reports a destroyed object as null even though the C# reference is
        // not, so Assert.Null would fail here.
        Assert.True(first == null);
        Assert.Equal(1, panel.transform.childCount);
        Transform item = panel.transform.GetChild(0);
        Text text = item.GetComponentInChildren<Text>();
        Assert.Equal("second", text.text);
        Assert.Equal(new Color(0, 1, 1), item.GetComponent<Image>().color);
        Assert.InRange(item.localScale.x, 0.5f, 0.6f);
        Frames(30);
        Assert.Equal(1f, item.localScale.x, 3);
        Frames(8);
        Assert.InRange(text.color.a, 0.05f, 0.95f);
        Assert.True(panel.activeSelf);
        // After 53 frames in all, the notice is gone and the panel has deactivated itself.
        // Earlier, with no notice shown, the panel stayed active.
        Frames(15);
        Assert.True(item == null);
        Assert.False(panel.activeSelf);
    }
}
