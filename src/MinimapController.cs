/*
 * Turns the player's road location and a target into the route ends and projected player and
 * target positions that the minimap draws a path between. Findclickwaypoint refreshes the player
 * location on VirtualminiMapController and takes the target from CurPoint or by lookup. When both
 * are on one road it uses the index helpers; for different roads it picks segment ends from
 * Findwayedit's result. The results are written into the Minimap fields before drawpathline runs.
 */
using UnityEngine;

public class MinimapController : MonoBehaviour {
	
	public static MinimapController instance;
	
	public Minimap minimap;
   
    /// <summary>
    /// Route ends and projected positions from the latest Findclickwaypoint call, also copied into
    /// minimap.
    /// </summary>
    public RoadPointNew startp;
    public RoadPointNew endp;
	public Vector3 playerpos;
	public Vector3 clickpos;
	
	public LocateInfoNew preendlocateInfo;
	void Awake()
	{
		if(instance == null)
			instance = this;        
	}
	void OnDestroy()
	{
		instance = null;

	}
    
	
	/// <summary>
	/// Works out the route ends for the minimap path from the player to targetpos, using CurPoint when
	/// it has a road.
	/// </summary>
	public void Findclickwaypoint(Vector3 targetpos, RoadPointNew CurPoint)
	{
		// The city map's player location is copied over before GetPlayerLocation runs with the
		// car's position; the fields read next are whatever that call leaves behind.
		VirtualminiMapController.instance.playerLocation.point1 = CitySenceController.instance.virtualMapController.playerLocation.point1;
		VirtualminiMapController.instance.playerLocation.point2 = CitySenceController.instance.virtualMapController.playerLocation.point2;
		VirtualminiMapController.instance.playerLocation.distanceFromPoint1 = CitySenceController.instance.virtualMapController.playerLocation.distanceFromPoint1;
		
		VirtualminiMapController.instance.GetPlayerLocation(PlayerCarController.instance.m_transform.position);
			
		
		
		RoadPointNew start1 = VirtualminiMapController.instance.playerLocation.point1;
		RoadPointNew start2 = VirtualminiMapController.instance.playerLocation.point2;
		float disfromstart1 = VirtualminiMapController.instance.playerLocation.distanceFromPoint1;
		
		startp = VirtualminiMapController.instance.playerLocation.point1;		// just a temp
		
		// A target point that has a road is used as is: both ends are that point, the offset is 0
		// and targetFlag is false, so the route is always worked out.
		if (CurPoint.roadInfo != null)
		{
			VirtualminiMapController.instance.targetLocation.point1 = CurPoint;
			VirtualminiMapController.instance.targetLocation.point2 = CurPoint;
			VirtualminiMapController.instance.targetLocation.distanceFromPoint1 = 0;
			VirtualminiMapController.instance.targetFlag = false;
		}
		else
		{
			
			VirtualminiMapController.instance.GetTargetLocation(targetpos);
		}


		// When targetFlag is true, minimap keeps its earlier ends and positions, but drawpathline
		// still runs.
		if (VirtualminiMapController.instance.targetFlag == false)
		{
			endp = VirtualminiMapController.instance.targetLocation.point1;
			RoadPointNew end1 = VirtualminiMapController.instance.targetLocation.point1;
			RoadPointNew end2 = VirtualminiMapController.instance.targetLocation.point2;
			float disfromend1 = VirtualminiMapController.instance.targetLocation.distanceFromPoint1;
			
			// Compares the first point of each location's segment, so both points must lie on the
			// same road.
			if(startp.roadInfo == endp.roadInfo)
			{
				int rp1count=0;
				int rp2count=0;
				
				// Finds each point's index in its road's list; a point that is not found leaves
				// the index at 0.
				for (int i = 0; i <start1.roadInfo.roadPointList.Length; i++)
				{			
					if (start1 == start1.roadInfo.roadPointList[i])
					{
						rp1count = i;
					}
					if (start2 == start1.roadInfo.roadPointList[i])
					{
						rp2count = i;
					}
				}
				
				int rp3count =0;
				int rp4count =0;
				for (int i = 0; i<end1.roadInfo.roadPointList.Length; i++)
				{ 
					if (end1 == end1.roadInfo.roadPointList[i])
					{
						rp3count = i;
					}
					if (end2 == end1.roadInfo.roadPointList[i])
					{
						rp4count = i;
					}
				}
				
				// For different segments on one road, the route runs between their nearer ends;
				// e.g. player segment (4, 5) and target segment (1, 2) give FindMidNum = (4, 2).
				if(doubleNotEqual(rp1count, rp2count, rp3count, rp4count))
				{
					Vector2 midindex;
				
					midindex = FindMidNum(rp1count, rp2count, rp3count, rp4count);
					
					startp = start1.roadInfo.roadPointList[(int)midindex.x];
					endp = end1.roadInfo.roadPointList[(int)midindex.y];
				}
				else
				{
					// For the same segment in either order, start and end are one point at index
					// rp1count; e.g. (3, 4) and (4, 3) give 3.
					int same = findSameNum(rp1count, rp2count, rp3count, rp4count);
					startp = start1.roadInfo.roadPointList[same];
					endp = end1.roadInfo.roadPointList[same];
				}

				// playerpos lies disfromstart1 from start1 along its forward axis on the car's
				// side; an angle over 90° means the car is behind start1, so the offset is
				// subtracted.
				Vector3 dirplay = PlayerCarController.instance.m_transform.position- start1.position;					// player pos
				Vector3 forwplay = start1.forward;
				float anglestartplay = Vector3.Angle(forwplay, dirplay);
				if (anglestartplay > 90)
				{
                    playerpos = start1.position - disfromstart1 * start1.forward;
				}
				else
				{
                    playerpos = start1.position + disfromstart1 * start1.forward;
				}

				// clickpos is placed the same way on the target segment, from targetpos and
				// disfromend1.
				dirplay = targetpos-end1.position;					// end pos
				forwplay = end1.forward;
				anglestartplay = Vector3.Angle(forwplay, dirplay);
				if (anglestartplay > 90)
				{
                    clickpos = end1.position - disfromend1 * end1.forward;
				}
				else
				{
                    clickpos = end1.position + disfromend1 * end1.forward;
				}

				minimap.clickpos = clickpos;
                minimap.start = startp;
                minimap.end = endp;
				minimap.playerpos = playerpos;
			}
			else
			{
				Vector2 crosspoint = Findwayedit.instance.FindTwoWayShortCrosspoint(startp, endp);
				
				int rp1count=0;
				int rp2count=0;
				
				for (int i = 0; i <start1.roadInfo.roadPointList.Length; i++)
				{			
					if (start1 == start1.roadInfo.roadPointList[i])
					{
						rp1count = i;
					}
					if (start2 == start1.roadInfo.roadPointList[i])
					{
						rp2count = i;
					}
				}
				
				// crosspoint.x of 0 picks the lower-index end of the player's segment, and any
				// other value picks the higher-index end; crosspoint.y does the same for the
				// target segment below.
				if (crosspoint.x == 0)
				{
					if (rp1count > rp2count)
					{
						startp = start2;
					}
					else
					{
						startp = start1;
					}
				}
				else
				{
					if (rp1count > rp2count)
					{
						startp = start1;
					}
					else
					{
						startp = start2;
					}
				}
				
				Vector3 dirplay = PlayerCarController.instance.m_transform.position- start1.position;					// player pos
				Vector3 forwplay = start1.forward;
				float anglestartplay = Vector3.Angle(forwplay, dirplay);
				if (anglestartplay > 90)
				{
                    playerpos = start1.position - disfromstart1 * start1.forward;
				}
				else
				{
                    playerpos = start1.position + disfromstart1 * start1.forward;
				}

				// The counters are reused for the indices on the target segment.
				rp1count=0;
				rp2count=0;
				
				for (int i = 0; i <end1.roadInfo.roadPointList.Length; i++)
				{			
					if (end1 == end1.roadInfo.roadPointList[i])
					{
						rp1count = i;
					}
					if (end2 == end1.roadInfo.roadPointList[i])
					{
						rp2count = i;
					}
				}
				
				if (crosspoint.y == 0)
				{
					if (rp1count > rp2count)
					{
						endp = end2;
					}
					else
					{
						endp = end1;
					}
				}
				else
				{
					if (rp1count > rp2count)
					{
						endp = end1;
					}
					else
					{
						endp = end2;
					}
				}
				
				dirplay = targetpos-end1.position;					// end pos
				forwplay = end1.forward;
				anglestartplay = Vector3.Angle(forwplay, dirplay);
				if (anglestartplay > 90)
				{
                    clickpos = end1.position - disfromend1 * end1.forward;
				}
				else
				{
                    clickpos = end1.position + disfromend1 * end1.forward;
				}

				minimap.clickpos = clickpos;
                minimap.start = startp;
                minimap.end = endp;
				minimap.playerpos = playerpos;
			}
			
			
			
		}
        minimap.drawpathline();
	}


    /// <summary>
    /// Returns false when the two index pairs hold the same two values in either order, e.g. (3, 4)
    /// and (4, 3), and true otherwise.
    /// </summary>
    public bool doubleNotEqual(int a, int b, int c, int d)
    {
        if (a == c && b == d)
            return false;
        if (a == d && b == c)
            return false;
        return true;
    }

    /// <summary>
    /// x is the end of the a–b segment facing c–d, and y is the end of c–d facing a–b, chosen by
    /// whether a is above c; e.g. (1, 2, 4, 5) gives (2, 4).
    /// </summary>
    public Vector2 FindMidNum(int a, int b, int c, int d)
    {
        Vector2 temp = new Vector2();

        if (a > c)
        {
            if (a > b)
            {
                temp.x = b;
            }
            else
            {
                temp.x = a;
            }
            if (c > d)
            {
                temp.y = c;
            }
            else
            {
                temp.y = d;
            }
        }
        else
        {
            if (a > b)
            {
                temp.x = a;
            }
            else
            {
                temp.x = b;
            }
            if (c > d)
            {
                temp.y = d;
            }
            else
            {
                temp.y = c;
            }
        }

        return temp;
        
    }

    /// <summary>
    /// Returns a when it matches c or d, otherwise returns c.
    /// </summary>
    public int findSameNum(int a, int b, int c, int d)
    {
        if (a == c)
            return a;
        if (a == d)
            return a;
        return c;
    }
}
