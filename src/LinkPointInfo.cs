using UnityEngine;

/// <summary>
/// One link of a RoadPointNew: the neighbour is road.roadPointList[pointIndex].
/// </summary>
[System.Serializable]
public class LinkPointInfo
{
    public RoadInfoNew road;
    public int pointIndex;
}
