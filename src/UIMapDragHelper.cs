/*
 * Switches the UIDrag found on dragRoot between a draggable mode at full scale, moved to a given
 * position, and a locked mode reset to the origin at 0.34 scale. It also forwards a Lua click
 * callback to that UIDrag.
 */
using UnityEngine;
using LuaInterface;

public class UIMapDragHelper : MonoBehaviour {

    public GameObject dragRoot;

    private UIDrag iDrag;
    void Awake()
    {
        if (dragRoot == null)
            return;

        iDrag = dragRoot.GetComponent<UIDrag>();
    }

    public void SetDragEnable(Vector2 pos)
    {
        iDrag.SetDragEnable(true);
        iDrag.SetScale(new Vector3(1f, 1f, 1f));
        iDrag.Force2Pos(pos);
    }

    public void SetDragDisable()
    {
        iDrag.SetDragEnable(false);

        iDrag.SetPos(Vector2.zero);

        iDrag.SetScale(new Vector3(0.34f, 0.34f, 0.34f));
    }

    public void SetOnClickCallBack(LuaFunction luaFunction)
    {
        iDrag.SetOnClickCallBack(luaFunction);
    }
}
