/*
 * Rotates this object about the world up axis from touch drags or right-mouse drags, with momentum
 * that decays after release. While lockCamera is set, as Awake makes it, input is ignored and the
 * rotation only eases toward 140 or -220 degrees whenever lerpPercent is below 1. Awake sets
 * lerpPercent to 1, so the ease runs only after lerpPercent is lowered.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour 
{
	public float speedx;		// rotate speed
	public float rotationX;		// rotate angle

	public float preRotationX;
	public float lerpRotationX;

	public bool flag;     //if touch stop, flag = true
	public bool lockCamera;	//lock camera

	public float lerpPercent;	//lerp percent
	public float sensitivityX = 1F;		//x sensitivity
	
	void Awake ()
	{
		lockCamera = true;
		lerpPercent = 1f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Keeps the angle within (-360, 360); the C# remainder keeps the sign, so -400 becomes
		// -40.
		rotationX = rotationX % 360;

		if (lockCamera)
		{
			if (lerpPercent >= 1f)
			{
				return;
			}
			else
			{
				// The current sign picks the end angle: positive eases from lerpRotationX toward
				// 140, otherwise toward -220.
				if (rotationX > 0f)
				{
					rotationX = Mathf.Lerp(lerpRotationX, 140f, lerpPercent);
				}
				else
				{
					rotationX = Mathf.Lerp(lerpRotationX, -220f, lerpPercent);
				}
				
				// At 1.5 per second, easing from 0 takes about two thirds of a second.
				lerpPercent += Time.deltaTime * 1.5f;
				if (lerpPercent >= 1f)
				{
					lerpPercent = 1f;
				}

				transform.rotation = Quaternion.AngleAxis(rotationX, Vector3.up);
			}
		}
		else
		{
			// handle finger gestures (rotation)
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					preRotationX = rotationX;
					rotationX += Input.GetTouch(0).deltaPosition.x * sensitivityX;
					// Per-frame change in angle, reused as coasting speed once flag is set.
					speedx = rotationX - preRotationX;
					flag = false;
				}
			}
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					flag = true;
				}
			}
			if(Input.GetMouseButton(1)){
				preRotationX = rotationX;
				rotationX += Input.GetAxis ("Mouse X") * sensitivityX;
				speedx = rotationX - preRotationX;
				flag = false;
			}
			if (Input.GetMouseButtonUp (1)) {
				flag = true;
			}
			if (flag)
			{
				//keep rotating and slow down
				rotationX += speedx;
				// Each frame keeps 95% of the speed, so 4 degrees becomes 3.8, then 3.61.
				speedx -= speedx/20;
			}
			doRotate();
		}
	}
	void doRotate()
	{
		transform.rotation = Quaternion.AngleAxis(rotationX, Vector3.up);
	}
}
