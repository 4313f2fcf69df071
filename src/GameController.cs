/*
 * Runs a Unity driving-game scene. Static fields carry the chosen mode, task and car stats into
 * the scene; the static init methods set them. On Awake the controller becomes the shared instance
 * if none is set, starts with FreeMode as its current mode, then switches to the mode named by
 * gamemode. A mode switch exits the old mode, resets the new one, and spawns and tunes the player
 * car from Resources. Each frame it runs the active GameModeController's MyUpdate and reads its
 * crash counters to update the lives label, end the game and fail achievements.
 */
using UnityEngine;

/*
 * game scene control.
 */

public class GameController : MonoBehaviour {
    /// <summary>
    /// Static, so it outlives scene loads; ModeTypeInit replaces it with GUIDE whenever isfirst is
    /// 1.
    /// </summary>
    public static GAMEMODE gamemode= GAMEMODE.TAXI;
    public static int isFirstTime = 0;
	public static int CarTypeIndex=0;
	
    public static int currentlevel=0;
    public static int currentTask=-1;
    public static taskdata curTaskData = new taskdata();

    public static int tasklistindex;

    /// <summary>
    /// Default car stats, replaced by CarInfoInit; ChangeMode derives steering and brake limits
    /// from them.
    /// </summary>
    public static int Carmaxspeed = 120;
    public static int CarAcc = 300;
    public static int CarSteerAngle = 12;
    public static Color needcarcolor = new Color(0.8f, 0.8f, 0.8f);

    public static bool isTaskFinish;


    public CarCamera cam;
    public static GameController instance;
    public GameModeController curMode;
    public GameModeController preMode;
    public UberModeController UberMode;
    public ExpressModeController ExpressMode;
    public TaxiModeController TaxiMode;
    public TakeoutModeController TakeoutMode;
    public FreeModeController FreeMode;
    public GuideModeController GuideMode;
    public PlayerCarController currentCar;
    //the player car.
    GameObject PlayerCar;
    float timetemp;

    //citymanager
    public CitySenceController citycon;
    public UILabel crashpersonlabel;
    /// <summary>
    /// Indexed by CarTypeIndex to pick a prefab under Resources/PlayerCar, so the index must be 0
    /// to 7.
    /// </summary>
    private string[] carname = new string[] { "TaxiCar", "ExpressCar", "xiaojiaoche", "Sportscar2", "Sportscar0", "Sportscar1", "Armoredcar", "Sportscar3" };
    /// <summary>
    /// These flags make game over and each achievement failure fire only once per scene.
    /// </summary>
    bool isgameover;
    bool iscaritem;
    bool isnpcitem;
    /// <summary>
    /// Last shown CrashPersonNum, so the label is rewritten only when the count changes.
    /// </summary>
    int curcrashpernum;
    private void Awake()
    {
        Application.targetFrameRate = 60;
        if (instance == null )
        {
            instance = this;
        }
        // ChangeMode begins with curMode.Exit(), so curMode must be set before initGame; FreeMode
        // fills that role and its Exit runs once at startup.
        curMode = FreeMode;
        curcrashpernum = 0;
        isTaskFinish = false;
        initGame();
    }
    void OnDestroy()
    {
        if (instance != null)
        { 
            instance = null;
        }
    }
     public void initGame()
    {
        // Cleared until ChangeMode spawns the car and sets the new target.
        cam.target = null;
        ChangeModeUpdate(gamemode);

    }
    private void Update()
    {
        curMode.MyUpdate();
        if (curcrashpernum != curMode.CrashPersonNum)
        {
            curcrashpernum = curMode.CrashPersonNum;
            // Shows remaining allowance: with CrashPersonNum 2, 5 - 2 is 3 and the text becomes
            // "3/5".
            crashpersonlabel.text = 5 - curMode.CrashPersonNum + "/5";
        }
        // Five pedestrian crashes end the game; stopping the mode timer keeps it from running on
        // behind the game-over screen.
        if (!isgameover && curMode.CrashPersonNum >= 5)
        {
            isgameover = true;
            curMode.timestop = true;
            isTaskFinish = false;
            if (gamemode == GAMEMODE.TAXI)
            {
                GameUIControllerNew.instance.gameover_taxi(0);
            }
            else if (gamemode == GAMEMODE.FREE)
            {
                GameUIControllerNew.instance.gameover_free(0);
            }
            else
            {
                GameUIControllerNew.instance.GameOverUIEnter(0, 0);
            }
        }
        // FREE and GUIDE never fail the car achievement here; the per-item flag makes the UI call
        // happen at most once.
        if (gamemode != GAMEMODE.FREE && gamemode!= GAMEMODE.GUIDE && !iscaritem && curMode.CrashCarNum > 0)
        {
            iscaritem = true;
            GameUIControllerNew.instance.carachifalse();
        }
        if (!isnpcitem && curMode.CrashPersonNum > 0)
        {
            isnpcitem = true;
            GameUIControllerNew.instance.npcachifalse();
        }
    }
    public void ChangeModeUpdate(GAMEMODE gm)
    {
        switch (gm)
        {
            case GAMEMODE.TAXI:
                ChangeMode(TaxiMode);
                break;
            case GAMEMODE.UBER:
                ChangeMode(UberMode);
                break;
            case GAMEMODE.EXPRESS:
                ChangeMode(ExpressMode);
                break;
            case GAMEMODE.TAKEOUT:
                ChangeMode(TakeoutMode);
                break;
            case GAMEMODE.FREE:
                ChangeMode(FreeMode);
                break;
            case GAMEMODE.GUIDE:
                ChangeMode(GuideMode);
                break;
            default:
                break;
        }

    }
    /*
     *gamemode control
     */
    public void ChangeMode(GameModeController newMode)
    {
        // The old mode exits and its car is destroyed before the new mode resets, so only one
        // player car exists at a time.
        curMode.Exit();
        if(PlayerCar!= null)
       Destroy(PlayerCar);
        preMode = curMode;
        curMode = newMode;
        
        // Set before Reset runs, so the reset sees this level.
        curMode.currenttasklevel = currentlevel;
        curMode.Reset();
      
        PlayerCar = Instantiate(Resources.Load("PlayerCar/" + carname[CarTypeIndex])) as GameObject;
        currentCar = PlayerCar.GetComponent<PlayerCarController>();
        currentCar.caroutmaterial.SetColor("_Color", needcarcolor);
        // Skid marks and the FindWayEdit object exist on every quality above the lowest (Worst).
        if (GlobalInf.CurrentQuality > Quality.Worst)
        {
            GameObject tmpskid = Instantiate(Resources.Load("skid/Skidmarks")) as GameObject;
            Skidmarks newskid = tmpskid.GetComponent<Skidmarks>();
            currentCar.setskid(newskid);
            Instantiate(Resources.Load("graphdata/FindWayEdit"));
        }

        currentCar.maxSpeed = Carmaxspeed;
        currentCar.maxTorque = CarAcc;
        // With the defaults, a steer angle of 12 gives 16 at low speed and 8 at top speed.
        currentCar.maxSteerAngle = CarSteerAngle + 4;
        currentCar.maxSpeedSteerAngle = CarSteerAngle - 4;
        // Integer maths: with CarAcc 300, (150 * 40) / 3 + 4000 = 6000. Any CarAcc below 150 gives
        // less than 4000.
        currentCar.maxBrakeTorque = ((CarAcc - 150) * 40) / 3 + 4000;
        currentCar.OnEnableCar();
        cam.target = currentCar.camLookTra;
        citycon.playerCar = currentCar;
        // Presetting both flags means TAXI and FREE never report the crash achievement failures in
        // Update.
        if (gamemode == GAMEMODE.TAXI || gamemode == GAMEMODE.FREE)
        {
            iscaritem = true;
            isnpcitem = true;
        }
        

    }


    /// <summary>
    /// Called before the scene starts; isFirstTime keeps the raw isfirst value even though GUIDE
    /// replaces the chosen mode.
    /// </summary>
    public static void ModeTypeInit(GAMEMODE gmo,int isfirst,int time,int car)
    {
        gamemode = gmo;
        isFirstTime = isfirst;
        if (isfirst == 1)
        {
            gamemode = GAMEMODE.GUIDE;
        }
        GameUIControllerNew.alltimelimit = time;
        CarTypeIndex = car;
    }
    /// <summary>
    /// Stores the task selection for the scene; ChangeMode passes only currentlevel on to the mode.
    /// </summary>
    public static void TaskInit(int level, int curtask, taskdata curtaskdata, int listIndex)
    {
        currentlevel = level;
        currentTask = curtask;
        curTaskData = curtaskdata;
        tasklistindex = listIndex;
    }
    /// <summary>
    /// Values are read only when ChangeMode next spawns a car.
    /// </summary>
    public static void CarInfoInit(int maxs,int acc,int steerangel,Color curcolor)
    {
        Carmaxspeed = maxs;
        CarAcc =acc;
        CarSteerAngle = steerangel;
        needcarcolor = curcolor;
    }

    #region mananger
    /// <summary>
    /// Losing focus pauses the game through the UI and schedules a notification; regaining focus
    /// cancels all notifications.
    /// </summary>
    void OnApplicationFocus(bool isfocus)
    {
        if (isfocus == false)
        {
            GameUIControllerNew.instance.changeTopause();
            Platform.setNotification();//notifiaction
        }
        else
        {
            Platform.cancleAllNotification();
        }
    }
    #endregion
}
/// <summary>
/// Game mode controller.
/// </summary>
public class GameModeController : MonoBehaviour {
    /// <summary>
    /// Base for each game mode; GameController calls MyUpdate every frame and reads the public
    /// counters after it.
    /// </summary>
    public GAMEMODE mode;


    public Minimap minimap;
    public float DisFromStartToEnd;//Km
    public int TimeofLimit;
    public int dollarsofAward;
    public int CrashCarNum=0;
    public int CrashPersonNum=0;
    public int CompleteTaskNum=0;
    public int AllExpNum = 0;
    public int currenttasklevel;

    public UILabel timelimitlabel;
    public GameObject timelimitObj;
    public UILabel tasknumlabel;
    public GameObject tasknumObj;
    public bool timestop;
    public bool isEmptyCar=true;
    public virtual void MyUpdate()
    {

    }
    /// <summary>
    /// Clears every counter and leaves timestop true, so the timer stays stopped until something
    /// sets it false.
    /// </summary>
    public virtual void Reset()
    {
        CrashCarNum = 0;
        CrashPersonNum = 0;
        CompleteTaskNum=0;
        CompleteTaskNum = 0;
        AllExpNum = 0;
        isEmptyCar = true;
        timestop = true;
    }
    public virtual void Exit()
    {

    }
    /// <summary>
    /// Clears the same state as Reset, but is a separate virtual so retry logic can differ from
    /// entering a mode.
    /// </summary>
    public virtual void RetryMode()
    {
        CrashCarNum = 0;
        CrashPersonNum = 0;
        CompleteTaskNum = 0;
        CompleteTaskNum = 0;
        AllExpNum = 0;
        isEmptyCar = true;
        timestop = true;
    }
}
