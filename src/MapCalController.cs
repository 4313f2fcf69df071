/*
 * Walks the road-point graph and picks spots beside the player's road. GetAroundPointSmallPhone
 * steps from a point along its links, avoiding the point it came from, and adds each step's length
 * until the sum reaches fromdis. It stores that sum for GetDistanceSmallPhone to return.
 * GetGuestPos returns pairs of positions 13 units to either side of the player's current road,
 * each one facing back across the road.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapCalController : MonoBehaviour {
    public static MapCalController instance;
    /// <summary>
    /// Distance covered by the latest walk; only GetAroundPointSmallPhone writes it.
    /// </summary>
    float curfromdis;
	void Awake()
	{
		if(instance == null)
			instance = this;        
	}
	void OnDestroy()
	{
		if(instance == this)
			instance = null;

	}

    /// <summary>
    /// Example: fromdis 50 with steps of 20, 20 and 20 gives sums 20, 40 and 60, so the third point
    /// is returned and GetDistanceSmallPhone reports 60, not 50. A fromdis of zero or less returns
    /// pointstart with a distance of 0.
    /// </summary>
    public RoadPointNew GetAroundPointSmallPhone(RoadPointNew pointstart, float fromdis)
    {
        curfromdis = 0;

        RoadPointNew nextpoint = new RoadPointNew();
        RoadPointNew lastpoint = new RoadPointNew();
        List<RoadPointNew> ListPoint = new List<RoadPointNew>();

        RoadPointNew outpoint = new RoadPointNew();


        nextpoint = pointstart;
        lastpoint = pointstart;
        print(nextpoint.roadInfo);

        // The loop ends once distance builds up. Where no link qualifies, the walk stays one round
        // at the point, and may then turn back; where still none does, it stops there.
        while (fromdis > curfromdis)
        {
            // At a two-link point the walk takes link 0, unless link 0 leads back to the previous
            // position, in which case it takes link 1.
            if (nextpoint.linkPoint.Length == 2)
            {
                if (lastpoint.position != nextpoint.linkPoint[0].road.roadPointList[nextpoint.linkPoint[0].pointIndex].position)
                {
                    outpoint = nextpoint.linkPoint[0].road.roadPointList[nextpoint.linkPoint[0].pointIndex];
                }
                else
                {
                    outpoint = nextpoint.linkPoint[1].road.roadPointList[nextpoint.linkPoint[1].pointIndex];
                }
            }
            else
            {
                outpoint = nextpoint;
                for (int i = 0; i < nextpoint.linkPoint.Length; i++)
                {
                    // Elsewhere it takes the first link that has a nonzero roadDistance and does
                    // not lead back to the previous position.
                    if (nextpoint.roadDistance[i] != 0 && lastpoint.position != nextpoint.linkPoint[i].road.roadPointList[nextpoint.linkPoint[i].pointIndex].position)
                    {
                        outpoint = nextpoint.linkPoint[i].road.roadPointList[nextpoint.linkPoint[i].pointIndex];
                        break;
                    }
                }
                if (outpoint == nextpoint && lastpoint == nextpoint)
                {
                    break;
                }
            }

            curfromdis += Vector3.Distance(nextpoint.position, outpoint.position);

            lastpoint = nextpoint;
            nextpoint = outpoint;
        }

        return nextpoint;
    }

    public float GetDistanceSmallPhone()
    {
        return curfromdis;
    }

    public List <PosInfo> GetGuestPos()
    {
        // Offset from the road's point line to each side, in world units.
        float roadHalfWidth = 13f;
        List<PosInfo> posinfo = new List<PosInfo>();
        RoadInfoNew tempRoad1 = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo;

        // A six-point road gives one pair, at the midpoint of points 2 and 3. A longer road gives
        // one pair per point from index 2 to Length - 3, so 8 points give 4 pairs. Shorter roads
        // give an empty list.
        if (tempRoad1.roadPointList.Length == 6)
        {
            PosInfo tempInfo;
            tempInfo = new PosInfo();
            tempInfo.pos = (tempRoad1.roadPointList[2].position + tempRoad1.roadPointList[3].position) * 0.5f + tempRoad1.roadPointList[2].right * roadHalfWidth;
            // The right-side spot faces -right and the left-side spot faces +right, so both face
            // back across the road.
            tempInfo.forw = -tempRoad1.roadPointList[2].right;
            // PosInfo is a struct, since its fields are set without new, so Add stores a copy and
            // reusing tempInfo leaves earlier entries unchanged.
            posinfo.Add(tempInfo);

            tempInfo.pos = (tempRoad1.roadPointList[2].position + tempRoad1.roadPointList[3].position) * 0.5f - tempRoad1.roadPointList[2].right * roadHalfWidth;
            tempInfo.forw = +tempRoad1.roadPointList[2].right;
            posinfo.Add(tempInfo);
        }
        else if (tempRoad1.roadPointList.Length > 6)
        {
            for (int j = 2; j < tempRoad1.roadPointList.Length - 2; j++)
            {
                PosInfo tempInfo;
                tempInfo.pos = tempRoad1.roadPointList[j].position + tempRoad1.roadPointList[j].right * roadHalfWidth;
                tempInfo.forw = -tempRoad1.roadPointList[j].right;
                posinfo.Add(tempInfo);
                tempInfo.pos = tempRoad1.roadPointList[j].position - tempRoad1.roadPointList[j].right * roadHalfWidth;
                tempInfo.forw = tempRoad1.roadPointList[j].right;
                posinfo.Add(tempInfo);
            }
        }

        return posinfo;

    }
}
