/*
 * Keeps an inspector-assigned list of material sets, each with appear, disappear and target
 * materials; Awake does nothing.
 */
using UnityEngine;
public class BuildingMatPoolList : MonoBehaviour
{
	public BuildingMatInfo[] matPoolList;
	void Awake()
	{
		
	}
	
}

[System.Serializable]
public class BuildingMatInfo
{
	public Material appearMat;
	public Material disappearMat;
	public Material targetMat;
}
