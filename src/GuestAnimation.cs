/*
 * Drives a passenger guest. The first guest to come within 20 units of the player's car plays a
 * taxi-call line, a dropped-off guest walks away from the car's right side, and a guest hit at
 * speed dies. Death plays crash sounds, counts a crashed person, stops the timer, and either swaps
 * in a pooled ragdoll or plays a die animation; it does not end the run. Walking off and dying
 * both end in destroytheguest, which returns the ragdoll and hides the object.
 */
using UnityEngine;

public class GuestAnimation : MonoBehaviour
{
	private Transform m_transform;
	private Rigidbody m_rigidbody;
	
	public Animation anima;
	public Transform ringflag;
	
	public GameObject ragDollObj;
	
	public Transform GuestPool;
	public Vector3 movementdir;
	public float speed = 1.5f;
	private Vector3 targetVelocity;
	private Vector3 deltaVelocity;
	
	public bool isoffcar;
	public bool isDie;
	public int ragdollnum;
	public bool isgirl;
	
	/// <summary>
	/// Static, so it is shared by every guest: once one guest plays the call, none do until
	/// something sets it back to true.
	/// </summary>
	public static bool iscalltaxi = true;
	
	/// <summary>
	/// Restores what OnDie disables and clears isDie, so a reused guest can be hit again.
	/// </summary>
	void OnEnable ()
	{
		this.collider.enabled = true;
		m_rigidbody.useGravity = true;
		isDie = false;
	}
	
	// Use this for initialization
	void Awake ()
	{
		m_transform = transform;
		m_rigidbody = rigidbody;
		m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
	}
	void Start()
	{
		isDie = false;
	}
	void FixedUpdate ()
	{
		if(iscalltaxi)
		{
			if(Vector3.Distance(m_transform.position,PlayerCarController.instance.m_transform.position)<20f)
			{
				if(isgirl)
				{
					MonoInstance<AudioController>.instance.play(AudioType.AI_TAXI_GIRL);
				}
				else
				{
					MonoInstance<AudioController>.instance.play(AudioType.AI_TAXI_BOY);
				}
				iscalltaxi = false;
			}
		}
		if (isoffcar) {
			anima.Play ("walk", PlayMode.StopAll);
			movementdir = m_transform.forward;
			// The force pushes toward the target velocity. At rest with speed 1.5 the gap is 1.5,
			// giving an acceleration of 37.5 that shrinks as the guest speeds up. It also damps
			// any vertical velocity.
			targetVelocity = movementdir * speed;
			deltaVelocity = targetVelocity - m_rigidbody.velocity;
			m_rigidbody.AddForce (deltaVelocity * 25, ForceMode.Acceleration);
			m_rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	void OnCollisionEnter (Collision other)
	{
		// The isDie check keeps a second contact during the same death from running OnDie again.
		if (!isDie && other.gameObject.layer == LayerMask.NameToLayer ("PlayerCar") && Mathf.Abs (PlayerCarController.instance.currentSpeed) >= 5f) {
			isDie = true;
			OnDie ();
		}
	}
	
	public void offcarset ()
	{
		// Places the guest 1.5 units to the right of the car, facing away from it, and unfreezes X
		// and Z so it can walk.
		m_transform.position = PlayerCarController.instance.m_transform.position + PlayerCarController.instance.m_transform.right * 1.5f;
		m_transform.forward = PlayerCarController.instance.m_transform.right;
		isoffcar = true;
		m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		m_transform.gameObject.SetActiveRecursively (true);
		ringflag.gameObject.SetActiveRecursively (false);
		Invoke ("destroytheguest", 3f);
	}
	
	public void OnDie ()
	{
		ringflag.gameObject.SetActiveRecursively (false);
		
		//crash sound
		MonoInstance<AudioController>.instance.play (AudioType.CAR_CRASH_HUMAN);
		if (isgirl) {
			MonoInstance<AudioController>.instance.play (AudioType.CRASH_GIRL);
		} else {
			MonoInstance<AudioController>.instance.play (AudioType.CRASH_BOY);
		}
		GameController.instance.curMode.CrashPersonNum ++;
		// A guest hit while walking off the car stops walking.
		isoffcar = false;
		if (GlobalInf.CurrentQuality > Quality.Worst) {
			this.collider.enabled = false;
			m_rigidbody.useGravity = false;
			// Reuses a ragdoll that is already assigned instead of taking another from the pool;
			// destroytheguest clears it when it goes back to the pool.
			if (ragDollObj == null) {
				ragDollObj = RagDollPool.instance.GetGuestRagdoll (ragdollnum);
			}
			if (ragDollObj != null) {
				ragDollObj.transform.parent = m_transform;
				ragDollObj.transform.localPosition = Vector3.zero;
				ragDollObj.transform.localRotation = Quaternion.identity;
				// Copies the animated pose onto the ragdoll so it falls from where the guest
				// stood.
				SetChildPos (anima.transform, ragDollObj.transform);
				anima.gameObject.SetActiveRecursively (false);
				ragDollObj.SetActiveRecursively (true);
			} else {
				anima.Play ("die", PlayMode.StopAll);
			}
		} else {
			anima.Play ("die", PlayMode.StopAll);
		}
		
		GameController.instance.curMode.timestop = true;
		
		Invoke ("destroytheguest", 2f);
	}
	
	public void destroytheguest ()
	{
		isoffcar = false;
		// As in OnDie: below quality 1 there is no ragdoll pool.
		if (ragDollObj != null && GlobalInf.CurrentQuality > Quality.Worst) {
			RagDollPool.instance.RecycleGuestRadoll (ragDollObj);
			ragDollObj = null;
		}
		
		this.gameObject.SetActiveRecursively (false);
	}
	
	/// <summary>
	/// Walks the ragdoll's hierarchy and pairs bones by child index, so the animated tree needs at
	/// least as many children at each level.
	/// </summary>
	public void SetChildPos (Transform target, Transform temp)
	{
		temp.localPosition = target.localPosition;
		temp.localRotation = target.localRotation;
		for (int i=0; i<temp.childCount; i++) {
			SetChildPos (target.GetChild (i), temp.GetChild (i));
		}
	}
}
