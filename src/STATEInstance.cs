using UnityEngine;

/// <summary>
/// Base of the pedestrian AI states. sumTime is the time spent in the state: MyEnter restarts it
/// and the base MyUpdate adds each frame's time, so overrides call the base first.
/// </summary>
[System.Serializable]
public class STATEInstance
{
    public AISTATE stateName;
    public Animation anima;
    public AIController ai;
    public AnimationClip[] animaClip;
    public int animaIndex;
    public float sumTime;

    public STATEInstance()
    {
    }

    public virtual void MyEnter()
    {
        sumTime = 0;
    }

    public virtual void MyUpdate()
    {
        sumTime += Time.deltaTime;
    }

    public virtual void MyExit()
    {
    }

    public virtual void MyFixedUpdate()
    {
    }
}
