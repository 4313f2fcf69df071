/*
 * Walk state: entry crossfades to the first clip, each update feeds direction and speed to the
 * move motor, and exit stops the motor.
 */
using UnityEngine;

[System.Serializable]
public class WalkState : STATEInstance
{

    public  float speed;
    public Vector3 direction;
    public WalkState()
        : base()
    {
    }

    //org funtion
    public override void MyEnter()
    {
        base.MyEnter();
        this.stateName = AISTATE.WALK;
        if (anima != null)
        {
            anima.CrossFade (this.animaClip[0].name);
        }
    }

    public override void MyUpdate()
    {
        base.MyUpdate();

        ai.moveMotor.movementDirection = direction;
		ai.moveMotor.speed = speed;
		
		if (direction != Vector3.zero)
		{
			// Lerp with factor deltaTime × 5 eases the model's facing toward the direction instead
			// of snapping.
			ai.anima.transform.forward = Vector3.Lerp(ai.anima.transform.forward, direction, Time.deltaTime*5f);
		}
    }

    public override void MyExit()
    {
        base.MyExit();
		  ai.moveMotor.movementDirection = Vector3.zero;
		ai.moveMotor.speed = 0;
    }


	public override void MyFixedUpdate()
	{
		
	}

   


}
