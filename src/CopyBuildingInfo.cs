/*
 * Runs in edit mode: ticking runFlag makes the next Update clear it and call Copy once. Copy loops
 * over target's rows and cells, giving each target cell a new array filled element by element from
 * source's list, or null when source's list is null.
 */
using UnityEngine;

[ExecuteInEditMode]

public class CopyBuildingInfo : MonoBehaviour {

	public bool runFlag = false;
	public BlockMapDateNew source;
	public BlockMapDateNew target;

	void Update () {
		if( runFlag)
		{
			runFlag =false;
			Copy();
			Debug.Log("run");
		}
	}


	public void Copy()
	{
		// Source is indexed with target's sizes, so it needs at least as many rows and cells as
		// target.
		for(int i=0; i<target.blockLine.Length; i++)
		{
			for(int j=0; j<target.blockLine[i].blockLine.Length; j++)
			{
				target.blockLine[i].blockLine[j].buildingList = null;
				if(source.blockLine[i].blockLine[j].buildingList != null)
				{
	                target.blockLine[i].blockLine[j].buildingList = new BuildingInfo[source.blockLine[i].blockLine[j].buildingList.Length];
					for(int k=0; k<target.blockLine[i].blockLine[j].buildingList.Length; k++)
					{
						target.blockLine[i].blockLine[j].buildingList[k]  = source.blockLine[i].blockLine[j].buildingList[k];

					}
				}
			}
		}



	}

}
