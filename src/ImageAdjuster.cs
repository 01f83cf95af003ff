/*
 * Places and sizes a UI Image inside its parent by computing normalized anchors from a pixel size,
 * pixelsPerUnit and baseScale, then zeroing the offsets so the anchors alone define the rect.
 * SetSize must come before anchors or SetNativeSize, because both read width and height.
 * CheckRectTransform caches this object's RectTransform and Image and re-fetches the parent's
 * RectTransform when the parent changes. Every layout member does nothing when that check fails.
 * scale keeps y and z equal to the absolute value of x, so only x can mirror, and angle clamps the
 * z rotation.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(Image)), ExecuteInEditMode]
public class ImageAdjuster : MonoBehaviour
{
    RectTransform thisRect;
    RectTransform parentRect;
    Image image;

    /// <summary>
    /// Pixel size of the image; it stays zero until SetSize is called.
    /// </summary>
    int width, height;

    Vector2 tmpVect2 = new Vector2();
    Vector3 tmpVect3 = new Vector3();
    Vector2 _baseScale = Vector2.one;
    /// <summary>
    /// Centre point last given to the anchors setter, which SetNativeSize reuses.
    /// </summary>
    Vector2 realAnchorMin = Vector2.zero;

    public void SetSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public void SetNativeSize()
    {
        if (CheckRectTransform())
        {
            // Anchors are stored as a centre point in parent pixels; as in the anchors setter, half
            // the size is subtracted and the result scaled and divided by the parent's width and
            // height to get the normalized minimum corner. A parent of zero size gives infinities.
            tmpVect2.x = (anchors.x - width / image.pixelsPerUnit * 0.5f) * baseScale.x / parentRect.rect.width;
            tmpVect2.y = (anchors.y - height / image.pixelsPerUnit * 0.5f) * baseScale.y / parentRect.rect.height;
            thisRect.anchorMin = tmpVect2;

            // The normalized size is width times baseScale over the parent width, divided by
            // pixelsPerUnit. For example, 100 px wide, a 1.0 scale, a 400-wide parent and 1 ppu
            // span 0.25 of the parent.
            tmpVect2.x = width * baseScale.x / parentRect.rect.width / image.pixelsPerUnit;
            tmpVect2.y = height * baseScale.y / parentRect.rect.height / image.pixelsPerUnit;
            thisRect.anchorMax = tmpVect2 + thisRect.anchorMin;

            thisRect.offsetMin = Vector2.zero;
            thisRect.offsetMax = Vector2.zero;
        }
    }

    public Vector2 baseScale
    {
        get
        {
            return this._baseScale;
        }
        set
        {
            this._baseScale = value;
        }
    }

    public Vector2 anchors
    {
        get
        {
            return this.realAnchorMin;
        }
        set
        {
            // Unlike SetNativeSize, this setter also requires a sprite.
            if (CheckRectTransform() && image && image.sprite != null)
            {
                float w = width / image.pixelsPerUnit;
                float h = height / image.pixelsPerUnit;
                float scaledW = w * baseScale.x;
                float scaledH = h * baseScale.y;
                this.realAnchorMin = value;

                // With a centre of 200, a width of 100, 1 ppu, a scale of 1 and a 400-wide parent,
                // anchorMin.x is (200 - 50) / 400 = 0.375, and anchorMax.x below is 0.375 + 0.25 =
                // 0.625.
                tmpVect2.x = (value.x - w * 0.5f) * baseScale.x / parentRect.rect.width;
                tmpVect2.y = (value.y - h * 0.5f) * baseScale.y / parentRect.rect.height;
                thisRect.anchorMin = tmpVect2;

                tmpVect2.x = scaledW / parentRect.rect.width + tmpVect2.x;
                tmpVect2.y = scaledH / parentRect.rect.height + tmpVect2.y;
                thisRect.anchorMax = tmpVect2;

                thisRect.offsetMin = Vector2.zero;
                thisRect.offsetMax = Vector2.zero;
            }
        }
    }

    public float scale
    {
        get
        {
            if (CheckRectTransform())
            {
                tmpVect3 = thisRect.localScale;
                // The getter also writes localScale back, normalizing y and z to the absolute
                // value of x as a side effect.
                tmpVect3.y = Mathf.Abs(tmpVect3.x);
                tmpVect3.z = Mathf.Abs(tmpVect3.x);
                thisRect.localScale = tmpVect3;
                return thisRect.localScale.x;
            }
            return 0f;
        }
        set
        {
            if (CheckRectTransform())
            {
                tmpVect3.x = value;
                tmpVect3.y = Mathf.Abs(value);
                tmpVect3.z = Mathf.Abs(value);
                thisRect.localScale = tmpVect3;
            }
        }
    }

    public float angle
    {
        get
        {
            if (CheckRectTransform())
            {
                return thisRect.localEulerAngles.z;
            }
            // Falls back to the Transform's own z rotation when there is no usable parent.
            return transform.localEulerAngles.z;
        }
        set
        {
            if (CheckRectTransform())
            {
                tmpVect3 = thisRect.localEulerAngles;
                // Values are clamped, not wrapped: -30 becomes 0 and 400 becomes 360.
                tmpVect3.z = Mathf.Clamp(value, 0f, 360f);
                thisRect.localEulerAngles = tmpVect3;
            }
        }
    }

    bool CheckRectTransform()
    {
        if (thisRect == null)
        {
            thisRect = GetComponent<RectTransform>();
            image = GetComponent<Image>();

            if (thisRect == null)
            {
                return false;
            }

            if (image != null)
            {
                // This component turns off raycasting on the Image the first time it finds it.
                image.raycastTarget = false;
            }
        }

        if (transform.parent == null)
        {
            parentRect = null;
            return false;
        }

        if (parentRect == null || parentRect.transform != transform.parent)
        {
            parentRect = transform.parent.GetComponent<RectTransform>();
        }

        // The UnityEngine.Object conversion gives false when the parent has no RectTransform.
        return parentRect;
    }
}
