using UnityEngine;
/// <summary>
/// Road points plus sidewalk range: min from the road middle, max from its edge.
/// </summary>
public class RoadInfoNew : MonoBehaviour {

    public RoadPointNew[] roadPointList;		//roadPoint of this road
    public bool straitRoadFlag;					//is a straitRoad?
    public bool arrowRoad;						//is a arrow road?
    public float minSideWalkDis;				//the dis between middle of roads to sidewalk
    public float maxSideWalkDis;				//the dis between edge of roads to sidewalk

}
