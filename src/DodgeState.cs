using UnityEngine;

/// <summary>
/// A pedestrian stepping aside. AIController.DodgeStateCheck sends it back to the state it
/// interrupted once sumTime reaches endTime.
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
}
