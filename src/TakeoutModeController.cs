/*
 * Runs a takeout delivery mode. It places a pickup figure at a road point some distance from the
 * player and counts down a time limit. After the pickup it places several drop-off points, orders
 * them into a greedy route and extends the limit by that route's length. Each frame MyUpdate
 * drives the countdown and TakeoutMode, which reacts to trigger flags set on the pickup and
 * destination colliders; entering one starts a black fade and two Invoke calls half a second apart
 * that do the work mid-fade and then resume the timer. TaskPoint holds the pickup first and the
 * destinations after it, and timestop pauses the countdown and blocks further triggers during a
 * fade. On Quality.Worst the mode uses MapCalController estimates and straight-line distances
 * instead of Findwayedit path distances, and draws no route line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class takeouttasklevel
{
	/// <summary>
	/// Pairs of range values: entries 0 and 1 average into the pickup distance, and entries 2k and
	/// 2k+1 into destination k-1, so twelve entries cover the pickup and five destinations.
	/// </summary>
	public float[] distance;
	public float expectdis;
	public takeouttasklevel()
	{
		distance=new float[12];
	}
}

public class TakeoutModeController : GameModeController {
	public static TakeoutModeController instance;
	public Checkcollider takeoutman;
	public minimapFlaginfo MinimapTakeoutStartObj;
	public List<minimapFlaginfo> MinimapDesObj;
	
	public List<Checkcollider> DestinationObj;
	private DesMan desmanscript;
	/// <summary>
	/// Destination count per task level, indexed by currenttasklevel; it must not exceed the counts
	/// of DestinationObj and MinimapDesObj or the pairs left in distance.
	/// </summary>
	public int[] desnum;
	public takeouttasklevel[] takeouttaskleveldata;
	/// <summary>
	/// Length of the route through TaskPoint from the pickup, set by calshortdis and added to
	/// disfromcar for the final rating.
	/// </summary>
	public float ShortestRouteDis=0;
	private int shortesttime;
	private float disfromcar;
	private int timefromcar;
	/// <summary>
	/// Pickup point at index 0, then destinations in the order calshortdis leaves them.
	/// </summary>
	public List<RoadPointNew> TaskPoint;
	public RoadPointNew FindPoint;
	public string[] hintcontent;
	public bool istaskstart=false;
	/// <summary>
	/// Gates only the per-second decrement; timestop gates the whole of tasktimecon from MyUpdate.
	/// </summary>
	private bool istimeCountdown;
	private float temptime=0;
	/// <summary>
	/// Sideways offset from a road point along its right vector, so figures stand beside the road
	/// rather than on it.
	/// </summary>
	private float disFromroadmid=12.0f;
	public bool firstEnter=true;
	private bool soundiscount=false;
	/// <summary>
	/// Index of the destination that the pending endmidblack call handles.
	/// </summary>
	private int desindex;
	private List<RoadPointNew> roadpointtemp=new List<RoadPointNew>();
	
	/// <summary>
	/// Sum of the requested destination distances, used as the route length on Quality.Worst.
	/// </summary>
	private float fromDesDis=0;
	
	void Awake()
	{
		if(instance==null)
		{
			instance=this;
		}
		mode=GAMEMODE.TAKEOUT;
		TaskPoint=new List<RoadPointNew>();
		// No countdown runs until SetTakeoutStart clears timestop.
		timestop=true;
	}
	void OnDestroy()
	{
		if(instance==this)
			instance=null;	
	}
	
	public override void MyUpdate()
	{
		base.MyUpdate();
		if(firstEnter)
		{
			// The first frame places the pickup at the midpoint of the level's first distance
			// range; for example 400 and 600 give 500.
			SetTakeoutStart((takeouttaskleveldata[currenttasklevel].distance[0]+takeouttaskleveldata[currenttasklevel].distance[1])*0.5f);
			firstEnter=false;
		}
		
		if(!timestop)
		{
			tasktimecon();
		}
		
		TakeoutMode();
	}
	
	public void TakeoutMode()
	{
		
		if(takeoutman.isEnter)
		{
			TakeoutStartEnter();
		}
		// Finishing sets the state to GAMEOVER, so the TAKEOUT check below fails in that same
		// frame and no more destinations are processed.
		if(PlayerCarState.instance.CurrentState==PLAYERCARSTATE.TAKEOUT&&AllExpNum<=CompleteTaskNum)
		{
			TakeoutTaskFinish();
		}
		if(PlayerCarState.instance.CurrentState==PLAYERCARSTATE.TAKEOUT)
		{
			TakeoutTaskProcess();		
		}
		
		
		// The task counter shows only after the pickup and while the minimap is closed.
		if(istaskstart&&GameUIControllerNew.instance.minimapisOpen==false)
		{
			if(tasknumObj.active==false)
			{
				tasknumObj.SetActiveRecursively(true);
			}
		}
		else
		{
			if(tasknumObj.active==true)
			{
				tasknumObj.SetActiveRecursively(false);			
			}			
		}
		
		
	}
	
	public override void Reset()
	{
		base.Reset();
	}
	
	public override void RetryMode()
	{
		base.RetryMode();
		
		PlayerCarState.instance.CurrentState=PLAYERCARSTATE.FREE;
		
		for(int i=0;i<DestinationObj.Count;i++)
		{
			// Retry and Exit move the parents of the destination triggers.
			DestinationObj[i].transform.parent.localPosition= new Vector3(0,0,0);
			MinimapDesObj[i].transform.localPosition=new Vector3(0,0,0);
		}
				
		minimap.ClearThePath();
		MinimapTakeoutStartObj.gameObject.SetActiveRecursively(false);
		istaskstart=false;
		ShortestRouteDis=0;
		// TaskPoint is emptied before SetTakeoutStart so the new pickup lands at index 0.
		TaskPoint.Clear();
		SetTakeoutStart((takeouttaskleveldata[currenttasklevel].distance[0]+takeouttaskleveldata[currenttasklevel].distance[1])*0.5f);		
	}

	public override void Exit(){
		base.Exit();
		minimap.ClearThePath();
		for(int i=0;i<DestinationObj.Count;i++)
		{
			DestinationObj[i].transform.parent.localPosition= new Vector3(0,0,0);
			MinimapDesObj[i].transform.localPosition= new Vector3(0,0,0);
			MinimapDesObj[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	public void tasktimecon()
	{
		
		// TimeofLimit is an integer decremented by one, so hitting 10 starts the warning; the flag
		// keeps it from restarting while the value stays 10.
		if(TimeofLimit == 10&&!soundiscount)
		{
			MonoInstance<AudioController>.instance.play(AudioType.TIMEOUT);
			soundiscount=true;
			timelimitlabel.color=Color.red;
		}
		if(soundiscount)
		{
			// Time can rise past 10 again when calshortdis adds the route time, which cancels the
			// warning.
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
			// The excess over one second is dropped on reset, so each tick takes slightly longer
			// than a second of real time.
			if(temptime>1)
			{
				TimeofLimit--;
				temptime=0;			
			}
		}
		
		if(TimeofLimit>0 && istimeCountdown &&GameUIControllerNew.instance.minimapisOpen==false)
		{
			if(timelimitObj.active==false)
			{
				timelimitObj.SetActiveRecursively(true);	
			}
			
			// Formats minutes and zero-padded seconds: 125 gives 2:05, and 70 gives 1:10.
			timelimitlabel.text=TimeofLimit/60+":";
			
			if(TimeofLimit%60>=10)
				timelimitlabel.text+=TimeofLimit%60;
			else
				timelimitlabel.text+="0"+TimeofLimit%60;			
		}
		else
		{
			if(timelimitObj.active==true)
			{
				timelimitObj.SetActiveRecursively(false);			
			}
		}
		
		
		// Running out ends the mode as a failure with GameOverUIEnter(0, 2).
		if(TimeofLimit <= 0)
		{
			istimeCountdown=false;
			timestop=true;
			GameController.isTaskFinish = false;
			GameUIControllerNew.instance.GameOverUIEnter(0, 2);
		}
	}
	
	
	public void SetTakeoutStart(float distanceFrom)
	{
		// Distances are measured from the first road point of the road the player is on.
		RoadPointNew currentpoint=CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
		
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			FindPoint=Findwayedit.instance.GetAroundPoint(currentpoint,distanceFrom);
			disfromcar=Findwayedit.instance.GetDistance(currentpoint,FindPoint);
		}
		else
		{
			FindPoint=MapCalController.instance.GetAroundPointSmallPhone(currentpoint,distanceFrom);
			disfromcar=MapCalController.instance.GetDistanceSmallPhone();
		}
		
		TaskPoint.Add(FindPoint);
		
		// Seconds allowed are distance times 3.6 divided by goodscores, truncated: 500 and 60 give
		// 30.
		TimeofLimit=(int)(disfromcar*3.6f/GameController.curTaskData.goodscores);
		timefromcar=TimeofLimit;
		timestop=false;
		istimeCountdown=true;
		
		Vector3 tempvec=FindPoint.position+FindPoint.right*disFromroadmid;	
		takeoutman.transform.parent.position=tempvec;
		takeoutman.transform.parent.forward=-FindPoint.right;
		takeoutman.transform.parent.gameObject.SetActiveRecursively(true);
		
		
		float uix,uiy;
		
		// Maps world x and z to minimap coordinates: a point 300 past startX gives uix (300+200)/5
		// = 100.
		uix=(tempvec.x-VirtualminiMapController.instance.blockMap.startX+200)/5;
		uiy=(tempvec.z-VirtualminiMapController.instance.blockMap.startY+100)/5;
		  
		MinimapTakeoutStartObj.transform.localPosition=new Vector3(uix,-396,uiy);
		MinimapTakeoutStartObj.gameObject.SetActiveRecursively(true);
		minimap.setMinimapDes(MinimapTakeoutStartObj.transform.position,false);
		MinimapTakeoutStartObj.CurNearPoint=FindPoint;
		
		DrawThePath();
	}
	
	public void TakeoutStartEnter()
	{
		timestop=true;
		GameController.instance.currentCar.isbrake=true;
		// TimeofLimit is an integer, so this means at least one second left; otherwise the timer
		// resumes and the countdown's zero check ends the run.
		if(TimeofLimit>0.5f)
		{
			GameUIControllerNew.instance.blackappear();
			Invoke("midblack",0.5f);
			Invoke("blacklater",1.0f);
		}
		else
		{
			timestop=false;
		}
		
		// Clearing the flag makes the pickup fire once per entry.
		takeoutman.isEnter=false;	
	}
	
	public void midblack()
	{
		minimap.ClearThePath();
		// SetDestinations also calls calshortdis, which extends TimeofLimit before blacklater
		// resumes the timer.
		SetDestinations(desnum[currenttasklevel]);	
		// After calshortdis has reordered TaskPoint, index 1 is the destination nearest the
		// pickup.
		drawline(TaskPoint[1]);

		takeoutman.transform.parent.gameObject.SetActiveRecursively(false);
		takeoutman.firstFlag=true;
		MinimapTakeoutStartObj.gameObject.SetActiveRecursively(false);
		
		PlayerCarState.instance.CurrentState=PLAYERCARSTATE.TAKEOUT;
		
		CompleteTaskNum=0;
		AllExpNum=desnum[currenttasklevel];
		istaskstart=true;
		tasknumlabel.text=CompleteTaskNum+"/"+AllExpNum;
	}
	
	public void blacklater()
	{
		GameController.instance.currentCar.isbrake=false;
		isEmptyCar=false;
		GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);
		FirstUIcontroller.instance.taskhintappear(hintcontent[0]);
		timestop=false;		
	}
	
	public void calshortdis()
	{
		ShortestRouteDis=0;
		int mindisindex;
		float mindis;
		
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			// With only the pickup and one destination there is nothing to reorder.
			if(TaskPoint.Count>2)
			{
				// Greedy nearest-neighbour ordering starting from TaskPoint[0], the pickup, which
				// is kept in place.
				for(int i=0;i<TaskPoint.Count-1;i++)
				{
					mindisindex=i+1;
					mindis=Findwayedit.instance.GetDistance(TaskPoint[i],TaskPoint[i+1]);
					for(int j=i+2;j<TaskPoint.Count;j++)
					{
						if(mindis>Findwayedit.instance.GetDistance(TaskPoint[i],TaskPoint[j]))
						{
							mindis=Findwayedit.instance.GetDistance(TaskPoint[i],TaskPoint[j]);
							mindisindex=j;
						}
					}
					
					if(mindisindex!=i+1)
					{
						RoadPointNew tmppoint=TaskPoint[i+1];
						TaskPoint[i+1]=TaskPoint[mindisindex];
						TaskPoint[mindisindex]=tmppoint;
					}
				}
			}
			
			// Path distances are summed in the reordered order, starting at the pickup.
			for(int i=1;i<TaskPoint.Count;i++)
			{
				ShortestRouteDis+=Findwayedit.instance.GetDistance(TaskPoint[i-1],TaskPoint[i]);
			}
		}
		else
		{
			// On Quality.Worst the route length is the sum of requested distances, not of the
			// reordered legs, and the ordering uses straight-line distance.
			ShortestRouteDis+=fromDesDis;
			
			for(int i=0;i<TaskPoint.Count-1;i++)
			{
				mindisindex=i+1;
				mindis=Vector3.Distance(TaskPoint[i].position,TaskPoint[i+1].position);
				for(int j=i+2;j<TaskPoint.Count;j++)
				{
					if(mindis>Vector3.Distance(TaskPoint[i].position,TaskPoint[j].position))
					{
						mindis=Vector3.Distance(TaskPoint[i].position,TaskPoint[j].position);
						mindisindex=j;
					}
				}
				
				if(mindisindex!=i+1)
				{
					RoadPointNew tmppoint=TaskPoint[i+1];
					TaskPoint[i+1]=TaskPoint[mindisindex];
					TaskPoint[mindisindex]=tmppoint;
				}
			}
		}

		// Adds the route's time to the limit: a route of 1000 with goodscores 60 adds 60 seconds.
		if(TimeofLimit>=0)
		{
			shortesttime=(int)(ShortestRouteDis*3.6f/GameController.curTaskData.goodscores);
			TimeofLimit+=shortesttime;
		}
	}
	
	public void TakeoutTaskProcess()
	{
		// Only the first desnum destination triggers are checked.
		for(int i=0;i<desnum[currenttasklevel];i++)
		{
			if(DestinationObj[i].isEnter&&!timestop)
			{
				timestop=true;
				if(TimeofLimit>0.5f)
				{
					// desindex is read later by endmidblack, so it must be set before the delayed
					// calls; a stop entered during another's fade waits for it.
					desindex=i;
					GameUIControllerNew.instance.blackappear();
					Invoke("endmidblack",0.5f);
					Invoke("endlater",1.0f);
				}
				else
				{
					timestop=false;
				}
				DestinationObj[i].isEnter=false;
			}
		}
	}
	
	public void endmidblack()
	{
		roadpointtemp.Clear();
		CompleteTaskNum++;
		tasknumlabel.text=CompleteTaskNum+"/"+AllExpNum;
		minimap.ClearThePath();
		// DesMan sits on the parent of each destination trigger.
		desmanscript=DestinationObj[desindex].transform.parent.GetComponent<DesMan>();
		desmanscript.getexpresslater();
		MinimapDesObj[desindex].transform.localPosition= new Vector3(0,0,0);
		MinimapDesObj[desindex].gameObject.SetActiveRecursively(false);
		
		// Markers still active are the destinations not yet reached, since the reached one was
		// just hidden.
		for(int i=0;i<MinimapDesObj.Count;i++)
		{
        	if(MinimapDesObj[i].gameObject.active)
			{				
				roadpointtemp.Add(MinimapDesObj[i].CurNearPoint);
			}	
		}
		
		// When none remain no line is drawn, and TakeoutMode finishes the task on its next call
		// because CompleteTaskNum now reaches AllExpNum.
		if(roadpointtemp.Count>0)
		{
			int nearestindex=0;
			float dis1=0,dis2=0;
			
		    if(GlobalInf.CurrentQuality>Quality.Worst)
			{
				// nearestindex starts at 0 and moves to whichever entry is closer.
				dis1=Findwayedit.instance.GetDistance(MinimapDesObj[desindex].CurNearPoint,roadpointtemp[nearestindex]);
				for(int i=0;i<roadpointtemp.Count;i++)
				{
					dis2=Findwayedit.instance.GetDistance(MinimapDesObj[desindex].CurNearPoint,roadpointtemp[i]);
					if(dis1>dis2)
					{
						nearestindex=i;
						dis1=dis2;
					}
				}
			}
			else
			{
				dis1=Vector3.Distance(MinimapDesObj[desindex].CurNearPoint.position,roadpointtemp[nearestindex].position);
				for(int i=0;i<roadpointtemp.Count;i++)
				{
					dis2=Vector3.Distance(MinimapDesObj[desindex].CurNearPoint.position,roadpointtemp[i].position);
					if(dis1>dis2)
					{
						nearestindex=i;
						dis1=dis2;
					}
				}					
			}
			drawline(roadpointtemp[nearestindex]);
		}
	}
	
	public void endlater()
	{
		timestop=false;
	}
	
	public void TakeoutTaskFinish()
	{
		timestop=true;
		istimeCountdown=false;
		float totalDis=disfromcar+ShortestRouteDis;
		// Seconds spent: the pickup and route allowances minus what is left, since TimeofLimit
		// started from their sum and only ticked down.
		int totaltime=timefromcar+shortesttime-TimeofLimit;
		// Average speed times 3.6 is compared with perfectscores: 1500 over 60 seconds gives 90,
		// which beats 80 for rating 2; otherwise the rating is 1.
		bool good=(totalDis*3.6f/totaltime)>GameController.curTaskData.perfectscores;
		int rating = 0;
		if(good) {
			rating = 2;
		}else {
			rating = 1;
		}
		// Both branches open the same result screen; only a task other than -1 is marked finished.
		if (GameController.currentTask!=-1)
		{
		GameController.isTaskFinish = true;
		GameUIControllerNew.instance.GameOverUIEnter(rating, 0);
		}
		else
		{
		GameUIControllerNew.instance.GameOverUIEnter(rating, 0);
		}
		PlayerCarState.instance.CurrentState=PLAYERCARSTATE.GAMEOVER;
		isEmptyCar=true;
		GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);
	}
	
	public void DrawThePath()
	{
		// The route line to the pickup is drawn only above Quality.Worst.
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			MinimapController.instance.Findclickwaypoint(FindPoint.position,FindPoint);
			minimap.end = FindPoint;
			minimap.isDrawLinePath=true;
		}
	}
	
	public void drawline(RoadPointNew RPfind)
	{
		// Points the minimap's destination indicator at the first active marker whose road point
		// lies within one unit of RPfind.
		for(int i=0;i<MinimapDesObj.Count;i++)
		{
        	if(MinimapDesObj[i].gameObject.active)
			{	
				if(Vector3.Distance(MinimapDesObj[i].CurNearPoint.position,RPfind.position)<1)
				{
					minimap.setMinimapDes(MinimapDesObj[i].transform.position,false);
					break;	
				}
			}	
		}
		
		if(GlobalInf.CurrentQuality>Quality.Worst)
		{
			MinimapController.instance.Findclickwaypoint(RPfind.position,RPfind);
			minimap.end = RPfind;
			minimap.isDrawLinePath=true;
		}
	}
	
	
	
	public void SetDestinations(int num)
	{
		fromDesDis=0;
		RoadPointNew currentpoint=CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
		
		for(int i=0;i<num;i++)
		{
			// Each destination is placed from the same current road point, not chained from the
			// previous one; destination 0 uses entries 2 and 3.
			float tempdis=(takeouttaskleveldata[currenttasklevel].distance[(i+1)*2]+takeouttaskleveldata[currenttasklevel].distance[(i+1)*2+1])*0.5f;
			
			fromDesDis+=tempdis;
			
			if(GlobalInf.CurrentQuality>Quality.Worst)
			{
				FindPoint=Findwayedit.instance.GetAroundPoint(currentpoint,tempdis);
			}
			else
			{
				FindPoint=MapCalController.instance.GetAroundPointSmallPhone(currentpoint,tempdis);
			}
			
			TaskPoint.Add(FindPoint);
			
			Vector3 tempvec=FindPoint.position+FindPoint.right*disFromroadmid;
			
			DestinationObj[i].transform.parent.position=tempvec;
			DestinationObj[i].transform.parent.forward=-FindPoint.right;
			DestinationObj[i].transform.parent.gameObject.SetActiveRecursively(true);
			
			float uix,uiy;
			
			uix=(tempvec.x-VirtualminiMapController.instance.blockMap.startX+200)/5;
			uiy=(tempvec.z-VirtualminiMapController.instance.blockMap.startY+100)/5;
			  
			MinimapDesObj[i].transform.localPosition=new Vector3(uix,-396,uiy);
			MinimapDesObj[i].gameObject.SetActiveRecursively(true);
			MinimapDesObj[i].CurNearPoint=FindPoint;
		}
		
		calshortdis();
	}
}
