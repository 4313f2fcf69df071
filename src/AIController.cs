/*
 * Drives a pooled pedestrian NPC through a small state machine (walk, idle, dodge, die) whose
 * state objects share this controller's Animation and a reference back to it. Each LateUpdate
 * advances the current state, periodically hands the NPC back to NPCPoolController when it is far
 * from the player car, and fades the skin in after a reset. Walking wanders a graph of road
 * points, picking random links while avoiding the point just left, with each target offset to one
 * side of the road. Hitting the player car at speed leads to OnDie, which poses a pooled ragdoll
 * to match the animated skeleton or falls back to a die clip.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
	public bool isHaveRays = true;
	LayerMask layer = -1;

	Transform m_transform;
	public STATEInstance curState;
	public STATEInstance preState;	
	public WalkState walkState;
	public IdleState idleState;
	public DieState dieState;
	public DodgeState dodgeState; 
	public Vector3 moveDirection;
	public Animation anima;
	void Awake()
	{
		StateInit();
	}
	void Start()
	{
		dieFlag = false;
	}
	/// <summary>
	/// Runs from Awake, so every state has anima and ai set before ResetAI first calls ChangeState.
	/// </summary>
	void StateInit()
	{
		m_transform = transform;
		walkState.anima = anima ;
		idleState.anima = anima ;
		dieState.anima = anima ;
		dodgeState.anima = anima ;
		walkState.ai = this;
		idleState.ai = this;
		dieState.ai = this;
		dodgeState.ai = this;
	}
	public bool dieFlag; 
	public bool machinGunFlag; 
	public Vector3 moveTarget; //目标点
	public AIWayPointsCtl wayPoints; //该AI的路点信息

	public RoadPointNew curRoadPoint;
	public RoadPointNew preRoadPoint;
	
	public GameObject ragDollObj; //该角色的ragdoll 
	
	public GameObject skinObj; 
	public Material skinNormalMat; 
	public Material skinappearmat; 
	public bool appearFlag; 
	public float appearCount;
	void LateUpdate()
	{
		// CheckState runs only on every fourth LateUpdate (checkStateCount counts 1 to 4, then resets), while
		// the current state still updates every frame.
		checkStateCount ++;
		if(checkStateCount > 3)
		{		
			CheckState();
			checkStateCount = 0;
		}
		curState.MyUpdate();
		// The distance check is throttled to once per intervalTime seconds; NPCRecycleDIstance is
		// compared against a squared distance.
		countIntervalTime += Time.deltaTime ;
		if(countIntervalTime > intervalTime)
		{
			RecycleAI();
			countIntervalTime = 0; 
		}
		if(appearFlag)
		{
			appearCount += Time.deltaTime ;
			// Alpha rises by elapsed seconds, so the fade lasts about 0.95 s before the normal
			// material is restored.
			skinObj.renderer.sharedMaterial.color = new Color(1,1,1,appearCount);
			if(appearCount >= 0.95f)
			{
				skinObj.renderer.sharedMaterial = skinNormalMat; 
				appearFlag = false; 
				appearCount = 0;
			}
		}
		// cartouch stays set from a slow contact (see OnCollisionEnter), so an NPC still touching
		// the car dies once the car speeds up past 40.
		if(cartouch && PlayerCarController.instance.currentSpeed > 40)
		{
			OnDie();
			cartouch = false;
		}
	}
	public void RecycleAI()
	{	
		if(Vector3.SqrMagnitude(PlayerCarController.instance.m_transform.position - m_transform.position) > NPCPoolController.instance.NPCRecycleDIstance )
		{
			NPCPoolController.instance.RecycleAI(this);
		}
	}
	
	public  AIMovementMotor moveMotor;
	private bool cartouch; 
	RaycastHit hit; 
	Vector3 spos ;
	Vector3 epos; 
	float dis; 
	Vector3 dir; 
	public bool isgirl;
	public void AI()
	{
			// Both ends are pinned to height 0.7 so the ray stays horizontal whatever the target's
			// height.
			spos = m_transform.position; 
			spos.y = 0.7f; 
			epos = moveTarget; 
			epos.y = 0.7f;
			dir = (epos - spos).normalized;
			if (isHaveRays && GlobalInf.CurrentQuality>Quality.Worst)
			{       
				if (Physics.Raycast(spos,dir ,out hit ,100 ,layer))
				{
					if (hit.distance < 1)
					{
						// An obstacle closer than 1 unit turns the heading along its surface; a
						// wall with normal (0,0,-1) gives Cross = (1,0,0), sliding along +x.
						dir = Vector3.Cross(hit.normal,Vector3.up).normalized;
					}   
				}
				{
					// Blends toward the flat heading instead of snapping, at a rate of
					// Time.deltaTime * 10 per call.
					moveDirection = Vector3.Lerp(moveDirection , new Vector3(dir.x,0,dir.z).normalized ,Time.deltaTime * 10); 
				}
			}
			else
			{
				{
					moveDirection = Vector3.Lerp(moveDirection , new Vector3(dir.x,0,dir.z).normalized ,Time.deltaTime * 10);
				}
			}
			CheckPassWayPoint();
	}
	public void CheckPassWayPoint()
	{
		if(curRoadPoint != null)
		{
			// Once ToolFunction.InverseZ against the point's forward drops below 1, the point
			// counts as passed. Random.Range(0,5) yields 0 to 4, so only 4 (1 in 5) switches to
			// idle.
			if(ToolFunction.InverseZ(curRoadPoint.position,m_transform.position,curRoadPoint.forward) < 1)
			{
				moveTarget = GetNextWayPoint();
				if(Random.Range(0,5) > 3)
				{
					ChangeState(AISTATE.IDLE);
				}
			}
		}
		else
		{
			// Without a road point the NPC heads for the player car.
			moveTarget = PlayerCarController.instance.m_transform.position;
		}
	}
	public Vector3 GetNextWayPoint()
	{
		RoadPointNew temp = curRoadPoint;
		// Exits only on a non-null link other than preRoadPoint, so every road point reached needs
		// such a link.
		while( true )
		{
			RoadPointNew node = curRoadPoint.GetLinkPoint(Random.Range(0, curRoadPoint.linkPoint.Length ) );
			if ( node == null ) continue;
			
			if (node != preRoadPoint)
			{
				curRoadPoint = node;
				break;
			}
		}
		preRoadPoint = temp;
		return GetMoveTarget(m_transform.position); 
	}
	public Vector3 GetMoveTarget(Vector3 pos)
	{
		Vector3 tempv = Vector3.zero;
		// Keeps the NPC on its current side of the road, placing the target a random sidewalk
		// distance along or against the point's right axis.
		if(ToolFunction.isForward(pos - curRoadPoint.position,curRoadPoint.right))
		{
			tempv = curRoadPoint.position + curRoadPoint.right * Random.Range(curRoadPoint.roadInfo.minSideWalkDis ,curRoadPoint.roadInfo.maxSideWalkDis);
		}
		else
		{
			tempv = curRoadPoint.position - curRoadPoint.right * Random.Range(curRoadPoint.roadInfo.minSideWalkDis ,curRoadPoint.roadInfo.maxSideWalkDis);
		}
		return tempv; 
	}
	public void CheckState()
	{
		switch(curState.stateName)
		{
		case AISTATE.IDLE:
			IdleStateCheck();
			break;
		case AISTATE.WALK:
			WalkStateCheck();
			break;
		case AISTATE.DODGE:
			DodgeStateCheck();
			break;
		case AISTATE.DIE:
			DieStateCheck();
			break;
		}
	}
	public void DodgeStateCheck()
	{
		if(!dieFlag)
		{
			// Once dodging has lasted endTime, the NPC returns to whatever state it was in before.
			if(dodgeState.sumTime >= dodgeState.endTime)
			{
				ChangeState(preState.stateName);
			}
		}
	}
	public void IdleStateCheck()
	{
		if(curState.sumTime > 3)
		{
			ChangeState(AISTATE.WALK);
		}
	}
	public void WalkStateCheck()
	{
		// Steering is recomputed only here, so it runs on the throttled CheckState cadence.
		AI();
		walkState.direction = moveDirection;
	}
	public void DieStateCheck()
	{
		if(curState.sumTime > 3)
		{
			NPCPoolController.instance.RecycleAI(this);
		}
	}
	
	public void ChangeState(AISTATE newState)
	{
		// preState is recorded before exiting so DodgeStateCheck can go back to it; if newState
		// matches no case, the old state is re-entered.
		preState = curState;
		preState.MyExit();
		switch(newState)
		{
		case AISTATE.WALK:
			curState = walkState;
			break;
		case AISTATE.IDLE:
			curState = idleState;
			break;
		case AISTATE.DIE:
			curState = dieState;
			break;
		case AISTATE.DODGE:
			curState = dodgeState;
			break;
			
		}
		curState.MyEnter();
	}
	//死亡效果
	public void OnDie()
	{
		// Blocks repeat sounds and a double crash count; ResetAI clears the flag.
		if(dieFlag)
		{
			return;
		}
		MonoInstance<AudioController>.instance.play(AudioType.CAR_CRASH_HUMAN); 
		GameController.instance.curMode.CrashPersonNum ++ ; 
		dieFlag = true;
		if(isgirl)
		{
			MonoInstance<AudioController>.instance.play(AudioType.CRASH_GIRL); 
		}
		else
		{
        	MonoInstance<AudioController>.instance.play(AudioType.CRASH_BOY); 
		}
        ChangeState(AISTATE.DIE);
		if(Quality.Worst < GlobalInf.CurrentQuality)
		{
			collider.enabled = false;
			rigidbody.useGravity = false; 
			if(ragDollObj == null)
			{
				// A ragdoll is fetched once by ragdollindex and kept for later deaths; if the pool
				// returns null, the die clip plays instead.
				ragDollObj = RagDollPool.instance.GetNpcRagdoll(ragdollindex); 
				if(ragDollObj != null)
					ragDollObj.transform.localScale = new Vector3(1,1,1);
			}
			if(ragDollObj != null)
			{
				ragDollObj.transform.parent = m_transform; 
				ragDollObj.transform.localPosition = Vector3.zero; 
				ragDollObj.transform.localRotation = Quaternion.identity; 
				// Copies the current animated pose into the ragdoll so the body continues from the
				// same posture.
				SetChildPos(anima.transform ,ragDollObj.transform); 
				anima.gameObject.SetActiveRecursively(false);
				ragDollObj.SetActiveRecursively(true);
			}
			else
			{
				anima.Play("die",PlayMode.StopAll);
			}
		}
		else
		{
			anima.Play("die",PlayMode.StopAll);
		}
	}
	public void SetChildPos(Transform target,Transform temp)
	{
		temp.localPosition = target.localPosition ;
		temp.localRotation = target.localRotation ;
		// Pairs children by index, so the ragdoll hierarchy must mirror the animated one.
		for(int i = 0 ; i < target.childCount ; i ++)
		{
			SetChildPos(target.GetChild(i), temp.GetChild(i));
		}
	}
	public void ResetAI(RoadPointNew cPoint, RoadPointNew pPoint,Vector3 pos)
	{	
		gameObject.SetActiveRecursively(true);
		m_transform.position = pos; 
		m_transform.forward = (cPoint.position - pos).normalized ; 
		// Random.Range(0,3) gives 0, 1 or 2: walk two times in three, idle otherwise.
		if(Random.Range(0,3) > 0)
		{
			ChangeState(AISTATE.WALK); 
		}
		else
		{
			ChangeState(AISTATE.IDLE); 
		}
		dieFlag = false;
		curRoadPoint = cPoint;
		preRoadPoint = pPoint;
		// The first target uses the new road point, on the side the NPC spawned.
		moveTarget = GetMoveTarget(m_transform.position);
		ResetAppear();
	}
	public void ResetAppear()
	{
		skinObj.renderer.sharedMaterial = skinappearmat ; 
		skinObj.renderer.sharedMaterial.color = new Color(1,1,1,0f);
		appearFlag = true; 
		appearCount = 0;
	}
	public int ragdollindex; 
	public float intervalTime;
	private float countIntervalTime;
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
		{
			cartouch = true;
			// Above 30 in absolute speed the NPC dies at once; slower contact only sets cartouch.
			if(Mathf.Abs(PlayerCarController.instance.currentSpeed) > 30f)
			{
				cartouch = false;
				OnDie();
			}
		}
	}
	void OnCollisionExit(Collision other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
		{
			cartouch = false;
		}
	}
	private int checkStateCount;
}
[System.Serializable]
public class DieState : STATEInstance
{
	public override void MyEnter()
	{
		base.MyEnter();
		stateName = AISTATE.DIE;
	}
}
[System.Serializable]
public class IdleState : STATEInstance
{
	public override void MyEnter()
	{
		base.MyEnter();
		stateName = AISTATE.IDLE;
		if(anima != null)
		{
			// Crossfades to the clip chosen by animaIndex, skipped when no Animation is assigned.
			anima.CrossFade(animaClip[animaIndex].name);
		}
	}
}
