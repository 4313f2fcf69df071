/*
 * A pedestrian that dies when the player car hits it at a speed above 5. On death it plays crash
 * sounds and, on Low quality or better, swaps its animated body for a pooled ragdoll posed to
 * match; otherwise it plays the "die" clip. Either way it deactivates 2 seconds later. Calling
 * getexpresslater starts a walk phase in which Update pushes it forward until destroytheman runs 5
 * seconds later. A hit during that walk only adds to the crash count, while any other hit ends the
 * round with a game over.
 */
using UnityEngine;

public class DesMan : MonoBehaviour {
	public Animation anima;
	public MeshRenderer boxmesh;
	public GameObject ragDollObj;
	public GameObject ringflag;
	public int ragdollnum;
	private bool islater;
	private Transform m_transform;
	private Rigidbody m_rigidbody;
	private Vector3 movementdir;
	private Vector3 targetVelocity;
	private Vector3 deltaVelocity;
	private float speed=1.5f;
	public bool isDie;
	public bool isgirl;
	void OnEnable()
	{
		// Relies on Awake having cached m_rigidbody, which Unity guarantees by running Awake
		// before the first OnEnable.
		transform.collider.enabled=true;
		m_rigidbody.useGravity=true;
		isDie=false;
	}
	void Awake()
	{
		m_transform=transform;
		m_rigidbody=rigidbody;
		// Until getexpresslater releases them, only vertical movement such as falling is allowed,
		// so car contact cannot shove the man sideways.
		m_rigidbody.constraints=RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezePositionZ;
	}
	
	void Start () {
		islater=false;
		isDie=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(islater)
		{
			anima.Play("walk2",PlayMode.StopAll);
			movementdir=m_transform.forward;
			targetVelocity = movementdir * speed;
			deltaVelocity = (targetVelocity - rigidbody.velocity);

			// The gap to the target speed, scaled by 25, is applied as acceleration. From rest
			// that is 1.5 × 25 = 37.5 forward, and it fades to zero as the speed nears 1.5.
			m_rigidbody.AddForce(deltaVelocity * 25, ForceMode.Acceleration);
			m_rigidbody.angularVelocity=Vector3.zero;
		}
	}
	public void getexpresslater()
	{
		islater=true;
		boxmesh.enabled=true;
		// Turns the man to face opposite the car, so the walk leads away from the car's heading.
		m_transform.forward=-PlayerCarController.instance.m_transform.forward;
		m_rigidbody.constraints=RigidbodyConstraints.FreezeRotation;
		ringflag.gameObject.SetActiveRecursively(false);
		// The walk ends in 5 seconds through destroytheman.
		Invoke("destroytheman",5f);
		
	}
	public void destroytheman()
	{
		islater=false;
		if(ragDollObj!=null){
			RagDollPool.instance.RecycleGuestRadoll(ragDollObj);
			ragDollObj=null;
		}
		gameObject.SetActiveRecursively(false);
		// Resets the position to the parent's origin so the object is ready to be reused.
		transform.localPosition=Vector3.zero;
	}
	void OnCollisionEnter(Collision other)
	{
		// The isDie guard makes repeated contacts count once. The absolute value means a reversing
		// car also kills.
		if(!isDie && other.gameObject.layer==LayerMask.NameToLayer("PlayerCar") && Mathf.Abs(PlayerCarController.instance.currentSpeed)>5)
		{
			isDie=true;
			OnDie();
		}
		
	}
		
	public void OnDie()
	{	
		ringflag.gameObject.SetActiveRecursively(false);
		MonoInstance<AudioController>.instance.play(AudioType.CAR_CRASH_HUMAN);
		if(isgirl==true){
			MonoInstance<AudioController>.instance.play(AudioType.CRASH_GIRL);
		}else{
			MonoInstance<AudioController>.instance.play(AudioType.CRASH_BOY);
		}
        // Compares the enum's numeric values, so Low, Medium and High take the ragdoll path and
        // Worst plays the clip.
        if (GlobalInf.CurrentQuality >= Quality.Low)
        {

            // The hidden animated body stops colliding and falling while the ragdoll, parented to
            // it, takes over.
            transform.collider.enabled = false;
            m_rigidbody.useGravity = false;
            if (ragDollObj == null)
            {
                ragDollObj = RagDollPool.instance.GetGuestRagdoll(ragdollnum);
            }
            if (ragDollObj != null)
            {
                ragDollObj.transform.parent = m_transform;

                ragDollObj.transform.localPosition = Vector3.zero;
                ragDollObj.transform.localRotation = Quaternion.identity;

                // Copies the animated pose onto the ragdoll before the swap, so the body continues
                // from the same posture.
                SetChildPos(anima.transform, ragDollObj.transform);

                anima.gameObject.SetActiveRecursively(false);
                ragDollObj.SetActiveRecursively(true);
            }
            else
            {
                // Falls back to the clip when the pool returns no ragdoll.
                anima.Play("die",PlayMode.StopAll);
            }
        }
        else
        {
            anima.Play("die",PlayMode.StopAll);
        }

        Invoke("destroytheguest", 2f);
		// A hit after the delivery only adds to the crash count, and the walk stops. A hit before
		// it ends the round.
		if(islater==true)
		{
			GameController.instance.curMode.CrashPersonNum+=1;
			islater=false;
		}else{
			GameController.instance.curMode.timestop=true;
			// Only the first death in a round schedules gameover.
			if(PlayerCarState.instance.CurrentState!=PLAYERCARSTATE.GAMEOVER)
			{
				PlayerCarState.instance.CurrentState=PLAYERCARSTATE.GAMEOVER;
				Invoke ("gameover",2f);
			}
		}
    }
	public void destroytheguest()
	{
		// Mirrors the quality test in OnDie, which is the only place a ragdoll is taken from the
		// pool.
		if(ragDollObj!=null && GlobalInf.CurrentQuality >= Quality.Low)
		{
			RagDollPool.instance.RecycleGuestRadoll(ragDollObj);
			ragDollObj=null;
		}
		
		gameObject.SetActiveRecursively(false);
	}	
	public void gameover()
	{
		isDie=false;
		 if(GameController.gamemode == GAMEMODE.GUIDE)
        {
            FirstUIcontroller.instance.guidefailappear();
        }
		else{
			GameController.isTaskFinish=false;
			GameUIControllerNew.instance.GameOverUIEnter (0,1);
		}
			
	}
	/// <summary>
	/// Copies local positions and rotations recursively, pairing children by index. The target must
	/// have at least as many children, in the same order, as temp at every level.
	/// </summary>
	public void SetChildPos(Transform target,Transform temp)
	{
		temp.localPosition=target.localPosition;
		temp.localRotation=target.localRotation;
		for (int i = 0; i < temp.childCount; i++)
		{
			SetChildPos(target.GetChild (i),temp.GetChild (i));
		}
	}
	
	
}
