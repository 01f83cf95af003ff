// Stand-in for the iTween package: MoveTo/ValueTo tweens as components advanced by Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    string tweenName;
    bool isMove;
    bool isLocal;
    bool started;
    bool stopped;
    float time;
    float delay;
    float elapsed;
    string ease;
    Vector3 fromPos;
    Vector3 toPos;
    float fromValue;
    float toValue;
    string onUpdate;
    string onComplete;
    object onCompleteParams;
    GameObject onUpdateTarget;
    GameObject onCompleteTarget;

    // Pairs of key and value, as in iTween.Hash("name", "x", "time", 1f).
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    // Moves transform.position (or localPosition with "islocal" true) to "position".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args);
        t.isMove = true;
        t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        // Only a Vector3 is accepted here; iTween also takes a Transform for position or separate
        // x, y, z keys, which would fail this cast.
        t.toPos = (Vector3)args["position"];
    }

    // Sends the eased number between "from" and "to" to "onupdate" each frame.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args);
        // Only numbers are tweened here, while iTween's ValueTo also tweens vectors, colors and
        // rects.
        t.fromValue = Convert.ToSingle(args["from"]);
        t.toValue = Convert.ToSingle(args["to"]);
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            if (t.tweenName == name)
                t.Stop();
        }
    }

    static iTween Launch(GameObject target, Hashtable args)
    {
        // Each call adds another component and no earlier tween of the same kind is stopped,
        // unlike iTween, which stops conflicting tweens on the target.
        iTween t = target.AddComponent<iTween>();
        t.tweenName = args["name"] as string;
        // Keys such as speed, looptype or ignoretimescale are ignored by this stub, unlike iTween.
        t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        t.ease = args.ContainsKey("easetype") ? args["easetype"].ToString() : EaseType.easeOutExpo.ToString();
        t.onUpdate = args["onupdate"] as string;
        t.onComplete = args["oncomplete"] as string;
        t.onCompleteParams = args["oncompleteparams"];
        t.onUpdateTarget = (args["onupdatetarget"] as GameObject) ?? target;
        t.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
        return t;
    }

    void Stop()
    {
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped)
            return;
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
                return;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            fromPos = isLocal ? transform.localPosition : transform.position;
        }
        elapsed += dt;
        float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        float e = Easing.Evaluate(ease, t);
        if (isMove)
        {
            Vector3 p = fromPos + (toPos - fromPos) * e;
            if (isLocal)
                transform.localPosition = p;
            else
                transform.position = p;
        }
        else if (onUpdate != null && onUpdateTarget != null)
        {
            onUpdateTarget.SendMessage(onUpdate, fromValue + (toValue - fromValue) * e);
        }
        if (t >= 1)
        {
            Stop();
            if (onComplete != null && onCompleteTarget != null)
            {
                if (onCompleteParams != null)
                    onCompleteTarget.SendMessage(onComplete, onCompleteParams);
                else
                    onCompleteTarget.SendMessage(onComplete);
            }
        }
    }
}

// Easing curves by iTween/uTween ease name: maps 0..1 to 0..1 (back/elastic overshoot, punch returns to 0).
internal static class Easing
{
    public static float Evaluate(string type, float t)
    {
        if (type == "spring")
            return 1 - (float)(Math.Cos(t * Math.PI * 4.5) * Math.Pow(1 - t, 2));
        if (type == "punch")
            return (float)(Math.Sin(t * Math.PI * 3) * (1 - t));
        if (type.StartsWith("easeInOut"))
        {
            string f = type.Substring(9);
            return t < 0.5f ? In(f, 2 * t) / 2 : 1 - In(f, 2 - 2 * t) / 2;
        }
        if (type.StartsWith("easeIn"))
            return In(type.Substring(6), t);
        if (type.StartsWith("easeOut"))
            return 1 - In(type.Substring(7), 1 - t);
        return t;
    }

    static float In(string family, float t)
    {
        switch (family)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1 - (float)Math.Cos(t * Math.PI / 2);
            case "Expo": return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
            case "Circ": return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Elastic":
                if (t <= 0 || t >= 1)
                    return t;
                return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
            case "Bounce": return 1 - BounceOut(1 - t);
        }
        return t;
    }

    static float BounceOut(float t)
    {
        const float k = 7.5625f;
        if (t < 1 / 2.75f)
            return k * t * t;
        if (t < 2 / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}
