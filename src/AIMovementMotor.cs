using UnityEngine;

/// <summary>
/// The pedestrian's legs: each physics step it moves its body along movementDirection (level, any
/// length) at speed units per second. A zero direction or speed stands still. With a Rigidbody the
/// body's velocity is set, keeping its fall; without one the transform is moved.
/// </summary>
public class AIMovementMotor : MonoBehaviour {

	public Vector3 movementDirection;
	public float speed;

	private Transform m_transform;
	private Rigidbody m_rigidbody;
	private Vector3 move;

	void Awake()
	{
		m_transform = transform;
		m_rigidbody = rigidbody;
	}

	void FixedUpdate()
	{
		move = movementDirection;
		move.y = 0;
		move = move.normalized * speed;
		if (m_rigidbody != null)
		{
			move.y = m_rigidbody.velocity.y;
			m_rigidbody.velocity = move;
		}
		else
		{
			m_transform.position += move * Time.deltaTime;
		}
	}
}
