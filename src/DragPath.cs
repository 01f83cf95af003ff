/*
 * Records a touch position with a time stamp, and works out the average speed between two such
 * records as the distance between them divided by the elapsed time.
 */
using UnityEngine;

public class DragPath
{
    float time;
    Vector2 touchPos;

    public Vector2 TouchPos
    {
        get
        {
            return touchPos;
        }
        set
        {
            touchPos = value;
        }
    }

    public float Time
    {
        get
        {
            return time;
        }
        set
        {
            time = value;
        }
    }

    public void SetPos(Vector2 _pos, float _time)
    {
        TouchPos = _pos;
        Time = _time;
    }

    /// <summary>
    /// If both records share the same time, the divisor is zero and the float result is infinity or
    /// NaN.
    /// </summary>
    public static float CalcSpeed(DragPath start, DragPath end)
    {
        return (end.TouchPos - start.TouchPos).magnitude / (end.Time - start.Time);
    }

}
