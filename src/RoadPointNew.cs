using UnityEngine;

/// <summary>
/// One point of a road in the road graph. A plain serialized class cannot hold a reference to
/// another one, so each neighbour is kept as a link (road, index into its roadPointList).
/// roadDistance[i] is the road length of link i; 0 marks a link that walks skip at junctions. A
/// blank new RoadPointNew() has no roadInfo.
/// </summary>
[System.Serializable]
public class RoadPointNew
{
    public Vector3 position;
    public Vector3 forward;                 //direction of the road at this point
    public Vector3 right;                   //across the road, toward the kerb side
    public RoadInfoNew roadInfo;            //the road this point belongs to
    public LinkPointInfo[] linkPoint;       //neighbouring points, on this road or across a crossing
    public float[] roadDistance;            //length of each link, same order as linkPoint

    /// <summary>
    /// The point that link i leads to, or null when the link is missing or points outside its
    /// road.
    /// </summary>
    public RoadPointNew GetLinkPoint(int i)
    {
        if (linkPoint == null || i < 0 || i >= linkPoint.Length)
        {
            return null;
        }
        LinkPointInfo link = linkPoint[i];
        if (link == null || link.road == null || link.road.roadPointList == null)
        {
            return null;
        }
        if (link.pointIndex < 0 || link.pointIndex >= link.road.roadPointList.Length)
        {
            return null;
        }
        return link.road.roadPointList[link.pointIndex];
    }
}
