// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>Moves transform.localPosition from "from" to "to".</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = from * (1f - factor) + to * factor;
    }

    /// <summary>
    /// Moves go from where it is to pos over duration seconds, with the tween on go (added if
    /// missing). A duration of 0 or less puts it there at once.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tw = go.GetComponent<TweenPosition>();
        if (tw == null) tw = go.AddComponent<TweenPosition>();
        tw.from = tw.value;
        tw.to = pos;
        tw.duration = duration;
        tw.Play(true);
        tw.ResetToBeginning();
        if (duration <= 0f)
        {
            tw.tweenFactor = 1f;
            tw.enabled = false;
        }
        return tw;
    }
}
