using UnityEngine;

/// <summary>
/// Marks the camera node that renders head portraits (looked up by uGUI_Init.headCamera).
/// </summary>
public class HeadPortraitCaptureCamera : MonoBehaviour
{
}
