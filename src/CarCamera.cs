using UnityEngine;

/// <summary>
/// Chase camera that trails target from behind at a set distance and height, easing its yaw and
/// height toward the target each frame.
/// </summary>
public class CarCamera : MonoBehaviour {
	
	/// <summary>
	/// Set by every Awake, so the last camera to wake wins; LookatPlayer reads it in Start.
	/// </summary>
	public static CarCamera instance;
	
	public Transform target;
	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;

	private float wantedRotationAngle;
	private float wantedHeight;
	private float currentRotationAngle;
	private float currentHeight;
	private Quaternion currentRotation;
	private Transform m_Transform;
	private Vector3 temppos;

	void Awake(){
		instance = this;
		m_Transform = transform;
	}

	/// <summary>
	/// LateUpdate runs after the target has moved this frame, so the camera never trails by one
	/// frame.
	/// </summary>
	void LateUpdate () 
	{
		if (target == null)	//if you not set character, return
		{
			return;
		}
		
		// Calculate the current rotation angles
		wantedRotationAngle = target.eulerAngles.y;
		wantedHeight = target.position.y + height;
		
		//get camera rotation and height
		currentRotationAngle = m_Transform.eulerAngles.y;
		// Yaw uses LerpAngle so 350 to 10 degrees takes the 20-degree short way. With damping 3 at
		// 60 fps each frame closes 5% of the gap.
		currentHeight = m_Transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		temppos = target.position;
		// Only yaw is used, so the offset stays level: yaw 90 and distance 6 puts the camera 6
		// units along -x from the target.
		temppos -= currentRotation * Vector3.forward * distance;
		// Set the height of the camera
		temppos = new Vector3 (temppos.x, currentHeight, temppos.z);
		
		// Set current pos for camera
		m_Transform.position = Vector3.Lerp (m_Transform.position, temppos, Time.time);
		
		// Always look at the target
		m_Transform.LookAt (target);
	}
}
