/*
 * Turns primary mouse or touch input into click events on ColliderChecker objects. On button-down
 * it raycasts from the main camera. Unless UI covers the point and the target lacks ignoreUI, it
 * remembers the checker it hit and calls OnCCMouseDown. On button-up it calls OnCCMouseReleaseDown
 * on the remembered checker, raycasts again and calls OnCCMouseUp on the checker under the
 * pointer. It adds OnCCMousePress when that is the same checker, then forgets it.
 */
using UnityEngine;
using FenroLix.Msic;
using FenroLix.Common.Singleton;
using UnityEngine.EventSystems;

/// <summary>
/// @Description 用户输入处理
/// </summary>
public class UserInputHandle : MonoBehaviour
{
    private RaycastHit tmpHit;
    private ColliderChecker tmpCC;
    private ColliderChecker lastMouseDownCC;


    // Update is called once per frame
    void Update()
    {
        HandleTouch();
    }

    // 检查点击坐标点是否是真正有效的点击（由于IOS和Android设备判断的差异性导致的一种折中处理策略）
    private bool IsPosInScreen(Vector3 pos)
    {
        // Screen edges count as outside. For example, with a width of 1080, x values of 0 and 1080
        // are both rejected.
        if (pos.x <= 0 || pos.x >= Screen.width || pos.y <= 0 || pos.y >= Screen.height)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 处理游戏点击
    /// </summary>
    private void HandleTouch()
    {
        if (EventSystem.current == null || Camera.main == null)
        {
            return;
        }

        // This filter applies only while the button is held. On the release frame GetMouseButton
        // is false, so the release is still handled and lastMouseDownCC is cleared.
        if (Input.GetMouseButton(0))
        {
            if (!IsPosInScreen(Input.mousePosition))
                return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out tmpHit))
            {
                tmpCC = tmpHit.transform.GetComponent<ColliderChecker>();
                if (tmpCC)
                {
                    if (tmpCC.ignoreUI || !IsPointerOverGameObject(Input.mousePosition))
                    {
                        lastMouseDownCC = tmpCC;
                        lastMouseDownCC.OnCCMouseDown();
                    }
                }

                tmpCC = null;
            }

            // Lua is notified on every press, hit or not, unless all story steps are complete.
            if (!LuaManager.Instance.Invoke<bool>("StoryManager.StoryStepMgr.IsAllStepCompleted"))
                LuaManager.Instance.Call("CommonUtility.OnMouseClicked");
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (lastMouseDownCC)
            {
                lastMouseDownCC.OnCCMouseReleaseDown();
            }

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out tmpHit))
            {
                ColliderChecker upCC = tmpHit.transform.GetComponent<ColliderChecker>();
                if (upCC)
                {
                    if (upCC.ignoreUI || !IsPointerOverGameObject(Input.mousePosition))
                    {
                        upCC.OnCCMouseUp();
                        // A press requires the down and the up on the same checker.
                        // lastMouseDownCC is set only when the down was accepted.
                        if (lastMouseDownCC && upCC == lastMouseDownCC)
                        {
                            upCC.OnCCMousePress();
                        }
                    }
                }
            }

            // Cleared so that a later release without an accepted down does not call the old
            // checker.
            lastMouseDownCC = null;
        }
    }

    /// <summary>
    /// 判断点击是否落在了UI上
    /// </summary>
    private bool IsPointerOverGameObject(Vector3 touchPosition)
    {
        return GeneralUtil.CheckUIOp(touchPosition);
    }
}
