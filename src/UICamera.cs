using UnityEngine;

/// <summary>
/// Marks a UI camera node; cam is the Camera on the same object.
/// </summary>
public class UICamera : MonoBehaviour
{
    private Camera _cam;

    public Camera cam
    {
        get
        {
            if (_cam == null)
            {
                _cam = GetComponent<Camera>();
            }
            return _cam;
        }
    }
}
