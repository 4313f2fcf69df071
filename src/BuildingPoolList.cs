/*
 * Component exposing a list of BuildingPool objects assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingPoolList : MonoBehaviour 
{
	public List<BuildingPool> poolList;
}
