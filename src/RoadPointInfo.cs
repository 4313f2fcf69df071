using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Road point of the older List-based road data (RoadInfo, CrossingPoint, MapInfo), one object per
/// point, so its position is its transform's. RoadPointNew replaces it.
/// </summary>
public class RoadPointInfo : MonoBehaviour
{
    public RoadInfo roadInfo;                   //the road this point belongs to
    public List<RoadPointInfo> linkPoint;       //neighbouring points
    public List<float> roadDistance;            //length of each link, same order as linkPoint
}
