using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of one kind of building or street prop. GetObj hands out an active copy for the caller to
/// place; RecycleObj takes it back and hides it.
/// </summary>
public class BuildingPool : MonoBehaviour {

	public GameObject objPrefab;

	public List<GameObject> enableList = new List<GameObject>();
	public List<GameObject> disableList = new List<GameObject>();

	private GameObject tempobj;
	private StreetLight templight;

	public GameObject GetObj()
	{
		if (disableList.Count > 0)
		{
			tempobj = disableList[0];
			disableList.RemoveAt(0);
		}
		else
		{
			tempobj = Instantiate(objPrefab) as GameObject;
			tempobj.transform.parent = transform;
		}
		tempobj.SetActiveRecursively(true);
		// A street light sends itself back here once it has been knocked down.
		templight = tempobj.GetComponent<StreetLight>();
		if (templight != null)
		{
			templight.objPool = this;
		}
		enableList.Add(tempobj);
		return tempobj;
	}

	public void RecycleObj(GameObject obj)
	{
		obj.SetActiveRecursively(false);
		enableList.Remove(obj);
		if (!disableList.Contains(obj))
		{
			disableList.Add(obj);
		}
	}
}
