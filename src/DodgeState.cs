using UnityEngine;

/// <summary>
/// A pedestrian stepping aside for endTime seconds, then going back to the state it interrupted.
/// </summary>
[System.Serializable]
public class DodgeState : STATEInstance
{
    public float endTime;

    public override void MyEnter()
    {
        base.MyEnter();
        stateName = AISTATE.DODGE;
        if (anima != null && animaClip != null && animaIndex < animaClip.Length)
        {
            anima.CrossFade(animaClip[animaIndex].name);
        }
    }

    public override void MyUpdate()
    {
        base.MyUpdate();
        // AIController.DodgeStateCheck does the same on its every-fourth-frame check; doing it here
        // as well ends the dodge on the frame endTime is reached. A dead walker stays dead.
        if (sumTime >= endTime && ai != null && !ai.dieFlag && ai.curState == this && ai.preState != null && ai.preState != this)
        {
            ai.ChangeState(ai.preState.stateName);
        }
    }
}
