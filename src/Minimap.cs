/*
 * Keeps a minimap in step with the player car and draws a route line on it. Update maps the car's
 * world x and z into minimap units, then places and turns the map, the frame and the player
 * marker, and keeps the destination flag pointing toward curDesPos. While isDrawLinePath is on,
 * updatePathpos turns VirtualminiMapController's player and target locations into start, end and
 * playerpos about every 0.3 s. DrawPathLine then passes those, with Findwayedit's path, to the
 * LineRenderer. minimapCamera sets the destination through setMinimapDes, and ClearThePath drops
 * it once the marker reaches the click flag.
 */
using System.Collections.Generic;
using UnityEngine;


public class Minimap : MonoBehaviour {
	public Transform minimap;
	public GameObject miniMapObj;
	public GameObject minimapPlayer;
	public Transform minimapframe;
	private Transform m_transform;
	private float playercarYangle;
	public Transform curDesFlag;
	/// <summary>
	/// Minimap-space radius: a destination farther than this is shown as a flag at this distance,
	/// in its direction.
	/// </summary>
	private float distanceofdes = 24f;

	public Vector3 curDesPos;
	public List<RoadPointNew> pathpoint;
	public RoadPointNew start;
	public RoadPointNew end;
	public Vector3 playerpos ;
	public Vector3 clickpos ;
	public LineRenderer linerenderer;
	public List<Vector3> tempList;
	private float x;
	private float y;

	private Vector3 dir;
	private bool ishavedes = false;
	public bool isDrawLinePath = false;
	private float drawtimecon = 0;
	public Transform clickflag;
	private float a;
	private float b;
	public List<Transform> minimapFlags;

	private RoadPointNew startp;
	private RoadPointNew endp;

	private Vector3 playerpostemp;

	private RoadPointNew tempone;
	private RoadPointNew temptwo;
	private float fromonedis;
	private RoadPointNew temp1one;
	private RoadPointNew temp1two;

	/// <summary>
	/// Indexes within the road's point list of the player's two points (s1, s2) and of the target's
	/// two points (e1, e2). A point that is not found leaves 0.
	/// </summary>
	private int s1;
	private int s2;
	private int e1;
	private int e2;
	private Vector2 st;
	private int et;
	private Vector3 forw;
	private Vector3 tardir;
	private float angleft;
	private Vector2 res;
	private int one;
	private int two;

	/// <summary>
	/// When true, Update turns the flags with the car heading. When false, turnrighttheflag sets
	/// them to a fixed 180.
	/// </summary>
	public bool isrotate = true;



	void Awake(){
		m_transform = transform;
		pathpoint = new List<RoadPointNew>();
	}

	void Update(){

        // World to minimap: take the offset from the block map start, add 200 on x and 100 on z,
        // then divide by 5. A car at startX + 300 gives x = (300 + 200) / 5 = 100.
        x = (PlayerCarController.instance.m_transform.position.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5;
        y = (PlayerCarController.instance.m_transform.position.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5;

        playercarYangle = PlayerCarController.instance.m_transform.eulerAngles.y;



        miniMapObj.transform.localPosition = new Vector3(x, -100, y);
        // LerpAngle with deltaTime * 8 eases the map toward the car heading and takes the short
        // way across 360. The player marker below snaps straight to the heading instead.
        miniMapObj.transform.localEulerAngles = new Vector3(90, Mathf.LerpAngle(miniMapObj.transform.localEulerAngles.y, playercarYangle, Time.deltaTime * 8f), 0);

        minimapframe.localPosition = new Vector3(x, -110, y);

        minimapPlayer.transform.localPosition = new Vector3(x, -396, y);
        minimapPlayer.transform.localEulerAngles = new Vector3(0, playercarYangle, 0);

        if (isrotate)
        {
            curDesFlag.localEulerAngles = new Vector3(0, Mathf.LerpAngle(curDesFlag.localEulerAngles.y, playercarYangle + 180, Time.deltaTime * 8f), 0);

            for (int i = 0; i < minimapFlags.Count; i++) {
                minimapFlags[i].localEulerAngles = new Vector3(0, playercarYangle + 180, 0);
            }
        }


        if (isDrawLinePath)
        {
            // The route is recomputed roughly every 0.3 s, and the timer restarts whether or not
            // drawing happened.
            drawtimecon += Time.deltaTime;

            if (drawtimecon >= 0.3f)
            {
				// Recomputes and draws only while end belongs to a road.
				if(end.roadInfo != null)
				{
			        updatePathpos();
                    DrawPathLine (start, end, playerpos, clickpos);
				}

                drawtimecon = 0f;
            }
            
        }


        if (ishavedes)
        {
            // Far destination: the flag sits exactly distanceofdes from the marker on the line to
            // curDesPos, at local height -105. Near destination: the flag moves to local (0, 100,
            // 0).
            if (Vector3.Distance(minimapPlayer.transform.position, curDesPos) >= distanceofdes)
            {
                dir = (curDesPos - minimapPlayer.transform.position).normalized;

                curDesFlag.position = minimapPlayer.transform.position + distanceofdes * dir;
                curDesFlag.localPosition = new Vector3(curDesFlag.localPosition.x, -105, curDesFlag.localPosition.z);
            }
            else
            {
                curDesFlag.localPosition = new Vector3(0,100,0);
            }
			// Within 10 units of the click flag, the route and the destination are cleared.
			if(Vector3.Distance(minimapPlayer.transform.position,clickflag.position) <= 10)
			{
				ClearThePath();
			}
        }
    }

    public void setMinimapDes(Vector3 curobjpos, bool isclick)
    {
        curDesPos = new Vector3(curobjpos.x, minimapPlayer.transform.position.y, curobjpos.z);
		clickflag.position = new Vector3(curobjpos.x, minimapPlayer.transform.position.y, curobjpos.z);

        ishavedes = true;

		// A flag pick passes false, so the click flag is hidden even though its position was just
		// set.
		if(!isclick)
		{
			clickflag.gameObject.SetActiveRecursively(false);
		}
		
    }

    /// <summary>
    /// Resets every minimap flag to a fixed 180 yaw, but only while isrotate is off; otherwise
    /// Update keeps turning them.
    /// </summary>
    public void turnrighttheflag()
    {
		if (!isrotate) {
			for (int i = 0; i < minimapFlags.Count; i++) {
				minimapFlags [i].localEulerAngles = new Vector3 (0, 180, 0);
			}
		}
    }

    public void drawpathline()
    {
		DrawPathLine (start,end,playerpos,clickpos) ;
    }


	public void DrawPathLine(RoadPointNew start, RoadPointNew end, Vector3 playerpos, Vector3 clickpos)
	{
		
		// Uses the same mapping as Update, plus this object's world position, so vertices are in
		// world space. Every vertex sits at this object's y - 400 + 3.
		a = (playerpos.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5  + m_transform.position.x;
		b = (playerpos.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5  + m_transform.position.z;
		Vector3 temp = new Vector3 (a, -400 + m_transform.position.y + 3, b);
		tempList.Clear();
		tempList.Add (temp);

		// When the ends are equal or end has no road, no route is requested and the line runs
		// straight from player to click.
		if(start != end && end.roadInfo != null)
		{
			pathpoint = Findwayedit.instance.Getpath (start,end);
			// i runs from 1 to Count and reads pathpoint[i - 1], so every route point is visited.
			for (int i = 1; i < pathpoint.Count+1; i++) 
			{
				a = (pathpoint[i-1].position.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5 + m_transform.position.x;
				b = (pathpoint[i-1].position.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5 + m_transform.position.z;
				temp = new Vector3 (a, -400 + m_transform.position.y + 3, b);
				// A point whose squared distance from the last vertex is below 1 is dropped, so
				// vertices don't stack.
				if (Vector3.SqrMagnitude (temp - tempList [tempList.Count - 1]) < 1) {
					continue;
				}
				tempList.Add (temp);
			}
		}

		a = (clickpos.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5 + m_transform.position.x;
		b = (clickpos.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5 + m_transform.position.z;
		temp = new Vector3 (a, -400 + m_transform.position.y + 3, b);
		tempList.Add (temp);

		linerenderer.SetVertexCount (tempList.Count);
		for (int k = 0; k < tempList.Count; k++) {
			linerenderer.SetPosition (k, tempList [k]);
		}

	}

	public void updatePathpos()
	{

		VirtualminiMapController.instance.GetPlayerLocation(PlayerCarController.instance.m_transform.position);
		tempone = VirtualminiMapController.instance.playerLocation.point1;
		temptwo = VirtualminiMapController.instance.playerLocation.point2;
		fromonedis = VirtualminiMapController.instance.playerLocation.distanceFromPoint1;

		startp = VirtualminiMapController.instance.playerLocation.point1;
		endp = VirtualminiMapController.instance.targetLocation.point1;

		temp1one = VirtualminiMapController.instance.targetLocation.point1;
		temp1two = VirtualminiMapController.instance.targetLocation.point2;


		#region same road



		// Same road: find both segments' point indexes, then pick the facing ends, or a single
		// shared point when both lie on one segment.
		if(startp.roadInfo ==  endp.roadInfo)
		{

			s1 = 0;
			s2 = 0;
			for(int i=0; i<tempone.roadInfo.roadPointList.Length; i++)
			{
				if(tempone==tempone.roadInfo.roadPointList[i] )
				{
					s1 = i;
				}

				if(temptwo==tempone.roadInfo.roadPointList[i] )
				{
					s2 = i;
				}
				
			}


			e1 = 0;
			e2 = 0;
			for(int i=0; i<temp1one.roadInfo.roadPointList.Length; i++)
			{
				if(temp1one==temp1one.roadInfo.roadPointList[i] )
				{
					e1 = i;
				}
				
				if(temp1two==temp1one.roadInfo.roadPointList[i] )
				{
					e2 = i;
				}
				
			}

			// This is false when both index pairs form the same segment in either order.
			// findSameNum then returns s1 for both ends, so start equals end and DrawPathLine
			// draws a straight line.
			if(doubleNotEqual(s1,s2,e1,e2))
			{

				st = FindMidNum(s1,s2,e1,e2);
				startp = tempone.roadInfo.roadPointList[(int)st.x];
				endp = temp1one.roadInfo.roadPointList[(int)st.y];
			}
			else
			{
				et = findSameNum(s1,s2,e1,e2);
				startp = tempone.roadInfo.roadPointList[et];
				endp = temp1one.roadInfo.roadPointList[et];
				
			}

			// An angle over 90 degrees between tempone.forward and the car's offset puts the car
			// behind tempone. playerpos then goes fromonedis backwards along forward; otherwise it
			// goes forwards.
			forw = PlayerCarController.instance.m_transform.position - tempone.position;
			tardir = tempone.forward;
			angleft = Vector3.Angle(tardir, forw);

			if(angleft > 90)
			{
				playerpostemp = tempone.position - fromonedis * tempone.forward;
			}
			else
			{
				playerpostemp = tempone.position + fromonedis * tempone.forward;
			}	

			

			start = startp;
			end = endp;
			playerpos = playerpostemp;

		}
		#endregion
		else
		{
			// Different roads: res.x == 0 starts at the player's lower-indexed point and any other
			// value starts at the higher one. res.y picks the target end the same way.
			res = Findwayedit.instance.FindTwoWayShortCrosspoint (startp, endp);
			
			
			one = 0;
			two = 0;
			for(int i=0; i<tempone.roadInfo.roadPointList.Length; i++)
			{
				if(tempone==tempone.roadInfo.roadPointList[i] )
				{
					one = i;
				}
				
				if(temptwo==tempone.roadInfo.roadPointList[i] )
				{
					two = i;
				}
				
			}
			
			if(res.x == 0)
			{
				
				if(one > two)
				{
					startp =  temptwo;
				}
				else
				{
					startp = tempone;
				}
				
				
			}
			else
			{
				if(one > two)
				{
					startp = tempone;
				}
				else
				{
					startp =  temptwo;
				}
				
			}


			forw = PlayerCarController.instance.m_transform.position - tempone.position;
			tardir = tempone.forward;
			angleft = Vector3.Angle(tardir, forw);
			
			if(angleft > 90)
			{
				playerpostemp = tempone.position - fromonedis * tempone.forward;
			}
			else
			{
				playerpostemp = tempone.position + fromonedis * tempone.forward;
			}	

			one = 0;
			two = 0;
			for(int i=0; i<temp1one.roadInfo.roadPointList.Length; i++)
			{
				if(temp1one==temp1one.roadInfo.roadPointList[i] )
				{
					one = i;
				}
				
				if(temp1two==temp1one.roadInfo.roadPointList[i] )
				{
					two = i;
				}
				
			}
			
			if(res.y == 0)
			{
				
				if(one > two)
				{
					endp =  temp1two;
				}
				else
				{
					endp = temp1one;
				}
				
				
			}
			else
			{
				if(one > two)
				{
					endp = temp1one;
				}
				else
				{
					endp = temp1two;
				}
				
			}
			
			
			start = startp;
			end = endp;
			playerpos = playerpostemp;
		}

	}

	public void ClearThePath()
	{
		// Resets the route ends here and in MinimapController, stops the arrival check and the
		// redraw, moves the destination flag away, empties the line and hides the click flag.
		end = new RoadPointNew();
		endp = new RoadPointNew();
		MinimapController.instance.endp = new RoadPointNew();
		ishavedes = false;
		isDrawLinePath = false;
		curDesFlag.localPosition = new Vector3(0,100,0);
		linerenderer.SetVertexCount (0);
		clickflag.gameObject.SetActiveRecursively(false);


	}

	/// <summary>
	/// Returns true unless (a, b) and (c, d) are the same pair in either order. For example, (1, 2,
	/// 2, 1) gives false and (1, 2, 2, 3) gives true.
	/// </summary>
	public bool doubleNotEqual(int a, int b, int c, int d)
	{
		if (a == c && b == d) {
			return false;		
		}

		if (a == d && b == c) {
			return false;
		}

		return true;
	}


	/// <summary>
	/// If a &gt; c, x = min(a, b) and y = max(c, d); otherwise x = max(a, b) and y = min(c, d).
	/// This picks the two ends that face each other. Example: (5, 6, 2, 3) gives (5, 3).
	/// </summary>
	public Vector2 FindMidNum(int a, int b, int c, int d)
	{
		
		Vector2 temp;
		temp = new Vector2 ();
		
		if (a > c) {
			
			if(a>b)	
			{
				temp.x=b;
			}
			else
			{
				temp.x=a;
			}
			
			
			if(c>d)	
			{
				temp.y=c;
			}
			else
			{
				temp.y=d;
			}
			
		}
		else
		{
			
			if(a>b)	
			{
				temp.x=a;
			}
			else
			{
				temp.x=b;
			}
			
			
			
			if(c>d)	
			{
				temp.y=d;
			}
			else
			{
				temp.y=c;
			}
			
		}
		
		return temp;
	}
	
	/// <summary>
	/// Once doubleNotEqual is false, a equals c or d, so this returns a.
	/// </summary>
	public int findSameNum(int a,int b,int c,int d)
	{
		// find a == c or a == d
		// use for doubleNotEqual ==false

		if(a==c)
			return a;
		else if(a==d)
			return a;
		else
			return c;
	}
}
