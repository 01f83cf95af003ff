/*
 * Drifts a UI element away from its starting position in response to touches and device tilt. Each
 * frame, while RingCuttingGroup reports touching, the pointer is converted into the local space of
 * the main UI root. A push opposite its direction is added to a push opposite the accelerometer
 * reading. The sum is capped at sizeRange and eased toward. With no touch and no tilt, the element
 * eases back to initPos.
 */
using UnityEngine;
using FenroLix.Common.Singleton;
using FenroLix.Resource;
using UnityEngine.UI;

public class RingParticleBgController : MonoBehaviour
{
    public float sizeRange;
    public float deviateBaseByTouch;
    public float deviateBaseByAcceleration;
    public float speed;

    private RectTransform canvasRoot;
    private Camera cam;
    private RectTransform rt;
    private Vector2 initPos;
    private Vector2 touchLocalPos;
    private Vector2 offsetByTouch;
    private Vector2 offsetByAcceleration;
    private Vector2 toPos;

    void Start()
    {
        cam = uGUI_LuaManager.Instance.getUICamera();
        canvasRoot = uGUI_Init.Instance.MainUIRootChild.GetComponent<RectTransform>();
        rt = this.GetComponent<RectTransform>();
        initPos = rt.anchoredPosition;
    }

    void Update()
    {
        if (!RingCuttingGroup.Instance)
            return;

        if (RingCuttingGroup.Instance.touching)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRoot, Input.mousePosition, cam, out touchLocalPos);
            // Normalizing keeps only the direction, so the touch push always has length
            // deviateBaseByTouch, or zero at the exact centre.
            offsetByTouch = -touchLocalPos.normalized * deviateBaseByTouch;
        }
        else
        {
            offsetByTouch = Vector2.zero;
        }

        offsetByAcceleration.x = -Input.acceleration.x * deviateBaseByAcceleration;
        offsetByAcceleration.y = -Input.acceleration.y * deviateBaseByAcceleration;

        toPos = offsetByTouch + offsetByAcceleration;
        // Caps the length and keeps the direction. For example, an offset of (30,40) has length
        // 50, and with sizeRange 20 it becomes (12,16).
        toPos = toPos.normalized * Mathf.Min(toPos.magnitude, sizeRange);
        toPos = toPos + initPos;
        // speed times smoothDeltaTime is the fraction of the remaining distance covered this
        // frame. Lerp clamps values above 1, which makes the element snap to the target.
        rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, toPos, speed * Time.smoothDeltaTime);
    }
}
