/*
 * Scales and moves a UI rect between its laid-out state and a full-screen or world-anchored state,
 * calling a Lua function when each tween ends. Awake caches the RectTransform, its parent and its
 * starting size. The scale and move helpers compute targets in reference-resolution units from the
 * screen size and the UI camera, then start a named iTween value tween. iTween calls OnValueScale
 * and OnValueMove by name each frame, and the completion handlers call and clear the callback
 * stored by the last scale or move call.
 */
using FenroLix.Common;
using FenroLix.Common.Mono;
using FenroLix.Common.Singleton;
using FenroLix.Const;
using UnityEngine;
using LuaInterface;
namespace FenroLix.UI.Extension
{
    public class UITweenCtrler : CachedMono
    {

        private RectTransform parentRect;
        private RectTransform rt;

        private Vector2 movePos = new Vector2();

        private Vector2 moveFromPos;
        private Vector2 moveToPos;

        private Vector2 initSize;

        private Vector2 _screenScale = new Vector2();

        void Awake()
        {
            GetRT();
        }

        /// <summary>
        /// Caches on first use only, so initSize is the size at that moment; the object needs a
        /// parent with a RectTransform.
        /// </summary>
        RectTransform GetRT()
        {
            if (rt == null)
            {
                rt = gameObject.GetComponent<RectTransform>();

                parentRect = transform.parent.GetComponent<RectTransform>();
                initSize = new Vector2(rt.rect.width, rt.rect.height);
            }
            return rt;
        }

        LuaFunction scaleEndCall;
        /// <summary>
        /// Clears the callback after calling it so it runs at most once per tween.
        /// </summary>
        void OnDoScaleLuaEndCall()
        {
            if (scaleEndCall != null)
                scaleEndCall.Call();

            scaleEndCall = null;
        }

        public void ITweenScaleTo(float from, float to, float time)
        {
            iTween.StopByName(gameObject, "ITweenScaleTo");
             
            // The tween starts from the current scale, not from the from argument; duration is cut
            // to the part of the from-to range still left: from 1, to 2, time 1 and current scale
            // 1.5 give 0.5 seconds, with 0.1 seconds as the floor.
            float scale = GetRT().localScale.x;
            float duration = Mathf.Max((from - scale) / (to - from) * time + time, 0.1f);

            iTween.ValueTo(gameObject, iTween.Hash("name", "ITweenScaleTo", "from", scale, "to", to, "time", duration,
            "onupdate", "OnValueScale",
                "onupdatetarget", gameObject,
            "oncomplete", "OnDoScaleLuaEndCall",
            "oncompletetarget", gameObject));
        }

        public void ScaleToFulWidthScreen(LuaFunction endCall, float time)
        {
            scaleEndCall = endCall;

            float width = Screen.width;
            float height = Screen.height;

            float realScale = GetRealScale();
            // Factor that makes the starting size fill the screen in reference units while keeping
            // its shape: with screen 2000x1000, a real scale of 1 and initSize 500x400, min(4,
            // 2.5) gives 2.5.
            realScale = Mathf.Min(width / (initSize.x * realScale), height / (initSize.y * realScale));
            ITweenScaleTo(1, realScale, time);
        }

        public void ScaleToInit(LuaFunction endCall, float time)
        {
            scaleEndCall = endCall;

            float width = Screen.width;
            float height = Screen.height;

            float realScale = GetRealScale();
            realScale = Mathf.Min(width / (initSize.x * realScale), height / (initSize.y * realScale));
            // Same factor as ScaleToFulWidthScreen, used as the nominal start so the duration
            // shrinks by how far back toward 1 the current scale already is.
            ITweenScaleTo(realScale, 1, time);
        }

        /// <summary>
        /// Screen-to-reference scale: a screen wider than the reference aspect fits by height,
        /// otherwise by width.
        /// </summary>
        float GetRealScale()
        {
            float width = Screen.width;
            float height = Screen.height;
            //实际就是是否超出16：9的屏幕分辨率。
            float rate = ConstScreen.ReferenceWidth / ConstScreen.ReferenceHeight;
            float widthHeightRate = width / height;
            float scale = 1;
            if (widthHeightRate > rate)
            {
                scale = height / ConstScreen.ReferenceHeight;
            }
            else
            {
                scale = width / ConstScreen.ReferenceWidth;
            }

            return scale;
        }

        void OnValueScale(float value)
        {
            rt.localScale = Vector3.one * value;
        }

        LuaFunction moveEndCall;
        void OnDoMoveLuaEndCall()
        {
            if (moveEndCall != null)
            {
                moveEndCall.Call();
            }

            moveEndCall = null;
        }
        /// <summary>
        /// OnValueMove interpolates between the moveFromPos and moveToPos fields, so callers set
        /// those fields before calling.
        /// </summary>
        public void ITweenMoveTo(Vector2 fromPos, Vector2 toPos, float time)
        {
            iTween.StopByName(gameObject, "ITweenMoveTo");

            iTween.ValueTo(gameObject, iTween.Hash("name", "ITweenMoveTo", "from", 0, "to", 1, "time", time,
            "onupdate", "OnValueMove",
                "onupdatetarget", gameObject,
            "oncomplete", "OnDoMoveLuaEndCall",
            "oncompletetarget", gameObject));
        }

        public void MoveToParticularPos(LuaFunction endCall, Vector3 worldPos, float time)
        {
            moveEndCall = endCall;
            // Subtracting half the size turns a centre point into the left-bottom inset
            // OnValueMove expects; -halfSize alone gives the rect centred on the parent.
            moveToPos = GetRtPosWithWorldPos(worldPos) - GetRectHalfSize();
            moveFromPos = -GetRectHalfSize();
            ITweenMoveTo(moveFromPos, moveToPos, time);
        }

        public void MoveToMiddlePos(LuaFunction endCall, Vector3 worldPos, float time)
        {
            moveEndCall = endCall;
            moveFromPos = GetRtPosWithWorldPos(worldPos) - GetRectHalfSize();
            moveToPos = -GetRectHalfSize();
            ITweenMoveTo(moveFromPos, moveToPos, time);
        }

        /// <summary>
        /// Maps a world point into UI units relative to the UI camera's centre: orthographic size 5
        /// gives a view 10 units high; on a 1000x500 screen it is 20 wide, so x = 5 becomes
        /// 5/20*1000 = 250 pixels, and with a real scale of 0.5 that is 500 units.
        /// </summary>
        Vector2 GetRtPosWithWorldPos(Vector3 worldPos)
        {
            float width = Screen.width;
            float height = Screen.height;

            float ui_orthorGraphicSize = TSingletonMono<uGUI_Init>.Instance.uiCamera.cam.orthographicSize;
            float ui_cam_height = ui_orthorGraphicSize * 2;
            float ui_cam_width = ui_cam_height / height * width;   //和ui camera的size等比值的所有信息

            float realScale = GetRealScale();

            Vector2 worldInUIPos = TSingletonMono<uGUI_Init>.Instance.uiCamera.transform.InverseTransformPoint(worldPos);

            //世界坐标转换到UICamera坐标是在（0,0）（width,height）的坐标系下转换的
            float x = worldInUIPos.x / ui_cam_width * width / realScale;
            float y = worldInUIPos.y / ui_cam_height * height / realScale;

            return new Vector2(x, y);
        }

        Vector2 GetRectHalfSize()
        {
            return new Vector2(GetRT().rect.width * 0.5f, GetRT().rect.height * 0.5f);
        }

        Vector2 GetParentRectHalfSize()
        {
            return new Vector2(parentRect.rect.width * 0.5f, parentRect.rect.height * 0.5f);
        }
      
        void OnValueMove(float value)
        {
            movePos = Vector2.Lerp(moveFromPos, moveToPos, value);
            // SetInsetAndSizeFromParentEdge pins the anchors to the left and bottom edges and sets
            // anchoredPosition to inset plus size times pivot; moving the anchors to the centre
            // afterwards keeps that anchoredPosition, so with pivot 0.5, width 200, height 100 and
            // movePos (200,0) the rect's centre lands at (300,50) from the parent's centre.
            GetRT().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, movePos.x, initSize.x);
            GetRT().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, movePos.y, initSize.y);
            GetRT().anchorMin = Vector2.one * 0.5f;
            GetRT().anchorMax = Vector2.one * 0.5f;
        }
    }
}
