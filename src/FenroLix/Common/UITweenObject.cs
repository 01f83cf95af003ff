/*
 * Moves UI objects with iTween on behalf of Lua and calls a Lua function when a move ends. The
 * static ITweenMoveTo and ITweenMoveRectTo find or add the component on the target GameObject and
 * forward to MoveTo or MoveRectTo. MoveTo tweens the transform position directly. MoveRectTo sets
 * the anchors, tweens a plain 0 to 1 value, and on each update places the RectTransform between
 * two points through SetGoRectPos. iTween reaches OnMoveRectToUpdate and both end handlers by
 * their names, and each end handler calls the Lua function stored by the most recent call of its
 * kind.
 */
using LuaInterface;
using System;
using UnityEngine;
namespace FenroLix.Common
{
    public class UITweenObject : MonoBehaviour
    {

        /// <summary>
        /// Lua callback for the most recent MoveTo; a later call overwrites it.
        /// </summary>
        LuaFunction LuaMoveEndCall;

        LuaFunction LuaMoveRectEndCall;

        /// <summary>
        /// Endpoints of the current MoveRectTo, read by OnMoveRectToUpdate every frame; null until
        /// the first MoveRectTo.
        /// </summary>
        MoveRectToData moveRectdata;

        RectTransform _rt;
        /// <summary>
        /// Looks up the RectTransform once and caches it; returns null on an object without one,
        /// which makes MoveRectTo and SetGoRectPos do nothing.
        /// </summary>
        RectTransform rt
        {
            get
            {
                if (_rt == null)
                {
                    _rt = GetComponent<RectTransform>();
                }
                return _rt;
            }
        }

        /// <summary>
        /// 检测某个gameObject上面是否有UITweenObject脚本，没有就帮其加脚本
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        static UITweenObject CheckScript ( GameObject gameObject )
        {
            // Reuses an existing component, so repeated tweens on one object share the stored
            // callbacks and can stop each other by name.
            var uitween = gameObject.GetComponent<UITweenObject>();
            if ( !uitween )
            {
                uitween = gameObject.AddComponent<UITweenObject>();
            }
            return uitween;
        }

        public static void ITweenMoveTo ( GameObject gameObject, Vector3 toPos, float time, float delay, string easeType, LuaFunction endCall )
        {
            var uitween = CheckScript(gameObject);
            uitween.MoveTo(toPos, time, delay, easeType, endCall);
        }

        public static void ITweenMoveRectTo ( GameObject gameObject, Vector4 anchor, Vector2 fromPos, Vector2 toPos, float time, float delay, string easeType, LuaFunction endCall )
        {
            var uitween = CheckScript(gameObject);
            uitween.MoveRectTo(anchor, fromPos, toPos, time, delay, easeType, endCall);
        }

        /// <summary>
        /// Kept out of the Lua bindings; Lua calls the static ITweenMoveTo, which also makes sure
        /// the component exists.
        /// </summary>
        [NoToLuaAttribute]
        public void MoveTo ( Vector3 toPos, float time, float delay, string easeType, LuaFunction endCall )
        {
            LuaMoveEndCall = endCall;
            // Stopping the running tween named MoveTo first means a new call replaces a move still
            // in progress instead of running alongside it.
            iTween.StopByName(gameObject, "MoveTo");
            // easeType must match an iTween.EaseType member name exactly or Enum.Parse throws;
            // oncomplete names OnMoveEndCall, which iTween calls on this GameObject.
            iTween.MoveTo(gameObject, iTween.Hash("name", "MoveTo", "position", toPos, "time", time, "delay", delay, "oncomplete", "OnMoveEndCall", "easetype", Enum.Parse(typeof(iTween.EaseType), easeType)));
        }


        private class MoveRectToData
        {
            public Vector2 fromPos;
            public Vector2 toPos;
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="anchor">Rect定位，左下角和右上角，分别用x,y和z,w表示 </param>
        /// <param name="fromPos">移动开始坐标</param>
        /// <param name="toPos">移动结束坐标</param>
        /// <param name="delay">延迟时间</param>
        /// <param name="easeType">变化的类型</param>
        /// <param name="endCall">移动结束回调方法</param>
        [NoToLuaAttribute]
        public void MoveRectTo ( Vector4 anchor, Vector2 fromPos, Vector2 toPos, float time, float delay, string easeType, LuaFunction endCall )
        {
            LuaMoveRectEndCall = endCall;
            // Without a RectTransform the callback is stored but no tween starts, so the callback
            // is not called.
            if ( rt != null)
            {
                // Anchors come packed in one Vector4: for example (0.5, 0.5, 0.5, 0.5) puts both
                // anchor corners at the parent's centre.
                rt.anchorMin = new Vector2(anchor.x, anchor.y);
                rt.anchorMax = new Vector2(anchor.z, anchor.w);
                moveRectdata = new MoveRectToData();
                moveRectdata.fromPos = fromPos;
                moveRectdata.toPos = toPos;
                // Snaps to fromPos right away, so the object sits at the start during any delay.
                SetGoRectPos(rt, fromPos);

                iTween.StopByName(gameObject, "MoveRectTo");
                // Tweens a plain 0 to 1 value instead of a position; OnMoveRectToUpdate turns each
                // value into a point between fromPos and toPos.
                iTween.ValueTo(gameObject, iTween.Hash("name", "MoveRectTo", "from", 0, "to", 1, "time", time, "delay", delay, "onupdate", "OnMoveRectToUpdate", "oncomplete", "OnMoveRectEndCall", "easetype", Enum.Parse(typeof(iTween.EaseType), easeType)));
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="value">插值根据这个变化</param>
        void OnMoveRectToUpdate ( float value )
        {
            if ( moveRectdata != null )
            {
                // Linear blend of the stored endpoints: fromPos (0,0), toPos (100,50) and value
                // 0.4 give (40,20); the ease shape comes only from how iTween drives value.
                var pos = moveRectdata.fromPos + ( moveRectdata.toPos - moveRectdata.fromPos ) * value;
                SetGoRectPos(rt, pos);
            }
        }

        /// <summary>
        /// Places the rect so its pivot lands on pos relative to the anchors, keeping width and
        /// height when both anchors meet at one point; size 100x40, pivot (0.5,0.5) and pos (10,0)
        /// give offsetMin (-40,-20) and offsetMax (60,20).
        /// </summary>
        void SetGoRectPos ( RectTransform rt, Vector2 pos )
        {
            if ( rt != null )
            {
                Vector2 rectSize = new Vector2(rt.rect.width, rt.rect.height);

                Vector2 pivot = rt.pivot;

                rt.offsetMin = new Vector2(pos.x - rectSize.x * pivot.x, pos.y - rectSize.y * pivot.y);
                rt.offsetMax = new Vector2(pos.x + rectSize.x * (1 - pivot.x), pos.y + rectSize.y * (1 - pivot.y));
            }
        }


        void OnMoveEndCall ()
        {
            // Called by iTween when MoveTo finishes; does nothing when Lua passed no callback.
            if ( LuaMoveEndCall != null )
                LuaMoveEndCall.Call();
        }

        void OnMoveRectEndCall ()
        {
            if ( LuaMoveRectEndCall != null )
                LuaMoveRectEndCall.Call();
        }
    }

}
