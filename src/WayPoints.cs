/*
 * Holds waypoint transforms and caches their count in length on Awake.
 */
using UnityEngine;
public class WayPoints : MonoBehaviour {
	
	public Transform[] points;
	public int length;
	void Awake () {
		length=points.Length;
	}
	
	
}
