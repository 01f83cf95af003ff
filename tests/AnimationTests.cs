/*
 * Runs LetterAnim, AnimatorHepler and UILiuHaiAnimPlayer through frames and Lua calls, and reads
 * the results back from Lua globals and Animation states. LetterAnim's steps come from its
 * non-public nested AnimState type, which the test builds and writes into the private animStates
 * field by reflection. Each Lua callback adds one to a global counter, so an assertion can tell
 * how many times the component called Lua. The frame counts in the LetterAnim test depend on how
 * much game time the harness adds per frame.
 */
using System;
using System.IO;
using System.Reflection;
using FenroLix.Common.Global;
using FenroLix.UI.Extension;
using UnityEngine;
using Xunit;

public class AnimationTests : GameTest
{
    /// <summary>
    /// Lua values come back as boxed numbers, so this converts them to int before they are compared
    /// with integer literals.
    /// </summary>
    static int LuaInt(string name)
    {
        return Convert.ToInt32(Lua[name]);
    }

    /// <summary>
    /// Fields are looked up by name, so renaming one makes GetField return null and this throws at
    /// run time. A null show or hide object leaves that array field null rather than holding an
    /// empty array. The true argument lets Activator use a non-public constructor.
    /// </summary>
    static object Step(float wait, float keep, Animation anim, GameObject show, GameObject hide)
    {
        Type t = typeof(LetterAnim).GetNestedType("AnimState", BindingFlags.NonPublic);
        object s = Activator.CreateInstance(t, true);
        t.GetField("autoPlayWaitTime").SetValue(s, wait);
        t.GetField("animKeepTime").SetValue(s, keep);
        t.GetField("anim").SetValue(s, anim);
        t.GetField("initShowObj").SetValue(s, show == null ? null : new[] { show });
        t.GetField("endHideObj").SetValue(s, hide == null ? null : new[] { hide });
        return s;
    }

    /// <summary>LetterAnim waits, plays each step for its keep time, goes on to the next, and at the end calls Lua and hides itself, also when it starts inactive.</summary>
    [Fact]
    public void LetterAnimRunsStepsOverFramesThenCallsEnd()
    {
        // The counter is shared by both LetterAnim objects in this test, so it should read 1 after
        // the first run and 2 after the second.
        Lua.DoString("t5_letters = 0; function t5_lettersDone() t5_letters = t5_letters + 1 end");
        GameObject go = new GameObject("letters");
        Animation anim = go.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "write" };
        GameObject shown = new GameObject("shown");
        shown.SetActive(false);
        GameObject hidden = new GameObject("hidden");
        LetterAnim letter = go.AddComponent<LetterAnim>();
        // Adding LetterAnim is expected to deactivate its own object at once. Reset below must
        // bring it back.
        Assert.False(go.activeSelf);
        Type t = typeof(LetterAnim).GetNestedType("AnimState", BindingFlags.NonPublic);
        Array steps = Array.CreateInstance(t, 2);
        // Step 0 waits 0.5 s and then plays the "write" clip for 1 s. Step 1 has no wait, shows
        // "shown" when it starts, keeps for 0.5 s, and hides "hidden" when it ends.
        steps.SetValue(Step(0.5f, 1f, anim, null, null), 0);
        steps.SetValue(Step(0f, 0.5f, null, shown, hidden), 1);
        // The steps are injected after AddComponent, so any setup the component ran on being added
        // ran without them.
        typeof(LetterAnim).GetField("animStates", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(letter, steps);
        letter.SetEndCall(Lua.GetFunction("t5_lettersDone"));

        letter.Reset();
        Assert.True(go.activeSelf);
        // 10 frames should fall inside the 0.5 s wait and 18 frames should pass it, so these
        // counts bracket the wait.
        Frames(10);
        Assert.False(anim["write"].enabled);
        Frames(8);
        Assert.True(anim["write"].enabled);
        Assert.False(shown.activeSelf);
        // After 50 frames the clip step is over and step 1 has shown its object. The end call must
        // not have fired yet, and "hidden" is still active.
        Frames(32);
        Assert.True(shown.activeSelf);
        Assert.True(hidden.activeSelf);
        Assert.Equal(0, LuaInt("t5_letters"));
        // Once step 1's keep time has run out, its hide object is turned off, Lua is called once,
        // and the LetterAnim object deactivates itself.
        Frames(20);
        Assert.False(hidden.activeSelf);
        Assert.Equal(1, LuaInt("t5_letters"));
        Assert.False(go.activeSelf);

        // After a full run, Reset leaves the clip stopped. Play then starts the first step's clip
        // at once, with no frames in between and without waiting out the 0.5 s.
        letter.Reset();
        Assert.False(anim["write"].enabled);
        letter.Play();
        Assert.True(anim["write"].enabled);

        // The object is inactive before LetterAnim is added, and Reset must still activate it. The
        // single step has no clip and no objects, yet its 0.5 s keep must still end in the end
        // call.
        GameObject off = new GameObject("lettersOff");
        off.SetActive(false);
        LetterAnim late = off.AddComponent<LetterAnim>();
        Array one = Array.CreateInstance(t, 1);
        one.SetValue(Step(0f, 0.5f, null, null, null), 0);
        typeof(LetterAnim).GetField("animStates", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(late, one);
        late.SetEndCall(Lua.GetFunction("t5_lettersDone"));
        late.Reset();
        Assert.True(off.activeSelf);
        Frames(20);
        Assert.Equal(2, LuaInt("t5_letters"));
    }

    /// <summary>AnimatorHepler's animation-event hooks reach the Lua functions set on it, and only HideTipsCallback(1) hides tips.</summary>
    [Fact]
    public void AnimatorHeplerEventsCallLua()
    {
        // Each Lua function counts its own calls. The SendMessage calls imitate animation events
        // sent to the GameObject.
        Lua.DoString("t5_get = 0; t5_getEnd = 0; t5_tips = 0; function t5_onGet() t5_get = t5_get + 1 end; function t5_onGetEnd() t5_getEnd = t5_getEnd + 1 end; function t5_onTips() t5_tips = t5_tips + 1 end");
        GameObject go = new GameObject("reward");
        AnimatorHepler helper = go.AddComponent<AnimatorHepler>();
        // Sent before any callback is set, so it must neither count nor fail.
        go.SendMessage("GetRewardAniCallback");
        helper.SetLuaCallback(Lua.GetFunction("t5_onGet"), null);
        go.SendMessage("GetRewardAniCallback");
        go.SendMessage("GetRewardAniEndCallback");
        // SetLuaCallback replaces both callbacks. Passing null for the first one stops later
        // GetRewardAniCallback messages from reaching t5_onGet, which is why t5_get ends at 1. The
        // earlier end message counted nothing because no end callback was set yet.
        helper.SetLuaCallback(null, Lua.GetFunction("t5_onGetEnd"));
        go.SendMessage("GetRewardAniCallback");
        go.SendMessage("GetRewardAniEndCallback");
        helper.SetHideTipsActionCallback(Lua.GetFunction("t5_onTips"));
        // An argument of 0 is ignored and only 1 counts, so t5_tips ends at 1.
        go.SendMessage("HideTipsCallback", 0);
        go.SendMessage("HideTipsCallback", 1);
        Assert.Equal(1, LuaInt("t5_get"));
        Assert.Equal(1, LuaInt("t5_getEnd"));
        Assert.Equal(1, LuaInt("t5_tips"));
    }

    /// <summary>UILiuHaiAnimPlayer loads clips from bundles, plays the one asked for, stops on demand and ignores a missing clip.</summary>
    [Fact]
    public void LiuHaiAnimPlayerPlaysLoadedClips()
    {
        // The bundle is a directory named like the lower-cased asset path, with one .anim file per
        // clip. The files are written empty, and the assertions only need the clips to be found by
        // name.
        string dir = Path.Combine(Globals.SandboxHotpatch, "assets/assetbundleres/ui/t5anim.unity3d");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "liuhai_open.anim"), "");
        File.WriteAllText(Path.Combine(dir, "liuhai_close.anim"), "");
        File.WriteAllText(Path.Combine(dir, "liuhai_wide.anim"), "");
        GameObject go = new GameObject("liuhai");
        UILiuHaiAnimPlayer player = go.AddComponent<UILiuHaiAnimPlayer>();
        Animation anim = go.GetComponent<Animation>();
        // Adding the player is expected to also give the object an Animation that does not start
        // playing by itself.
        Assert.False(anim.playAutomatically);
        player.PlayOpen("UI/t5anim/liuhai_open");
        Assert.True(anim["liuhai_open"].enabled);
        // PlayClose must stop the open clip as well as start the close clip.
        player.PlayClose("UI/t5anim/liuhai_close");
        Assert.False(anim["liuhai_open"].enabled);
        Assert.True(anim["liuhai_close"].enabled);
        // ForceStopImmediate turns off the Animation component itself, not just its current state.
        player.ForceStopImmediate();
        Assert.False(anim.enabled);
        Assert.False(anim["liuhai_close"].enabled);
        // A clip that can't be found is a no-op and leaves the component off. The next successful
        // play turns it on again.
        player.PlayClose("UI/t5anim/missing");
        Assert.False(anim.enabled);
        player.PlayOpen("UI/t5anim/liuhai_open");
        Assert.True(anim.enabled);
        Assert.True(anim["liuhai_open"].enabled);
        // The file on disk is lower case, but the animation state keeps the name exactly as
        // requested.
        player.PlayOpen("UI/t5anim/LiuHai_Wide");
        Assert.True(anim["LiuHai_Wide"].enabled);
    }
}
