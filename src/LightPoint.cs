/*
 * Serializable holder of two road point lists, crossing points and dummy crossing points, both
 * starting empty.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class LightPoint {

	public List<RoadPointInfo> CrossPoint = new List<RoadPointInfo>();
	public List<RoadPointInfo> dummyCrossPoint = new List<RoadPointInfo>();
}
