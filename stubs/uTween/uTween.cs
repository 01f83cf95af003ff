// Stand-in for the uTween package: reusable tween components advanced by Time.deltaTime.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public enum EaseType
{
    linear, easeInSine
}

// Runs from the frame after Begin for duration seconds; the factor comes from animationCurve when
// set, else from method. At the end the component disables itself and raises onFinished.
public abstract class uTweener : MonoBehaviour
{
    public EaseType method = EaseType.linear;
    public AnimationCurve animationCurve;
    public float duration = 1f;
    public UnityAction onUpdate;
    public UnityEvent onFinished = new UnityEvent();

    float elapsed;

    // Reuses the object's tween of this kind (restarting it) or adds one.
    protected static T Begin<T>(GameObject go, AnimationCurve curve, float duration) where T : uTweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.animationCurve = curve;
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    protected float Factor(float t)
    {
        return animationCurve != null ? animationCurve.Evaluate(t) : Easing.Evaluate(method.ToString(), t);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        Sample(Factor(t));
        if (onUpdate != null)
            onUpdate();
        if (t >= 1)
        {
            enabled = false;
            if (onFinished != null)
                onFinished.Invoke();
        }
    }

    protected abstract void Sample(float factor);
}

public class uTweenLocalPosition : uTweener
{
    public Vector3 from;
    public Vector3 to;

    public static uTweenLocalPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration)
    {
        uTweenLocalPosition tween = Begin<uTweenLocalPosition>(go, null, duration);
        tween.from = from;
        tween.to = to;
        tween.Sample(tween.Factor(0));
        return tween;
    }

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class uTweenScale : uTweener
{
    public Vector3 from;
    public Vector3 to;

    public static uTweenScale Begin(GameObject go, AnimationCurve curve, Vector3 from, Vector3 to, float duration)
    {
        uTweenScale tween = Begin<uTweenScale>(go, curve, duration);
        tween.from = from;
        tween.to = to;
        tween.Sample(tween.Factor(0));
        return tween;
    }

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

// Sets the alpha of the object's CanvasGroup and Graphics (and its children's with includeChildren).
public class uTweenAlpha : uTweener
{
    public float from = 1f;
    public float to = 1f;
    public bool includeChildren;

    public static uTweenAlpha Begin(GameObject go, AnimationCurve curve, float from, float to, float duration)
    {
        uTweenAlpha tween = Begin<uTweenAlpha>(go, curve, duration);
        tween.from = from;
        tween.to = to;
        tween.Sample(tween.Factor(0));
        return tween;
    }

    protected override void Sample(float factor)
    {
        float alpha = from + (to - from) * factor;
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
            group.alpha = alpha;
        Graphic[] graphics = includeChildren ? GetComponentsInChildren<Graphic>(true) : GetComponents<Graphic>();
        foreach (Graphic g in graphics)
        {
            Color c = g.color;
            c.a = alpha;
            g.color = c;
        }
    }
}
