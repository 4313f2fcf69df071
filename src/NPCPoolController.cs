/*
 * Pools NPC AI controllers: GetNPC reuses a disabled one or, below a quality-based cap,
 * instantiates a new one from the prefab list, then resets it at the given road points and
 * position. RecycleAI hands any ragdoll back to the ragdoll pool, moves the NPC to the disabled
 * list and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
public class NPCPoolController : MonoBehaviour {
	public static NPCPoolController instance;
	
	public List<AIController> enableAIList;
	public List<AIController> disableAIList;
	AIController tempAI;
	
	public float NPCRecycleDIstance;
	public CitySenceController citycon;
	
	public List<AIController> npcObjPrefabs;
	GameObject tempnpcObj;
	AIController tempAIjs;
	public int CurPhonetypeAINum;
	
	int AIcurnum;
	void Awake () {
		if(instance==null)
		{
			instance=this;
			
		}
		// Squared distance, (2 × produce distance)², for comparison with sqrMagnitude; a produce
		// distance of 10 gives 400.
		instance.NPCRecycleDIstance=citycon.npcProduceDistance*citycon.npcProduceDistance*4;
		
	}
	
	void OnDestroy()
	{
		instance=null;
	}
	void Start () {
		AIcurnum=0;
		
		switch(GlobalInf.CurrentQuality)
		{
		case Quality.Worst:
			CurPhonetypeAINum=5;
			break;
		case Quality.Low:
			CurPhonetypeAINum=7;
			break;
		case Quality.Medium:
			CurPhonetypeAINum=10;
			break;
		case Quality.High:
			CurPhonetypeAINum=15;
			break;
		default:
			break;
			
		}
		// Only qualities above Worst create the ragdoll pool, which starts inactive.
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			GameObject go=(GameObject)Instantiate(Resources.Load("ragdollpool/RagDollPool") as GameObject);
			
			go.SetActiveRecursively(false);
		}
		
	}
	
	
	
	
	public void GetNPC(RoadPointNew curPoint,RoadPointNew prePoint,Vector3 pos)
	{
		if(npcObjPrefabs.Count==0)
		{
			return;
			
		}
		// A spot already crowded by an active NPC gets no spawn.
		if(!CheckEmpty(pos))
		{
			return;
		}
		
		if(disableAIList.Count>0)//cache pool
		{
			tempAI=disableAIList[0];
			disableAIList.RemoveAt(0);
			enableAIList.Add(tempAI);
			tempAI.ResetAI(curPoint,prePoint,pos);
		}
		
		else//new
		{
			if(AIcurnum<CurPhonetypeAINum)
			{
				// Prefabs are cycled by the number created so far; with 3 prefabs the fourth NPC
				// uses the first prefab again.
				tempAI=(AIController)(Instantiate(npcObjPrefabs[AIcurnum%npcObjPrefabs.Count]));
				AIcurnum++;
				tempAI.transform.parent=transform;
				enableAIList.Add(tempAI);
				tempAI.ResetAI(curPoint,prePoint,pos);
			}
			
		}
		
		
	}
	
	
	public void RecycleAI(AIController ai)
	{
		if(ai.ragDollObj!=null)
		{
			RagDollPool.instance.RecycleNpcRagdoll(ai.ragDollObj);
			ai.ragDollObj=null;
		}
		enableAIList.Remove(ai);
		disableAIList.Add(ai);
		
		ai.collider.enabled=true;
		ai.rigidbody.useGravity=true;
		ai.gameObject.SetActiveRecursively(false);
	}
	
	public bool CheckEmpty(Vector3 pos)
	{
		for(int i=0;i<enableAIList.Count;i++)
		{
			// Squared comparison, so the blocking radius is about 5.5 units.
			if((enableAIList[i].transform.position-pos).sqrMagnitude<30)
			{
				return false;
			}
			
		}
		return true;
		
	}
}
