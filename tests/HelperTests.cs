/*
 * Tests small UI helpers: position followers, a star counter that pools clones, a line renderer
 * helper, a ring-particle background that moves away from a touch, and DragPath's speed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class HelperTests : GameTest
{
    /// <summary>
    /// Creates a RectTransform object under the given parent without keeping world position. A null
    /// parent puts it at the scene root.
    /// </summary>
    static RectTransform UI(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return (RectTransform)go.transform;
    }

    /// <summary>Followers copy their target each frame, or once per enable with alwaysFollows off, or in 2D with an offset.</summary>
    [Fact]
    public void FollowersTrackTheirTargets()
    {
        GameObject target = new GameObject("target");
        GameObject follower = new GameObject("follower");
        // AddFollow attaches a UIPosFollow that copies the target's world position each frame.
        UIPosFollow.AddFollow(follower, target);
        target.transform.position = new Vector3(3, 4, 5);
        Frames(1);
        Assert.Equal(new Vector3(3, 4, 5), follower.transform.position);

        UIPosFollow once = follower.GetComponent<UIPosFollow>();
        // With alwaysFollows off, the follower keeps its old position until it is turned off and
        // on again. Then it copies the target once, giving (7, 0, 0).
        once.alwaysFollows = false;
        target.transform.position = new Vector3(7, 0, 0);
        Frames(1);
        Assert.Equal(new Vector3(3, 4, 5), follower.transform.position);
        once.enabled = false;
        once.enabled = true;
        Frames(1);
        Assert.Equal(new Vector3(7, 0, 0), follower.transform.position);

        RectTransform parent = UI("parent", null);
        RectTransform a = UI("a", parent);
        RectTransform b = UI("b", parent);
        // In 2D mode the follower's anchoredPosition is the target's plus offset2d: (30 + 10, 40 -
        // 5) = (40, 35).
        UIPosFollow flat = b.gameObject.AddComponent<UIPosFollow>();
        flat.SetTarget(a.gameObject);
        flat.posFollow2d = true;
        flat.offset2d = new Vector2(10, -5);
        a.anchoredPosition = new Vector2(30, 40);
        Frames(1);
        Assert.Equal(new Vector2(40, 35), b.anchoredPosition);

        UILocalPosFollow local = follower.AddComponent<UILocalPosFollow>();
        // Object.Destroy takes effect at the end of the frame, so two frames pass before the
        // UILocalPosFollow result is checked. This keeps the old world follower from also moving
        // the object.
        Object.Destroy(once);
        local.parentObj = a.gameObject;
        Frames(2);
        Assert.Equal(a.localPosition, follower.transform.localPosition);
    }

    /// <summary>UIStarCountHelper shows N clones of its hidden template, reusing and hiding pooled stars.</summary>
    [Fact]
    public void StarCountShowsNStars()
    {
        // The template star is assigned while the host is inactive. Enabling the host must hide
        // the template, and the clones are placed next to it under row.
        GameObject row = new GameObject("row");
        GameObject star = new GameObject("star");
        star.transform.SetParent(row.transform, false);
        GameObject host = new GameObject("host");
        host.SetActive(false);
        UIStarCountHelper helper = host.AddComponent<UIStarCountHelper>();
        helper.m_starGameObject = star;
        host.SetActive(true);
        Assert.False(star.activeSelf);
        helper.SetCount(3);
        // Three active clones plus the hidden template make 4 children. Lowering the count to 1
        // keeps all 3 clones pooled and hides the last two. Raising it to 4 adds one more clone,
        // making 5 children.
        Assert.Equal(4, row.transform.childCount);
        Assert.Equal(3, helper.gameObjects.FindAll(s => s.activeSelf && s.transform.parent == row.transform).Count);
        helper.SetCount(1);
        Assert.Equal(3, helper.gameObjects.Count);
        Assert.Equal(new[] { true, false, false }, helper.gameObjects.ConvertAll(s => s.activeSelf).ToArray());
        helper.SetCount(4);
        Assert.Equal(4, helper.gameObjects.Count);
        Assert.True(helper.gameObjects.TrueForAll(s => s.activeSelf));
        Assert.Equal(5, row.transform.childCount);
    }

    /// <summary>UILineRendererHelper appends integer and vector points to the line, which draws one quad per segment, and clears it.</summary>
    [Fact]
    public void LineRendererHelperAddsPointsAndClears()
    {
        RectTransform rt = UI("line", null);
        UILineRendererHelper helper = rt.gameObject.AddComponent<UILineRendererHelper>();
        UILineRenderer line = rt.GetComponent<UILineRenderer>();
        helper.AddPoint(1, 2);
        helper.AddPoint(new Vector2(3.5f, 4f));
        helper.AddPoint(10, 0);
        Assert.Equal(new[] { new Vector2(1, 2), new Vector2(3.5f, 4f), new Vector2(10, 0) }, line.Points);
        Frames(1);
        // Three points give two segments, each drawn as a 4-vertex quad, so 8 vertices.
        Assert.Equal(8, rt.GetComponent<CanvasRenderer>().vertices.Count);
        helper.Clear();
        Assert.Empty(line.Points);
    }

    /// <summary>RingParticleBgController moves away from a touch by at most sizeRange and eases back when the touch ends.</summary>
    [Fact]
    public void RingParticleBackgroundMovesAwayFromTouch()
    {
        // Sets up an orthographic UI camera and a root at the origin so screen positions map
        // straight onto the background's movement. RingCuttingGroup.Instance provides the touching
        // flag.
        uGUI_Init.Instance.Initialize();
        Camera cam = uGUI_LuaManager.Instance.getUICamera();
        cam.orthographic = true;
        cam.transform.position = new Vector3(0, 0, -10);
        RectTransform root = (RectTransform)uGUI_Init.Instance.MainUIRootChild.transform;
        root.position = Vector3.zero;
        new GameObject("group").AddComponent<RingCuttingGroup>();
        RectTransform rt = UI("bg", root);
        rt.anchoredPosition = new Vector2(5, 5);
        RingParticleBgController bg = rt.gameObject.AddComponent<RingParticleBgController>();
        bg.sizeRange = 20;
        bg.deviateBaseByTouch = 100;
        bg.speed = 60;
        Frames(1);
        Assert.Equal(new Vector2(5, 5), rt.anchoredPosition);

        RingCuttingGroup.Instance.touching = true;
        // The touch is to the right of the centre, so the background moves left. The move is
        // capped at sizeRange: 5 - 20 = -15, and y stays at 5.
        EngineHost.SetMouse(new Vector3(Screen.width * 0.75f, Screen.height * 0.5f, 0), true);
        Frames(1);
        Assert.Equal(-15f, rt.anchoredPosition.x, 3);
        Assert.Equal(5f, rt.anchoredPosition.y, 3);

        RingCuttingGroup.Instance.touching = false;
        // After release the background should ease back only partway in one frame at speed 15,
        // from -15 to -5, short of its base of 5.
        bg.speed = 15;
        Frames(1);
        Assert.Equal(-5f, rt.anchoredPosition.x, 3);
    }

    /// <summary>DragPath's speed is the distance between two samples over their time difference.</summary>
    [Fact]
    public void DragPathSpeedIsDistanceOverTime()
    {
        // The distance from (0, 0) to (300, 400) is 500, and the samples are 0.5 s apart, so the
        // speed is 1000.
        Assert.Equal(1000f, DragPath.CalcSpeed(Path(0, 0, 1f), Path(300, 400, 1.5f)), 2);
    }

    /// <summary>
    /// Makes a single DragPath sample of a position and its time.
    /// </summary>
    static DragPath Path(float x, float y, float time)
    {
        DragPath p = new DragPath();
        p.SetPos(new Vector2(x, y), time);
        return p;
    }
}
