/*
 * Runs a taxi-style ride mode. While the player car is FREE it offers a ride every 10 seconds.
 * During CHOICE it waits for accept, give-up or a 5-second timeout. During UBER it watches the
 * pickup and drop-off colliders. TaskProduce picks the next start point, places the guest near a
 * road point at a level-dependent distance and turns route distance into a whole-second time
 * limit. Pickup (TaxistartEnter, midblack, getoncarlater) and drop-off (TaxiendEnter, endmidblack,
 * offcardone) each run behind a fade as Invoke calls at 0.5 s and 1.0 s, while TaxiTaskProcess
 * counts the shared TimeofLimit down.
 */
using UnityEngine;

public class UberModeController : GameModeController
{
    public static UberModeController instance;	//在场景中的实例 unity类型
    /// <summary>
    /// Start and TaskProduce index this with Random.Range(0, 5) and % 5, so it needs at least five
    /// entries, and each entry's parent object must carry a GuestAnimation.
    /// </summary>
    public Checkcollider[] startpoints;	//此任务车辆起始点（开始时随机选取五个中的一个）
    private Checkcollider StartPoint;	//任务车辆开始点 unity类型
    public Checkcollider EndPoint;	//任务车辆终点 unity类型
    /// <summary>
    /// Slot 0 holds the player's road point when the ride is produced, slot 1 the pickup point and
    /// slot 2 the drop-off point; distances are measured between 0 and 1, then between 1 and 2.
    /// </summary>
    public RoadPointNew[] taskpoint = new RoadPointNew[3]; // unity类型
    public minimapFlaginfo minimapStart;	//主界面起点
    public minimapFlaginfo minimapEnd;	//主界面终点
    public bool isEnterTask;	//是否进入任务
    public bool isAcceptTask;	//是否接受任务
    public bool isGiveUpTask;	//是否放弃任务
    /// <summary>
    /// Accumulates seconds only while the car is FREE; reaching 10 produces an offer and resets it,
    /// and Reset zeroes it so the next offer waits a full 10 seconds.
    /// </summary>
    public float TimeofTaskProduce;	//n秒产生一个任务
    public float timeoftaskwait;	//选任务阶段，过n秒任务自动取消
    /// <summary>
    /// Pickup and drop-off markers are pushed this far along the road point's right vector.
    /// </summary>
    private float disFromroadmid = 12f;	//guestcar距离road中心线为固定值
    /// <summary>
    /// Most recent point found by SetTaskStartLocation or SetTaskEndLocation; acceptTask and
    /// midblack draw the minimap path to it, so the location must be set before the path is drawn.
    /// </summary>
    private RoadPointNew FindPoint;	//找点
    /// <summary>
    /// Fractional-second accumulator that drives the one-second ticks of TimeofLimit.
    /// </summary>
    public float temptime;	//时间刷新
    public GuestAnimation guestanima;	//顾客的动画
    /// <summary>
    /// Sum of both legs' distances, used with shortesttime in offcardone to rate the ride.
    /// </summary>
    public float ShortestRouteDis;	//最短路程
    public Ubertasklevel[] ubertaskleveldata;	//任务难度界定
    public float tempdis;	//找点时储存距离用的临时变量
    private bool istimeCountdown;	//计时能否开始
    public string[] hintcontent;
    private int startpointindex;	//五个起始点的列表
    /// <summary>
    /// Sum of the whole seconds allotted to each leg; offcardone subtracts the remaining
    /// TimeofLimit from it to get the seconds actually used.
    /// </summary>
    private int shortesttime;	//最短时间
    public UILabel[] disuilabel;
    public UISprite[] disuisprite;
    /// <summary>
    /// Keeps the timeout warning sound from being started again on every frame while it plays.
    /// </summary>
    private bool soundiscount;
    /// <summary>
    /// Set at pickup; missguest only removes the guest while this is false.
    /// </summary>
    private bool isoncar;
    
    /// <summary>
    /// The first instance to wake keeps the static reference, and OnDestroy clears it only if it
    /// still points here.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        mode = GAMEMODE.UBER;
    }
    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
    /// <summary>
    /// Picks a random start index; TaskProduce advances it by one before using it, so the first
    /// ride starts at the following entry.
    /// </summary>
    void Start()
    {
        timestop = false;
        startpointindex = Random.Range(0, 5);
        StartPoint = startpoints[startpointindex];
        guestanima = StartPoint.transform.parent.GetComponent<GuestAnimation>();
    }
    public override void MyUpdate()
    {
        base.MyUpdate();
        UberMode();
    }
    /// <summary>
    /// Hides the distance labels and sprites and restarts the ride-offer timer.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        for (int i = 0; i < disuilabel.Length; i++)
        {
            disuilabel[i].enabled = false;
        }
        for (int i = 0; i < disuisprite.Length; i++)
        {
            disuisprite[i].enabled = false;
        }
        TimeofTaskProduce = 0f;
    }
    /// <summary>
    /// Hides every guest, stops the countdown and clears the minimap path and both flags.
    /// </summary>
    public override void RetryMode()
    {
        base.RetryMode();
        for (int i = 0; i < startpoints.Length; i++)
        {
            startpoints[i].transform.parent.gameObject.SetActiveRecursively(false);
        }
        timestop = false;
        istimeCountdown = false;
        minimap.ClearThePath();
        minimapStart.gameObject.SetActiveRecursively(false);
        minimapEnd.gameObject.SetActiveRecursively(false);
    }
    public override void Exit()
    {
        base.Exit();
        minimap.ClearThePath();
        StartPoint.transform.gameObject.SetActiveRecursively(false);
        EndPoint.transform.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// The countdown runs every frame unless timestop is set; the state switch then handles choice,
    /// ride and free phases.
    /// </summary>
    public void UberMode()
    {
        if (!timestop)
        {
            TaxiTaskProcess();
        }
        switch (PlayerCarState.instance.CurrentState)
        {
            case PLAYERCARSTATE.CHOICE:
                if (isAcceptTask)
                {
                    acceptTask();
                }
                else if (isGiveUpTask)
                {
                    giveUpTask();
                }
                else
                {
                    // If the player neither accepts nor gives up within timeoftaskwait, the offer
                    // closes and the car returns to FREE.
                    timeoftaskwait -= Time.deltaTime;
                    if (timeoftaskwait <= 0)
                    {
                        GameUIControllerNew.instance.UberChoiceUIExit();	
                        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
                    }
                }
                break;
            case PLAYERCARSTATE.UBER:
                istimeCountdown = true;
                if (StartPoint.isEnter)
                {
                    TaxistartEnter();
                }
                if (EndPoint.isEnter)
                {
                    TaxiendEnter();
                }
                // isDie is cleared before scheduling, so gameover_die is invoked once per death
                // rather than every frame.
                if (guestanima.isDie)
                {
                    guestanima.isDie = false;
                    Invoke("gameover_die", 1.5f);
                }
                break;
            case PLAYERCARSTATE.FREE:
                TaxiTaskproduceController();
                break;
            default:
                break;
        }
    }
    public void gameover_die()
    {
        GameUIControllerNew.instance.GameOverUIEnter(0, 1);
    }
    public void TaxiTaskproduceController()
    {
        TimeofTaskProduce += Time.deltaTime;
        if (TimeofTaskProduce >= 10f)
        {                                        //10秒后出现任务
            TimeofTaskProduce = 0f;
            TaskProduce();
        }
    }
    public void TaxiTaskProcess()
    {
        // The warning starts only when the limit is exactly 10; it stops if time is added back
        // above 10, as at pickup, or once the limit reaches 0.
        if (TimeofLimit == 10 && soundiscount == false)
        {
            MonoInstance<AudioController>.instance.play(AudioType.TIMEOUT);
            soundiscount = true;
            timelimitlabel.color = Color.red;
        }
        if (soundiscount == true)
        {
            if (TimeofLimit > 10)
            {
                MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
                soundiscount = false;
                timelimitlabel.color = Color.white;
            }
            if (TimeofLimit <= 0)
            {
                MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
                soundiscount = false;
                timelimitlabel.color = Color.white;
            }
        }
        if (istimeCountdown == true)
        {
            temptime += Time.deltaTime;
            // Once more than a second has gathered, one second is taken off the limit and the
            // accumulator restarts from zero, dropping any remainder.
            if (temptime > 1f)
            {
                TimeofLimit -= 1;
                temptime = 0f;
            }
        }
        if (TimeofLimit > 0 && istimeCountdown == true && GameUIControllerNew.instance.minimapisOpen == false)
        {
            if (timelimitObj.active == false)
            {
                timelimitObj.SetActiveRecursively(true);
            }
            // Formats minutes and seconds with a padded second field, e.g. 75 gives "1:15" and 65
            // gives "1:05".
            timelimitlabel.text = (TimeofLimit / 60) + ":";
            if (TimeofLimit % 60 >= 10)
            {
                timelimitlabel.text = timelimitlabel.text + TimeofLimit % 60;
            }
            else
            {
                timelimitlabel.text = timelimitlabel.text + "0" + TimeofLimit % 60;
            }
        }
        else
        {
            if(timelimitObj.active ==true)
            {
                timelimitObj.SetActiveRecursively(false);
            }
        }
        // The check is below zero, not at zero: a limit of 0 only hides the display, and game over
        // fires on the tick that takes it to -1.
        if (TimeofLimit < 0)
        {
            istimeCountdown = false;
            timestop = true;
            GameController.isTaskFinish = false;
            GameUIControllerNew.instance.GameOverUIEnter(0, 2);
        }
    }
    /// <summary>
    /// Acts only after time has run out and while the guest has not been picked up, removing the
    /// guest and returning the car to FREE.
    /// </summary>
    public void missguest()
    {
        if (TimeofLimit <= 0)
        {
            istimeCountdown = false;
            shortesttime = 0;
            if (isoncar == false)
            {
                FirstUIcontroller.instance.taskhintappear(hintcontent[0]);
                guestanima.transform.gameObject.SetActiveRecursively(false);
                PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
                minimap.ClearThePath();
                minimapStart.gameObject.SetActiveRecursively(false);
            }
        }
    }
    public void TaskProduce()
    {
        // Steps to the next of the five start points, wrapping 4 back to 0.
        startpointindex = (startpointindex + 1) % 5;
        StartPoint = startpoints[startpointindex];
        guestanima = StartPoint.transform.parent.GetComponent<GuestAnimation>();
        timeoftaskwait = 5f;
        ShortestRouteDis = 0;
        shortesttime = 0;
        // Aims for the midpoint of the level's first range, e.g. distance[0]=400 and
        // distance[1]=600 give 500.
        tempdis = (ubertaskleveldata[currenttasklevel].distance[0] + ubertaskleveldata[currenttasklevel].distance[1]) * 0.5f;
        SetTaskStartLocation(tempdis);

        //小机低机判断

        if (GlobalInf.CurrentQuality == Quality.High || GlobalInf.CurrentQuality == Quality.Medium)
        {
            DisFromStartToEnd = Findwayedit.instance.GetDistance(taskpoint[0], taskpoint[1]);
        }
        else
        {
            DisFromStartToEnd = MapCalController.instance.GetDistanceSmallPhone();
        }

        // Allotted seconds are distance × 3.6 / goodscores, truncated; e.g. 500 with goodscores 36
        // gives 1800 / 36 = 50.
        TimeofLimit = (int)(DisFromStartToEnd * 3.6f / GameController.curTaskData.goodscores);
        ShortestRouteDis += DisFromStartToEnd;
        shortesttime += TimeofLimit;
        GameUIControllerNew.instance.UberChoiceUIEnter(DisFromStartToEnd, TimeofLimit);
        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.CHOICE;
    }
    public void acceptTask()
    {
        // Draws the route to the pickup point that SetTaskStartLocation left in FindPoint.
        DrawThePath(FindPoint);
        // The hint appears only when more than 5 seconds remain.
        if (TimeofLimit > 5f)
            FirstUIcontroller.instance.taskhintappear(hintcontent[1]);
        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.UBER;

        guestanima.transform.gameObject.SetActiveRecursively(true);
        StartPoint.firstFlag = true;
        minimapStart.gameObject.SetActiveRecursively(true);
        minimap.setMinimapDes(minimapStart.transform.position, false);
        timestop = false;
        isAcceptTask = false;
    }
    /// <summary>
    /// Stops the countdown and clears the path; the guest was never activated, so nothing else
    /// needs hiding.
    /// </summary>
    public void giveUpTask()
    {
        timestop = true;
        minimap.ClearThePath();
        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
        isGiveUpTask = false;
    }
    
    /// <summary>
    /// Brakes the car and, if time remains (TimeofLimit is at least 1), runs the pickup fade
    /// sequence; otherwise it releases timestop and does nothing else. isEnter is cleared either
    /// way, so the same arrival is not handled twice.
    /// </summary>
    public void TaxistartEnter()
    {
        timestop = true;
        GameController.instance.currentCar.isbrake = true;
        if (TimeofLimit > 0.5f)
        {
            GameUIControllerNew.instance.blackappear();
            Invoke("midblack", 0.5f);
            Invoke("getoncarlater", 1.0f);
            isoncar = true;
        }
        else
        {
            timestop = false;
        }
        StartPoint.isEnter = false;
    }
    /// <summary>
    /// Runs under the fade: it hides the guest and pickup, then places the drop-off using the
    /// midpoint of distance[2] and distance[3].
    /// </summary>
    public void midblack()
    {
        guestanima.gameObject.SetActiveRecursively(false);
        StartPoint.transform.gameObject.SetActiveRecursively(false);
        StartPoint.collider.enabled = false;
        minimapStart.gameObject.SetActiveRecursively(false);
        tempdis = (ubertaskleveldata[currenttasklevel].distance[2] + ubertaskleveldata[currenttasklevel].distance[3]) * 0.5f;
        SetTaskEndLocation(tempdis);
        EndPoint.transform.gameObject.SetActiveRecursively(true);
        EndPoint.firstFlag = true;
        minimapEnd.gameObject.SetActiveRecursively(true);
        minimap.setMinimapDes(minimapEnd.transform.position, false);
        DrawThePath(FindPoint);

        //小机低机判断
        if (GlobalInf.CurrentQuality == Quality.High || GlobalInf.CurrentQuality == Quality.Medium)
        {
            DisFromStartToEnd = Findwayedit.instance.GetDistance(taskpoint[1], taskpoint[2]);
        }
        else
        {
            DisFromStartToEnd = MapCalController.instance.GetDistanceSmallPhone();
        }


        // Adds the second leg's allotment to the remaining time, except when the limit is negative
        // or no task is set, where the leg's allotment replaces it.
        if (TimeofLimit >= 0 && GameController.currentTask != -1)
        {
            TimeofLimit += (int)(DisFromStartToEnd * 3.6f / GameController.curTaskData.goodscores);
        }
        else
        {
            TimeofLimit = (int)(DisFromStartToEnd * 3.6f / GameController.curTaskData.goodscores);
        }
        ShortestRouteDis += DisFromStartToEnd;
        // shortesttime gets the full leg allotment whichever branch above ran.
        shortesttime += (int)(DisFromStartToEnd * 3.6f / GameController.curTaskData.goodscores);
    }
    /// <summary>
    /// Releases the brake and marks the car occupied once the fade has finished.
    /// </summary>
    public void getoncarlater()
    {
        GameController.instance.currentCar.isbrake = false;
        isEmptyCar = false;
        GameUIControllerNew.instance.ChangeEmptycarState(false);
        if (TimeofLimit > 5f)
            FirstUIcontroller.instance.taskhintappear(hintcontent[2]);
        timestop = false;
    }
    public void TaxiendEnter()
    {
        timestop = true;
        if (TimeofLimit > 0.5f)
        {
            // Switching to GAMEOVER at once stops the UBER checks from re-entering drop-off
            // handling while the Invoke calls are pending.
            PlayerCarState.instance.CurrentState = PLAYERCARSTATE.GAMEOVER;
            GameUIControllerNew.instance.blackappear();
            Invoke("endmidblack", 0.5f);
            Invoke("offcardone", 1.0f);
        }
        else
        {
            timestop = false;
        }
        EndPoint.isEnter = false;
    }
    /// <summary>
    /// Counts the finished ride and stops the countdown so the limit is frozen for offcardone.
    /// </summary>
    public void endmidblack()
    {
        guestanima.offcarset();
        CompleteTaskNum++;
        EndPoint.transform.gameObject.SetActiveRecursively(false);
        minimapEnd.gameObject.SetActiveRecursively(false);
        minimap.ClearThePath();
        istimeCountdown = false;
    }
    public void offcardone()
    {
        // E.g. shortesttime 120 and 30 seconds left give 90 seconds used; with ShortestRouteDis
        // 1500 the speed is 1500 × 3.6 / 90 = 60, compared against perfectscores. A zero totaltime
        // makes the float division infinite, which counts as perfect.
        int totaltime = shortesttime - TimeofLimit;
        bool isperfect = ShortestRouteDis * 3.6f / totaltime > GameController.curTaskData.perfectscores;
        int levelgrade = 0;
        if (isperfect)
        {
            levelgrade = 2;
        }
        else
        {
            levelgrade = 1;
        }
        GameController.isTaskFinish = true;
        GameUIControllerNew.instance.GameOverUIEnter(levelgrade, 0);
        isEmptyCar = true;
        GameUIControllerNew.instance.ChangeEmptycarState(true);
    }
    //画路线
    public void DrawThePath(RoadPointNew roadpointp)
    {
        // On low quality no path line is drawn at all.
        if (GlobalInf.CurrentQuality == Quality.High || GlobalInf.CurrentQuality == Quality.Medium)
        {
            minimap.isDrawLinePath = true;
            minimap.end = roadpointp;
            MinimapController.instance.Findclickwaypoint(roadpointp.position, roadpointp);
        }
    }
    //设置起始点位置
    public void SetTaskStartLocation(float distanceFrom)
    {
        // Distances are measured from the first road point of the road the player is currently on.
        RoadPointNew virtualcurpoint = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
        taskpoint[0] = virtualcurpoint;

        //小机低机判断
        if (GlobalInf.CurrentQuality == Quality.High || GlobalInf.CurrentQuality == Quality.Medium)
        {
            FindPoint = Findwayedit.instance.GetAroundPoint(virtualcurpoint, distanceFrom);
        }
        else
        {
            FindPoint = MapCalController.instance.GetAroundPointSmallPhone(virtualcurpoint, distanceFrom);
        }

        // Stands the guest 12 units to the right of the road point, facing back toward the road.
        Vector3 forpoint = FindPoint.position + (FindPoint.right * disFromroadmid);
        taskpoint[1] = FindPoint;
        guestanima.transform.position = forpoint;
        guestanima.transform.forward = -FindPoint.right;
        StartPoint.collider.enabled = true;
        // World to minimap mapping: offset by the block map origin plus 200 (x) or 100 (z), then
        // divide by 5, e.g. x − startX = 300 gives 100.
        float minimapposx = (forpoint.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5f;
        float minimapposy = (forpoint.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5f;
        minimapStart.transform.localPosition = new Vector3(minimapposx, -396, minimapposy);
        minimapStart.CurNearPoint = FindPoint;
    }
    //设置任务目的位置
    public void SetTaskEndLocation(float distanceFrom)
    {
        // Measured from where the player is at pickup time, not from taskpoint[1], and
        // taskpoint[0] is left unchanged.
        RoadPointNew virtualcurpoint = CitySenceController.instance.virtualMapController.playerLocation.point1.roadInfo.roadPointList[0];
        //小机低机判断
        if (GlobalInf.CurrentQuality == Quality.High || GlobalInf.CurrentQuality == Quality.Medium)
        {
            FindPoint = Findwayedit.instance.GetAroundPoint(virtualcurpoint, distanceFrom);
        }
        else
        {
            FindPoint = MapCalController.instance.GetAroundPointSmallPhone(virtualcurpoint, distanceFrom);
        }
        Vector3 forpoint = FindPoint.position + (FindPoint.right * disFromroadmid);
        taskpoint[2] = FindPoint;
        EndPoint.transform.position = forpoint;
        float minimapposx = (forpoint.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5f;
        float minimapposy = (forpoint.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5f;
        minimapEnd.transform.localPosition = new Vector3(minimapposx, -396, minimapposy);
        minimapEnd.CurNearPoint = FindPoint;
    }
}
[System.Serializable]
public class Ubertasklevel
{
    /// <summary>
    /// Four values: indices 0 and 1 are averaged for the pickup distance, indices 2 and 3 for the
    /// drop-off distance.
    /// </summary>
    public float[] distance;	//随即产生的范围
    public float expectdis;	//期待的距离
    public Ubertasklevel()
    {
        distance = new float[4];
    }
}
