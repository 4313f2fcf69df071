/*
 * Handles a roadside character that dies when the player's car hits it above a speed threshold. It
 * plays crash sounds, then either swaps in a pooled ragdoll posed like its model (when quality
 * allows) or plays a die animation, and hides itself two seconds later. Unlike a guest, its death
 * stops the timer, switches the car state to game over and calls gameover two seconds later, which
 * opens the guide failure screen or the game-over UI.
 */
using UnityEngine;

public class ExpressMan : MonoBehaviour
{
	private Transform m_transform;
	private Rigidbody m_rigidbody;
	
	public Animation anima;
	public Transform boot;
	public Transform ringflag;
	
	public GameObject ragDollObj;
	
	public bool isDie;
	public bool isgirl;
	public bool iskuaidi;
	
	/// <summary>
	/// Turns the collider and gravity back on after OnDie switched them off, so a reused object
	/// starts solid.
	/// </summary>
	void OnEnable ()
	{
		this.collider.enabled = true;
		m_rigidbody.useGravity = true;
	}
	
	// Use this for initialization
	void Awake ()
	{
		m_transform = transform;
		m_rigidbody = rigidbody;
		// Only vertical movement is left, so a car cannot shove or topple the body.
		m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX
			| RigidbodyConstraints.FreezePositionZ;
	}
	void Start()
	{
		isDie = false;
	}
	
	void OnCollisionEnter (Collision other)
	{
		// Speed is taken as an absolute value, so reversing at -6 also counts.
		if (other.gameObject.layer == LayerMask.NameToLayer ("PlayerCar") && Mathf.Abs (PlayerCarController.instance.currentSpeed) > 5f) {
			isDie=true;
			OnDie ();
		}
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
		if (GlobalInf.CurrentQuality > Quality.Worst) {
			ragDollObj = RagDollPool.instance.GetkeypersonRagdoll (iskuaidi);
			if (ragDollObj != null) {
				this.collider.enabled = false;
				m_rigidbody.useGravity = false;
				ragDollObj.transform.parent = m_transform;
				ragDollObj.transform.localPosition = Vector3.zero;
				ragDollObj.transform.localRotation = Quaternion.identity;
				SetChildPos (boot, ragDollObj.transform);
				boot.gameObject.SetActiveRecursively (false);
				ragDollObj.SetActiveRecursively (true);
			} else {
				anima.Play ("die", PlayMode.StopAll);
			}
		} else {
			anima.Play ("die", PlayMode.StopAll);
		}
		
		Invoke ("destroytheguest", 2f);
		
		GameController.instance.curMode.timestop = true;
		
		// Keeps gameover from being scheduled twice once the run has already ended.
		if (PlayerCarState.instance.CurrentState != PLAYERCARSTATE.GAMEOVER) {
			PlayerCarState.instance.CurrentState = PLAYERCARSTATE.GAMEOVER;
			Invoke ("gameover", 2f);
		}
	}
	
	public void gameover ()
	{
		isDie = false;
		
		if (GameController.gamemode == GAMEMODE.GUIDE) {
			FirstUIcontroller.instance.guidefailappear ();
		} else {
			GameController.isTaskFinish=false;
			GameUIControllerNew.instance.GameOverUIEnter(0,1);
		}
	}
	
	public void destroytheguest ()
	{
		if (ragDollObj != null && GlobalInf.CurrentQuality > Quality.Worst) {
			RagDollPool.instance.RecycleKeypersonRagdoll (iskuaidi);
		}
		this.gameObject.SetActiveRecursively (false);
	}
	
	/// <summary>
	/// Copies each local pose down the hierarchy, pairing children by index, so both trees must
	/// share one layout.
	/// </summary>
	public void SetChildPos (Transform target, Transform temp)
	{
		temp.localPosition = target.localPosition;
		temp.localRotation = target.localRotation;
		for (int i=0; i<target.childCount; i++) {
			SetChildPos (target.GetChild (i), temp.GetChild (i));
		}
	}
}
