using UnityEngine;
using LuaInterface;
using FenroLix.Common;

namespace FenroLix.UI.Extension
{
    /// <summary>
    /// Added per request by uGUI_LuaManager.TweenMoveToRectTransformPos: hands the move to the
    /// object's UITweenObject (linear ease) and removes itself.
    /// </summary>
    public class UIEffect_Move : MonoBehaviour
    {
        public void TweenMoveToRectTransformPos(Vector4 anchor, Vector2 from, Vector2 to, float time, float delayTime, LuaFunction endCall)
        {
            UITweenObject.ITweenMoveRectTo(gameObject, anchor, from, to, time, delayTime, "linear", endCall);
            Destroy(this);
        }
    }
}
