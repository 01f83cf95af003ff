/*
 * Drives UserInputHandle with simulated mouse presses on a 1152x2048 screen, with a main camera at
 * z = -10 looking at a cube at the origin. The tests check which ColliderChecker callbacks fire
 * and when Lua's CommonUtility.OnMouseClicked runs. Probe logs its callbacks as D (down), R
 * (release down), U (up) and P (press). Lua stubs count clicks and let the test flip
 * StoryManager's completion flag.
 */
using FenroLix.Msic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InputTests : GameTest
{
    class Probe : ColliderChecker
    {
        public string log = "";
        public override void OnCCMouseDown() { log += "D"; }
        public override void OnCCMouseReleaseDown() { log += "R"; }
        public override void OnCCMouseUp() { log += "U"; }
        public override void OnCCMousePress() { log += "P"; }
    }

    /// <summary>
    /// On is the screen centre, where the cube sits in the camera's view. Off is far from it.
    /// </summary>
    static readonly Vector3 On = new Vector3(576, 1024), Off = new Vector3(100, 100);

    Probe probe;

    public InputTests()
    {
        EngineHost.ScreenWidth = 1152;
        EngineHost.ScreenHeight = 2048;
        GameObject cam = new GameObject("cam");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        Assert.NotNull(MainUIRoot);
        new GameObject("input").AddComponent<UserInputHandle>();
        probe = new GameObject("cube").AddComponent<Probe>();
        // storyDone starts false. clicks is a Lua number and is read back as a double.
        Lua.DoString("clicks = 0 storyDone = false StoryManager = {StoryStepMgr = {IsAllStepCompleted = function() return storyDone end}} " +
            "CommonUtility = {OnMouseClicked = function() clicks = clicks + 1 end}");
    }

    static void Tap(Vector3 down, Vector3 up)
    {
        EngineHost.SetMouse(down, true);
        EngineHost.SetMouse(up, false);
        Frames(2);
    }

    /// <summary>A tap on the collider reaches its checker and Lua; a tap off it reaches only Lua, until the story is done.</summary>
    [Fact]
    public void TapOnColliderReachesCheckerAndLua()
    {
        // The checker carries a BoxCollider without the test adding one.
        Assert.NotNull(probe.GetComponent<BoxCollider>());
        Tap(On, On);
        Assert.Equal("DRUP", probe.log);
        // While the story is incomplete, each tap also counts a Lua click.
        Assert.Equal(1.0, Lua["clicks"]);
        Tap(Off, Off);
        // A tap off the collider reaches only Lua.
        Assert.Equal("DRUP", probe.log);
        Assert.Equal(2.0, Lua["clicks"]);
        Lua.DoString("storyDone = true");
        Tap(On, On);
        Assert.Equal("DRUPDRUP", probe.log);
        // Once IsAllStepCompleted returns true, Lua stops counting while the checker still fires.
        Assert.Equal(2.0, Lua["clicks"]);
    }

    /// <summary>Press and release on different spots, presses at the screen edge, and UI over the collider unless ignoreUI.</summary>
    [Fact]
    public void PressRulesAndUiBlocking()
    {
        Tap(On, Off);
        // Pressing on and releasing off gives only down and release-down: no up, no press.
        Assert.Equal("DR", probe.log);
        Tap(Off, On);
        // Pressing off and releasing on gives only up.
        Assert.Equal("DRU", probe.log);
        Tap(new Vector3(0, 1024), On);
        // A press at the left edge (x = 0) also gives only up. Across these three taps, Lua saw
        // two clicks.
        Assert.Equal("DRUU", probe.log);
        Assert.Equal(2.0, Lua["clicks"]);

        Image cover = new GameObject("cover", typeof(RectTransform)).AddComponent<Image>();
        cover.transform.SetParent(MainUIRoot, false);
        cover.rectTransform.anchorMin = Vector2.zero;
        cover.rectTransform.anchorMax = Vector2.one;
        cover.rectTransform.sizeDelta = Vector2.zero;
        Frames(1);
        probe.log = "";
        Tap(On, On);
        // A full-screen Image over the main UI root blocks every collider callback.
        Assert.Equal("", probe.log);
        probe.ignoreUI = true;
        Tap(On, On);
        // ignoreUI lets the whole sequence through despite the cover.
        Assert.Equal("DRUP", probe.log);
    }
}
