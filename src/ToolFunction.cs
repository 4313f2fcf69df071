using UnityEngine;

/// <summary>
/// Small vector helpers for the pedestrians.
/// </summary>
public class ToolFunction
{
    /// <summary>
    /// How far pos is from the line through origin across forward, measured along forward, on
    /// either side: origin (0,0,0), forward (0,0,1) and pos (3,0,-2) give 2.
    /// </summary>
    public static float InverseZ(Vector3 origin, Vector3 pos, Vector3 forward)
    {
        return Mathf.Abs(Vector3.Dot(pos - origin, forward.normalized));
    }

    /// <summary>
    /// True when v points to the same side as dir (their angle is under 90 degrees).
    /// </summary>
    public static bool isForward(Vector3 v, Vector3 dir)
    {
        return Vector3.Dot(v, dir) > 0;
    }
}
