/*
 * Runs the express delivery mode. On the first update it picks a pickup point at a set distance
 * from the player's road and starts a countdown. Entering the pickup trigger fades the screen,
 * places the destinations, orders them into a route and adds the route's time to the clock. Each
 * destination reached then fades the screen, counts the delivery and points the minimap to the
 * nearest stop still open. When the count reaches the total, the task is rated by average speed;
 * if the countdown goes below zero, the task fails. The timestop flag and paired Invoke calls at
 * 0.5 s and 1 s keep one fade running at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpressModeController : GameModeController {
	public static ExpressModeController instance;
	
	public Checkcollider ExpressPostman;

	public minimapFlaginfo MinimapExpressStartObj;
	public List<minimapFlaginfo> MinimapDesObj;
	public List<Checkcollider> DestinationObj;
	private DesMan desmanscript;

	/// <summary>
	/// Number of destinations for each task level, indexed by currenttasklevel. DestinationObj and
	/// MinimapDesObj are scanned up to this count, so both lists need at least that many entries.
	/// </summary>
	public int[] desnum;

	public expresstasklevel[] exptaskleveldata;
	/// <summary>
	/// Length of the ordered drop-off route starting at the pickup, as set by calshortdis. It feeds
	/// both the extra time and the final rating.
	/// </summary>
	public float ShortestRouteDis=0;
	private int shortesttime=0;
	private float disfromcar;
	private int timefromcar;
	/// <summary>
	/// Markers are placed this far along the road point's right vector, which puts them beside the
	/// road rather than on its centre line.
	/// </summary>
	private float disFromroadmid=12f;
	/// <summary>
	/// Route points in visiting order. Index 0 is the pickup from SetExpressStart; later entries
	/// are destinations added by SetDestinations and reordered by calshortdis.
	/// </summary>
	public List<RoadPointNew> TaskPoint;
	public RoadPointNew FindPoint;

	public bool firstEnter = true;
	List<RoadPointNew> roadpointtemp=new List<RoadPointNew>();

	public string[] hintcontent;
	public bool istaskstart;
	private bool istimeCountdown = false;
	private float temptime=0;
	private bool soundiscount=false;
	private int desindex=0;
	private float fromDesDis;

	void Awake(){
		if(instance==null)
		{
			instance = this;
		}
		mode = GAMEMODE.EXPRESS;
		TaskPoint=new List<RoadPointNew>();
	}
	void OnDestroy(){
		if(instance == this)
			instance = null;
	} 

	public override void MyUpdate ()
	{
		base.MyUpdate ();
		if(firstEnter == true)
		{
			// The pickup distance is the midpoint of the level's first range pair, e.g.
			// distance[0]=400 and distance[1]=600 give 500.
			SetExpressStart((exptaskleveldata[currenttasklevel].distance[0]+exptaskleveldata[currenttasklevel].distance[1])*0.5f);		
			firstEnter = false;	
		}

		if(!timestop)
		{
			tasktimecon();
		}

		ExpressMode();
	}

	public void ExpressMode()
	{
		if(ExpressPostman.isEnter)
		{
			ExpressStartEnter();
		}
		// Finish runs once the completed count catches up with AllExpNum, which midblack sets when
		// the task starts. Switching the state to GAMEOVER stops this from repeating.
		if(PlayerCarState.instance.CurrentState==PLAYERCARSTATE.EXPRESS && AllExpNum <= CompleteTaskNum)
		{
			ExpressTaskFinish();
		}
		if(PlayerCarState.instance.CurrentState==PLAYERCARSTATE.EXPRESS)
		{
			ExpressTaskProcess();
		}
		// The delivery counter shows only while a task runs and the minimap is closed.
		if(istaskstart && !GameUIControllerNew.instance.minimapisOpen)
		{
			if(!tasknumObj.active)
			{
				tasknumObj.SetActiveRecursively(true);
			}
		}else{
			if(tasknumObj.active)
			{
				tasknumObj.SetActiveRecursively(false);
			}
		}
	}

	public override void Reset ()
	{
		base.Reset ();
	}

	public override void RetryMode ()
	{
		base.RetryMode ();

		// Back in FREE, ExpressMode stops scanning destinations and checking for finish until a
		// new pickup is entered.
		PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
		for(int i=0;i<DestinationObj.Count;i++)
		{
			DestinationObj[i].transform.parent.localPosition=new Vector3(0,0,0);
			MinimapDesObj[i].transform.localPosition = new Vector3(0,0,0);
		}

		minimap.ClearThePath();
		MinimapExpressStartObj.gameObject.SetActiveRecursively(false);
		istaskstart=false;
		ShortestRouteDis=0;
		// Clearing TaskPoint before SetExpressStart makes the new pickup index 0 again, which
		// calshortdis and midblack depend on.
		TaskPoint.Clear();
		SetExpressStart((exptaskleveldata[currenttasklevel].distance[0]+exptaskleveldata[currenttasklevel].distance[1])*0.5f);		
	}

	public override void Exit ()
	{
		base.Exit ();
	}

	public void tasktimecon()
	{
		// The warning starts only when the count is exactly 10. The sound and the red label are
		// undone when the limit rises above 10 (from added route time) or runs out.
		if(TimeofLimit==10)
		{
			if(!soundiscount)
			{
				MonoInstance<AudioController>.instance.play(AudioType.TIMEOUT);
				soundiscount=true;
				timelimitlabel.color=Color.red;
			}		
		}

		if(soundiscount)
		{
			if(TimeofLimit>10)
			{
				MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
				soundiscount=false;
				timelimitlabel.color=Color.white;
			}
			if(TimeofLimit<=0)
			{
				MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
				soundiscount=false;
				timelimitlabel.color=Color.white;
			}

		}
		if(istimeCountdown)
		{
			temptime+=Time.deltaTime;
			// Decrements about once a second. temptime goes back to 0 rather than down by 1, so
			// any time past the second is not carried over.
			if(temptime>1)
			{
				TimeofLimit--;
				temptime=0;
			}
		}
		if(TimeofLimit > 0 && istimeCountdown && !GameUIControllerNew.instance.minimapisOpen)
		{
			if(!timelimitObj.active)
			{
				timelimitObj.SetActiveRecursively(true);
			}
			// Formats the limit as minutes:seconds, e.g. 75 gives "1:15" and 65 gives "1:05".
			timelimitlabel.text = (TimeofLimit/60)+":";
			if(TimeofLimit%60 >= 10)
			{
				timelimitlabel.text += TimeofLimit%60;
			}else{
				timelimitlabel.text += "0"+TimeofLimit%60;
			}
		}else if(timelimitObj.active) {
			timelimitObj.SetActiveRecursively(false);
		}
		// The limit must drop below zero, not just reach it, before the failure screen shows. At 0
		// the label is already hidden.
		if( TimeofLimit < 0)
		{
			istimeCountdown = false;
			timestop = true;
			GameController.isTaskFinish = false;
			GameUIControllerNew.instance.GameOverUIEnter(0, 2);
		}

	}

	public void SetExpressStart(float distanceFrom)
	{
		// The search starts from the first road point of the road the player is currently on.
		RoadPointNew fromPoint = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
		// Higher quality settings use Findwayedit, which measures the pickup's distance between
		// the two points. The lowest setting uses MapCalController's small-phone calls.
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			FindPoint = Findwayedit.instance.GetAroundPoint(fromPoint,distanceFrom);//在给定距离上选取一个点
			disfromcar = Findwayedit.instance.GetDistance(fromPoint,FindPoint); 
		}else
		{
			FindPoint = MapCalController.instance.GetAroundPointSmallPhone(fromPoint,distanceFrom);//在给定距离上选取一个点
			disfromcar = MapCalController.instance.GetDistanceSmallPhone();
		}
		TaskPoint.Add (FindPoint);

		// Allowance in seconds is distance*3.6/goodscores, e.g. 500*3.6/30 = 60. timefromcar keeps
		// this value for the final rating.
		TimeofLimit = (int)((disfromcar*3.6f)/GameController.curTaskData.goodscores);
		timefromcar = TimeofLimit;
		timestop = false;
		istimeCountdown = true;
	
		Vector3 setstartpos=FindPoint.position+FindPoint.right*disFromroadmid;
		ExpressPostman.transform.parent.transform.position=setstartpos;
		// Pointing the parent against the road's right vector turns the pickup to face the road.
		ExpressPostman.transform.parent.transform.forward=-FindPoint.right;
		ExpressPostman.transform.parent.gameObject.SetActiveRecursively(true);

		// World to minimap local position: subtract the block map origin, shift by 200 on x and
		// 100 on z, then divide by 5. For example, 300 units past startX gives x = 100.
		float minimapx=(setstartpos.x-VirtualminiMapController.instance.blockMap.startX+200)/5;
		float minimapz=(setstartpos.z-VirtualminiMapController.instance.blockMap.startY+100)/5;
		MinimapExpressStartObj.transform.localPosition=new Vector3(minimapx,-396f,minimapz);
		minimap.setMinimapDes(MinimapExpressStartObj.transform.position, false);
		MinimapExpressStartObj.gameObject.SetActiveRecursively(true);
		MinimapExpressStartObj.CurNearPoint = FindPoint;
		
		DrawThePath();
	}

	public void ExpressStartEnter()
	{
		timestop = true;
		GameController.instance.currentCar.isbrake = true;
		// With the time already out, the fade is skipped and the entry is dropped. timestop is
		// restored so the countdown can carry on into failure.
		if(TimeofLimit>0.5f)
		{
			GameUIControllerNew.instance.blackappear();
			// midblack changes the task state while the screen is dark, and blacklater releases
			// the brake half a second later.
			Invoke("midblack",0.5f);
			Invoke("blacklater",1f);
		}else{
			timestop = false;
		}
		ExpressPostman.isEnter = false;
	}
	
	public void midblack()
	{
		minimap.ClearThePath();
		// SetDestinations ends in calshortdis, which reorders TaskPoint, so TaskPoint[1] is the
		// first stop of the ordered route.
		SetDestinations(desnum[currenttasklevel]);
		drawline(TaskPoint[1]);//开始后从起始点出发只有一个目标终点
		ExpressPostman.transform.parent.gameObject.SetActiveRecursively(false);
		ExpressPostman.firstFlag = true;
		MinimapExpressStartObj.gameObject.SetActiveRecursively(false);
		PlayerCarState.instance.CurrentState = PLAYERCARSTATE.EXPRESS;
		CompleteTaskNum=0;
		AllExpNum = desnum[currenttasklevel];
		istaskstart=true;
		tasknumlabel.text = CompleteTaskNum+"/"+AllExpNum;
	}

	public void blacklater()
	{
		GameController.instance.currentCar.isbrake = false;
		isEmptyCar=false;
		GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);
		FirstUIcontroller.instance.taskhintappear(hintcontent[0]);
		timestop = false;
	}

	/// <summary>
	/// Orders TaskPoint[1..] greedily by nearest next stop, starting from the pickup at index 0,
	/// which stays put, and adds up the route length.
	/// </summary>
	public void calshortdis()
	{
		ShortestRouteDis=0;
		int targetindex;
		float mindis;
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			// In this branch a single destination needs no reordering, but its distance is still
			// added up below.
			if(TaskPoint.Count>2)
			{
				for(int i=0;i<TaskPoint.Count-1;i++)
				{
					targetindex=i+1;
					mindis=Findwayedit.instance.GetDistance(TaskPoint[i],TaskPoint[i+1]);
					for(int j=i+2;j<TaskPoint.Count;j++)			
					{
						if(mindis>Findwayedit.instance.GetDistance(TaskPoint[i],TaskPoint[j]))
						{
							mindis=Findwayedit.instance.GetDistance(TaskPoint[i],TaskPoint[j]);
							targetindex=j;
						}
					}
					// Swapping the nearest stop into slot i+1 makes it the point the next search
					// starts from. For example, pickup P with stops A and B, where B is nearer,
					// gives P, B, A.
					if(targetindex!=(i+1))
					{
						RoadPointNew tempRP=TaskPoint[i+1];
						TaskPoint[i+1]=TaskPoint[targetindex];
						TaskPoint[targetindex]=tempRP;
					}
				}
			}
			for(int i=1;i<TaskPoint.Count;i++)
			{
				ShortestRouteDis+=Findwayedit.instance.GetDistance(TaskPoint[i-1],TaskPoint[i]);
			}
		}else
		{
			// This branch does not measure the route. It uses fromDesDis, the sum of each
			// destination's chosen distance from the player's road, and only reorders by
			// straight-line distance.
			ShortestRouteDis+=fromDesDis;
			for(int i=0;i<TaskPoint.Count-1;i++)
			{
				targetindex=i+1;
				mindis=Vector3.Distance(TaskPoint[i].position,TaskPoint[i+1].position);
				for(int j=i+2;j<TaskPoint.Count;j++)			
				{					
					if(mindis>Vector3.Distance(TaskPoint[i].position,TaskPoint[j].position))
					{
						mindis=Vector3.Distance(TaskPoint[i].position,TaskPoint[j].position);
						targetindex=j;
					}
				}
				if(targetindex!=(i+1))
				{
					RoadPointNew tempRP=TaskPoint[i+1];
					TaskPoint[i+1]=TaskPoint[targetindex];
					TaskPoint[targetindex]=tempRP;
				}
			}
		}

		if(TimeofLimit>=0)//只有当没超时时增加时间
		{
			// Uses the same speed formula as the pickup allowance and is kept for the rating in
			// ExpressTaskFinish.
			shortesttime=(int)((ShortestRouteDis*3.6f)/GameController.curTaskData.goodscores);
			TimeofLimit+=shortesttime;
		}
	}

	public void ExpressTaskProcess()
	{
		// Only the first desnum entries are scanned. timestop stops a second stop from starting a
		// fade while one is already running.
		for(int i=0;i<desnum[currenttasklevel];i++)
		{
			if(DestinationObj[i].isEnter && !timestop)
			{
				timestop = true;
				// A stop entered during another's fade (two drop-offs on one spot) waits for it,
				// so desindex is not overwritten before endmidblack reads it.
				if(TimeofLimit>0.5f)
				{
					desindex=i;
					GameUIControllerNew.instance.blackappear();
					Invoke("endmidblack",0.5f);
					Invoke("endlater",1f);
				}else{
					timestop = false;
				}
				// The trigger flag is cleared even when the delivery is not counted, so an entry
				// made with no time left is used up.
				DestinationObj[i].isEnter = false;
			}
		}
	}

	public void endmidblack()
	{
		// The open stops are rebuilt from the minimap markers that are still active, after the
		// marker just reached is hidden below.
		roadpointtemp.Clear();
		CompleteTaskNum++;
		tasknumlabel.text = CompleteTaskNum+"/"+AllExpNum;
		minimap.ClearThePath();

		desmanscript=DestinationObj[desindex].transform.parent.GetComponent<DesMan>();//不能删除，否则需要重跑上个地点到下个地点的路
		desmanscript.getexpresslater();
		// The marker is moved back to the origin and hidden, but its CurNearPoint is still read
		// below as the start of the search.
		MinimapDesObj[desindex].transform.localPosition=new Vector3(0,0,0);
		MinimapDesObj[desindex].gameObject.SetActiveRecursively(false);//本次目的地隐藏

		for(int i=0;i<MinimapDesObj.Count;i++)
		{
			if(MinimapDesObj[i].gameObject.active==true)
			{
				roadpointtemp.Add(MinimapDesObj[i].CurNearPoint);//取得现在决定的终点 未完成的目的地列表
			}
		}

		if(roadpointtemp.Count>0)
		{
			int closeindex=0;
			float closedis=0;
			float tempdis=0;

			if(GlobalInf.CurrentQuality>Quality.Worst)
			{
				// closeindex starts at 0, so closedis begins with the first open stop. The strict
				// comparison keeps the first of any equal distances.
				closedis=Findwayedit.instance.GetDistance(MinimapDesObj[desindex].CurNearPoint,roadpointtemp[closeindex]);
				for(int i=0;i<roadpointtemp.Count;i++)//找离上一次送达地点最近的未完成送达地点 开始画线
				{
					tempdis=Findwayedit.instance.GetDistance(MinimapDesObj[desindex].CurNearPoint,roadpointtemp[i]);
					if(closedis>tempdis)
					{
						closeindex=i;
						closedis=tempdis;
					}
				}
			}else{
				closedis=Vector3.Distance(MinimapDesObj[desindex].CurNearPoint.position,roadpointtemp[closeindex].position);
				for(int i=0;i<roadpointtemp.Count;i++)//找离上一次送达地点最近的未完成送达地点 开始画线
				{
					tempdis=Vector3.Distance(MinimapDesObj[desindex].CurNearPoint.position,roadpointtemp[i].position);
					if(closedis>tempdis)
					{
						closeindex=i;
						closedis=tempdis;
					}
				}
			}
			// When no stops remain, nothing is drawn and the finish check in ExpressMode takes
			// over.
			drawline(roadpointtemp[closeindex]);
		}
	}

	public void endlater()
	{
		timestop = false;
	}

	public void ExpressTaskFinish()
	{
		timestop = true;
		istimeCountdown = false;

		// Average speed is compared with perfectscores. For example, 2000 units covered in 200
		// seconds gives 2000*3.6/200 = 36.
		float totalDis=disfromcar+ShortestRouteDis;
		// Seconds used equals the whole allowance (pickup plus route) minus the time left.
		int totaltime=timefromcar+shortesttime-TimeofLimit;
		bool isperfect=totalDis*3.6f/totaltime>=GameController.curTaskData.perfectscores;
		int rating=0;
		if(isperfect)
		{
			// 2 means perfect and 1 means finished. The failure path in tasktimecon passes 0.
			rating=2;
		}else{
			rating=1;
		}
		GameController.isTaskFinish=true;
		GameUIControllerNew.instance.GameOverUIEnter(rating, 0);
		PlayerCarState.instance.CurrentState = PLAYERCARSTATE.GAMEOVER;
		isEmptyCar=true;
		GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);
	}

	public void DrawThePath()
	{
		// At the lowest quality no path line is drawn; only the minimap marker is set.
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			MinimapController.instance.Findclickwaypoint(FindPoint.position,FindPoint);
			minimap.end = FindPoint;
			minimap.isDrawLinePath = true;
		}
	}

	public void drawline(RoadPointNew RPfind)
	{
		for(int i=0;i<MinimapDesObj.Count;i++)
		{
			// Finds the active marker whose road point lies within 1 unit of the target and makes
			// it the minimap destination.
			if(MinimapDesObj[i].gameObject.active==true &&Vector3.Distance(MinimapDesObj[i].CurNearPoint.position,RPfind.position)<1)
			{
				minimap.setMinimapDes(MinimapDesObj[i].transform.position,false);
				break;
			}
		}

		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			MinimapController.instance.Findclickwaypoint(RPfind.position,RPfind);
			minimap.end = RPfind;
			minimap.isDrawLinePath = true;
		}
	}

	
	public void SetDestinations(int num)
	{
		fromDesDis=0;
		RoadPointNew fromPoint=CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
		for(int i=0;i<num;i++)
		{
			// Destination i uses range pair i+1 of the level's distances (indices 2i+2 and 2i+3),
			// since pair 0 belongs to the pickup. With 12 entries, at most 5 destinations fit.
			float mindis=(exptaskleveldata[currenttasklevel].distance[((i+1)*2)]+exptaskleveldata[currenttasklevel].distance[((i+1)*2)+1])*0.5f;
			fromDesDis+=mindis;
			if(GlobalInf.CurrentQuality>Quality.Worst)
			{
				// Every destination is searched for around the player's road, not around the
				// previous stop.
				FindPoint = Findwayedit.instance.GetAroundPoint(fromPoint,mindis);//在给定距离上选取一个点		
			}else
			{
				FindPoint = MapCalController.instance.GetAroundPointSmallPhone(fromPoint,mindis);//在给定距离上选取一个点		
			}
			TaskPoint.Add (FindPoint);

			Vector3 setpos=FindPoint.position+FindPoint.right*disFromroadmid;
			DestinationObj[i].transform.parent.position=setpos;//定位destination parent即可
			DestinationObj[i].transform.parent.forward=-FindPoint.right;
			DestinationObj[i].transform.parent.gameObject.SetActiveRecursively(true);

			float minimapx=(setpos.x- VirtualminiMapController.instance.blockMap.startX + 200)/5;
			float minimapz=(setpos.z- VirtualminiMapController.instance.blockMap.startY + 100)/5;
			MinimapDesObj[i].transform.localPosition=new Vector3(minimapx,-396f,minimapz);
			MinimapDesObj[i].gameObject.SetActiveRecursively(true);
			MinimapDesObj[i].CurNearPoint = FindPoint;
		}
		// Orders the route and adds its time only after all destinations are in TaskPoint.
		calshortdis();
	}
}

[System.Serializable]
public class expresstasklevel//根据关卡来决定送货序列
{
	/// <summary>
	/// Min/max distance pairs: pair 0 sets the pickup and pair k sets destination k-1. Each chosen
	/// distance is the pair's midpoint.
	/// </summary>
	public float[] distance;
	public float expectdis;

	public expresstasklevel()
	{
		distance=new float[12];
	}
}
