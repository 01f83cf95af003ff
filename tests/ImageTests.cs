/*
 * Checks custom UI graphics on a test canvas. ImageHelper hit-tests by the sprite's shape and
 * fires one-shot cover callbacks into Lua. RingCuttingImage's ring and sector meshes are read back
 * from the CanvasRenderer. ImageAdjuster places anchors from a centre given in parent pixels.
 * SingleRing, UIMatAnimKey and RenderOrder push their values into materials and renderers.
 * MakeSprite builds blank sprites at 100 pixels per unit with a centred pivot, and LuaInt converts
 * Lua numbers, which arrive as doubles, to int.
 */
using System;
using FenroLix.Common.Singleton;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ImageTests : GameTest
{

    static Sprite MakeSprite(int w, int h)
    {
        return Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);
    }

    static int LuaInt(string name)
    {
        return Convert.ToInt32(Lua[name]);
    }

    /// <summary>ImageHelper hits only inside the sprite's triangles, then fires its disable or destroy cover event once.</summary>
    [Fact]
    public void ImageHelperHitTestFollowsSpriteTrianglesAndFiresCoverEvents()
    {
        // Each cover callback has its own counter, so the test can see that each fires exactly
        // once.
        Lua.DoString("t5_off = 0; t5_gone = 0; function t5_offCall() t5_off = t5_off + 1 end; function t5_goneCall() t5_gone = t5_gone + 1 end");
        GameObject go = UI("hit", MainUIRoot, new Vector2(200, 100)).gameObject;
        Camera cam = TSingletonMono<uGUI_Init>.Instance.uiCamera.cam;
        ImageHelper img = go.AddComponent<ImageHelper>();
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Frames(1);
        // Before a sprite is set, a point inside the 200x100 rect is not reported as UI.
        Assert.False(GeneralUtil.CheckUIOp(center + new Vector2(50, -10)));
        img.sprite = MakeSprite(64, 32);
        Frames(1);

        // The 64x32 sprite has the rect's 2:1 shape, so its triangles span the rect. Offsets
        // (50,-10) and (-90,40) fall within the 100x50 half extents, and (150,0) lies outside.
        Assert.True(GeneralUtil.CheckUIOp(center + new Vector2(50, -10)));
        Assert.True(GeneralUtil.CheckUIOp(center + new Vector2(-90, 40)));
        Assert.False(GeneralUtil.CheckUIOp(center + new Vector2(150, 0)));
        // With a null camera, Raycast reports no hit even at a point the camera-based check
        // accepts.
        Assert.False(img.Raycast(center + new Vector2(50, -10), null));
        // Switches to a perspective camera to show that path also accepts the point. Orthographic
        // is restored afterwards for the cover checks.
        cam.orthographic = false;
        Frames(1);
        Assert.True(img.IsRaycastLocationValid(center + new Vector2(50, -10), cam));
        cam.orthographic = true;
        Frames(1);

        // In disable mode, the first valid hit turns the component off and calls Lua.
        img.SetCoverEvent((int)ImageHelper.CoverEvent.disable);
        img.SetDisableCall(Lua.GetFunction("t5_offCall"));
        Vector2 inside = center + new Vector2(10, -10);
        Assert.True(img.IsRaycastLocationValid(inside, cam));
        Assert.False(img.enabled);
        // A second hit is still valid, but the Lua counter stays at 1, so the callback does not
        // repeat.
        Assert.True(img.IsRaycastLocationValid(inside, cam));
        Assert.Equal(1, LuaInt("t5_off"));

        // Init turns the component back on, which resets it before the destroy mode is tried.
        img.Init();
        Assert.True(img.enabled);
        img.SetCoverEvent((int)ImageHelper.CoverEvent.destroy);
        img.SetDestroyCall(Lua.GetFunction("t5_goneCall"));
        Assert.True(img.IsRaycastLocationValid(inside, cam));
        // Unity's Destroy takes effect at the end of the frame, so a frame runs before the check.
        // `go == null` relies on Unity's equality for destroyed objects.
        Frames(1);
        Assert.True(go == null);
        Assert.Equal(1, LuaInt("t5_gone"));
    }

    /// <summary>RingCuttingImage draws a ring (outer and inner rows) or a filled sector (a fan round the centre).</summary>
    [Fact]
    public void RingCuttingImageBuildsRingAndSectorMeshes()
    {
        GameObject go = UI("ring", null, new Vector2(10, 10)).gameObject;
        Image img = go.AddComponent<Image>();
        img.sprite = MakeSprite(100, 100);
        RingCuttingImage ring = go.AddComponent<RingCuttingImage>();
        // With these arguments, each row gets 90 points: the outer row comes first, then the inner
        // row, joined by 89 quads of 6 indices each.
        ring.SetCurtting(0, 90, 0.25f, 0.5f, 1f);
        Frames(1);
        CanvasRenderer cr = go.GetComponent<CanvasRenderer>();
        // The 10x10 rect has taken the sprite's 100 pixels, which the radius fractions below
        // scale.
        Assert.Equal(100f, ((RectTransform)go.transform).rect.width);
        Assert.Equal(180, cr.vertices.Count);
        Assert.Equal(6 * 89, cr.indices.Count);
        // Vertex 0 lies on the outer radius at angle 0: 0.5 × 100 = 50 along x. Vertex 89 ends the
        // outer row at 90°, y = 50. Vertex 90 starts the inner row at 0.25 × 100 = 25.
        Assert.Equal(50f, cr.vertices[0].position.x, 3);
        Assert.Equal(50f, cr.vertices[89].position.y, 3);
        Assert.Equal(25f, cr.vertices[90].position.x, 3);

        // 400 is clamped to 360 and 0.8 to 0.5. An inner value of 0 switches to a filled sector:
        // 37 vertices with 35 fan triangles, the first being (0, 36, 1).
        ring.SetCurtting(0, 400, 0f, 0.8f, 0.1f);
        Frames(1);
        Assert.Equal(360f, ring.angle);
        Assert.Equal(0.5f, ring.radiusRange.y);
        Assert.Equal(37, cr.vertices.Count);
        Assert.Equal(3 * 35, cr.indices.Count);
        Assert.Equal(new[] { 0, 36, 1 }, cr.indices.GetRange(0, 3).ToArray());
    }

    /// <summary>ImageAdjuster sizes the rect in parent pixels from a centre point, a scale and an angle clamp.</summary>
    [Fact]
    public void ImageAdjusterPlacesRectByCentreSizeAndScale()
    {
        GameObject parent = UI("parent", null, new Vector2(400, 200)).gameObject;
        GameObject go = UI("adj", parent.transform, new Vector2(10, 10)).gameObject;
        Image img = go.AddComponent<Image>();
        ImageAdjuster adj = go.AddComponent<ImageAdjuster>();
        RectTransform rt = (RectTransform)go.transform;
        // With no sprite, assigning anchors does nothing: the stored value reads zero, the rect
        // keeps centred anchors, and raycasting stays off.
        adj.SetSize(100, 50);
        adj.anchors = new Vector2(200, 100);
        Assert.Equal(new Vector2(0.5f, 0.5f), rt.anchorMin);
        Assert.Equal(Vector2.zero, adj.anchors);
        Assert.False(img.raycastTarget);

        img.sprite = MakeSprite(8, 8);
        adj.baseScale = new Vector2(2, 1);
        adj.anchors = new Vector2(200, 100);
        // baseScale (2,1) scales both the centre and the size. The centre becomes x = 200 × 2 /
        // 400 = 1.0 and y = 100 / 200 = 0.5. The width becomes 100 × 2 / 400 = 0.5 and the height
        // 50 / 200 = 0.25, which gives min (0.75, 0.375) and max (1.25, 0.625).
        Assert.Equal(new Vector2(0.75f, 0.375f), rt.anchorMin);
        Assert.Equal(new Vector2(1.25f, 0.625f), rt.anchorMax);
        // SetNativeSize recomputes the same placement, so the anchors do not move.
        adj.SetNativeSize();
        Assert.Equal(new Vector2(0.75f, 0.375f), rt.anchorMin);

        adj.baseScale = Vector2.one;
        adj.SetNativeSize();
        // With baseScale back at one, the stored 100x50 around (200,100) gives half extents of 50
        // / 400 = 0.125 and 25 / 200 = 0.125 about 0.5.
        Assert.Equal(new Vector2(0.375f, 0.375f), rt.anchorMin);
        Assert.Equal(new Vector2(0.625f, 0.625f), rt.anchorMax);
        img.sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f), 200f);
        adj.anchors = new Vector2(200, 100);
        // A 200 pixels-per-unit sprite halves the size relative to the 100 pixels-per-unit
        // sprites: 100x50 becomes 50x25. SetNativeSize keeps that.
        Assert.Equal(new Vector2(50, 25), rt.rect.size);
        adj.SetNativeSize();
        Assert.Equal(new Vector2(50, 25), rt.rect.size);

        adj.scale = -2f;
        // A negative scale keeps its sign only on x; y and z take its magnitude.
        Assert.Equal(new Vector3(-2, 2, 2), rt.localScale);
        adj.angle = 370f;
        // Angles above 360 or below 0 end at a bound of the 0..360 range. The check allows for
        // float error at either end.
        Assert.True(adj.angle < 1e-3f || adj.angle > 359.999f);
        adj.angle = -10f;
        Assert.True(adj.angle < 1e-3f || adj.angle > 359.999f);
    }

    /// <summary>SingleRing squares its rect and makes its material once; UIMatAnimKey and RenderOrder set their values.</summary>
    [Fact]
    public void SingleRingMatAnimKeyAndRenderOrderSetTheirValues()
    {
        GameObject go = UI("ring", null, new Vector2(10, 30)).gameObject;
        Image img = go.AddComponent<Image>();
        SingleRing ring = go.AddComponent<SingleRing>();
        // Init(64) squares the 10x30 rect to 64x64.
        ring.Init(64);
        Assert.Equal(new Vector2(64, 64), ((RectTransform)go.transform).rect.size);
        Texture2D tex = new Texture2D(32, 16);
        ring.SetTexture(tex);
        Material mat = img.material;
        // SetTexture gives the image its own material instead of the shared default, with
        // _LineSize starting at 0.
        Assert.NotSame(Graphic.defaultGraphicMaterial, mat);
        Assert.Equal(0f, mat.GetFloat("_LineSize"));
        Assert.Same(tex, img.sprite.texture);
        mat.SetFloat("_LineSize", 3f);
        // A second SetTexture keeps the same material and the value set on it, so the material is
        // made only once.
        ring.SetTexture(new Texture2D(8, 8));
        Assert.Same(mat, img.material);
        Assert.Equal(3f, mat.GetFloat("_LineSize"));

        UIMatAnimKey key = go.AddComponent<UIMatAnimKey>();
        // The index reaches the material's _index after a frame, and later changes follow the same
        // way.
        key.index = 4;
        Frames(1);
        Assert.Equal(4f, mat.GetFloat("_index"));
        key.index = 7;
        Frames(1);
        Assert.Equal(7f, mat.GetFloat("_index"));

        GameObject root = new GameObject("root");
        // The root stays inactive until RenderOrder's fields are set, and the results are checked
        // only after activation.
        root.SetActive(false);
        SpriteRenderer own = root.AddComponent<SpriteRenderer>();
        GameObject child = new GameObject("child");
        child.transform.SetParent(root.transform, false);
        SpriteRenderer childRd = child.AddComponent<SpriteRenderer>();
        GameObject hidden = new GameObject("hidden");
        hidden.transform.SetParent(root.transform, false);
        hidden.SetActive(false);
        SpriteRenderer hiddenRd = hidden.AddComponent<SpriteRenderer>();
        RenderOrder order = root.AddComponent<RenderOrder>();
        order.sortingOrder = 9;
        order.sortingLayer = "Top";
        order.includeAllChilds = true;
        root.SetActive(true);
        Frames(1);
        Assert.Equal(9, own.sortingOrder);
        Assert.Equal("Top", childRd.sortingLayerName);
        // The inactive child is skipped and keeps the default order 0.
        Assert.Equal(0, hiddenRd.sortingOrder);
        // RenderOrder removes itself once it has applied its values.
        Assert.Null(root.GetComponent<RenderOrder>());

        child.SetActive(false);
        RenderOrder single = child.AddComponent<RenderOrder>();
        single.sortingOrder = 2;
        child.SetActive(true);
        // This RenderOrder was given no layer, and the child's layer reads Default afterwards,
        // replacing Top. The root's renderer keeps 9, so this instance reaches only its own
        // object.
        Assert.Equal("Default", childRd.sortingLayerName);
        Assert.Equal(9, own.sortingOrder);
    }
}
