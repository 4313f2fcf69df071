/*
 * Runs the taxi and ride-hailing ("uber") game mode one frame at a time through MyUpdate, which
 * branches on the player car's state. In FREE state, FreeStateFun turns an entered taxi guest into
 * an offer. If no guest was entered, it respawns guests when the player's road changes and runs a
 * timer that makes uber offers through TaskProduce. The istaxi flag decides whether the CHOICE
 * state goes to the taxi flow (ChoiceStateFun, then TaxiStateFun) or the uber flow
 * (ubermodeupdate, with a pickup leg and a dropoff leg). Each pickup and arrival freezes the
 * clock, fades to black and uses Invoke to run a step at 0.5 s and another at 1 s. Fields such as
 * DisFromStartToEnd, currenttasklevel and taskpoint carry data from one step to the next, so the
 * steps must run in this order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class taxitasklevel
{
	public float[] distance;
	
	public taxitasklevel()
	{
        distance = new float[2]; 
	}
}

public class TaxiModeController:GameModeController
{
	/// <summary>
	/// When true, the next FreeStateFun draws a new task level; it is cleared after the draw and
	/// set again when a taxi or uber trip finishes.
	/// </summary>
	private bool israndom = true;
	private bool isResetTime = true;
	/// <summary>
	/// Seconds between uber offers, redrawn by TaxiTaskproduceController from Random.Range(10, 30),
	/// which gives 10 to 29, after each produced offer.
	/// </summary>
	private float producetimeall = 20;
	
	/// <summary>
	/// Set to the first instance in Awake; OnDestroy clears it only if it still points to this
	/// object.
	/// </summary>
	public static TaxiModeController instance;
	
	/// <summary>
	/// Taxi pickup triggers; the parent of each holds the GuestAnimation that SetGuestPos moves and
	/// shows.
	/// </summary>
	public List<Checkcollider> GuestObj;//start point
    public List<Checkcollider> uberGuestObj;//start point

	public Checkcollider endObj;// end point
	
	/// <summary>
	/// Not set true anywhere in this class; ChoiceStateFun reads these flags and resets them.
	/// </summary>
	public bool isaccept = false;
	public bool isgiveup = false;
    /// <summary>
    /// Index of the taxi trigger the player entered; ChoiceStateFun and midblack use it later.
    /// </summary>
    public int currentGuestindex = 0;

	public float disfromto = 0;

    public minimapFlaginfo minimapTaxiEnd;
    public RoadInfoNew currentway;
    public RoadInfoNew previousway = null;
    public GuestAnimation guestanima;

    /// <summary>
    /// Two square zones centred on the origin, checked in order [0] then [1]; a position inside the
    /// range -CityLoop[k] to CityLoop[k] on both x and z falls in zone k and sets the spawn odds in
    /// ProduceGuest.
    /// </summary>
    public float[] CityLoop;
    public taxitasklevel[] taxitaskleveldata;
    /// <summary>
    /// hintcontent[0] is shown after a taxi pickup; uberhintcontent[1] and [2] are shown after an
    /// uber accept and an uber pickup.
    /// </summary>
    public string[] hintcontent;
    public string[] uberhintcontent;

    public UILabel[] disuilabel;
    public UISprite[] disuisprite;

    /// <summary>
    /// True after a taxi guest is entered, false after TaskProduce; MyUpdate uses it to pick the
    /// flow for the CHOICE state.
    /// </summary>
    private bool istaxi = false;
    /// <summary>
    /// Makes the timeout sound stop only once when time reaches 0; RetryMode clears it.
    /// </summary>
    private bool isonce = false;
	
	/// <summary>
	/// Totals of finished trips and driven distance, added when each trip arrives.
	/// </summary>
	public int finishtaxinum=0;
    public int finishubernum = 0;

    public float taxidisgame = 0;
    public float uberdisgame = 0;
    public float adsoftime = 0;

    void  Awake()
	{
		if (instance==null)
			instance=this;
		mode=GAMEMODE.TAXI;
	}
	
	void  OnDestroy()
	{
		if(instance==this)
			instance=null;
	}

    /// <summary>
    /// FreeStateFun runs before the mode dispatch, so an istaxi change it makes is used by the
    /// dispatch in the same frame.
    /// </summary>
    public override void MyUpdate()
	{
		base.MyUpdate();
        adsoftime += Time.deltaTime;
		if(PlayerCarState.instance.CurrentState == PLAYERCARSTATE.FREE)
		{
			FreeStateFun();
		}

        if (istaxi)
            taximodeupdate();
        else
            ubermodeupdate();

        // While the remaining time equals 10, the clock turns to its warning colour and the
        // timeout sound plays; at 0 the sound is stopped once, guarded by isonce.
        if (GameUIControllerNew.alltimelimit == 10)
        {
            GameUIControllerNew.instance.settimeColor(true);
            AudioController.instance.play(AudioType.TIMEOUT);
        }

        if (GameUIControllerNew.alltimelimit == 0 && !isonce)
        {
            isonce = true;
            AudioController.instance.stop(AudioType.TIMEOUT);
        }
	}
    //taxi
	public void taximodeupdate()
	{
		switch(PlayerCarState.instance.CurrentState)
		{
			case PLAYERCARSTATE.CHOICE:
				ChoiceStateFun();
				break;
			case PLAYERCARSTATE.TAXI:
				TaxiStateFun();
				break;
		}
	}

	public void FreeStateFun()
	{
		//随机生成一个等级
		if (israndom)
		{
			// The integer overload gives 0 to 4, so taxitaskleveldata and ubertaskleveldata need
			// at least five entries.
			currenttasklevel = Random.Range(0, 5);
			israndom = false;
		}
		// Only the first entered trigger is handled; the method returns there, so guest spawning
		// and the uber timer skip that frame.
		for(int i = 0;i < GuestObj.Count;i ++)
		{
			if(GuestObj[i].isEnter)
			{
                istaxi = true;
				currentGuestindex = i;
				disfromto = (taxitaskleveldata[currenttasklevel].distance[0] + taxitaskleveldata[currenttasklevel].distance[1]) * 0.5f;
                SetTaskEndLocation(disfromto);
                // The choice UI is only offered with more than 1 s left.
                if (GameUIControllerNew.alltimelimit > 1f)
                    GameUIControllerNew.instance.TaxiChoiceUIEnter(DisFromStartToEnd);
				
				// Takes one second off the uber spawn timer, which pushes the next uber offer
				// back.
				TimeofTaskProduce --;
				// Clearing isEnter keeps the same entry from making a second offer.
				GuestObj[i].isEnter = false;
				return;
			}
		}

        // Guests are respawned only when the road under the player differs from the last recorded
        // one, so driving along one road spawns nothing new.
        currentway = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo;

        if (currentway != previousway)
        {
            ProduceGuest();
            previousway = currentway;
        }
        TaxiTaskproduceController();

	}
    /// <summary>
    /// Counts up while isUbertimestop is false; with an interval of 17, TaskProduce fires once the
    /// timer reaches 17, the timer resets to 0, and a new interval is drawn next frame.
    /// </summary>
    public void TaxiTaskproduceController()
    {
        if (!isUbertimestop)
        {
            TimeofTaskProduce += Time.deltaTime;
            if (isResetTime)    //每次接单之后
            {
                isResetTime = false;
                producetimeall = UnityEngine.Random.Range(10, 30);
            }
            if (TimeofTaskProduce >= producetimeall)
            {
                TaskProduce();
                TimeofTaskProduce = 0;
                isResetTime = true;
            }
        }
    }

    /// <summary>
    /// Builds an uber offer: it picks a random pickup trigger and its guest, gives the player 4 s
    /// to accept, places the guest about the level's first midpoint distance away, measures that
    /// leg, and switches istaxi off so CHOICE goes to ubermodeupdate.
    /// </summary>
    public void TaskProduce()
    {
        startpointindex = UnityEngine.Random.Range(0, uberGuestObj.Count);
        StartPoint = uberGuestObj[startpointindex];
        uberguestanima = StartPoint.transform.parent.GetComponent<GuestAnimation>();
        timeoftaskwait = 4;
        // Uses entries [0] and [1]; the dropoff leg in ubermodeupdate's helpers uses [2] and [3],
        // so each Ubertasklevel needs four distances.
        tempdis = (ubertaskleveldata[currenttasklevel].distance[0] + ubertaskleveldata[currenttasklevel].distance[1]) * 0.5f;
        SetTaskStartLocation(tempdis);
        // SetTaskStartLocation must run first: it fills taskpoint[0] and [1], and on low quality
        // it leaves the state that GetDistanceSmallPhone reads.
        if (GlobalInf.CurrentQuality > Quality.Low)
            DisFromStartToEnd = Findwayedit.instance.GetDistance(taskpoint[0], taskpoint[1]);
        else
            DisFromStartToEnd = MapCalController.instance.GetDistanceSmallPhone();

        // Keeps the pickup leg length, because ubermidblack overwrites DisFromStartToEnd with the
        // dropoff leg and the payout adds the two.
        uberdis0 = DisFromStartToEnd;

        if (GameUIControllerNew.alltimelimit > 5f)
        {
            GameUIControllerNew.instance.UberChoiceUIEnter(DisFromStartToEnd);
        }

        istaxi = false;
    }
    /// <summary>
    /// Needs StartPoint and uberguestanima set beforehand (TaskProduce does this); places the guest
    /// near a road point about distanceFrom away from the start of the player's current road.
    /// </summary>
    public void SetTaskStartLocation(float distanceFrom)
    {
        RoadPointNew startpoint = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
        taskpoint[0] = startpoint;

        // 获取结束点
        if(GlobalInf.CurrentQuality>Quality.Low)
        {
            uberFindPoint = Findwayedit.instance.GetAroundPoint(startpoint, distanceFrom);
        }
        else
        {
            uberFindPoint = MapCalController.instance.GetAroundPointSmallPhone(startpoint, distanceFrom);
            print(uberFindPoint.roadInfo);
        }

        Vector3 uberTaskEndPosition = uberFindPoint.position + uberFindPoint.right * disFromroadmid;
        taskpoint[1] = uberFindPoint;
        
        uberguestanima.transform.position = uberTaskEndPosition;
        uberguestanima.transform.forward = -uberFindPoint.right;
        StartPoint.collider.enabled = true;
        
        // Worked number: an x offset of -200 from blockMap.startX gives tempx 0, and +200 gives
        // 80.
        float tempx = (uberTaskEndPosition.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5f;// -200  >> 200
        float tempz = (uberTaskEndPosition.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5f;// -100  >> 100
        minimapStart.transform.localPosition = new Vector3(tempx, -396, tempz);
        
        minimapStart.CurNearPoint = uberFindPoint;
    }
	// taxi uber1
	public void ubermodeupdate()
	{
		switch(PlayerCarState.instance.CurrentState)
		{
			case PLAYERCARSTATE.CHOICE:
                if (isAcceptTask)
                    acceptTask();
                else if (isGiveUpTask)
                    giveUpTask();
                else
                {
                    timeoftaskwait -= Time.deltaTime;
                    if (timeoftaskwait <= 0)
                    {
                        GameUIControllerNew.instance.UberChoiceUIExit();
                        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
                    }
                }
				break;
			case PLAYERCARSTATE.UBER:
                if (StartPoint.isEnter)
                {
                    UberstartEnter();
                }
                if (EndPoint.isEnter)
                {
                    UberendEnter();
                }
                // The flag is cleared first, so game over is scheduled only once, 1.5 s later.
                if (uberguestanima.isDie)
                {
                    uberguestanima.isDie = false;
                    Invoke("gameover_die", 1.5f);
                }
				
				break;
		}
	}

    public void gameover_die()
    {
        GameUIControllerNew.instance.gameover_taxi(1);
    }

    /// <summary>
    /// Routes to the pickup point (uberFindPoint, set in SetTaskStartLocation), enters UBER, and
    /// shows the guest and the minimap start flag.
    /// </summary>
    public void acceptTask()
    {
        if (GameUIControllerNew.alltimelimit > 4f)
        {
            FirstUIcontroller.instance.taskhintappear(uberhintcontent[1]);
        }

        DrawThePath(uberFindPoint);

        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.UBER;
        uberguestanima.transform.gameObject.SetActiveRecursively(true);
        StartPoint.firstFlag = true;

        minimapStart.gameObject.SetActiveRecursively(true);
        minimap.setMinimapDes(minimapStart.transform.position, false);

        isAcceptTask = false;
    }
    public void giveUpTask()
    {
        minimap.ClearThePath();
        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;

        isGiveUpTask = false;
    }

    /// <summary>
    /// Pickup sequence: it stops the timers and brakes the car, fades to black, runs ubermidblack
    /// at 0.5 s under the black screen and ubergetoncarlater at 1 s. With 0.5 s or less left, no
    /// fade or callbacks are scheduled and only the UI clock is released.
    /// </summary>
    public void UberstartEnter()
    {
        timestop = true;
        GameUIControllerNew.instance.isalltimestop = true; 
        GameController.instance.currentCar.isbrake = true;
        if (GameUIControllerNew.alltimelimit > 0.5f)
        {
            GameUIControllerNew.instance.blackappear();
            Invoke("ubermidblack", 0.5f);
            Invoke("ubergetoncarlater", 1f);
        }
        else
            GameUIControllerNew.instance.isalltimestop = false;
        StartPoint.isEnter = false;
    }
    /// <summary>
    /// Hides the pickup guest, trigger and flag, then picks a dropoff from distance[2] and [3]
    /// starting at the player's current road. It shows the end trigger and flag, routes to it, and
    /// measures the leg from taskpoint[1] to [2].
    /// </summary>
    public void ubermidblack()
    {
        uberguestanima.gameObject.SetActiveRecursively(false);
        StartPoint.transform.gameObject.SetActiveRecursively(false);
        StartPoint.collider.enabled = false;
        minimapStart.gameObject.SetActiveRecursively(false);
         

        tempdis = (ubertaskleveldata[currenttasklevel].distance[2] + ubertaskleveldata[currenttasklevel].distance[3]) * 0.5f;
        SetuberEndLocation(tempdis);
        EndPoint.transform.gameObject.SetActiveRecursively(true);
        EndPoint.firstFlag = true;
        minimapEnd.gameObject.SetActiveRecursively(true);
        minimap.setMinimapDes(minimapEnd.transform.position, false);

        DrawThePath(uberFindPoint);

        if (GlobalInf.CurrentQuality > Quality.Low)
            DisFromStartToEnd = Findwayedit.instance.GetDistance(taskpoint[1], taskpoint[2]);
        else
            DisFromStartToEnd = MapCalController.instance.GetDistanceSmallPhone();
    }
    /// <summary>
    /// Releases the brake, marks the car occupied and restarts both timers that UberstartEnter
    /// stopped.
    /// </summary>
    public void ubergetoncarlater()
    {
        GameController.instance.currentCar.isbrake = false;
        isEmptyCar = false;
        GameUIControllerNew.instance.ChangeEmptycarState(false);

        if (GameUIControllerNew.alltimelimit > 5f)
        {
            FirstUIcontroller.instance.taskhintappear(uberhintcontent[2]);
        }
        timestop = false;
        GameUIControllerNew.instance.isalltimestop = false; 
    }
    /// <summary>
    /// The distance total and trip count are updated before the fade, so they count even though the
    /// payout comes 1 s later in uberoffcardone.
    /// </summary>
    public void UberendEnter()
    {
        GameUIControllerNew.instance.isalltimestop = true; 
        if (GameUIControllerNew.alltimelimit > 0.5f)
        {
            GameUIControllerNew.instance.blackappear(); 
            uberdisgame += DisFromStartToEnd + uberdis0;
            finishubernum++;

            Invoke("uberendmidblack", 0.5f);
            Invoke("uberoffcardone", 1f);
        }
        else
            GameUIControllerNew.instance.isalltimestop = false; 

        EndPoint.isEnter = false;
    }
    /// <summary>
    /// Runs 0.5 s after arrival; ubergetoffcardone follows 5 s later, 5.5 s after arrival.
    /// </summary>
    public void uberendmidblack()
    {
        uberguestanima.offcarset();
        CompleteTaskNum++;
        EndPoint.transform.gameObject.SetActiveRecursively(false);
        minimapEnd.gameObject.SetActiveRecursively(false);
        minimap.ClearThePath();
        Invoke("ubergetoffcardone", 5f);
    }
    public void uberoffcardone()
    {
        isEmptyCar = true;
        GameUIControllerNew.instance.ChangeEmptycarState(true);
        GameUIControllerNew.instance.isalltimestop = false; 
        // Pays a tenth of both legs, truncated: legs of 300 and 459 give (int)75.9 = 75.
        GameUIControllerNew.instance.popupmoneywin((int)((DisFromStartToEnd + uberdis0) * 0.1f),true);
    }
    /// <summary>
    /// Allows a new level draw, and returns the car to FREE only while GameController.currentTask
    /// is -1.
    /// </summary>
    public void ubergetoffcardone()
    {
        israndom = true;
        if (GameController.currentTask == -1)
        {
            PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
        }
    }
    //只针对taxi
    public void ChoiceStateFun()
    {
        if(isaccept)
        {
            GameController.instance.currentCar.isbrake=true;
            PlayerCarState.instance.CurrentState=PLAYERCARSTATE.TAXI;
            isaccept=false; 
            GameUIControllerNew.instance.isalltimestop = true; 

            if (GameUIControllerNew.alltimelimit > 0.5f)
            {
                GameUIControllerNew.instance.blackappear(); 
                Invoke("midblack", 0.5f);
                Invoke("getoncarlater", 1);
            }
            else
                GameUIControllerNew.instance.isalltimestop = false;
        }
		else if(GuestObj[currentGuestindex].firstFlag)
		{
            GameUIControllerNew.instance.TaxiChoiceUIExit();
			PlayerCarState.instance.CurrentState=PLAYERCARSTATE.FREE;
		}
		// Checked on its own after the accept branch, so a give-up in the same frame sends the car
		// back to FREE even after an accept.
		if(isgiveup)
		{
			PlayerCarState.instance.CurrentState=PLAYERCARSTATE.FREE;
            isgiveup=false;
		}
	}
    
    /// <summary>
    /// Runs under the black screen: it shows the destination trigger and flag placed by
    /// SetTaskEndLocation, then hides the boarded guest and its trigger.
    /// </summary>
    public void midblack()
    {
        GameUIControllerNew.instance.TaxiChoiceUIExit();

        endObj.transform.gameObject.SetActiveRecursively(true);
        endObj.firstFlag=true;
        minimapTaxiEnd.transform.gameObject.SetActiveRecursively(true);
        minimap.setMinimapDes(minimapTaxiEnd.transform.position, false);
        
        guestanima=GuestObj[currentGuestindex].transform.parent.GetComponent<GuestAnimation>();
        guestanima.gameObject.SetActiveRecursively(false);
        GuestObj[currentGuestindex].transform.gameObject.SetActiveRecursively(false);
        GuestObj[currentGuestindex].firstFlag = true;
    }

    public void getoncarlater()
    {
        GameController.instance.currentCar.isbrake = false;

        // FindPoint was set by SetTaskEndLocation when the offer was made.
        DrawThePath(FindPoint);

        isEmptyCar = false;
        GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);

        
        if(GameUIControllerNew.alltimelimit > 5f)
        {
            FirstUIcontroller.instance.taskhintappear(hintcontent[0]);
        }
        GameUIControllerNew.instance.isalltimestop = false; 
    }
	//taxi2
	public void TaxiStateFun()
	{
        // Only updates previousway, so guests are not spawned during the trip, and after it ends
        // FREE spawns only on the next road change.
        currentway = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo;

        if (currentway != previousway)
        {
            previousway = currentway; 
        }

		if(endObj.isEnter)
		{
            timestop = true;
            GameUIControllerNew.instance.isalltimestop = true; 
            if (GameUIControllerNew.alltimelimit > 0.5f)
            {
                GameUIControllerNew.instance.blackappear(); 
                // Distance and count are recorded before the fade; the payout waits for offcardone
                // at 1 s.
                taxidisgame += DisFromStartToEnd;
                finishtaxinum++;

                Invoke("endmidblack", 0.5f);
                Invoke("offcardone", 1f);
            }
            else
                GameUIControllerNew.instance.isalltimestop = false;
			endObj.isEnter=false;
		}
	}
    public void endmidblack()
    {
        guestanima.offcarset();
        CompleteTaskNum++;
        endObj.transform.gameObject.SetActiveRecursively(false);
        minimapTaxiEnd.transform.gameObject.SetActiveRecursively(false);
        minimap.ClearThePath();
    }
    /// <summary>
    /// Ends the taxi trip: it restarts the timers, allows a new level draw, marks the car empty and
    /// pays a tenth of the distance, truncated, so 640 pays 64.
    /// </summary>
    public void offcardone()
    {
        timestop = false;
        GameUIControllerNew.instance.isalltimestop = false; 
        israndom=true;
        isEmptyCar = true;
        GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);
        GameUIControllerNew.instance.popupmoneywin((int)(DisFromStartToEnd * 0.1f), false);
        PlayerCarState.instance.CurrentState=PLAYERCARSTATE.FREE;
    }

    public void DrawThePath(RoadPointNew roadpointp)
    {
        // The route line is drawn only above Low quality; lower quality shows only the
        // destination flag.
        if (GlobalInf.CurrentQuality > Quality.Low)
        {
            minimap.isDrawLinePath = true;
            minimap.end = roadpointp;

            MinimapController.instance.Findclickwaypoint(roadpointp.position, roadpointp);
        }
    }

    public void getoffcardone()
    {
        PlayerCarState.instance.CurrentState=PLAYERCARSTATE.FREE;
    }
	
	//taxi
	public void ProduceGuest()
	{
		if(PlayerCarState.instance.CurrentState == PLAYERCARSTATE.FREE)
		{
			Vector3 pos = PlayerCarController.instance.transform.position; 
			int odds=Random.Range(1,11);
			if(pos.x < CityLoop[0] && pos.z > -CityLoop[0] && pos.x > -CityLoop[0] && pos.z < CityLoop[0])
			{
				if(odds<9)
                    SetGuestPos();
			}
			else if(pos.x < CityLoop[1] && pos.z > -CityLoop[1] && pos.x > -CityLoop[1] && pos.z < CityLoop[1])
			{
				if(odds<7)
					SetGuestPos(); 
			}
			else
			{
				if(odds<4)
                    SetGuestPos();
			}
		}
	}

    /// <summary>
    /// Also hides every distance label and sprite in addition to the base reset.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        for (int i = 0; i < disuilabel.Length;i++ )
            disuilabel[i].enabled = false;
        for (int i = 0; i < disuisprite.Length; i++)
            disuisprite[i].enabled = false;

    }
    /// <summary>
    /// Returns to FREE, hides the guests, clears the taxi flags and uber timer, hides the minimap
    /// flags and clears the route.
    /// </summary>
    public override void RetryMode()
    {
        base.RetryMode();
        
        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;

        for (int i = 0; i < GuestObj.Count;i++ )
        {
            GuestObj[i].transform.parent.gameObject.SetActiveRecursively(false);
            uberGuestObj[i].transform.parent.gameObject.SetActiveRecursively(false);
        }

        isaccept = false;
        isgiveup = false;
        isonce = false;

        TimeofTaskProduce = 0;

        minimapStart.gameObject.SetActiveRecursively(false);
        minimapEnd.gameObject.SetActiveRecursively(false);
        minimapTaxiEnd.transform.gameObject.SetActiveRecursively(false); 
        minimap.ClearThePath();
    }
    public override void Exit()
    {
        base.Exit();
    }

    /// <summary>
    /// Rotating slot in GuestObj, so consecutive spawns reuse different guests.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Hides every taxi guest, then places up to two at candidate positions from GetGuestPos. With
    /// exactly two candidates both are used in order; with more, two different ones are drawn at
    /// random. A guest is shown only if it is more than 10 units from the player, and fewer than
    /// two candidates places none.
    /// </summary>
    public void SetGuestPos()
    {
        // With three guests and index 2, the first guest goes to slot 0 and the second to slot 1.
        index = (index + 1) % GuestObj.Count;

        float dis = 0;

        List<PosInfo> pos = MapCalController.instance.GetGuestPos();

        for (int i = 0; i < GuestObj.Count; i++)  //先把全部放到初始位置，符合条件再出现
        {
            GuestObj[i].transform.parent.gameObject.SetActiveRecursively(false);
        }

        if (pos.Count == 2)
        {
            GuestObj[index].transform.parent.position = pos[0].pos;
            GuestObj[index].transform.parent.forward = pos[0].forw;

            dis = Vector3.Distance(pos[0].pos, PlayerCarController.instance.transform.position);

            if (dis > 10f)
            {
                GuestObj[index].transform.parent.gameObject.SetActiveRecursively(true);
            }


            index = (index + 1) % GuestObj.Count;

            GuestObj[index].transform.parent.position = pos[1].pos;
            GuestObj[index].transform.parent.forward = pos[1].forw;

            dis = Vector3.Distance(pos[1].pos, PlayerCarController.instance.transform.position);

            if (dis > 10f)
            {
                GuestObj[index].transform.parent.gameObject.SetActiveRecursively(true);
            }
        }
        else if (pos.Count > 2)
        {
            int tempindex = Random.Range(0, pos.Count);

            GuestObj[index].transform.parent.position = pos[tempindex].pos;
            GuestObj[index].transform.parent.forward = pos[tempindex].forw;
            dis = Vector3.Distance(pos[tempindex].pos, PlayerCarController.instance.transform.position);

            if (dis > 10f)
            {
                GuestObj[index].transform.parent.gameObject.SetActiveRecursively(true);
            }

            // Removing the first pick makes sure the second guest goes to a different candidate.
            pos.RemoveAt(tempindex);
            index = (index + 1) % GuestObj.Count;



            tempindex = Random.Range(0, pos.Count);

            GuestObj[index].transform.parent.position = pos[tempindex].pos;
            GuestObj[index].transform.parent.forward = pos[tempindex].forw;
            dis = Vector3.Distance(pos[tempindex].pos, PlayerCarController.instance.transform.position);

            if (dis > 10f)
            {
                GuestObj[index].transform.parent.gameObject.SetActiveRecursively(true);
            }
        }


        // Set whenever any candidate position came back, even if no guest was shown.
        if (pos.Count > 0)
            GuestAnimation.iscalltaxi = true;
	}
	#region Uber
    /// <summary>
    /// [0] start of the player's road at offer time, [1] pickup point, [2] dropoff point; the uber
    /// leg lengths are measured between neighbouring entries.
    /// </summary>
    private RoadPointNew[] taskpoint = new RoadPointNew[3];
    private float disFromroadmid = 12f;

    private float uberdis0 = 0;

    /// <summary>
    /// Chooses the taxi destination about distanceFrom away from the start of the player's current
    /// road, measures the trip, and places the end trigger and minimap flag 12 units to the side of
    /// the road point.
    /// </summary>
    public void SetTaskEndLocation(float distanceFrom)
    {
        tempstartpoint = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];

        // 获取结束点
        if (GlobalInf.CurrentQuality > Quality.Low)
        {
            FindPoint = Findwayedit.instance.GetAroundPoint(tempstartpoint, distanceFrom);
            // On the low-quality path the distance has no arguments and is read from the
            // MapCalController state that the previous call left.
            DisFromStartToEnd = Findwayedit.instance.GetDistance(tempstartpoint, FindPoint);
        }
        else
        {
            FindPoint = MapCalController.instance.GetAroundPointSmallPhone(tempstartpoint, distanceFrom);
            DisFromStartToEnd = MapCalController.instance.GetDistanceSmallPhone();
        }

        EndPosition = FindPoint.position + FindPoint.right * disFromroadmid;
        endObj.transform.position = EndPosition;
        float tempx = (EndPosition.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5f;// -200  >> 200
        float tempz = (EndPosition.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5f;// -100  >> 100
        minimapTaxiEnd.transform.localPosition = new Vector3(tempx, -396, tempz);

        minimapTaxiEnd.CurNearPoint = FindPoint;

    }  


    private RoadPointNew tempstartpoint;
    private RoadPointNew FindPoint;
    private Vector3 EndPosition;
    /// <summary>
    /// Uber counterpart of SetTaskEndLocation for the dropoff: it stores the point in taskpoint[2]
    /// for the distance read in ubermidblack and places the end trigger and minimap flag.
    /// </summary>
    public void SetuberEndLocation(float distanceFrom)
    {
        ubertempstartpoint = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];

        // 获取结束点
        if (GlobalInf.CurrentQuality > Quality.Low)
        {
            uberFindPoint = Findwayedit.instance.GetAroundPoint(ubertempstartpoint, distanceFrom);
        }
        else
        {
            uberFindPoint = MapCalController.instance.GetAroundPointSmallPhone(ubertempstartpoint, distanceFrom);
        }

        uberEndPosition = uberFindPoint.position + uberFindPoint.right * disFromroadmid;
        taskpoint[2] = uberFindPoint;
        EndPoint.transform.position = uberEndPosition;
        float tempx = (uberEndPosition.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5f;// -200  >> 200
        float tempz = (uberEndPosition.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5f;// -100  >> 100
        minimapEnd.transform.localPosition = new Vector3(tempx, -396, tempz);

        minimapEnd.CurNearPoint = uberFindPoint;

    }

	#endregion

    #region Uber


    public minimapFlaginfo minimapStart; 
    public minimapFlaginfo minimapEnd;

    /// <summary>
    /// Not set true in this class; ubermodeupdate reads them in CHOICE and clears them.
    /// </summary>
    public bool isAcceptTask = false;
    public bool isGiveUpTask = false;

    public Ubertasklevel[] ubertaskleveldata;


    #endregion
    private int startpointindex = 0;
    /// <summary>
    /// Set by TaskProduce; stays null until the first uber offer.
    /// </summary>
    private Checkcollider StartPoint;
    public Checkcollider EndPoint;
    private GuestAnimation uberguestanima;

    // 生成乘客的位置出发点设置
    private RoadPointNew ubertempstartpoint;
    private RoadPointNew uberFindPoint;
    private Vector3 uberEndPosition;

    /// <summary>
    /// Seconds left to accept the current uber offer, set to 4 by TaskProduce.
    /// </summary>
    private float timeoftaskwait = 0;
    private float tempdis = 0;
    private float TimeofTaskProduce = 0;
    /// <summary>
    /// While true, the uber offer timer does not advance.
    /// </summary>
    public bool isUbertimestop = false;
}
