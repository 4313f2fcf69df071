/*
 * Turns this object about the vertical axis to face the CarCamera, easing toward that direction
 * each frame.
 */
using UnityEngine;

public class LookatPlayer : MonoBehaviour {
	private Vector3 dir;
	public Transform target;
	private Transform mTrans;
	private float mag;
	private float speed = 8;
	// Use this for initialization
	void Start () {
		mTrans = transform;
		target = CarCamera.instance.transform	;
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null){
			dir = target.position - mTrans.position;
			dir.y = 0;
			mag = dir.magnitude;
			
			// Skips near-zero distances, where LookRotation has no usable direction, and targets
			// 200 or more units away on the ground plane.
			if(mag > 0.001f && mag < 200){
				Quaternion targetRotation = Quaternion.LookRotation(dir);
				// Clamp01 caps the slerp step at the full turn; at speed 8 and 0.02 s per frame,
				// each step covers 16% of the remaining angle.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, targetRotation, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
