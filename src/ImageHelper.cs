/*
 * An Image that accepts raycasts only inside the sprite's mesh triangles, mapped onto the
 * graphic's rect. On a hit it can disable itself or destroy its GameObject, according to the cover
 * event, with optional Lua callbacks. OnPopulateMesh rebuilds the hit vertices each time the mesh
 * is regenerated, and until that first happens every raycast misses. Init resets the event and
 * callbacks and re-enables the component.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

[RequireComponent(typeof(UnityEngine.UI.PolygonImage))]
public class ImageHelper : Image
{
    public enum CoverEvent
    {
        none,
        disable,
        destroy
    }

    private Vector2[] vertices;

    private ushort[] triangles;
    private short triCount;

    private CoverEvent cEvent;
    private LuaFunction disableCall = null;
    private LuaFunction destroyCall = null;

    public void Init()
    {
        cEvent = CoverEvent.none;
        disableCall = null;
        destroyCall = null;
        enabled = true;
    }

    public void SetCoverEvent(int e)
    {
        // The integer maps by enum order: 0 is none, 1 is disable and 2 is destroy.
        cEvent = (CoverEvent)e;
    }

    public void SetDisableCall(LuaFunction luaCall)
    {
        disableCall = luaCall;
    }

    public void SetDestroyCall(LuaFunction luaCall)
    {
        destroyCall = luaCall;
    }
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (vertices == null || eventCamera == null)
        {
            return false;
        }

        // The screen point is taken at the image's depth, so a perspective camera maps it onto
        // the image plane rather than onto the camera position.
        Vector3 world = eventCamera.ScreenToWorldPoint(new Vector3(sp.x, sp.y, eventCamera.WorldToScreenPoint(transform.position).z));
        sp = this.transform.InverseTransformPoint(world);

        for (int i = 0; i < triCount; ++i)
        {
            if (IsPosInTrianglesRange(i, sp))
            {
                // With none, a hit is simply reported as true.
                switch (cEvent)
                {
                    case CoverEvent.disable:
                        OnSetDisable();
                        break;
                    case CoverEvent.destroy:
                        // Destruction is deferred by Unity; OnDestroy then invokes destroyCall.
                        GameObject.Destroy(this.gameObject);
                        break;
                }
                return true;
            }
        }
        return false;
    }

    bool IsPosInTrianglesRange(int triIndex, Vector2 pos)
    {
        for (int index = 0; index < 3; ++index)
        {
            // Edges run from vertex 0 to 1, 1 to 2, and 2 back to 0.
            int v1 = index + triIndex * 3;
            int v2 = index == 2 ? triIndex * 3 : v1 + 1;
            var dir = vertices[triangles[v2]] - vertices[triangles[v1]];
            var normal = Vector3.Cross(dir, Vector3.forward);
            dir = pos - vertices[triangles[v1]];
            // A hit needs the point strictly on the normal side of each edge, so points on an edge
            // miss and the result depends on the triangles' winding.
            if (Vector3.Dot(dir, normal) <= 0f)
            {
                return false;
            }
        }
        return true;
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        // The base quad must be built first, because its corners supply the rect bounds.
        base.OnPopulateMesh(toFill);

        if (sprite == null)
        {
            return;
        }

        UIVertex corner = new UIVertex();
        // Vertices 0 and 2 of the base quad are read as the rect's minimum and maximum corners.
        toFill.PopulateUIVertex(ref corner, 0);
        Vector2 rectMin = corner.position;
        toFill.PopulateUIVertex(ref corner, 2);
        Vector2 rectMax = corner.position;
        int count = sprite.vertices.Length;
        vertices = new Vector2[count];

        triangles = sprite.triangles;
        triCount = (short)(triangles.Length / 3);

        Vector2 center = sprite.bounds.center;
        Vector2 invSize = new Vector2(1.0f / sprite.bounds.size.x, 1.0f / sprite.bounds.size.y);

        for (int i = 0; i < count; ++i)
        {
            // Each vertex is normalized to 0..1 across the sprite bounds, then lerped into the
            // rect. For example, with a centre of 0 and a size of 2, x = 0.5 gives 0.75, three
            // quarters of the way across.
            float x = (sprite.vertices[i].x - center.x) * invSize.x + 0.5f;
            float y = (sprite.vertices[i].y - center.y) * invSize.y + 0.5f;
            vertices[i] = new Vector2(Mathf.Lerp(rectMin.x, rectMax.x, x), Mathf.Lerp(rectMin.y, rectMax.y, y));
        }
    }

    void OnSetDisable()
    {
        enabled = false;
        if (disableCall != null)
        {
            disableCall.Call();
            // Cleared after the first call, so it fires once until it is set again.
            disableCall = null;
        }
    }

    protected override void OnDestroy()
    {
        if (destroyCall != null)
        {
            destroyCall.Call();
            destroyCall = null;
        }
        base.OnDestroy();
    }
}
