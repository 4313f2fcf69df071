/*
 * In edit mode, ticking isrun walks every building entry in each block of each line of BMDN, takes
 * an object from the pool chosen by the entry's index and places it at the entry's stored position
 * and rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class buildingpoolEdit : MonoBehaviour {

	public BlockMapDateNew BMDN;
	public BuildingPoolList BPL;
	public bool isrun;
	GameObject tempObj;
	// Update is called once per frame
	void Update () 
	{
		if(isrun)
		{
			showbuilding();
			isrun = false;
		}
	}
	
	public void showbuilding()
	{
		// line -> bl -> buildinglist -> index
		for(int i=0;i<BMDN.blockLine.Length;i++)
		{
			for(int j=0;j<BMDN.blockLine[i].blockLine.Length;j++)
			{
				for(int k=0;k<BMDN.blockLine[i].blockLine[j].buildingList.Length;k++)
				{
					tempObj = BPL.poolList[BMDN.blockLine[i].blockLine[j].buildingList[k].index].GetObj();
					tempObj.transform.position = BMDN.blockLine[i].blockLine[j].buildingList[k].position;
					tempObj.transform.eulerAngles = BMDN.blockLine[i].blockLine[j].buildingList[k].rotation;

				}
			}
		}
	}
}
