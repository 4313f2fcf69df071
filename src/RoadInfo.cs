using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// List-based road data; RoadInfoNew holds the same fields with a RoadPointNew array.
/// </summary>
public class RoadInfo : MonoBehaviour {

    public bool straitRoadFlag;					//is a straitRoad?
    public bool arrowRoad;						//is a arrow road?
    public List<RoadPointInfo> roadPointList;	//roadPoint of this road
    public float minSideWalkDis;				//the dis between middle of roads to sidewalk
    public float maxSideWalkDis;				//the dis between edge of roads to sidewalk

}
