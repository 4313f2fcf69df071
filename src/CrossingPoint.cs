using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Crossing node linking road points and neighbouring crossings with distances.
/// </summary>
public class CrossingPoint : MonoBehaviour {

	public List<RoadPointInfo> linkPoint;			//Lindiang to road points
	public List<CrossingPoint> linkCrossingPoint;	//Lindiang to crossing points
	public List<float> linkDis;						//dis to crossing points
}
