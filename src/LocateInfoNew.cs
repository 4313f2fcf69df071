using UnityEngine;

/// <summary>
/// Where something sits on the road graph: between the neighbouring points point1 and point2 of
/// one road, distanceFromPoint1 along the road from point1.
/// </summary>
[System.Serializable]
public class LocateInfoNew
{
    public RoadPointNew point1;
    public RoadPointNew point2;
    public float distanceFromPoint1;
}
