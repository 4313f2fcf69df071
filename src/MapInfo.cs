using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the map's road point list; Start and Update are empty.
/// </summary>
public class MapInfo : MonoBehaviour {

	public List<RoadPointInfo> list;	//point list of the map
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
