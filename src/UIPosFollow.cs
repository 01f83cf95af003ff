/*
 * Moves this object onto a target every frame, or only once after each enable when alwaysFollows
 * is off. It either copies the target's world position or, in 2D mode, sets its anchored position
 * to the target's plus offset2d.
 */
using UnityEngine;

/// <summary>
/// UI位置跟随
/// 挂在FollowerTarget身上
/// </summary>
public class UIPosFollow : MonoBehaviour {
    public Transform target;

    public bool alwaysFollows = true;

    public bool posFollow2d;
    public Vector2 offset2d;

    private bool setPos;
    private RectTransform m_targetRT;
    /// <summary>
    /// Looks up and caches the target's RectTransform on first use. Unity's null check makes it
    /// fetch again if the cached one is destroyed.
    /// </summary>
    private RectTransform targetRT {
        get {
            if (!m_targetRT)
                m_targetRT = target.GetComponent<RectTransform>();
            return m_targetRT;
        }
    }

    private RectTransform m_selfRT;
    private RectTransform selfRT {
        get {
            if (!m_selfRT)
                m_selfRT = transform.GetComponent<RectTransform>();
            return m_selfRT;
        }
    }

    void OnEnable()
    {
        setPos = false;
    }

    void Update()
    {
        // setPos is cleared in OnEnable, so the first update after enabling always positions the
        // object once.
        if(!setPos || alwaysFollows)
        {
            setPos = true;
            if (!posFollow2d)
            {
                if (target != null)
                {
                    transform.position = target.position; //这一句跳过了计算锚点位置，如果坐标系不同的话会有偏移
                }
            }
            else
            {
                if (targetRT != null && selfRT != null)
                {
                    selfRT.anchoredPosition = targetRT.anchoredPosition + offset2d;
                }
            }
        }
    }

	public void SetTarget(GameObject followTarget) {
		target = followTarget.transform;
	}

    public static void AddFollow (GameObject follower, GameObject followTarget) {
		UIPosFollow follow = follower.AddComponent<UIPosFollow>();
		follow.target = followTarget.transform;
	}
}
