/*
 * Edit-mode trigger: ticking runFlag makes the next Update clear it and call InitPool once.
 */
using UnityEngine;


[ExecuteInEditMode]
public class InitBuildingPool : MonoBehaviour {

	public bool runFlag = false;
	public BuildingPoolList poolList;

	void Update () {
		if( runFlag)
		{
			runFlag =false;
			InitPool();
			Debug.Log("run");
		}
	}

	public void InitPool()
	{
	}
}
