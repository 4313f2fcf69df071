using UnityEngine;

/// <summary>
/// Moves a pedestrian each physics step along movementDirection at speed units per second. A zero
/// direction or speed stands still. With a Rigidbody the body's velocity is set, keeping its fall;
/// without one the transform is moved.
/// </summary>
public class AIMovementMotor : MonoBehaviour {

	public Vector3 movementDirection;
	public float speed;

	private Transform m_transform;
	private Vector3 move;

	void Awake()
	{
		m_transform = transform;
	}

	void FixedUpdate()
	{
		move = movementDirection * speed;
		if (rigidbody != null)
		{
			move.y = rigidbody.velocity.y;
			rigidbody.velocity = move;
		}
		else
		{
			move.y = 0;
			m_transform.position += move * Time.deltaTime;
		}
	}
}
