// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>
/// Moves a value from its start (factor 0) to its end (factor 1) over duration seconds of game
/// time, after delay seconds. PlayForward runs it towards 1, PlayReverse towards 0, each from
/// where it stands. An enabled tween runs; on reaching its end it disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay = 0f;

    private float mFactor = 0f;
    private float mDirection = 1f;
    private bool mStarted = false;
    private float mDelayLeft = 0f;

    /// <summary>Where the tween stands, 0 (start) to 1 (end). Setting it applies the value.</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set
        {
            mFactor = value < 0f ? 0f : (value > 1f ? 1f : value);
            OnUpdate(mFactor);
        }
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Puts the tween back where its current direction starts (0 going forward, 1 in reverse)
    /// and applies that value; the delay applies again on the next run.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        tweenFactor = mDirection > 0f ? 0f : 1f;
    }

    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }

        float f = mFactor + (duration > 0f ? dt / duration : 1f) * mDirection;
        bool finished = mDirection > 0f ? f >= 1f : f <= 0f;
        tweenFactor = f;
        if (finished)
        {
            mStarted = false;
            enabled = false;
        }
    }

    /// <summary>Applies the value at factor (0..1) to the object.</summary>
    protected abstract void OnUpdate(float factor);
}
