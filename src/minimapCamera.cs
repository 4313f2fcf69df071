/*
 * Handles touches on the minimap camera. A short tap that misses every widget in UIlist and lands
 * inside the leftdown/rightup screen rectangle is raycast onto minimaplayer. ClickLocation then
 * either keeps the raw hit point, ignores the tap, or snaps it to the nearest flag. Kept taps
 * place clickflag and set Minimap's destination; above the lowest quality they also request a
 * route from MinimapController and turn on line drawing. A one-finger drag pans only while the
 * limit markers stay past the screen edges. A two-finger pinch changes orthographicSize between 60
 * and 120 and clamps the position.
 */
using UnityEngine;
using System.Collections.Generic;
public class minimapCamera : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake only; any instance's OnDestroy clears it.
	/// </summary>
	public static minimapCamera instance;

	private Transform m_transform;
	public LayerMask minimaplayer;
	public Transform minimapclick;
	public Minimap minimap;
	private Vector3 screenleftdown;
	private Vector3 screenrightup;
	public Transform leftdown;
	public Transform rightup;

	public Transform leftlimit;
	public Transform rightlimit;
	private Vector3 screenleftlimit;
	private Vector3 screenrightlimit;

	private Vector3 sl;
	private Vector3 sr;

	public bool isclick = true;
	private Vector2 old1;
	private Vector2 old2;
	public RaycastHit hit;
	public List<UIWidget> UIlist;
	public Vector3 tempworldpos;
    public float aspectRatio;
    public List<minimapFlaginfo> posflag;
	public Transform clickflag;
    private float timebegin;
    private Vector2 posbegin;
	private List<Vector3> desvec = new List<Vector3>();
	private List<int> indexList = new List<int>();

	public int CurDesNum = 0;
	private Ray ray;
	private bool ishit;

	private Vector3 clickpos;
	private int curposindex;
	private RoadPointNew Curroadp;
	

	void Awake(){
		m_transform = transform;
		if (instance == null) {
			instance = this;		
		}
	}

    void OnDestroy()
    {
        instance = null;
    }

	// Update is called once per frame
	void Update () {

		// Taps are handled only while isclick is on; dragging and pinching always run.
		if (isclick) {
			clickmap();		
		}
		moveminimap ();
	}

	public void clickmap(){




        if (Input.touchCount == 1)
        {


            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                timebegin = Time.time;
                posbegin = Input.GetTouch(0).position;
            }

			// A tap counts only if it ends within 1.5 s of its Began and less than 5 pixels from
			// where it began.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && (Time.time - timebegin) <= 1.5f)
			{
				if(Vector2.Distance(Input.GetTouch(0).position, posbegin) < 5)
				{
                
					if(IsRightScreenPos(Input.GetTouch(0).position))
					{
						ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
						ishit = Physics.Raycast(ray,out hit,1000,minimaplayer);
						if(ishit)
						{
							int clicktype = ClickLocation(hit.point);

							// Case 0: no flag is active, so the raw hit point becomes the
							// destination. Case 2: the tap snapped to a flag within 20 units. Case
							// 1 (too far from every flag) falls to default and does nothing.
							switch (clicktype)
							{
								case 0:
							

									clickpos  =  hit.point;
							
									tempworldpos = ChangeToWorldPos(clickpos);
									clickflag.position = new Vector3(clickpos.x , clickpos.y + 4,clickpos.z);
									clickflag.gameObject.SetActiveRecursively(true);
									minimap.setMinimapDes(clickflag.position,true);
									// At the lowest quality only the flag and the destination are
									// set, with no route.
									if (GlobalInf.CurrentQuality > Quality.Worst)
									{
										MinimapController.instance.Findclickwaypoint (tempworldpos,Curroadp);
										minimap.isDrawLinePath = true;
									}


							
									break;

								case 2:
									// Here clickpos and tempworldpos were set by ClickLocation to
									// the nearest flag and its road point, not to the hit.
									clickflag.position = new Vector3(clickpos.x , clickpos.y + 4,clickpos.z);
									clickflag.gameObject.SetActiveRecursively(true);
									minimap.setMinimapDes(clickflag.position,false);
									if (GlobalInf.CurrentQuality > Quality.Worst)
									{
										MinimapController.instance.Findclickwaypoint (tempworldpos,Curroadp);
										minimap.isDrawLinePath = true;
									}
									break;

								default:
									break;
							}
						}
					}
				}
			}
        	
    	}
		}

	public Vector3 ChangeToWorldPos(Vector3 point)
	{
		// Inverse of Minimap's mapping, measured from minimapclick. An offset of 100 gives startX
		// - 200 + 500 = startX + 300, and height is set to 0.
		float x = (point.x - minimapclick.position.x) * 5 + VirtualminiMapController.instance.blockMap.startX - 200;
		float y = 0;
		float z = (point.z - minimapclick.position.z) * 5 + VirtualminiMapController.instance.blockMap.startY - 100;

		return new Vector3 (x,y,z);
	}

	public void moveminimap()
	{
		
         // The drag code shifts these screen points by half the finger delta to test a move before
         // making it.
         screenleftlimit = camera.WorldToScreenPoint(leftlimit.position);
         screenrightlimit = camera.WorldToScreenPoint(rightlimit.position);
		
		
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;


				float speed = 0.5f;


				screenleftlimit = new Vector3(screenleftlimit.x + deltaPosition.x * speed, screenleftlimit.y +  deltaPosition.y * speed, screenleftlimit.z);
				screenrightlimit = new Vector3(screenrightlimit.x + deltaPosition.x * speed, screenrightlimit.y +  deltaPosition.y * speed, screenrightlimit.z);

				// An axis moves only if the limit marker on the side being revealed stays past the
				// screen edge after the shift. Dragging right 10 px moves x by -5 only while the
				// shifted left limit is still below x = 1.
				int a = (-deltaPosition.x < 0 && screenleftlimit.x < 1) ? 1 : 0;
				int b = (-deltaPosition.x > 0 && screenrightlimit.x > Screen.width + 1) ? 1 : 0;
				int c = (-deltaPosition.y > 0 && screenrightlimit.y > Screen.height+ 1) ? 1 : 0;
				int d = (-deltaPosition.y < 0 && screenleftlimit.y < 1) ? 1 : 0;

				m_transform.Translate(-deltaPosition.x * speed * a + -deltaPosition.x * speed * b, -deltaPosition.y * speed * c +-deltaPosition.y * speed * d, 0);
                
            }
           
        }

		else if(Input.touchCount > 1)
		{
			// A new pinch starts from the fingers' first positions.
			if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
			{
				old1 = Input.GetTouch(0).position;
				old2 = Input.GetTouch(1).position;
			}
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{

				if(Input.GetTouch(1).phase == TouchPhase.Moved)
				{
											Vector2 curpos = Input.GetTouch(0).position;
											Vector2 curpos1 = Input.GetTouch(1).position;
											
											// Spreading the fingers zooms in by 2, down to a floor
											// of 60. Pinching zooms out by 2, up to 120, and then
											// clamps the position.
											if(islarge(old1,old2,curpos,curpos1))
											{
												// From a size of 61, size - 2 is 59, so the size
												// snaps to 60 instead.
												float zoom = camera.orthographicSize - 2;
												if(zoom > 60)
												{
													camera.orthographicSize -= 2;
													
												}
												else
												{
													camera.orthographicSize = 60;
												}
												
												
											}
											else
											{
                        aspectRatio  = (float)Screen.width / (float)Screen.height;  
                        camera.orthographicSize += 2;
												if(camera.orthographicSize > 120)
												{
													camera.orthographicSize = 120;
												}
												
												// sl and sr bound the camera's local x and z: each
												// limit is moved inward by the half width
												// (orthographicSize times aspect) and the half
												// height (orthographicSize). At size 60 and 16:9,
												// the inset on x is about 106.7.
												sl = new Vector3(camera.orthographicSize * aspectRatio,0,camera.orthographicSize) + leftlimit.localPosition;
												sr = new Vector3(- camera.orthographicSize * aspectRatio,0,- camera.orthographicSize) + rightlimit.localPosition;
												
												if(m_transform.localPosition.x < sl.x)
												{
													m_transform.localPosition = new Vector3(sl.x,m_transform.localPosition.y,m_transform.localPosition.z); 
												}
												
												
												if(m_transform.localPosition.z < sl.z)
												{ 
													m_transform.localPosition = new Vector3(m_transform.localPosition.x,m_transform.localPosition.y,sl.z); 
												}
												
												
												if(m_transform.localPosition.x > sr.x)
												{
													m_transform.localPosition = new Vector3(sr.x,m_transform.localPosition.y,m_transform.localPosition.z); 
												}
												
												
												if(m_transform.localPosition.z > sr.z)
												{
													m_transform.localPosition = new Vector3(m_transform.localPosition.x,m_transform.localPosition.y,sr.z); 
												}
												
												// If the position is still outside after clamping,
												// the view is wider or taller than the limits, so
												// the size shrinks by 2 for each axis that fails.
												if(m_transform.localPosition.x < sl.x || m_transform.localPosition.x > sr.x)
												{
													
													camera.orthographicSize -= 2;
												}
												
												if(m_transform.localPosition.z < sl.z || m_transform.localPosition.z > sr.z)
												{
													
													camera.orthographicSize -= 2;
												}
												
												
											}
											
											// Stored when both fingers move; a new pinch stores
											// its first positions above.
											old1 = curpos;
											old2 = curpos1;
				}



			}
		}

	}

	/// <summary>
	/// True when the distance between the two touches has grown since the stored positions.
	/// </summary>
	public bool islarge(Vector2 oldpos1,Vector2 oldpos2,Vector2 newpos1,Vector2 newpos2)
	{
		float oldlength = Mathf.Sqrt((oldpos1.x - oldpos2.x) * (oldpos1.x - oldpos2.x) + (oldpos1.y - oldpos2.y) * (oldpos1.y - oldpos2.y));
		float curlength = Mathf.Sqrt((newpos1.x - newpos2.x) * (newpos1.x - newpos2.x) + (newpos1.y - newpos2.y) * (newpos1.y - newpos2.y));

		if(oldlength < curlength)
		{
			return true;
		}
		else
		{
			return false;
		}
	}


	public bool IsRightScreenPos(Vector3 pos)
	{
		
		// Scales to a UI of 480 units high. On 1920x1080, x 960 maps to about 426.7.
		// The widget origin below uses integer division, giving 426.
		Vector2 ss = new Vector2(pos.x / Screen.width * 480 * Screen.width / Screen.height,pos.y / Screen.height * 480 );
		
		// Each widget's rect is centred on its localPosition shifted by half the UI width and by
		// 240, in the same 480-high units as ss. A tap inside any of these rects is rejected.
		for(int i=0; i<UIlist.Count; i++)
		{
			Vector2 originpos = new Vector2 (UIlist [i].transform.localPosition.x + 480 * Screen.width / Screen.height / 2, UIlist [i].transform.localPosition.y + 240);
			Vector2 min = new Vector2(originpos.x - UIlist [i].width * 0.5f,originpos.y - UIlist [i].height * 0.5f); 
			Vector2 max = new Vector2(originpos.x + UIlist [i].width * 0.5f,originpos.y + UIlist [i].height * 0.5f);
			
			if (ss.x > min.x && ss.y > min.y && ss.x < max.x && ss.y < max.y) {
				return false;			
			}
		}
		
		// A tap must also fall inside the screen rectangle spanned by leftdown and rightup.
		screenleftdown = camera.WorldToScreenPoint(leftdown.position);
		screenrightup = camera.WorldToScreenPoint(rightup.position);
		
		if (pos.x < screenleftdown.x || pos.x > screenrightup.x || pos.y < screenleftdown.y || pos.y > screenrightup.y) {
			return false;		
		}
		
		
		return true;
	}


    /// <summary>
    /// Sets the default size of 60 and centres on the car with Minimap's mapping at local height
    /// -300. It then applies the same edge clamp as pinching out.
    /// </summary>
    public void ResetPos()
    {
        camera.orthographicSize = 60;
        aspectRatio = (float)Screen.width / (float)Screen.height;

        float x = (PlayerCarController.instance.m_transform.position.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5;
        float y = (PlayerCarController.instance.m_transform.position.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5;

        m_transform.localPosition = new Vector3(x, -300, y);


        sl = new Vector3(camera.orthographicSize * aspectRatio, 0, camera.orthographicSize) + leftlimit.localPosition;
        sr = new Vector3(-camera.orthographicSize * aspectRatio, 0, -camera.orthographicSize) + rightlimit.localPosition;

        if (m_transform.localPosition.x < sl.x)
        {
            m_transform.localPosition = new Vector3(sl.x, m_transform.localPosition.y, m_transform.localPosition.z);
        }


        if (m_transform.localPosition.z < sl.z)
        {
            m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, sl.z);
        }


        if (m_transform.localPosition.x > sr.x)
        {
            m_transform.localPosition = new Vector3(sr.x, m_transform.localPosition.y, m_transform.localPosition.z);
        }


        if (m_transform.localPosition.z > sr.z)
        {
            m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, sr.z);
        }

        if (m_transform.localPosition.x < sl.x || m_transform.localPosition.x > sr.x)
        {

            camera.orthographicSize -= 2;
        }

        if (m_transform.localPosition.z < sl.z || m_transform.localPosition.z > sr.z)
        {

            camera.orthographicSize -= 2;
        }
    }

	/// <summary>
	/// Snaps a tap to the nearest active flag, measuring x and z only. Returns 0 when no flag is
	/// active and 1 when the nearest flag is over 20 units away. Otherwise it stores the flag's
	/// road point in Curroadp, tempworldpos and minimap.clickpos and returns 2.
	/// </summary>
	public int ClickLocation (Vector3 hitpoint)
	{
		Curroadp = new RoadPointNew();

		float mindesmag = 0;
		desvec.Clear ();
		indexList.Clear ();
		// indexList keeps each active flag's index in posflag, so the winning flag can be looked
		// up again.
		for (int i = 0; i < posflag.Count; i++) {
			if (posflag[i].gameObject.active) {
				desvec.Add (posflag[i].transform.position);
				indexList.Add (i);
			}		
		}

		if (desvec.Count == 0) {
			return 0;		
		}

		mindesmag = getdistance (hitpoint,desvec [0]);
		clickpos = desvec [0]; 
		curposindex = indexList[0]; 
		// Strict less-than keeps the first flag on ties.
		for (int i = 0; i < desvec.Count; i++) {
			if (mindesmag > getdistance(hitpoint,desvec[i])) {
				mindesmag = getdistance(hitpoint,desvec[i]);
				clickpos = desvec[i]; 
				curposindex = indexList[i]; 
			}		
		}

		if (getdistance (hitpoint, clickpos) > 20) {
			return 1;		
		}


		tempworldpos = new Vector3(posflag [curposindex].CurNearPoint.position.x,0,posflag [curposindex].CurNearPoint.position.z);
		minimap.clickpos = tempworldpos;
		Curroadp = posflag [curposindex].CurNearPoint;


		return 2;
	}
	
	/// <summary>
	/// Horizontal distance only; y is ignored.
	/// </summary>
	public float getdistance(Vector3 start, Vector3 end)
	{
		return Mathf.Sqrt((start.x - end.x) *  (start.x - end.x) + (start.z - end.z) *  (start.z - end.z));
	}

}
