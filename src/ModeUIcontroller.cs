/*
 * Runs the game's menu scene: the main, free-mode, daily-task, garage, paint, upgrade, sale,
 * achievement and exit screens, plus the energy, money, diamond and experience values they show.
 * Start loads saved state through PlayerPrefsController, rebuilds the eight daily-task slots and
 * their refresh countdown, and lays the task panels out with TaskSort. Screens change by setting
 * appearUI and disappearUI, playing BlackScreen forward and invoking blackappear 0.5 s later;
 * curmainuistate and premainuistate record where back-key presses and pop-ups return to. Update
 * runs a one-second tick for the task countdown, the sale countdown and energy recovery, and
 * carries out a confirmed purchase once isclickbuy is set. OnClickContinueBtn spends the energy,
 * saves, hands mode, task and car data to GameController and loads scene 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/* Main */
public class ModeUIcontroller : MonoBehaviour
{
    /// <summary>
    /// Set to 0, 1 or 2 by firstshowUI and by the free and daily-task buttons. As a static field it
    /// is not tied to this component's lifetime.
    /// </summary>
    public static int showUI;
    /// <summary>
    /// Singleton reference. Awake claims it only when it is empty, and OnDestroy clears it only
    /// when it still points at this object.
    /// </summary>
    public static ModeUIcontroller instance = null;
    /// <summary>
    /// Names the purchase the confirm pop-up stands for. When isclickbuy is 1, Update dispatches on
    /// this value to buycarfun, buycolorfun, deltaskfun, buytaskfun or unlocktaskfun.
    /// </summary>
    public UISTATE uistate;
    
    /// <summary>
    /// The screen or pop-up now showing; BackFuns switches on it to choose the close handler for
    /// the Escape key.
    /// </summary>
    public MAINUISTATE curmainuistate;
    /// <summary>
    /// The screen to go back to. Purchase handlers copy it into curmainuistate after a successful
    /// buy.
    /// </summary>
    public MAINUISTATE premainuistate;
    public TouchCamera mainCamera;
    public Transform Cam;
    public GameObject loadingUI;

    /// <summary>
    /// Index into taskdatacontroller.instance.tasktextdata for the chosen daily task;
    /// OnClickContinueBtn passes it to GameController.TaskInit.
    /// </summary>
    public int curtasklistindex;
    public GAMEMODE currentGM;
    /// <summary>
    /// Play time in seconds handed to GameController.ModeTypeInit: 300 for taxi, 0 for free mode,
    /// and the task's time * 60 for daily tasks.
    /// </summary>
    public int GameTime;
    /// <summary>
    /// Index of the car shown in the garage. It indexes Cars, carinfo, cardata, carprice,
    /// carcolorsdata, colorinfo and CarsMaterials, and the Last/Next buttons wrap it modulo
    /// Cars.Length.
    /// </summary>
    public int currentCar;
    public int currentlevel;
    [HideInInspector]
    public int firsttime;
    [HideInInspector]
    public int mainsecon;
    [HideInInspector]
    public int ModeFirsttime;
    [HideInInspector]
    public int AllEnergy;
    [HideInInspector]
    public int cartcontrolltype;
    [HideInInspector]
    public int musicstate;
    [HideInInspector]
    public int sfxstate;
    [HideInInspector]
    public int isshowsale;
    [HideInInspector]
    public string salestarttime;
    /// <summary>
    /// Seconds left until the next energy point. Update resets it to energyonetime while energy is
    /// full, so a fresh countdown starts when energy drops.
    /// </summary>
    public int energyRecoverTime;
    /// <summary>
    /// Energy cost of the mode or task that opened the garage; OnClickContinueBtn subtracts it from
    /// AllEnergy.
    /// </summary>
    private int currentneedenergy;
    /// <summary>
    /// Currency balances are private. They change only through the methods of this class and are
    /// written out by SaveData.
    /// </summary>
    private int Money;
    private int Diamond;
    private int Exprience;

    public UILabel EnergyLabel;
    public UILabel MoneyLabel;
    public UILabel DiamondLabel;
    public UILabel ExprienceLabel;
    public UISprite ExprienceProgressbar;

    public UIEventListener BuyenergyBtn;
    public UIEventListener BuymoneyBtn;
    public UIEventListener BuydiamondBtn;
    public UIEventListener freebackchoiceBtn;
    public UIEventListener daybackchoiceBtn;
    public UIEventListener carbackchoiceBtn;
    public UIEventListener achievementbackBtn;

    /// <summary>
    /// Free-mode buttons. somemodeBtnOnClick tells them apart by GameObject name.
    /// </summary>
    public UIEventListener[] somemodeBtn;
    /// <summary>
    /// One tween per task panel. TaskSort moves the panels between the eight slot positions to
    /// order them.
    /// </summary>
    public TweenPosition[] daytaskTween;
    public UIEventListener[] DayTask;
    public UIEventListener[] DelDayTask;
    /// <summary>
    /// State of the eight daily-task slots (mode, level, energy cost, lock and completion flags),
    /// loaded from and saved to PlayerPrefsController.
    /// </summary>
    public GameModeInf[] gamemodeinf;
    /// <summary>
    /// For a completed slot, the taskdaojishiNUM value stamped when it completed. TaskSort sorts
    /// completed slots by it, oldest first. Slots that are not complete hold 0.
    /// </summary>
    public int[] taskTime;
    /// <summary>
    /// Counter stamped into taskTime each time a slot completes; it only grows, so larger values
    /// mean later completions.
    /// </summary>
    public int taskdaojishiNUM;
    /// <summary>
    /// Slot index read from saved data. When it is not -1, ReadTime marks that slot complete and
    /// then sets it back to -1.
    /// </summary>
    public int finishtasknum;
    public UISprite[] touxiangflag;
    public UILabel[] DayTasklabel;
    public UISprite[] energyflag;
    public UILabel[] DayTaskenergylabel;
    public UISprite[] clickflag;
    public UISprite[] closeflag;
    /// <summary>
    /// Diamond cost to unlock each slot early; ShowDailyTask displays it and unlocktaskfun charges
    /// it.
    /// </summary>
    public int[] unlockspend;

    public UIEventListener classicmodeBtn;
    public UIEventListener dailytaskBtn;
    public UIEventListener GaregeBtn;
    public UIEventListener MoregameBtn;
    public UILabel tasknumFlag;
    public UISprite havetaskflag;
    public UIEventListener AchievementBtn;
    public UISprite AchiTanhanFlag;

    public UIEventListener mainSaleBtn;
    public UIEventListener onsalearea;
    public UIEventListener salecloseBtn;
    public Transform OnSaleUI;
    public Animation saleanima;

    public Transform ExitUI;
    public UIEventListener exityesbtn;
    public UIEventListener exitmoregamebtn;
    public UIEventListener exitnobtn;
    public TweenPosition exitupline;
    public TweenPosition exitdownline;

    private bool isShowNext;
    public UIEventListener topspeedUpBtn;
    public UIEventListener accUpBtn;
    public UIEventListener steerUpBtn;
    public UISprite ui_speed_btn;
    public UISprite ui_acc_btn;
    public UISprite ui_steer_btn;
    public UIEventListener ColorBtn;
    public UIEventListener SaleBuyBtn;
    public UISprite saleflag;
    public UILabel garagesalelabel;

    public UIEventListener colorclickarea;
    public UIEventListener ColorBackBtn;
    public Transform colorUI;
    public UIEventListener ColorNextBtn;
    public TweenAlpha BlackScreen;
    public Transform mainUI;
    public Transform freeUI;

    public GameObject ShowCarObj;
    public CarAttribute[] carinfo;
    public ColorAttribute[] colorinfo;
    public bool isUpgrade;
    private int refreshTask;
    public CarAttributeData[] cardata;
    public ColorsofCar[] carcolorsdata;
    public CarPrice[] carprice;
    public int[] LevelExp;
    private bool isalreadyEnterGame;
    public int taskstarttime;
    public string StartCompleteTime;
    private int buycolortype;
    private int buycolornum;
    private int tempprice;
    private int hours;
    private int minutes;
    private int seconds;
    private string showtimelayout;

    /// <summary>
    /// -1 for free and taxi play; otherwise the daily-task slot being played. It is passed to
    /// GameController.TaskInit.
    /// </summary>
    public int currenttask = -1;
    private int energy_max = 20;
    /// <summary>
    /// Completed slot indices, oldest completion first, rebuilt by TaskSort. The head entry is the
    /// one whose refresh countdown taskstarttime is running.
    /// </summary>
    public List<int> daojishiList = new List<int>();
    /// <summary>
    /// Seconds between automatic task refreshes. It also serves as the elapsed time assumed when
    /// the stored tick count is not older than now.
    /// </summary>
    private int taskrefreshtime = 300;
    private int refreshspend = 2;
    /// <summary>
    /// Car index shown in the timed sale. The sale price and the sale buy button apply to this car
    /// only.
    /// </summary>
    private int OnSaleCarNum = 3;
    /// <summary>
    /// Panels are hidden by moving them to disappearPos and deactivating them, and shown by moving
    /// them back to appearPos.
    /// </summary>
    private Vector3 appearPos = new Vector3(0, 0, 0);
    private Vector3 disappearPos = new Vector3(2000, 2000, 0);
    /// <summary>
    /// Seconds needed to recover one energy point.
    /// </summary>
    private int energyonetime = 300;
    private Vector3 leftpos = new Vector3(-25, 2, 0);
    private Vector3 rightpos = new Vector3(25, 2, 0);
    /// <summary>
    /// taskindexnum[slot] is the display rank (0 at the top) of that slot's panel. TaskSort reads
    /// it to walk the slots in on-screen order and rewrites it after moving the panels.
    /// </summary>
    private int[] taskindexnum = { 0, 1, 2, 3, 4, 5, 6, 7 };
    /// <summary>
    /// Stays true until the application first loses focus. While true, ReadData also reloads
    /// currentCar and OnApplicationFocus skips its reload on regaining focus.
    /// </summary>
    private bool isfocusResume = true;
    /// <summary>
    /// Length of the sale in seconds; allsaletime holds the seconds still left.
    /// </summary>
    private int SetSaleTime = 172800;
    private int allsaletime = 172800;
    /// <summary>
    /// Diamond price of the sale car, used instead of carprice while the sale runs.
    /// </summary>
    private int saleprice = 50;

    private void Awake()
    {
        // Only the first instance becomes the singleton; a second one still runs Awake but leaves
        // instance unchanged.
        if (instance == null)
        {
            instance = this;
        }
        // The eight-element arrays are created here, before Start's loading calls fill them.
        // readcolorinfo later replaces each colorinfo entry with the saved copy.
        loadingUI.SetActiveRecursively(true);
        gamemodeinf = new GameModeInf[8];
        taskTime = new int[8];

        carinfo = new CarAttribute[8];
        colorinfo = new ColorAttribute[8];
        for (int i = 0; i < 8; i++)
        {
            colorinfo[i].colorLock = new int[6];
        }
    }
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The order matters. ReadData loads Exprience, which UnlockTask in ReadDayTask uses for
        // the level. ReadDayTask loads taskTime and StartCompleteTime, which ReadTime needs to
        // work out the refreshes that came due while away. TaskSort then builds daojishiList and
        // moves the panels before ShowDailyTask labels them.
        ReadData();
        ReadDayTask();
        ReadTime();
        readCarinfo();
        readcolorinfo();
        TaskSort(true, true);
        ShowDailyTask();
        showachievementinfo();
        UIinitController.instance.StartInitBtn();
    }

    /// <summary>
    /// Accumulates frame time so the timers below tick about once per second. Each tick resets it
    /// to 0, which drops any fraction over one second.
    /// </summary>
    float flagTime;
    // Update is called once per frame
    void Update()
    {
        flagTime += Time.deltaTime;
       
        if (flagTime >= 1)
        {
            TaskController();
            SaleTimeController();
            // Recovery counts down only below energy_max. At full energy the timer stays at a full
            // interval.
            if (AllEnergy < energy_max)
            {
                AutoRecoverEnergy();
            }
            else
            {
                energyRecoverTime = energyonetime;
            }
            flagTime = 0;
        }

        // Locks car switching for 0.5 s after each switch. OnClickLastBtn and OnClickNextBtn reset
        // carchoicetime to 0 and act only when ischangecar is true.
        if (carchoicetime < 0.5f)
        {
            carchoicetime += Time.deltaTime;
            ischangecar = false;
        }
        else
        {
            ischangecar = true;
        }
        // Runs every frame, so the garage stat bars keep moving toward the current car's values
        // while the garage is open.
        showCarinfo();
        if (isUpgrade)
        {
            upGradeShow();
        }
        // Set by firstshowUI; until then the Escape key is not handled here.
        if (isalreadyEnterGame)
        {
            BackFuns();
        }
        // isclickbuy carries the confirm pop-up's result: 2 cancels the pending purchase and
        // clears uistate, 1 runs the handler for uistate. Each handler sets isclickbuy back to 0,
        // so it runs once per confirmation.
        if (isclickbuy != 0)
        {
            if (isclickbuy == 2)
            {
                uistate = UISTATE.NONE;
                isclickbuy = 0;
                return;
            }
            if (isclickbuy == 1)
            {
                switch (uistate)
                {
                    case UISTATE.NONE:
                        break;
                    case UISTATE.BUYCAR:
                        buycarfun();
                        break;
                    case UISTATE.BUYCOLOR:
                        buycolorfun();
                        break;
                    case UISTATE.DELTASK:
                        deltaskfun();
                        break;
                    case UISTATE.BUYTASK:
                        buytaskfun();
                        break;
                    case UISTATE.UNLOCKTASK:
                        unlocktaskfun();
                        break;
                }
            }
        }
    }

    #region 初始化按钮
    public void InitBtn()
    {
        // Handlers are added with +=, so calling InitBtn twice would run each of these twice per
        // click. The sale buttons and a few others are assigned with =, which replaces any handler
        // already set.
        BuyenergyBtn.onClick += OnClickBuyEnergyBtn;
        BuymoneyBtn.onClick += OnClickBuyMoneyBtn;
        BuydiamondBtn.onClick += OnClickBuyDiamondBtn;
        for (int i = 0; i < 8; i++)
        {
            DayTask[i].onClick += daytaskonclick;
            DelDayTask[i].onClick += OnClickDelDayTask;
        }
        
        for (int i = 0; i < somemodeBtn.Length; i++)
        {
            somemodeBtn[i].onClick += somemodeBtnOnClick;
        }

        classicmodeBtn.onClick += OnClickFreeBtn;
        dailytaskBtn.onClick += OnClickdaytaskBtn;
        GaregeBtn.onClick += OnClickGaregeBtn;
        MoregameBtn.onClick += OnClickmoregame;
        exityesbtn.onClick += OnClickexityesBtn;
        exitmoregamebtn.onClick += OnClickexitmoreBtn;
        exitnobtn.onClick += OnClickexitnoBtn;
        AchievementBtn.onClick += OnClickachievementBtn;
        mainSaleBtn.onClick = mainSaleBtnFun;
        onsalearea.onClick = ClickOnSaleArea;
        salecloseBtn.onClick = CloseOnSale;

        topspeedUpBtn.onClick += speedwinBtn;
        accUpBtn.onClick += accwinBtn;
        steerUpBtn.onClick += steerwinBtn;
        ColorBtn.onClick += OnClickColorBtn;
        MoneyBuyBtn.onClick += OnClickMoneyBuyBtn;
        SaleBuyBtn.onClick = OnClickSaleBuyBtn;
        DiamondBuyBtn.onClick += OnClickDiamondBuyBtn;
        ContinueBtn.onClick += OnClickContinueBtn;
        // Drag handlers receive the drag delta; OnDragclickarea uses it to decide whether to open
        // the full-screen car view.
        CarClickArea.onDrag = OnDragclickarea;
        LastBtn.onClick += OnClickLastBtn;
        NextBtn.onClick += OnClickNextBtn;

        close_speedbtn.onClick += closespeedwin;
        close_accbtn.onClick += closeaccwin;
        close_steerbtn.onClick += closesteerwin;
        buy_speedbtn.onClick += OnClickupspeedBtn;
        buy_accbtn.onClick += OnClickupaccBtn;
        buy_steerbtn.onClick += OnClickupsteerangelBtn;
        ColorBackBtn.onClick += OnClickColorBackBtn;

        for (int i = 0; i < colorsBtn.Length; i++)
        {
            colorsBtn[i].onClick += OnClickcolorsBtn;
        }
        ColorNextBtn.onClick += OnClickContinueBtn;

        freebackchoiceBtn.onClick += OnclickfreebackBtn;
        daybackchoiceBtn.onClick += OnclickdaybackBtn;
        carbackchoiceBtn.onClick += OnclickcarbackBtn;
        achievementbackBtn.onClick += OnClickachievementbackBtn;

        allscreenback.onClick += OnClickallscreenback;
        allscreenbackcolor.onClick += OnClickcolorallback;
        colorclickarea.onDrag += OnClickShowCarareacolor;
    }
    #endregion



    #region 退出
    public void exitappear()
    {
        // The exit dialog records MAINUI as its return state, so choosing No always returns to the
        // main screen.
        curmainuistate = MAINUISTATE.UIEXIT;
        premainuistate = MAINUISTATE.MAINUI;
        // When the small full-screen ad can be shown and the player does not have ad-free, the ad
        // is displayed and the two decorative lines are placed farther apart to leave room for it.
        if (Platform.isFullScreenSmallReady() && !Platform.getAdFree())
        {
            Platform.showFullScreenSmallExit();
            exitupline.transform.localPosition = new Vector3(0, 167, 0);
            exitdownline.transform.localPosition = new Vector3(0, -182, 0);
        }else
        {
            exitupline.transform.localPosition = new Vector3(0, 60, 0);
            exitdownline.transform.localPosition = new Vector3(0, -20, 0);
        }
        ExitUI.localPosition = appearPos;
        NGUITools.SetActive(ExitUI.gameObject, true);
    }

    public void OnClickexityesBtn(GameObject btn)
    {
        // The notification is scheduled before quitting so it is in place after the app closes.
        shownotification();
        Platform.quitGame();
        Application.Quit();
        Debug.Log("unity quit");
    }

    public void shownotification()
    {
        Platform.setNotification();
    }

    public void OnClickexitmoreBtn(GameObject btn)
    {
        Platform.showMoreGames();
    }

    /// <summary>
    /// Closes the small full-screen ad first if it is up, then restores the main-screen state and
    /// hides the exit dialog.
    /// </summary>
    public void OnClickexitnoBtn(GameObject btn)
    {
        if(Platform.isFullScreenSmallShowing())
        {
            Platform.hideFullScreenSmall();
        }
        curmainuistate = MAINUISTATE.MAINUI;
        premainuistate = MAINUISTATE.UIEXIT;
        NGUITools.SetActive(ExitUI.gameObject, false);
        ExitUI.localPosition = disappearPos;
    }
    public void onFullScreenSmallClosed()
    {
        // Plays the exit lines' tweens backward after the small full-screen ad closes.
        exitupline.PlayReverse();
        exitdownline.PlayReverse();
    }

    #endregion



    #region 任务相关
    /// <summary>
    /// Called once per second from Update. While a countdown runs, the head of daojishiList shows
    /// "next task m:ss" and the other completed slots show a waiting text. At 0 the head slot gets
    /// a new task and the timer restarts for the next completed slot.
    /// </summary>
    public void TaskController()
    {
        if (daojishiList.Count > 0)
        {
            if (taskstarttime > 0)
            {
                // Minutes come from integer division and seconds from the remainder, padded to two
                // digits. Example: taskstarttime 125 shows "next task  2:05".
                DayTasklabel[daojishiList[0]].text = "next task  " + taskstarttime / 60 + ":";
                if (taskstarttime % 60 >= 10)
                {
                    DayTasklabel[daojishiList[0]].text += taskstarttime % 60;
                }
                else
                {
                    DayTasklabel[daojishiList[0]].text += "0" + taskstarttime % 60;
                }
                // The label is written before the decrement, so the value shown is the one that
                // was current when this tick began.
                taskstarttime -= 1;
                if (daojishiList.Count > 1)
                {
                    for (int i = 1; i < daojishiList.Count; i++)
                    {
                        DayTasklabel[daojishiList[i]].text = "Waiting for task refresh";
                    }
                }
            }
            else
            {
                //刷新
                randomOneGame(daojishiList[0]);
                // The timer restarts for the next slot in line, and StartCompleteTime records the
                // start in Environment.TickCount milliseconds so ReadTime can later work out how
                // much time has passed. TaskSort rebuilds daojishiList without the refreshed slot,
                // because randomOneGame cleared its isComplete.
                taskstarttime = taskrefreshtime;
                StartCompleteTime = Environment.TickCount.ToString();
                TaskSort(true, false);
                SaveDayTask();
                ShowDailyTask();
            }
        }
    }

    public void OnClickDelDayTask(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);

        // Button names "delete1" to "delete8" map to slots 0 to 7; any other name is ignored.
        switch (btn.name)
        {
            case "delete1":
                deleteDaytask(0);
                break;
            case "delete2":
                deleteDaytask(1);
                break;
            case "delete3":
                deleteDaytask(2);
                break;
            case "delete4":
                deleteDaytask(3);
                break;
            case "delete5":
                deleteDaytask(4);
                break;
            case "delete6":
                deleteDaytask(5);
                break;
            case "delete7":
                deleteDaytask(6);
                break;
            case "delete8":
                deleteDaytask(7);
                break;
            default:
                break;
        }
    }
    public void deleteDaytask(int taskindex)
    {
        // Only unlocked slots can be discarded. The slot index is kept in refreshTask, and the
        // discard itself happens in deltaskfun once the pop-up is confirmed.
        if (gamemodeinf[taskindex].isLock == 0)
        {
            refreshTask = taskindex;
            uistate = UISTATE.DELTASK;
            curmainuistate = MAINUISTATE.POPCHOICE;
            premainuistate = MAINUISTATE.TASKUI;
            popupUIController.instance.popchoicewinAppear(0, uistate, 3);
        }
    }
    #endregion


    #region 点击商送购买能量钱钻石
    public void OnClickBuyEnergyBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        // The feature-view ad shown on the task and free screens is hidden before a shop pop-up
        // opens over them.
        if (curmainuistate == MAINUISTATE.TASKUI || curmainuistate == MAINUISTATE.FREEUI)
        {
            hideADFeatureView();
        }

        // Switching straight from the money or diamond shop closes that window and leaves
        // premainuistate as it is, so backing out returns to the screen that was showing before
        // the first shop opened. Opening from any other screen records that screen in
        // premainuistate. Pressing the button while its own shop is open does nothing.
        if (curmainuistate != MAINUISTATE.ENERGYUI)
        {
            if (curmainuistate == MAINUISTATE.DIAMONDUI)
            {
                popupUIController.instance.popbuydiamondwinDisappear();
            }
            else if (curmainuistate == MAINUISTATE.MONEYUI)
            {
                popupUIController.instance.popbuymoneywinDisappear();
            }
            else
            {
                premainuistate = curmainuistate;
            }
            curmainuistate = MAINUISTATE.ENERGYUI;
            popupUIController.instance.popenergywinAppear();
        }
    }

    public void OnClickBuyMoneyBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        if (curmainuistate == MAINUISTATE.TASKUI || curmainuistate == MAINUISTATE.FREEUI)
        {
            hideADFeatureView();
        }
        // Same switching rule as the energy shop: closing one shop to open another keeps the
        // original return screen.
        if (curmainuistate != MAINUISTATE.MONEYUI)
        {
            if (curmainuistate == MAINUISTATE.DIAMONDUI)
            {
                popupUIController.instance.popbuydiamondwinDisappear();
            }
            else if (curmainuistate == MAINUISTATE.ENERGYUI)
            {
                popupUIController.instance.popenergywinDisappear();
            }
            else
            {
                premainuistate = curmainuistate;
            }
            curmainuistate = MAINUISTATE.MONEYUI;
            popupUIController.instance.popbuymoneywinAppear();
        }
    }

    public void OnClickBuyDiamondBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        if (curmainuistate == MAINUISTATE.TASKUI || curmainuistate == MAINUISTATE.FREEUI)
        {
            hideADFeatureView();
        }
        // Same switching rule as the other two shops, for the diamond shop.
        if (curmainuistate != MAINUISTATE.DIAMONDUI)
        {
            if (curmainuistate == MAINUISTATE.MONEYUI)
            {
                popupUIController.instance.popbuymoneywinDisappear();
            }
            else if (curmainuistate == MAINUISTATE.ENERGYUI)
            {
                popupUIController.instance.popenergywinDisappear();
            }
            else
            {
                premainuistate = curmainuistate;
            }
            curmainuistate = MAINUISTATE.DIAMONDUI;
            popupUIController.instance.popbuydiamondwinAppear();
        }
    }
    #endregion



    #region sale
    /// <summary>
    /// Opens the sale pop-up over the main screen and plays its pop animation; its return state is
    /// MAINUI.
    /// </summary>
    public void mainSaleBtnFun(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.ONSALE;
        premainuistate = MAINUISTATE.MAINUI;
        NGUITools.SetActive(OnSaleUI.gameObject, true);
        OnSaleUI.localPosition = appearPos;
        saleanima.Play("PopWinAnimation");
    }
    /// <summary>
    /// Tapping the sale banner opens the garage on the sale car. preUI 2 makes the garage's back
    /// button return to the main screen, and isShowNext false keeps the Continue button hidden
    /// because no game mode was chosen.
    /// </summary>
    public void ClickOnSaleArea(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.MAINUI;
        isShowNext = false;
        preUI = 2;
        currentCar = OnSaleCarNum;

        appearUI = carUI;
        disappearUI = mainUI;
        BlackScreen.PlayForward();
        // Every step is invoked after 0.5 s, while BlackScreen plays forward, so the panels swap
        // behind the black overlay. blackappear then plays it in reverse.
        Invoke("blackappear", 0.5f);
        Invoke("onsaleuidisappear", 0.5f);
        Invoke("Beginshow", 0.5f);
        Invoke("updownuiappear", 0.5f);
    }
    public void onsaleuidisappear()
    {
        OnSaleUI.localPosition = disappearPos;
        NGUITools.SetActive(OnSaleUI.gameObject, false);
    }
    public void CloseOnSale(GameObject btn)
    {
        // Closes the sale pop-up without a transition and returns to the main-screen state.
        curmainuistate = MAINUISTATE.MAINUI;
        premainuistate = MAINUISTATE.ONSALE;
        OnSaleUI.localPosition = disappearPos;
        NGUITools.SetActive(OnSaleUI.gameObject, false);
    }
    #endregion


    #region achievement
    /// <summary>
    /// Opens the achievement screen with the black-screen transition; showachievementinfo refreshes
    /// its contents once the panels have swapped.
    /// </summary>
    public void OnClickachievementBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.ACHIEVEMENTUI;
        premainuistate = MAINUISTATE.MAINUI;

        appearUI = achievementUI;
        disappearUI = mainUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        Invoke("showachievementinfo", 0.5f);
        Invoke("updownuiappear", 0.5f);
    }
    public void showachievementinfo()
    {
        AchievementController.instance.showAchievement();
        // The main screen's alert mark is shown while AchievementController reports an unclaimed
        // achievement.
        AchiTanhanFlag.enabled = AchievementController.instance.ishavenotclaim;
    }
    #endregion


    /// <summary>
    /// Entering the garage from the main screen shows the car saved in PlayerPrefsController. No
    /// energy cost is set and Continue stays hidden, so the player can only browse, buy and tune
    /// cars.
    /// </summary>
    public void OnClickGaregeBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.MAINUI;
        currentCar = PlayerPrefsController.instance.CurrentCar;
        isShowNext = false;
        preUI = 2;
        appearUI = carUI;
        disappearUI = mainUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        Invoke("Beginshow", 0.5f);
        Invoke("updownuiappear", 0.5f);
    }



    public void OnClickmoregame(GameObject btn)
    {
        // The "more games" alert mark is cleared on the first click: in this field, in
        // PlayerPrefsController's copy, and in the "firstclickmoregame" PlayerPrefs key, which is
        // written directly.
        if(isfirstclick_moregame == 1)
        {
            isfirstclick_moregame = 0;
            PlayerPrefsController.instance.isfirstclickmoregame = 0;
            tanhaoflag_moregame.enabled = false;
            PlayerPrefs.SetInt("firstclickmoregame",0);
        }
        AudioController.instance.play(AudioType.UI_BTN);
        Platform.showMoreGames();
    }
    private int isfirstclick_moregame;
    public UISprite tanhaoflag_moregame;

    /// <summary>
    /// Builds the garage view. The garage prefab is loaded from Resources on first use and
    /// afterwards only reactivated. Each car material gets its saved colour, then the current car
    /// is spawned and the buttons refreshed.
    /// </summary>
    public void Beginshow()
    {
        if (ShowCarObj != null)
        {
            if (!ShowCarObj.active)
            {
                ShowCarObj.SetActiveRecursively(true);
            }
        }
        else
        {
            ShowCarObj = GameObject.Instantiate(Resources.Load("garage/cheku")) as GameObject;
        }

        // Loops over CarsMaterials and reads carcolorsdata[i] and colorinfo[i] with the same
        // index, so those arrays need at least as many entries as there are materials.
        for (int i = 0; i < CarsMaterials.Length; i++)
        {
            CarsMaterials[i].SetColor("_Color", carcolorsdata[i].carcolors[colorinfo[i].currentColor]);
        }
        playerCarInit(true);
        CarinfoChange();
		
        // All six bars start empty so that showCarinfo animates them up to the selected car's
        // values.
        uimaxspeed.fillAmount = 0f;
        uiacc.fillAmount = 0f;
        uisteer.fillAmount = 0f;
        uimaxspeedlimit.fillAmount = 0f;
        uiacclimit.fillAmount = 0f;
        uisteerlimit.fillAmount = 0f;
	}




	public void OnclickcarbackBtn(GameObject btn)
	{
		AudioController.instance.play(AudioType.UI_BTN);
		// preUI holds the screen the garage was opened from: 2 is the main screen, 0 the free-mode
		// screen, 1 the daily-task screen. Each case runs the matching reverse transition and
		// removes the showroom car 0.5 s later.
		if(preUI == 2)
		{
			curmainuistate = MAINUISTATE.MAINUI;
			premainuistate = MAINUISTATE.GAREGEUI;
			
			appearUI = mainUI;
			disappearUI = carUI;
			BlackScreen.PlayForward();
			Invoke("blackappear", 0.5f);
			Invoke("showachievementinfo",0.5f);
			Invoke("CarsceneDis",0.5f);
		}
		else if(preUI == 0)
		{
			curmainuistate = MAINUISTATE.FREEUI;
			premainuistate = MAINUISTATE.GAREGEUI;
			
			appearUI = freeUI;
			disappearUI = carUI;
			BlackScreen.PlayForward();
			Invoke("blackappear", 0.5f);
			Invoke("CarsceneDis",0.5f);
			// On free and task screens the feature-view ad is shown again, slightly after the 0.5
			// s swap, while firsttime is 0.
			if(firsttime == 0)
			{
				Invoke("showADFeatureView",0.7f);
			}
		}
		else if(preUI == 1)
		{
			curmainuistate = MAINUISTATE.TASKUI;
			premainuistate = MAINUISTATE.GAREGEUI;
			
			appearUI = taskUI;
			disappearUI = carUI;
			BlackScreen.PlayForward();
			Invoke("blackappear", 0.5f);
			Invoke("CarsceneDis",0.5f);
			if(firsttime == 0)
			{
				Invoke("showADFeatureView",0.7f);
			}
		}
	}
	public void CarsceneDis()
	{
        // The top and bottom bar is hidden only when going back to the main screen; the free and
        // task screens keep it.
        if(preUI == 2)
        {
            updownuidisappear();
        }
		playerCarInit(false);
		if(ShowCarObj != null)
		{
			// The garage object is deactivated rather than destroyed, so Beginshow can reuse it
			// next time.
			ShowCarObj.gameObject.SetActiveRecursively(false);
		}
	}
	

	public void OnClickachievementbackBtn(GameObject btn)
	{
		AudioController.instance.play(AudioType.UI_BTN);
		// Curvemove.instance.disablefun is called before the achievement screen is swapped out for
		// the main screen.
		Curvemove.instance.disablefun();
		curmainuistate = MAINUISTATE.MAINUI;
		premainuistate = MAINUISTATE.ACHIEVEMENTUI;
        appearUI = mainUI;
        disappearUI = achievementUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        Invoke("showachievementinfo", 0.5f);
        Invoke("updownuidisappear", 0.5f);
	}
    // Free大乱斗
    public void OnClickFreeBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.FREEUI;
        premainuistate = MAINUISTATE.MAINUI;
        showUI = 2;
        preUI = 0;

        appearUI = freeUI;
        disappearUI = mainUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        Invoke("updownuiappear", 0.5f);
		// Resets the Escape-key guard so a back press within 0.5 s of opening the screen is
		// ignored by BackFuns.
		backtime = 0;
        if (firsttime == 0)
        {

            Invoke("showADFeatureView", 0.7f);
        }
    }

    public Transform taskUI;
    public Transform carUI;
    public Transform updownUI;
    public Transform achievementUI;

    public Transform popupUI;
    private Transform appearUI;
    private Transform disappearUI;
    /// <summary>
    /// Which screen opened the garage: 0 free mode, 1 daily tasks, 2 main screen. OnclickcarbackBtn
    /// and CarsceneDis read it.
    /// </summary>
    private int preUI;
    /// <summary>
    /// Shows the first screen directly, without the black-screen fade: 0 for main, 1 for daily
    /// tasks, 2 for free mode. It also sets isalreadyEnterGame, which turns on Escape-key handling
    /// in Update.
    /// </summary>
    public void firstshowUI(int uinum)
    {
        switch (uinum)
        {
            case 0:
                showUI = 0;
                curmainuistate = MAINUISTATE.MAINUI;
                premainuistate = MAINUISTATE.MAINUI;
                mainUI.localPosition = appearPos;
                NGUITools.SetActive(mainUI.gameObject, true);
                // On the main screen, the second guide step starts when mainsecon is 1 and
                // firsttime is 0.
                if (mainsecon == 1 && firsttime == 0)
                {
                    GuideUIController.instance.mianSecondComein();
                }
                break;
            case 1:
                showUI = 1;
                preUI = 1;
                curmainuistate = MAINUISTATE.TASKUI;
                premainuistate = MAINUISTATE.MAINUI;
                taskUI.localPosition = appearPos;
                mainUI.localPosition = disappearPos;
                updownUI.localPosition = appearPos;
                NGUITools.SetActive(mainUI.gameObject, false);
                NGUITools.SetActive(taskUI.gameObject, true);
                NGUITools.SetActive(updownUI.gameObject, true);
                if (firsttime == 0)
                {
                    showADFeatureView();
                }
                break;
            case 2:
                showUI = 2;
                preUI = 0;
                curmainuistate = MAINUISTATE.FREEUI;
                premainuistate = MAINUISTATE.MAINUI;
                freeUI.localPosition = appearPos;
                mainUI.localPosition = disappearPos;
                updownUI.localPosition = appearPos;
                NGUITools.SetActive(mainUI.gameObject, false);
                NGUITools.SetActive(freeUI.gameObject, true);
                NGUITools.SetActive(updownUI.gameObject, true);
                if (firsttime == 0)
                {
                    showADFeatureView();
                }
                break;
        }
        isalreadyEnterGame = true;
    }
    public void clickbuttonsound()
    {
    }
    //每日任务
    public void OnClickdaytaskBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        // clickbuttonsound has an empty body, so this call has no effect.
        clickbuttonsound();
        curmainuistate = MAINUISTATE.TASKUI;
        premainuistate = MAINUISTATE.MAINUI;
        showUI = 1;

        preUI = 1;
        appearUI = taskUI;
        disappearUI = mainUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        Invoke("updownuiappear", 0.5f);
		backtime = 0;

        // The ad call is delayed to 0.7 s so it comes after blackappear runs at 0.5 s.
        if (firsttime == 0)
        {
            Invoke("showADFeatureView", 0.7f);
        }
    }

    public void showADFeatureView()
    {
        Platform.showFeatureView(FeatureViewPosType.MIDDLE);
    }
    public void hideADFeatureView()
    {
        Platform.hideFeatureView();
    }

    /// <summary>
    /// Called by Invoke once the screen is black: moves the incoming panel on screen and the
    /// outgoing one off, swaps their active state, then fades the black screen back out. appearUI
    /// and disappearUI must be set before the Invoke.
    /// </summary>
    public void blackappear()
    {
		appearUI.localPosition = appearPos;
		disappearUI.localPosition = disappearPos;
        NGUITools.SetActive(appearUI.gameObject, true);
        NGUITools.SetActive(disappearUI.gameObject, false);
        BlackScreen.PlayReverse();
    }
    public void updownuiappear()
    {
        updownUI.localPosition = appearPos;
        NGUITools.SetActive(updownUI.gameObject, true);
    }
    public void updownuidisappear()
    {
        updownUI.localPosition = disappearPos;
        NGUITools.SetActive(updownUI.gameObject, false);
    }

    // Free大乱斗

    public void OnclickfreebackBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);

		appearUI = mainUI;
		disappearUI = freeUI;
		BlackScreen.PlayForward();
		hideADFeatureView();
		Invoke("blackappear", 0.5f);
		Invoke("updownuidisappear", 0.5f);
        curmainuistate = MAINUISTATE.MAINUI;
        premainuistate = MAINUISTATE.FREEUI;
        // When the player returns with the second guide step pending, the guide is shown after the
        // transition.
        if (mainsecon == 1 && firsttime == 0)
        {
            Invoke("showguidemain", 0.5f);
        }
    }

    public void showguidemain()
    {
        GuideUIController.instance.mianSecondComein();
    }


    public void OnclickdaybackBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
		curmainuistate = MAINUISTATE.MAINUI;
		premainuistate = MAINUISTATE.TASKUI;
		appearUI = mainUI;
		disappearUI = taskUI;
		BlackScreen.PlayForward();
        hideADFeatureView();
		Invoke("blackappear", 0.5f);
		Invoke("updownuidisappear", 0.5f);
    }

    

    /// <summary>
    /// Fills slot i with a new task from taskdatacontroller, chosen for the player's level. The
    /// returned index encodes both mode and level: index / 5 picks the mode and index % 5 the
    /// level. Example: 12 gives 12 / 5 = 2, a UBER task named "Passenger", at level 12 % 5 = 2,
    /// which ShowDailyTask shows as Lv.3.
    /// </summary>
    public void randomOneGame(int i)
    {
        int indexnum = taskdatacontroller.instance.produceOneTask(GetLevelnum());
        gamemodeinf[i].tasklistindex = indexnum;
        // Only quotients 0 to 2 are handled; any other quotient leaves rgm and modename as they
        // were.
        switch (indexnum / 5)
        {
            case 0:
                gamemodeinf[i].rgm = GAMEMODE.TAKEOUT;
                gamemodeinf[i].modename = "Meal Delivery";
                break;
            case 1:
                gamemodeinf[i].rgm = GAMEMODE.EXPRESS;
                gamemodeinf[i].modename = "Express";
                break;
            case 2:
                gamemodeinf[i].rgm = GAMEMODE.UBER;
                gamemodeinf[i].modename = "Passenger";
                break;
        }
        gamemodeinf[i].needenergy = taskdatacontroller.instance.tasktextdata[indexnum].energy;
        // Time is set to 0, so Onclickdaytask computes a GameTime of 0 for daily tasks.
        gamemodeinf[i].time = 0;
        gamemodeinf[i].level = indexnum % 5;
        // Clearing isComplete and isLock makes the slot active whatever state it was in, which is
        // how both refresh and unlock reuse this method.
        gamemodeinf[i].isComplete = 0;
        gamemodeinf[i].isLock = 0;
        taskTime[i] = 0;
    }

    /// <summary>
    /// Copies all eight slots, their completion stamps and the countdown state into
    /// PlayerPrefsController and has it persist them.
    /// </summary>
    public void SaveDayTask()
    {
        for (int i = 0; i < 8; i++)
        {
            PlayerPrefsController.instance.dailytask[i] = gamemodeinf[i];
            PlayerPrefsController.instance.taskdaojishi[i] = taskTime[i];
        }
        PlayerPrefsController.instance.daojishiNUM = taskdaojishiNUM;
        PlayerPrefsController.instance.StartCompleteTime = StartCompleteTime;
        PlayerPrefsController.instance.FinishTaskNum = finishtasknum;
        PlayerPrefsController.instance.SaveDayTask();
    }
    public void ReadDayTask()
    {
        // Loads the saved slots. Completion stamps are kept only for slots marked complete and set
        // to 0 otherwise, so TaskSort's ordering sees stamps only on completed slots.
        PlayerPrefsController.instance.ReadDayTask();
        for (int i = 0; i < 8; i++)
        {
            gamemodeinf[i] = PlayerPrefsController.instance.dailytask[i];
            if (gamemodeinf[i].isComplete == 1)
            {
                taskTime[i] = PlayerPrefsController.instance.taskdaojishi[i];
            }
            else
            {
                taskTime[i] = 0;
            }
        }
        taskdaojishiNUM = PlayerPrefsController.instance.daojishiNUM;
        StartCompleteTime = PlayerPrefsController.instance.StartCompleteTime;
        finishtasknum = PlayerPrefsController.instance.FinishTaskNum;
        // UnlockTask applies the current level to the freshly loaded slots, so ReadData must
        // already have loaded Exprience.
        UnlockTask();
    }

    #region 车属性相关

    /// <summary>
    /// Copies the saved upgrade state for each car into carinfo; PlayerPrefsController.carattribute
    /// needs at least carinfo.Length (8) entries.
    /// </summary>
    public void readCarinfo()
    {
        PlayerPrefsController.instance.ReadCarAttribute();
        for (int i = 0; i < carinfo.Length; i++)
        {
            carinfo[i] = PlayerPrefsController.instance.carattribute[i];
        }
    }

    /// <summary>
    /// Each frame, eases every bar toward its target with Lerp at rate deltaTime * 2. Targets map
    /// speed 40 to 120, acceleration 100 to 350 and steering 8 to 20 onto 0 to 1. Example: maxspeed
    /// 80 gives (80 - 40) / 80 = 0.5. The limit bars use the car's selfmax values with the same
    /// mapping.
    /// </summary>
    public void showCarinfo()
    {
        uimaxspeed.fillAmount = Mathf.Lerp(uimaxspeed.fillAmount, (carinfo[currentCar].maxspeed - 40) / 80f, Time.deltaTime * 2);
        uiacc.fillAmount = Mathf.Lerp(uiacc.fillAmount, (carinfo[currentCar].acc - 100) / 250f, Time.deltaTime * 2);
        uisteer.fillAmount = Mathf.Lerp(uisteer.fillAmount, (carinfo[currentCar].steerangle - 8) / 12f, Time.deltaTime * 2);

        uimaxspeedlimit.fillAmount = Mathf.Lerp(uimaxspeedlimit.fillAmount, (cardata[currentCar].attaingeldata[0].selfmax - 40) / 80f, Time.deltaTime * 2);
        uiacclimit.fillAmount = Mathf.Lerp(uiacclimit.fillAmount, (cardata[currentCar].attaingeldata[1].selfmax - 100) / 250f, Time.deltaTime * 2);
        uisteerlimit.fillAmount = Mathf.Lerp(uisteerlimit.fillAmount, (cardata[currentCar].attaingeldata[2].selfmax - 8) / 12f, Time.deltaTime * 2);
    }

    public void CarinfoChange()
    {
        // A locked car shows purchase options and greys out the upgrade buttons; an owned car
        // shows the paint button and, if a game mode was chosen, Continue.
        if (carinfo[currentCar].isLock == 1)
        {
            ui_speed_btn.enabled = false;
            ui_acc_btn.enabled = false;
            ui_steer_btn.enabled = false;



            // While the sale runs, the sale car shows only the sale buy button and sale badge; the
            // regular price buttons, paint, lock notice and Continue are hidden.
            if (currentCar == OnSaleCarNum && isshowsale == 1)
            {
                NGUITools.SetActive(MoneyBuyBtn.gameObject, false);
                NGUITools.SetActive(SaleBuyBtn.gameObject, true);
                NGUITools.SetActive(saleflag.gameObject, true);

                NGUITools.SetActive(DiamondBuyBtn.gameObject, false);
                NGUITools.SetActive(ColorBtn.transform.gameObject, false);
                NGUITools.SetActive(uilockflag, false);
                NGUITools.SetActive(ContinueBtn.gameObject, false);


            }
            else
            {
                // buytype 1 sells for coins only, 2 for diamonds only, 3 for either. With 3, below
                // carprice.unlocklevel the coin button shows a lock mark and a "GOLD buy at level
                // N" notice, and OnClickMoneyBuyBtn refuses it until the player reaches that
                // level.
                switch (carprice[currentCar].buytype)
                {
                    case 1:
                        uimoneyprice.text = string.Empty + carprice[currentCar].coin;
                        moneysuoflag.enabled = false;
                        NGUITools.SetActive(MoneyBuyBtn.gameObject, true);
                        NGUITools.SetActive(DiamondBuyBtn.gameObject, false);
                        NGUITools.SetActive(uilockflag, false);
                        break;
                    case 2:
                        uidiamondprice.text = string.Empty + carprice[currentCar].gem;
                        NGUITools.SetActive(MoneyBuyBtn.gameObject, false);
                        NGUITools.SetActive(DiamondBuyBtn.gameObject, true);
                        NGUITools.SetActive(uilockflag, false);
                        break;
                    case 3:
                        int curlevel = GetLevelnum();
                        if (curlevel >= carprice[currentCar].unlocklevel)
                        {
                            uimoneyprice.text = string.Empty + carprice[currentCar].coin;
                            uidiamondprice.text = string.Empty + carprice[currentCar].gem;
                            moneysuoflag.enabled = false;
                            NGUITools.SetActive(MoneyBuyBtn.gameObject, true);
                            NGUITools.SetActive(DiamondBuyBtn.gameObject, true);
                            NGUITools.SetActive(uilockflag, false);
                        }
                        else
                        {
                            uilocklabel.text = "GOLD buy at level " + carprice[currentCar].unlocklevel;
                            uimoneyprice.text = string.Empty + carprice[currentCar].coin;
                            uidiamondprice.text = string.Empty + carprice[currentCar].gem;
                            moneysuoflag.enabled = true;
                            NGUITools.SetActive(MoneyBuyBtn.gameObject, true);
                            NGUITools.SetActive(DiamondBuyBtn.gameObject, true);
                            NGUITools.SetActive(uilockflag, true);
                        }
                        break;
                    default:
                        break;
                }
                // Continue and paint stay hidden for any locked car not on sale, whatever its
                // buytype.
                NGUITools.SetActive(ContinueBtn.gameObject, false);
                NGUITools.SetActive(ColorBtn.transform.gameObject, false);

                NGUITools.SetActive(SaleBuyBtn.gameObject, false);
                NGUITools.SetActive(saleflag.gameObject, false);
            }
        }
        else
        {
            ui_speed_btn.enabled = true;
            ui_acc_btn.enabled = true;
            ui_steer_btn.enabled = true;
            // isShowNext is true only when the garage was opened by choosing a mode or task, so
            // Continue appears only then.
            if (isShowNext)
            {
                NGUITools.SetActive(ContinueBtn.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(ContinueBtn.gameObject, false);
            }
            NGUITools.SetActive(MoneyBuyBtn.gameObject, false);

            NGUITools.SetActive(SaleBuyBtn.gameObject, false);
            NGUITools.SetActive(saleflag.gameObject, false);

            NGUITools.SetActive(DiamondBuyBtn.gameObject, false);
            NGUITools.SetActive(ColorBtn.transform.gameObject, true);

            NGUITools.SetActive(uilockflag, false);
        }
    }
    /// <summary>
    /// Writes carinfo back to PlayerPrefsController and saves; called after each upgrade or car
    /// purchase.
    /// </summary>
    public void saveCarinfo()
    {
        for (int i = 0; i < carinfo.Length; i++)
        {
            PlayerPrefsController.instance.carattribute[i] = carinfo[i];
        }
        PlayerPrefsController.instance.SaveCarAttribute();
    }

    /// <summary>
    /// Loads the saved colour state; each entry holds a six-element colorLock array and the
    /// selected colour.
    /// </summary>
    public void readcolorinfo()
    {
        PlayerPrefsController.instance.ReadColors();
        for (int i = 0; i < colorinfo.Length; i++)
        {
            colorinfo[i] = PlayerPrefsController.instance.coloratt[i];
        }
    }

    public void savecolorinfo()
    {
        for (int i = 0; i < colorinfo.Length; i++)
        {
            PlayerPrefsController.instance.coloratt[i] = colorinfo[i];
        }
        PlayerPrefsController.instance.SaveColors();
    }

    #endregion


    /// <summary>
    /// Clears the lock on each slot whose required level is reached. Example: at level 6, slots 0
    /// to 3 open (1, 2, 4, 6); slot 4 needs level 8. Slots 6 and 7 both open at locklevel[6]. Locks
    /// are never set again here.
    /// </summary>
    public void UnlockTask()
    {
        int curlevel = GetLevelnum();
        if (curlevel >= locklevel[0])
        {
            gamemodeinf[0].isLock = 0;
        }
        if (curlevel >= locklevel[1])
        {
            gamemodeinf[1].isLock = 0;
        }
        if (curlevel >= locklevel[2])
        {
            gamemodeinf[2].isLock = 0;
        }
        if (curlevel >= locklevel[3])
        {
            gamemodeinf[3].isLock = 0;
        }
        if (curlevel >= locklevel[4])
        {
            gamemodeinf[4].isLock = 0;
        }
        if (curlevel >= locklevel[5])
        {
            gamemodeinf[5].isLock = 0;
        }
        if (curlevel >= locklevel[6])
        {
            gamemodeinf[6].isLock = 0;
            gamemodeinf[7].isLock = 0;
        }
    }
    

    #region 主界面先关UI

    /// <summary>
    /// Required player level for each slot; ShowDailyTask shows the value in the locked slot's
    /// label.
    /// </summary>
    private int[] locklevel = { 1, 2, 4, 6, 8, 10, 13, 16 };



    /// <summary>
    /// The first locked slot in index order, the only one offered for diamond unlock.
    /// Onclickdaytask compares against it.
    /// </summary>
    int curUnlockIndex;
    /// <summary>
    /// Draws each slot in one of three states: locked, completed and waiting for refresh, or
    /// active. It counts the active slots for the badge on the daily-task button.
    /// </summary>
    public void ShowDailyTask()
    {
        bool isunlocknonext = false;
        int isxuanzhong = 0;

        for (int i = 0; i < 8; i++)
        {
            if (gamemodeinf[i].isLock == 1)
            {
                touxiangflag[i].spriteName = "suoding";
                DayTasklabel[i].text = "level up to Lv." + locklevel[i];
                // Only the first locked slot gets the unlock button and diamond price; later
                // locked slots hide them.
                if (!isunlocknonext)
                {
                    curUnlockIndex = i;
                    clickflag[i].enabled = true;
                    clickflag[i].spriteName = "unlock";
                    energyflag[i].enabled = true;
                    DayTaskenergylabel[i].enabled = true;
                    energyflag[i].spriteName = "zuanshi";
                    energyflag[i].SetDimensions(28, 22);
                    DayTaskenergylabel[i].text = string.Empty + unlockspend[i];
                    isunlocknonext = true;
                }
                else
                {
                    clickflag[i].enabled = false;
                    energyflag[i].enabled = false;
                    DayTaskenergylabel[i].enabled = false;
                }
                closeflag[i].enabled = false;
                continue;
            }
            if (gamemodeinf[i].isComplete == 1)
            {
                touxiangflag[i].spriteName = "wenhao";
				// Among completed slots, the head of daojishiList gets the refresh button, the
				// countdown and the refresh price; the rest show the waiting text. If daojishiList
				// is empty, the labels and flags of a completed slot are left as they were.
				if(daojishiList.Count > 0)
				{
                    if(daojishiList[0] == i)
                    {
                        clickflag[i].enabled = true;
                        clickflag[i].spriteName = "refresh";
                        DayTasklabel[i].text = "next task  " + taskstarttime / 60 + ":";
						
                        if (taskstarttime % 60 >= 10)
                        {
                            DayTasklabel[i].text += taskstarttime % 60;
                        }
                        else
                        {
                            DayTasklabel[i].text += "0" + taskstarttime % 60;
                        }

                        energyflag[i].enabled = true;
                        DayTaskenergylabel[i].enabled = true;
                        energyflag[i].spriteName = "zuanshi";
                        energyflag[i].SetDimensions(28, 22);
                        DayTaskenergylabel[i].text = string.Empty + refreshspend;
                    }else
                    {
                        energyflag[i].enabled = false;
                        DayTaskenergylabel[i].enabled = false;
                        clickflag[i].enabled = false;
                        DayTasklabel[i].text = "Waiting for task refresh";
                    }
				}
                closeflag[i].enabled = false;
                continue;
            }

            clickflag[i].enabled = true;
            clickflag[i].spriteName = "start";


            switch (gamemodeinf[i].rgm)
            {
                case GAMEMODE.UBER:
                    touxiangflag[i].spriteName = "tupian";
                    break;
                case GAMEMODE.EXPRESS:
                    touxiangflag[i].spriteName = "kuaidi";
                    break;
                case GAMEMODE.TAKEOUT:
                    touxiangflag[i].spriteName = "songcan";
                    break;
            }
            // Levels are stored 0 to 4 and shown as 1 to 5.
            DayTasklabel[i].text = gamemodeinf[i].modename + "  Lv." + (gamemodeinf[i].level + 1);
            energyflag[i].enabled = true;
            DayTaskenergylabel[i].enabled = true;
            energyflag[i].spriteName = "xiaonengliang";
            energyflag[i].SetDimensions(21, 32);
            DayTaskenergylabel[i].text = string.Empty + gamemodeinf[i].needenergy;
            closeflag[i].enabled = true;
            isxuanzhong++;
        }
        // The badge shows the number of active tasks and is hidden when none are left.
        if (isxuanzhong > 0)
        {
            havetaskflag.enabled = true;
            tasknumFlag.text = string.Empty + isxuanzhong;
        }
        else
        {
            havetaskflag.enabled = false;
            tasknumFlag.text = string.Empty;
        }
    }


    public void somemodeBtnOnClick(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        switch (btn.name)
        {
            case "taxibtn":
                // Taxi costs 3 energy and runs 300 s; the "uberbtn" button starts free mode with
                // no cost and no time limit.
                OnClicksomemodeBtn(GAMEMODE.TAXI, 3, 300);
                break;
            case "uberbtn":
                OnClicksomemodeBtn(GAMEMODE.FREE, 0, 0);
                break;
            default:
                break;
        }
    }

    public void OnClicksomemodeBtn(GAMEMODE tempgm, int ener, int modetime)
    {
        // -1 marks free play so GameController.TaskInit gets no task slot.
        currenttask = -1;
        // With enough energy, goes to the garage for car choice with Continue shown. Otherwise the
        // energy shop opens over the free screen.
        if (AllEnergy >= ener)
        {
            currentCar = PlayerPrefsController.instance.CurrentCar;
            curmainuistate = MAINUISTATE.GAREGEUI;
            premainuistate = MAINUISTATE.FREEUI;
            currentneedenergy = ener;

            currentGM = tempgm;
            GameTime = modetime;
            isShowNext = true;
            appearUI = carUI;
            disappearUI = freeUI;
            BlackScreen.PlayForward();
            hideADFeatureView();
            Invoke("blackappear", 0.5f);
            Invoke("Beginshow", 0.5f);
        }
        else
        {
            //提示能量不足
            popupUIController.instance.popenergywinAppear();
            curmainuistate = MAINUISTATE.ENERGYUI;
            premainuistate = MAINUISTATE.FREEUI;
        }
    }
    /// <summary>
    /// Button names "one" to "eight" map to slots 0 to 7.
    /// </summary>
    public void daytaskonclick(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        switch (btn.name)
        {
            case "one":
                Onclickdaytask(0);
                break;
            case "two":
                Onclickdaytask(1);
                break;
            case "three":
                Onclickdaytask(2);
                break;
            case "four":
                Onclickdaytask(3);
                break;
            case "five":
                Onclickdaytask(4);
                break;
            case "six":
                Onclickdaytask(5);
                break;
            case "seven":
                Onclickdaytask(6);
                break;
            case "eight":
                Onclickdaytask(7);
                break;
            default:
                break;
        }
    }
    public void Onclickdaytask(int taskindex)
    {

        // A locked slot responds only if it is the current unlock candidate; then a diamond
        // confirm opens and unlocktaskfun runs after it.
        if (gamemodeinf[taskindex].isLock == 1)
        {
            //popup点击解锁
            if (curUnlockIndex == taskindex)
            {
                refreshTask = taskindex;
                uistate = UISTATE.UNLOCKTASK;
                curmainuistate = MAINUISTATE.POPCHOICE;
                premainuistate = MAINUISTATE.TASKUI;
                popupUIController.instance.popchoicewinAppear(unlockspend[taskindex], uistate, 2);
            }
        }
        else if (gamemodeinf[taskindex].isComplete == 1)
        {
            //popup点击刷新
            refreshTask = taskindex;
            uistate = UISTATE.BUYTASK;
            curmainuistate = MAINUISTATE.POPCHOICE;
            premainuistate = MAINUISTATE.TASKUI;
            popupUIController.instance.popchoicewinAppear(refreshspend, uistate, 2);
        }
        else
        {

            // The mode, level and task-data index are stored before the energy check, so they are
            // set even when the player is sent to the energy shop.
            currentCar = PlayerPrefsController.instance.CurrentCar;
            currenttask = taskindex;
            curtasklistindex = gamemodeinf[taskindex].tasklistindex;

            currentGM = gamemodeinf[taskindex].rgm;
            currentlevel = gamemodeinf[taskindex].level;
            // The two energy checks are complementary: exactly one of them runs.
            if (AllEnergy >= gamemodeinf[taskindex].needenergy)
            {
                curmainuistate = MAINUISTATE.GAREGEUI;
                premainuistate = MAINUISTATE.TASKUI;
                currentneedenergy = gamemodeinf[taskindex].needenergy;
                GameTime = gamemodeinf[taskindex].time * 60;
                isShowNext = true;
                appearUI = carUI;
                disappearUI = taskUI;
                BlackScreen.PlayForward();
                hideADFeatureView();
                Invoke("blackappear", 0.5f);
                Invoke("Beginshow", 0.5f);
            }
            if (AllEnergy < gamemodeinf[taskindex].needenergy)
            {
                //提示能量不足
                curmainuistate = MAINUISTATE.ENERGYUI;
                premainuistate = MAINUISTATE.TASKUI;
                popupUIController.instance.popenergywinAppear();
            }
        }
    }

    bool isMoneyCur = true;
    public void OnClickMoneyBuyBtn(GameObject btn)
    {
        // Below the car's unlock level the coin button does nothing, not even the click sound.
        int curlevel = GetLevelnum();
        if (curlevel < carprice[currentCar].unlocklevel)
        {
            return;
        }
        AudioController.instance.play(AudioType.UI_BTN);
        // isMoneyCur tells buycarfun which currency the confirmed purchase uses.
        isMoneyCur = true;
        uistate = UISTATE.BUYCAR;
        curmainuistate = MAINUISTATE.POPCHOICE;
        premainuistate = MAINUISTATE.GAREGEUI;
        popupUIController.instance.popchoicewinAppear(carprice[currentCar].coin, uistate, 1);
    }
    /// <summary>
    /// The sale buy button confirms in diamonds at saleprice; buycarfun takes the sale branch
    /// because currentCar is the sale car while the sale runs.
    /// </summary>
    public void OnClickSaleBuyBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        isMoneyCur = false;
        uistate = UISTATE.BUYCAR;
        curmainuistate = MAINUISTATE.POPCHOICE;
        premainuistate = MAINUISTATE.GAREGEUI;
        popupUIController.instance.popchoicewinAppear(saleprice, uistate, 2);
    }
    public void OnClickDiamondBuyBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        isMoneyCur = false;
        uistate = UISTATE.BUYCAR;
        curmainuistate = MAINUISTATE.POPCHOICE;
        premainuistate = MAINUISTATE.GAREGEUI;
        popupUIController.instance.popchoicewinAppear(carprice[currentCar].gem, uistate, 2);
    }
    /// <summary>
    /// Starts a game. Energy is taken and saved before the scene loads, so it is spent even if the
    /// player leaves during loading. Mode, task and car values go to GameController's static init
    /// methods before Application.LoadLevel(0), with Loading.loadlevel set to 2.
    /// </summary>
    public void OnClickContinueBtn(GameObject btn)
    {
        AudioController.instance.stop(AudioType.UI_MENU);
        AllEnergy -= currentneedenergy;
        SaveData();
        // On the first mode play, the guide mode replaces the chosen one and its time is 0.
        if (ModeFirsttime == 1)
        {
            currentGM = GAMEMODE.GUIDE;
            GameTime = 0;
        }
        GameController.ModeTypeInit(currentGM, ModeFirsttime, GameTime, currentCar);
        // tasktextdata is indexed with curtasklistindex for every mode, so it must be a valid
        // index when free or taxi play starts.
        GameController.TaskInit(currentlevel, currenttask, taskdatacontroller.instance.tasktextdata[curtasklistindex], curtasklistindex);
        GameController.CarInfoInit(carinfo[currentCar].maxspeed, carinfo[currentCar].acc, carinfo[currentCar].steerangle, CarsMaterials[currentCar].color);
        // Analytics: daily tasks report mode 0, 1 or 2 with one-based level and car; taxi and free
        // mode have their own events.
        switch (currentGM)
        {
            case GAMEMODE.TAKEOUT:
                Platform.flurryEvent_quest(0, currentlevel + 1, currentCar + 1);
                break;
            case GAMEMODE.EXPRESS:
                Platform.flurryEvent_quest(1, currentlevel + 1, currentCar + 1);
                break;
            case GAMEMODE.UBER:
                Platform.flurryEvent_quest(2, currentlevel + 1, currentCar + 1);
                break;
            case GAMEMODE.TAXI:
                Platform.flurryEvent_free_taxi();
                break;
            case GAMEMODE.FREE:
                Platform.flurryEvent_free_free();
                break;
        }
        Loading.loadlevel = 2;
        Application.LoadLevel(0);
    }



    #endregion


    public Transform up_speedwin;
    public Transform up_accwin;
    public Transform up_steerwin;
    public UIEventListener close_speedbtn;
    public UIEventListener close_accbtn;
    public UIEventListener close_steerbtn;
    public UILabel content_speed;
    public UILabel content_acc;
    public UILabel content_steer;

    public UISprite fore_speed;
    public UISprite fore_acc;
    public UISprite fore_steer;

    public UISprite limit_speed;
    public UISprite limit_acc;
    public UISprite limit_steer;

    public UIEventListener buy_speedbtn;
    public UIEventListener buy_accbtn;
    public UIEventListener buy_steerbtn;

    public UISprite buyflag_speed;
    public UISprite buyflag_acc;
    public UISprite buyflag_steer;
    public UILabel buynum_speed;
    public UILabel buynum_acc;
    public UILabel buynum_steer;

    public Animation speedminiwin;
    public Animation accminiwin;
    public Animation steerminiwin;



    /// <summary>
    /// Opens the speed upgrade window. isUpgrade makes Update call upGradeShow, which animates the
    /// window's bars up from the zero they are set to here.
    /// </summary>
    public void speedwinBtn(GameObject btn)
    {
        curmainuistate = MAINUISTATE.UPGRADEUI_speed;
        premainuistate = MAINUISTATE.GAREGEUI;
        isUpgrade = true;

        fore_speed.fillAmount = 0f;
        limit_speed.fillAmount = 0f;
        up_speedwin.localPosition = appearPos;
        NGUITools.SetActive(up_speedwin.gameObject, true);
        speedminiwin.Play("PopWinAnimation");
        Upgrade_Info_update(0);
        AudioController.instance.play(AudioType.UI_BTN);
    }
    public void accwinBtn(GameObject btn)
    {
        curmainuistate = MAINUISTATE.UPGRADEUI_acc;
        premainuistate = MAINUISTATE.GAREGEUI;
        isUpgrade = true;

        fore_acc.fillAmount = 0f;
        limit_acc.fillAmount = 0f;
        up_accwin.localPosition = appearPos;
        NGUITools.SetActive(up_accwin.gameObject, true);
        accminiwin.Play("PopWinAnimation");
        Upgrade_Info_update(1);
        AudioController.instance.play(AudioType.UI_BTN);
    }
    public void steerwinBtn(GameObject btn)
    {
        curmainuistate = MAINUISTATE.UPGRADEUI_steer;
        premainuistate = MAINUISTATE.GAREGEUI;
        isUpgrade = true;

        fore_steer.fillAmount = 0f;
        limit_steer.fillAmount = 0f;
        up_steerwin.localPosition = appearPos;
        NGUITools.SetActive(up_steerwin.gameObject, true);
        steerminiwin.Play("PopWinAnimation");
        Upgrade_Info_update(2);
        AudioController.instance.play(AudioType.UI_BTN);
    }


    /// <summary>
    /// 0 is speed, 1 acceleration, 2 steering; any other value does nothing.
    /// </summary>
    public void Upgrade_Info_update(int attIndex)
    {
        switch (attIndex)
        {
            case 0:
                speed_info_change();
                break;
            case 1:
                acc_info_change();
                break;
            case 2:
                steer_info_change();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Recomputes maxspeed from base plus level first, then fills the window. Levels 0 to 3 can
    /// still be bought and the current level indexes the price arrays; at level 4 the buy button is
    /// hidden and "The MAX" is shown.
    /// </summary>
    public void speed_info_change()
    {
        carinfoupdte_changetxt(0);
        if (carinfo[currentCar].speedlv < 4)
        {
            NGUITools.SetActive(buy_speedbtn.gameObject, true);
            content_speed.text = carinfo[currentCar].maxspeed + " + " + cardata[currentCar].attaingeldata[0].addnum + "km/h.";
            // Each level has its own currency: buytype 1 shows the coin price, any other value the
            // diamond price.
            if (cardata[currentCar].uppricedata[0].buytype[carinfo[currentCar].speedlv] == 1)
            {
                buyflag_speed.spriteName = "jinbigoumai_1";
                buynum_speed.text = string.Empty + cardata[currentCar].uppricedata[0].coin[carinfo[currentCar].speedlv];
            }
            else
            {
                buyflag_speed.spriteName = "zuanshigoumai_1";
                buynum_speed.text = string.Empty + cardata[currentCar].uppricedata[0].gem[carinfo[currentCar].speedlv];
            }
        }
        else
        {
            NGUITools.SetActive(buy_speedbtn.gameObject, false);
            content_speed.text = "The MAX";
        }
    }
    public void acc_info_change()
    {
        carinfoupdte_changetxt(1);
        if (carinfo[currentCar].acclv < 4)
        {
            NGUITools.SetActive(buy_accbtn.gameObject, true);
            // The text shows current and next value. Example: acc 200 with addnum 25 shows "200 to
            // 225.".
            content_acc.text = carinfo[currentCar].acc + " to " + (carinfo[currentCar].acc + cardata[currentCar].attaingeldata[1].addnum) + ".";
            if (cardata[currentCar].uppricedata[1].buytype[carinfo[currentCar].acclv] == 1)
            {
                buyflag_acc.spriteName = "jinbigoumai_1";
                buynum_acc.text = string.Empty + cardata[currentCar].uppricedata[1].coin[carinfo[currentCar].acclv];
            }
            else
            {
                buyflag_acc.spriteName = "zuanshigoumai_1";
                buynum_acc.text = string.Empty + cardata[currentCar].uppricedata[1].gem[carinfo[currentCar].acclv];
            }
        }
        else
        {
            NGUITools.SetActive(buy_accbtn.gameObject, false);
            content_acc.text = "The MAX";
        }
    }
    public void steer_info_change()
    {
        carinfoupdte_changetxt(2);
        if (carinfo[currentCar].steeranglelv < 4)
        {
            NGUITools.SetActive(buy_steerbtn.gameObject, true);
            content_steer.text = carinfo[currentCar].steerangle + " to " + (carinfo[currentCar].steerangle + cardata[currentCar].attaingeldata[2].addnum) + ".";
            if (cardata[currentCar].uppricedata[2].buytype[carinfo[currentCar].steeranglelv] == 1)
            {
                buyflag_steer.spriteName = "jinbigoumai_1";
                buynum_steer.text = string.Empty + cardata[currentCar].uppricedata[2].coin[carinfo[currentCar].steeranglelv];
            }
            else
            {
                buyflag_steer.spriteName = "zuanshigoumai_1";
                buynum_steer.text = string.Empty + cardata[currentCar].uppricedata[2].gem[carinfo[currentCar].steeranglelv];
            }
        }
        else
        {
            NGUITools.SetActive(buy_steerbtn.gameObject, false);
            content_steer.text = "The MAX";
        }
    }
    /// <summary>
    /// Rebuilds a stat from the car's base value in PlayerPrefsController plus level * step, so the
    /// stored value always matches the level. Example: base speed 60, speedlv 2 and addnum 5 give
    /// 70.
    /// </summary>
    public void carinfoupdte_changetxt(int caratnum)
    {
        if (caratnum == 0)
        {
            carinfo[currentCar].maxspeed = PlayerPrefsController.instance.initialspeed[currentCar] + carinfo[currentCar].speedlv * cardata[currentCar].attaingeldata[0].addnum;
        }
        else if (caratnum == 1)
        {
            carinfo[currentCar].acc = PlayerPrefsController.instance.initialacc[currentCar] + carinfo[currentCar].acclv * cardata[currentCar].attaingeldata[1].addnum;
        }
        else if (caratnum == 2)
        {
            carinfo[currentCar].steerangle = PlayerPrefsController.instance.initialsteerangle[currentCar] + carinfo[currentCar].steeranglelv * cardata[currentCar].attaingeldata[2].addnum;
        }
    }

    /// <summary>
    /// Closing a window clears isUpgrade so Update stops animating the upgrade bars.
    /// </summary>
    public void closespeedwin(GameObject btn)
    {
        isUpgrade = false;
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.UPGRADEUI_speed;
        up_speedwin.localPosition = disappearPos;
        NGUITools.SetActive(up_speedwin.gameObject, false);
    }
    public void closeaccwin(GameObject btn)
    {
        isUpgrade = false;
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.UPGRADEUI_acc;
        up_accwin.localPosition = disappearPos;
        NGUITools.SetActive(up_accwin.gameObject, false);
    }
    public void closesteerwin(GameObject btn)
    {
        isUpgrade = false;
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.UPGRADEUI_steer;
        up_steerwin.localPosition = disappearPos;
        NGUITools.SetActive(up_steerwin.gameObject, false);
    }


    #region 涂装界面
    /// <summary>
    /// Opens the paint screen from the garage; colorbegin fills the swatches after the panel swap.
    /// </summary>
    public void OnClickColorBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.PAINTUI;
        premainuistate = MAINUISTATE.GAREGEUI;

        appearUI = colorUI;
        disappearUI = carUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        Invoke("colorbegin", 0.5f);
    }
    /// <summary>
    /// Fills the six swatches for the current car. Locked colours show their coin or diamond price
    /// and owned ones show a tick. The selection marker is then reparented onto the swatch of the
    /// saved colour.
    /// </summary>
    public void colorbegin()
    {
        if (isShowNext)
        {
            NGUITools.SetActive(ColorNextBtn.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(ColorNextBtn.gameObject, false);
        }
        // Each car has six colours, matching colorLock's six entries.
        for (int i = 0; i < 6; i++)
        {
            colorSprite[i].color = carcolorsdata[currentCar].carcolors[i];
            if (colorinfo[currentCar].colorLock[i] == 1)
            {
                if (carcolorsdata[currentCar].colorprice[i].buytype == 1)
                {
                    priceFlag[i].spriteName = "jinbigoumai_1";
                    priceLabel[i].text = string.Empty + carcolorsdata[currentCar].colorprice[i].coin;
                }
                else if (carcolorsdata[currentCar].colorprice[i].buytype == 2)
                {
                    priceFlag[i].spriteName = "zuanshigoumai_1";
                    priceLabel[i].text = string.Empty + carcolorsdata[currentCar].colorprice[i].gem;
                }
                duihaoFlag[i].enabled = false;
                priceFlag[i].enabled = true;
                priceLabel[i].enabled = true;
            }
            else
            {
                duihaoFlag[i].enabled = true;
                priceFlag[i].enabled = false;
                priceLabel[i].enabled = false;
            }
        }
        // Reparenting plus zero position and unit scale centres the marker on the chosen swatch.
        colorSelectObj.parent = colorsBtn[colorinfo[currentCar].currentColor].transform;
        colorSelectObj.localPosition = new Vector3(0, 0, 0);
        colorSelectObj.localScale = new Vector3(1, 1, 1);
    }
    public Transform colorSelectObj;
    public void OnClickColorBackBtn(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.PAINTUI;

        appearUI = carUI;
        disappearUI = colorUI;
        BlackScreen.PlayForward();
        Invoke("blackappear", 0.5f);
        // CarinfoChange is invoked after the swap so the garage buttons reflect the current car
        // again.
        Invoke("CarinfoChange", 0.5f);
    }

    public UIEventListener[] colorsBtn;
    /// <summary>
    /// Button names "color1" to "color6" map to colours 0 to 5.
    /// </summary>
    public void OnClickcolorsBtn(GameObject btn)
    {
        switch (btn.name)
        {
            case "color1":
                selectColor(0);
                break;
            case "color2":
                selectColor(1);
                break;
            case "color3":
                selectColor(2);
                break;
            case "color4":
                selectColor(3);
                break;
            case "color5":
                selectColor(4);
                break;
            case "color6":
                selectColor(5);
                break;
            default:
                break;
        }
    }

    public UISprite[] colorSprite;
    public UISprite[] duihaoFlag;
    public UISprite[] priceFlag;
    public UILabel[] priceLabel;

    /// <summary>
    /// Colour chosen by the last swatch click; buycolorfun applies and charges this one.
    /// </summary>
    int currentcolor;
    /// <summary>
    /// An owned colour is applied to the material and saved at once, unless it is already selected.
    /// A locked colour checks the balance in its currency first: enough opens the confirm pop-up,
    /// too little opens the shortage notice (true for coins, false for diamonds).
    /// </summary>
    public void selectColor(int tempcolor)
    {
        currentcolor = tempcolor;
        if (colorinfo[currentCar].colorLock[tempcolor] == 0)
        {
            if (colorinfo[currentCar].currentColor != currentcolor)
            {
                CarsMaterials[currentCar].SetColor("_Color", carcolorsdata[currentCar].carcolors[currentcolor]);
                colorinfo[currentCar].currentColor = tempcolor;
                savecolorinfo();

                colorSelectObj.parent = colorsBtn[tempcolor].transform;
                colorSelectObj.localPosition = new Vector3(0, 0, 0);
                colorSelectObj.localScale = new Vector3(1, 1, 1);
                AudioController.instance.play(AudioType.UI_Paint);
            }
        }
        else if (carcolorsdata[currentCar].colorprice[currentcolor].buytype == 1)
        {
            buycolortype = 1;
            buycolornum = carcolorsdata[currentCar].colorprice[currentcolor].coin;
            if (Money >= buycolornum)
            {
                AudioController.instance.play(AudioType.UI_BTN);
                uistate = UISTATE.BUYCOLOR;
                curmainuistate = MAINUISTATE.POPCHOICE;
                premainuistate = MAINUISTATE.PAINTUI;
                popupUIController.instance.popchoicewinAppear(buycolornum, uistate, buycolortype);
            }
            else
            {
                curmainuistate = MAINUISTATE.POPPOINT;
                premainuistate = MAINUISTATE.PAINTUI;
                popupUIController.instance.poppointoutwinAppear(true);
            }
        }
        else if (carcolorsdata[currentCar].colorprice[currentcolor].buytype == 2)
        {

            buycolortype = 2;
            buycolornum = carcolorsdata[currentCar].colorprice[currentcolor].gem;
            if (Diamond >= buycolornum)
            {
                AudioController.instance.play(AudioType.UI_BTN);
                uistate = UISTATE.BUYCOLOR;
                curmainuistate = MAINUISTATE.POPCHOICE;
                premainuistate = MAINUISTATE.PAINTUI;
                popupUIController.instance.popchoicewinAppear(buycolornum, uistate, buycolortype);
            }
            else
            {
                curmainuistate = MAINUISTATE.POPPOINT;
                premainuistate = MAINUISTATE.PAINTUI;
                popupUIController.instance.poppointoutwinAppear(false);
            }
        }
    }
    #endregion



    #region Upgrade
    /// <summary>
    /// Each frame while an upgrade window is open, eases the window's bars toward the stat and
    /// limit values at rate deltaTime * 3, using the same 0-to-1 mapping as showCarinfo.
    /// </summary>
    public void upGradeShow()
    {
        fore_speed.fillAmount = Mathf.Lerp(fore_speed.fillAmount, (carinfo[currentCar].maxspeed - 40) / 80f, Time.deltaTime * 3);
        fore_acc.fillAmount = Mathf.Lerp(fore_acc.fillAmount, (carinfo[currentCar].acc - 100) / 250f, Time.deltaTime * 3);
        fore_steer.fillAmount = Mathf.Lerp(fore_steer.fillAmount, (carinfo[currentCar].steerangle - 8) / 12f, Time.deltaTime * 3);

        limit_speed.fillAmount = Mathf.Lerp(limit_speed.fillAmount, (cardata[currentCar].attaingeldata[0].selfmax - 40) / 80f, Time.deltaTime * 3);
        limit_acc.fillAmount = Mathf.Lerp(limit_acc.fillAmount, (cardata[currentCar].attaingeldata[1].selfmax - 100) / 250f, Time.deltaTime * 3);
        limit_steer.fillAmount = Mathf.Lerp(limit_steer.fillAmount, (cardata[currentCar].attaingeldata[2].selfmax - 8) / 12f, Time.deltaTime * 3);

    }

    /// <summary>
    /// Buys one speed level while maxspeed is below the car's selfmax. On success it raises the
    /// stat, charges coins or diamonds as the level's buytype demands, increments the level,
    /// refreshes the window, saves both player data and car data, and reports the new level to
    /// analytics.
    /// </summary>
    public void OnClickupspeedBtn(GameObject btn)
    {
        if (carinfo[currentCar].maxspeed < cardata[currentCar].attaingeldata[0].selfmax)
        {
            if (cardata[currentCar].uppricedata[0].buytype[carinfo[currentCar].speedlv] == 1)
            {
                tempprice = cardata[currentCar].uppricedata[0].coin[carinfo[currentCar].speedlv];
                if (Money >= tempprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    carinfo[currentCar].maxspeed += cardata[currentCar].attaingeldata[0].addnum;
                    Money -= tempprice;
                    carinfo[currentCar].speedlv += 1;
                    speed_info_change();
                    SaveData();
                    saveCarinfo();
                    // The analytics call reports a one-based car number, attribute 0 for speed,
                    // and the level just reached.
                    Platform.flurryEvent_pay_car_att(currentCar + 1, 0, carinfo[currentCar].speedlv);
                }
                else
                {
                    curmainuistate = MAINUISTATE.POPPOINT;
                    premainuistate = MAINUISTATE.UPGRADEUI_speed;
                    popupUIController.instance.poppointoutwinAppear(true);
                }
            }
            else
            {
                tempprice = cardata[currentCar].uppricedata[0].gem[carinfo[currentCar].speedlv];
                if (Diamond >= tempprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    carinfo[currentCar].maxspeed += cardata[currentCar].attaingeldata[0].addnum;
                    Diamond -= tempprice;
                    carinfo[currentCar].speedlv += 1;
                    speed_info_change();
                    SaveData();
                    saveCarinfo();
                    Platform.flurryEvent_pay_car_att(currentCar + 1, 0, carinfo[currentCar].speedlv);
                }
                else
                {
                    curmainuistate = MAINUISTATE.POPPOINT;
                    premainuistate = MAINUISTATE.UPGRADEUI_speed;
                    popupUIController.instance.poppointoutwinAppear(false);
                }
            }

        }
    }
    /// <summary>
    /// Same purchase flow as speed, for acceleration (attribute index 1).
    /// </summary>
    public void OnClickupaccBtn(GameObject btn)
    {
        if (carinfo[currentCar].acc < cardata[currentCar].attaingeldata[1].selfmax)
        {
            if (cardata[currentCar].uppricedata[1].buytype[carinfo[currentCar].acclv] == 1)
            {
                tempprice = cardata[currentCar].uppricedata[1].coin[carinfo[currentCar].acclv];
                if (Money >= tempprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    carinfo[currentCar].acc += cardata[currentCar].attaingeldata[1].addnum;
                    Money -= tempprice;
                    carinfo[currentCar].acclv += 1;
                    acc_info_change();
                    SaveData();
                    saveCarinfo();
                    Platform.flurryEvent_pay_car_att(currentCar + 1, 1, carinfo[currentCar].acclv);
                }
                else
                {
                    curmainuistate = MAINUISTATE.POPPOINT;
                    premainuistate = MAINUISTATE.UPGRADEUI_acc;
                    popupUIController.instance.poppointoutwinAppear(true);
                }
            }
            else
            {
                tempprice = cardata[currentCar].uppricedata[1].gem[carinfo[currentCar].acclv];
                if (Diamond >= tempprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    carinfo[currentCar].acc += cardata[currentCar].attaingeldata[1].addnum;
                    Diamond -= tempprice;
                    carinfo[currentCar].acclv += 1;
                    acc_info_change();
                    SaveData();
                    saveCarinfo();
                    Platform.flurryEvent_pay_car_att(currentCar + 1, 1, carinfo[currentCar].acclv);
                }
                else
                {
                    curmainuistate = MAINUISTATE.POPPOINT;
                    premainuistate = MAINUISTATE.UPGRADEUI_acc;
                    popupUIController.instance.poppointoutwinAppear(false);
                }
            }
        }
    }
    /// <summary>
    /// Same purchase flow as speed, for steering (attribute index 2).
    /// </summary>
    public void OnClickupsteerangelBtn(GameObject btn)
    {
        if (carinfo[currentCar].steerangle < cardata[currentCar].attaingeldata[2].selfmax)
        {
            if (cardata[currentCar].uppricedata[2].buytype[carinfo[currentCar].steeranglelv] == 1)
            {

                tempprice = cardata[currentCar].uppricedata[2].coin[carinfo[currentCar].steeranglelv];
                if (Money >= tempprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    carinfo[currentCar].steerangle += cardata[currentCar].attaingeldata[2].addnum;
                    Money -= tempprice;
                    carinfo[currentCar].steeranglelv += 1;
                    steer_info_change();
                    SaveData();
                    saveCarinfo();
                    Platform.flurryEvent_pay_car_att(currentCar + 1, 2, carinfo[currentCar].steeranglelv);
                }
                else
                {
                    curmainuistate = MAINUISTATE.POPPOINT;
                    premainuistate = MAINUISTATE.UPGRADEUI_steer;
                    popupUIController.instance.poppointoutwinAppear(true);
                }

            }
            else
            {

                tempprice = cardata[currentCar].uppricedata[2].gem[carinfo[currentCar].steeranglelv];
                if (Diamond >= tempprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    carinfo[currentCar].steerangle += cardata[currentCar].attaingeldata[2].addnum;
                    Diamond -= tempprice;
                    carinfo[currentCar].steeranglelv += 1;
                    steer_info_change();
                    SaveData();
                    saveCarinfo();
                    Platform.flurryEvent_pay_car_att(currentCar + 1, 2, carinfo[currentCar].steeranglelv);
                }
                else
                {
                    curmainuistate = MAINUISTATE.POPPOINT;
                    premainuistate = MAINUISTATE.UPGRADEUI_steer;
                    popupUIController.instance.poppointoutwinAppear(false);
                }
            }
        }
    }
    #endregion


    #region 车展示

    public UIEventListener CarClickArea;

    public UIEventListener ContinueBtn;
    public UIEventListener LastBtn;
    public UIEventListener NextBtn;

    public GameObject[] Cars;
    private GameObject playerShowCar;
    public Material[] CarsMaterials;

    public UISprite uimaxspeed;
    public UISprite uiacc;
    public UISprite uisteer;

    public UISprite uimaxspeedlimit;
    public UISprite uiacclimit;
    public UISprite uisteerlimit;

    public UILabel uimoneyprice;
    public UIEventListener MoneyBuyBtn;
    public UISprite moneysuoflag;

    public UILabel uidiamondprice;
    public UIEventListener DiamondBuyBtn;

    public GameObject uilockflag;
    public UILabel uilocklabel;
    public Transform[] circles;
    public Transform circleselect;
    /// <summary>
    /// Time since the last car switch; Update sets ischangecar once it reaches 0.5 s.
    /// </summary>
    float carchoicetime;
    bool ischangecar;

    /// <summary>
    /// A drag whose squared length is at least 64 (8 units in one event) enters full-screen car
    /// view: the garage UI tweens away, the camera is unlocked, and its lerp state is reset so
    /// rotation starts from the current angle.
    /// </summary>
    public void OnDragclickarea(GameObject btn, Vector2 delta)
    {
        if (Vector2.SqrMagnitude(delta) >= 64)
        {
            curmainuistate = MAINUISTATE.SHOWCARUI;
            premainuistate = MAINUISTATE.GAREGEUI;
            uplinetween.PlayForward();
            downlinetween.PlayForward();
            attributetween.PlayForward();
            carareatween.PlayForward();
            Invoke("showcaruiallscreen", 0.5f);
            mainCamera.lockCamera = false;
            mainCamera.lerpRotationX = mainCamera.rotationX;
            mainCamera.lerpPercent = 0;
            mainCamera.speedx = 0;
        }
    }

    public TweenPosition uplinetween;
    public TweenPosition downlinetween;
    public TweenPosition attributetween;
    public TweenAlpha carareatween;
    public GameObject showcarui;
    /// <summary>
    /// Same as OnDragclickarea but from the paint screen, tweening the paint-screen parts away and
    /// returning to PAINTUI afterwards.
    /// </summary>
    public void OnClickShowCarareacolor(GameObject btn, Vector2 delta)
    {

        if (Vector2.SqrMagnitude(delta) >= 64)
        {
            curmainuistate = MAINUISTATE.SHOWCARUI_COLOR;
            premainuistate = MAINUISTATE.PAINTUI;
            uplinetween.PlayForward();
            colordownline.PlayForward();
            colormidarea.PlayForward();
            colorban.PlayForward();
            Invoke("showcaruiallscreencolor", 0.5f);
            mainCamera.lockCamera = false;
            mainCamera.lerpRotationX = mainCamera.rotationX;
            mainCamera.lerpPercent = 0;
            mainCamera.speedx = 0;
        }
    }




    public void showcaruiallscreen()
    {
        showcarui.SetActiveRecursively(true);
        showcarui.transform.localPosition = appearPos;
    }

    public UIEventListener allscreenback;
    /// <summary>
    /// Leaves full-screen view: locks the camera again and plays the tweens backward. The attribute
    /// panel reverses 0.5 s later, through shuxingyanchi.
    /// </summary>
    public void OnClickallscreenback(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.GAREGEUI;
        premainuistate = MAINUISTATE.SHOWCARUI;
        showcarui.transform.localPosition = disappearPos;
        showcarui.SetActiveRecursively(false);

        mainCamera.lockCamera = true;
        mainCamera.lerpRotationX = mainCamera.rotationX;
        mainCamera.lerpPercent = 0;
        mainCamera.speedx = 0;

        uplinetween.PlayReverse();
        downlinetween.PlayReverse();
        carareatween.PlayReverse();
        Invoke("shuxingyanchi", 0.5f);
    }
    public TweenPosition colordownline;
    public TweenPosition colorban;
    public TweenAlpha colormidarea;
    public GameObject colorshowcarUI;
    public UIEventListener allscreenbackcolor;
    public void showcaruiallscreencolor()
    {
        colorshowcarUI.SetActiveRecursively(true);
        colorshowcarUI.transform.localPosition = appearPos;
    }

    /// <summary>
    /// Leaves full-screen view from the paint screen; the colour strip reverses 0.5 s later,
    /// through coloryanchi.
    /// </summary>
    public void OnClickcolorallback(GameObject btn)
    {
        AudioController.instance.play(AudioType.UI_BTN);
        curmainuistate = MAINUISTATE.PAINTUI;
        premainuistate = MAINUISTATE.SHOWCARUI_COLOR;
        colorshowcarUI.transform.localPosition = disappearPos;
        colorshowcarUI.SetActiveRecursively(false);

        mainCamera.lockCamera = true;
        mainCamera.lerpRotationX = mainCamera.rotationX;
        mainCamera.lerpPercent = 0;
        mainCamera.speedx = 0;

        uplinetween.PlayReverse();
        colordownline.PlayReverse();
        colormidarea.PlayReverse();
        Invoke("coloryanchi", 0.5f);
    }
    public void shuxingyanchi()
    {
        attributetween.PlayReverse();
    }
    public void coloryanchi()
    {
        colorban.PlayReverse();
    }

    /// <summary>
    /// Steps back one car and wraps around. Example with 8 cars: 0 - 1 = -1, and (-1 + 8) % 8 = 7.
    /// </summary>
    public void OnClickLastBtn(GameObject btn)
    {
        if (ischangecar)
        {
            AudioController.instance.play(AudioType.UI_SWITCHCAR);
            ischangecar = false;
            carchoicetime = 0;
            currentCar--;
            currentCar = (currentCar + Cars.Length) % Cars.Length;
            playerCarInit(true);
            CarinfoChange();
        }
    }
    /// <summary>
    /// Steps forward one car; with 8 cars, 7 + 1 = 8 wraps to 0.
    /// </summary>
    public void OnClickNextBtn(GameObject btn)
    {
        if (ischangecar)
        {
            AudioController.instance.play(AudioType.UI_SWITCHCAR);
            ischangecar = false;
            carchoicetime = 0;
            currentCar++;
            currentCar = (currentCar + Cars.Length) % Cars.Length;
            playerCarInit(true);
            CarinfoChange();
        }
    }

    /// <summary>
    /// Destroys the previous preview car and asks Unity to unload unused assets. With isshow true
    /// it spawns the current car and moves the selection circle under that car's marker.
    /// </summary>
    public void playerCarInit(bool isshow)
    {
        if (playerShowCar != null)
        {
            Destroy(playerShowCar);
            playerShowCar = null;
            Resources.UnloadUnusedAssets();
        }
        if (isshow)
        {
            playerShowCar = Instantiate(Cars[currentCar]) as GameObject;
            circleselect.parent = circles[currentCar];
            circleselect.localPosition = Vector3.zero;
        }
    }

    #endregion

    #region 时间控制
    /// <summary>
    /// Applies task refreshes that came due while the game was not running. TaskSort(false, false)
    /// builds daojishiList without moving panels. Elapsed seconds since StartCompleteTime decide
    /// how many completed slots to refresh and how long the next one still waits.
    /// </summary>
    public void ReadTime()
    {
        TaskSort(false, false);
        if (daojishiList.Count > 0)
        {
            long curtime = Environment.TickCount;

            long oldtime = long.Parse(StartCompleteTime);

            // Both values are Environment.TickCount milliseconds. A difference that is not
            // positive counts as one full refresh interval.
            long difftime = curtime - oldtime;
            int alltime;
            if (difftime > 0)
            {
                alltime = (int)difftime / 1000;
            }
            else
            {
                alltime = taskrefreshtime;
            }

            // Example: 700 s elapsed with 3 slots waiting gives refreshnum 2 and remaintime 100.
            // The two oldest slots get new tasks and the third waits 300 - 100 = 200 s. With
            // refreshnum at least the list size, every waiting slot refreshes and the countdown
            // stops at 0.
            int refreshnum = alltime / taskrefreshtime;
            int remaintime = alltime % taskrefreshtime;

            if (refreshnum >= daojishiList.Count)
            {
                for (int i = 0; i < daojishiList.Count; i++)
                {
                    randomOneGame(daojishiList[i]);
                }
                taskstarttime = 0;
            }
            else
            {
                // Only the oldest refreshnum completions are refreshed, because daojishiList is ordered by
                // completion order.
                for (int i = 0; i < refreshnum; i++)
                {
                    randomOneGame(daojishiList[i]);
                }
                taskstarttime = taskrefreshtime - remaintime;
            }
        }
        // A slot finished in the game scene is marked complete and stamped with the next order
        // number, so it goes to the end of the refresh queue.
        if (finishtasknum != -1)
        {
            gamemodeinf[finishtasknum].isComplete = 1;
            taskTime[finishtasknum] = taskdaojishiNUM;
            taskdaojishiNUM++;
            // A countdown starts if none is running; if one is, the new slot waits behind it.
            if (taskstarttime == 0)
            {
                taskstarttime = taskrefreshtime;
                StartCompleteTime = Environment.TickCount.ToString();
            }
            finishtasknum = -1;
        }
        SaveDayTask();
    }
    #endregion
    #region 任务排序

    /// <summary>
    /// 每日任务排序
    /// </summary>
    public void TaskSort(bool ismove, bool isfast)
    {
        // Orders the eight panels. Active tasks go at the top, then completed tasks oldest first,
        // then locked slots at the bottom. daojishiList is rebuilt from the completed ones in that
        // order. With ismove true the panels tween to their new places.
        Vector3[] frompos = new Vector3[8];
        Vector3[] topos = new Vector3[8];

        int allTask = 8;
        int lockTask = 0;
        int finishedTask = 0;
        for (int index = 0; index < allTask; index++)
        {
            frompos[index] = daytaskTween[index].transform.localPosition;
        }
        //排frompos
        for (int index0 = 0; index0 < allTask - 1; index0++)
        {
            for (int index1 = index0 + 1; index1 < allTask; index1++)
            {
                if (frompos[index0].y < frompos[index1].y)
                {
                    Vector3 fortemp = frompos[index0];
                    frompos[index0] = frompos[index1];
                    frompos[index1] = fortemp;
                }
            }
        }

        for (int index = 0; index < allTask; index++)
        {
            if (gamemodeinf[index].isLock == 0)
            {
                if (gamemodeinf[index].isComplete == 1)
                {
                    finishedTask++;
                }
            }
            else
            {
                lockTask++;
            }

        }

        //标记和topos对应
        int locknumber = 0;
        int forindex = 0;
        int savefortask = 0;
        List<int> finishtaskindex = new List<int>();
        finishtaskindex.Clear();
        // Walks the slots in current on-screen order using taskindexnum. Active slots take
        // positions from the top, and locked slots take the last lockTask positions in the same
        // order. Completed slots are held back for sorting.
        for (int i = 0; i < allTask; i++)
        {
            for (int j = 0; j < allTask; j++)
            {
                if (taskindexnum[j] == i)
                {
                    forindex = j;
                }
            }
            if (gamemodeinf[forindex].isLock == 0)
            {
                if (gamemodeinf[forindex].isComplete == 1)
                {
                    finishtaskindex.Add(forindex);
                }
                else
                {
                    topos[forindex] = frompos[savefortask]; 
                    savefortask ++;
                }
            }
            else
            {
                topos[forindex] = frompos[allTask - lockTask + locknumber];
                locknumber++;
            }
        }

        //对已完成的任务进行排序

        if (finishtaskindex.Count > 1)
        {
            // Sorts completed slots by their completion stamp, ascending. Example: slots 2 and 5
            // stamped 4 and 3 become [5, 2], so slot 5 refreshes first.
            for (int j = 0; j < finishtaskindex.Count - 1; j++)
            {
                for (int k = j + 1; k < finishtaskindex.Count; k++)
                {
                    if (taskTime[finishtaskindex[j]] > taskTime[finishtaskindex[k]])
                    {
                        int fortemp = finishtaskindex[j];
                        finishtaskindex[j] = finishtaskindex[k];
                        finishtaskindex[k] = fortemp;
                    }
                }
            }
        }
        daojishiList.Clear();
        if (finishtaskindex.Count > 0)
        {
            for (int i = 0; i < finishtaskindex.Count; i++)
            {
                daojishiList.Add(finishtaskindex[i]);
            }
        }
        // Completed slots fill the positions after the active ones. Example: with slots 0, 1, 3,
        // 4, 6 active, 5 and 2 completed and 7 locked, the ranks are 0, 1, 3, 4, 6, then 5, 2,
        // then 7.
        for (int i = 0; i < finishtaskindex.Count; i++)
        {
            topos[finishtaskindex[i]] = frompos[savefortask ];
            savefortask++;
        }
        //刷新界面的位置
        if (ismove)
        {
            // With isfast, the task panel is first moved off screen and activated so its child
            // tweens can run. Both branches then tween every panel from where it is to its target.
            if (isfast)
            {
                taskUI.localPosition = disappearPos;
                NGUITools.SetActive(taskUI.gameObject, true);
                for (int index = 0; index < allTask; index++)
                {
                    daytaskTween[index].from = daytaskTween[index].transform.localPosition;
                    daytaskTween[index].to = topos[index];
                    daytaskTween[index].ResetToBeginning();
                    daytaskTween[index].PlayForward();
                }
            }
            else
            {
                for (int index = 0; index < allTask; index++)
                {
                    daytaskTween[index].from = daytaskTween[index].transform.localPosition;
                    daytaskTween[index].to = topos[index];
                    daytaskTween[index].ResetToBeginning();
                    daytaskTween[index].PlayForward();
                }
            }
            // Records each slot's new display rank by matching its target against the sorted
            // positions. This happens only when the panels move, so taskindexnum stays in step
            // with what is on screen.
            for (int index0 = 0; index0 < allTask; index0++)
            {
                for (int index1 = 0; index1 < allTask; index1++)
                {
                    if (frompos[index1] == topos[index0])
                    {
                        taskindexnum[index0] = index1;
                    }
                }
            }

        }
    }

    #endregion






    #region 数据相关
    /// <summary>
    /// Loads player data from PlayerPrefsController, updates the sale timer and offline energy
    /// recovery, pushes control, music and effects settings to popupUIController, and refreshes the
    /// top bar. It runs from Start and whenever focus returns after a loss.
    /// </summary>
    public void ReadData()
    {
        PlayerPrefsController.instance.Read();
        firsttime = PlayerPrefsController.instance.FirstTime;
        ModeFirsttime = PlayerPrefsController.instance.modefirsttime;
        mainsecon = PlayerPrefsController.instance.mainsecond;
        AllEnergy = PlayerPrefsController.instance.energy;
        Money = PlayerPrefsController.instance.MoneyAmount;
        Diamond = PlayerPrefsController.instance.DiamondNum;
        Exprience = PlayerPrefsController.instance.experience;
        isfirstclick_moregame = PlayerPrefsController.instance.isfirstclickmoregame;
        cartcontrolltype = PlayerPrefsController.instance.CarControllerType;
        musicstate = PlayerPrefsController.instance.MusicState;
        sfxstate = PlayerPrefsController.instance.SfxState;

        isshowsale = PlayerPrefsController.instance.isshowsale;
        salestarttime = PlayerPrefsController.instance.salestarttime;
        // The saved car is reloaded only before the first focus loss, so returning to the app
        // keeps the car being browsed.
        if (isfocusResume)
        {
            currentCar = PlayerPrefsController.instance.CurrentCar;
        }

        if (isshowsale == 1)
        { 
            // Sale time uses DateTime ticks (100 ns units). An empty start string starts the sale
            // now and stores that start in PlayerPrefs.
            long curtick = DateTime.Now.Ticks;
            if(salestarttime == string.Empty)
            {
                salestarttime = curtick.ToString();
                PlayerPrefs.SetString("salestarttime",salestarttime);
            }

            long oldtime = long.Parse(salestarttime);

            long difftime = curtick - oldtime;
            TimeSpan _difftime;
            // A start time in the future counts as zero elapsed.
            if (difftime >= 0)
            {
                _difftime = new TimeSpan(difftime);
            }
            else
            {
                _difftime = new TimeSpan(0);
            }
            int alltime = (int)_difftime.TotalSeconds;

            // With SetSaleTime 172800, the sale ends 172800 s after it started. Once over, it is
            // switched off in PlayerPrefs and the garage buttons are refreshed if the sale car is
            // on screen. Otherwise allsaletime holds the seconds remaining.
            if (alltime >= SetSaleTime)
            {
                isshowsale = 0;
                PlayerPrefs.SetInt("isshowsale", 0);
                if (currentCar == OnSaleCarNum && curmainuistate == MAINUISTATE.GAREGEUI)
                {
                    CarinfoChange();
                }
            }
            else
            {
                allsaletime = SetSaleTime - alltime;
            }

        }
        if (isshowsale == 0)
        {
            saledisappear();
        }
        //计算能量回复

        if (AllEnergy < energy_max)
        {

            // With no stored start, the start is set to now, so elapsed time is 0 and a full
            // interval remains.
            if (PlayerPrefsController.instance.energyDateTime == string.Empty)
            {
                PlayerPrefsController.instance.energyDateTime = Environment.TickCount.ToString();
            }

            long curtime = Environment.TickCount;

            long oldtime = long.Parse(PlayerPrefsController.instance.energyDateTime);

            long difftime = curtime - oldtime;
            // A difference that is not positive is taken as one full interval, which grants one
            // point.
            if (difftime > 0)
            {
                energyRecoverTime = (int)difftime / 1000;
            }
            else
            {
                energyRecoverTime = energyonetime;
            }
            if (energyRecoverTime >= energyonetime)
            {
                AllEnergy += energyRecoverTime / energyonetime;
                energyRecoverTime = energyonetime - energyRecoverTime % energyonetime;
                if (AllEnergy > energy_max)
                {
                    AllEnergy = energy_max;
                }
                SaveData();
            }
            else
            {
                energyRecoverTime = energyonetime - energyRecoverTime;
            }
        }

        // Control type 0 selects button driving and any other value slide driving; the settings
        // pop-up sprite and flag are set to match.
        if (cartcontrolltype == 0)
        {
            GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON;
            popupUIController.instance.selectsprite.spriteName = "shouji-xuanze-2";
            popupUIController.instance.conishand = false;
        }
        else
        {
            GlobalInf.carCtrlType = CARCTRLTYPE.SLIDE;
            popupUIController.instance.selectsprite.spriteName = "shouji-xuanze";
            popupUIController.instance.conishand = true;
        }
        // Stored state 1 turns music on and places the toggle at leftpos; anything else turns it
        // off and uses rightpos. The same rule applies to effects below.
        if (musicstate == 1)
        {
            GlobalInf.ismusic = true;
            popupUIController.instance.musicselect.transform.localPosition = leftpos;
            popupUIController.instance.musicison = false;
        }
        else
        {
            GlobalInf.ismusic = false;
            popupUIController.instance.musicselect.transform.localPosition = rightpos;
            popupUIController.instance.musicison = true;
        }
        if (sfxstate == 1)
        {
            GlobalInf.issfx = true;
            popupUIController.instance.sfxselect.transform.localPosition = leftpos;
            popupUIController.instance.sfxison = false;
        }
        else
        {
            GlobalInf.issfx = false;
            popupUIController.instance.sfxselect.transform.localPosition = rightpos;
            popupUIController.instance.sfxison = true;
        }

        ShowData();
    }
    public void SaveData()
    {
        PlayerPrefsController.instance.FirstTime = firsttime;
        PlayerPrefsController.instance.modefirsttime = ModeFirsttime;
        PlayerPrefsController.instance.energy = AllEnergy;
        PlayerPrefsController.instance.MoneyAmount = Money;
        PlayerPrefsController.instance.DiamondNum = Diamond;
        PlayerPrefsController.instance.experience = Exprience;
        PlayerPrefsController.instance.CurrentCar = currentCar;
        // The "shownotification" PlayerPrefs flag is 1 while energy is below energy_max and 0 when
        // it is full.
        if (AllEnergy < energy_max)
        {
            // Sets the stored start time back so that a later ReadData sees the countdown where it
            // stands now. Example: energyRecoverTime 120 gives now - (300 - 120) * 1000, which is
            // a start point 180 s ago. The clamp keeps it from going negative right after system
            // start.
            long oldtime = Environment.TickCount - (energyonetime - energyRecoverTime) * 1000;
            if (oldtime < 0)
            {
                oldtime = 0;
            }
            PlayerPrefsController.instance.energyDateTime = oldtime.ToString();
            PlayerPrefs.SetInt("shownotification", 1);
        }
        else
        {
            PlayerPrefs.SetInt("shownotification", 0);
        }

        PlayerPrefsController.instance.Save();
        ShowData();
    }
    /// <summary>
    /// Refreshes the top bar. Negative energy is raised to 0 here. Currency uses N0 formatting with
    /// thousands separators. The experience bar fills by the leftover experience over the current
    /// level's requirement.
    /// </summary>
    public void ShowData()
    {
        if (AllEnergy < 0)
        {
            AllEnergy = 0;
        }
        EnergyLabel.text = AllEnergy + "/" + energy_max;
        MoneyLabel.text = string.Format("{0:N0}", Money);
      
        DiamondLabel.text = string.Format("{0:N0}", Diamond);

        Vector2 levels = GetLevelExp(Exprience);
       
        ExprienceLabel.text = "Lv." + ((int)levels.x);
       
        if ((int)levels.x < 25)
        {
            // Example: LevelExp starting 100, 200 and 250 experience gives level 2 with 150 left
            // over, so the bar fills 150 / 200 = 0.75. At level 25 the bar is full.
            ExprienceProgressbar.fillAmount = levels.y / LevelExp[((int)levels.x) - 1];
        }
        else
        {
            ExprienceProgressbar.fillAmount = 1;
        }
        // The "more games" alert mark follows isfirstclick_moregame.
        if(isfirstclick_moregame == 1)
        {
            tanhaoflag_moregame.enabled = true;
        }else
        {
            tanhaoflag_moregame.enabled = false;
        }
    }
	
	/// <summary>
	/// Adds to Money and updates only its label; nothing is saved here.
	/// </summary>
	public void showmoneydata(int addnum)
	{
		Money +=addnum;
		MoneyLabel.text = string.Format("{0:N0}", Money);
	}
	public void showdiamonddata(int addnum)
	{
		Diamond +=addnum;
		DiamondLabel.text = string.Format("{0:N0}", Diamond);
	}
    
    /// <summary>
    /// Called once per second below energy_max. The countdown drops by one each call, and when it
    /// is at or below 0 one point is added, capped at energy_max, the timer restarts and the data
    /// is saved.
    /// </summary>
    public void AutoRecoverEnergy()
    {

        if (energyRecoverTime <= 0)
        {
            AllEnergy++;
            energyRecoverTime = energyonetime;
            if (AllEnergy > energy_max)
            {
                AllEnergy = energy_max;
            }
            SaveData();
        }
        else
        {
            energyRecoverTime--;
        }
    }
    #endregion


    /// <summary>
    /// Result of the confirm pop-up: 0 no pending result, 1 confirmed, 2 cancelled. Update acts on
    /// it and every purchase handler sets it back to 0.
    /// </summary>
    public int isclickbuy;
    /// <summary>
    /// Completes a car purchase. With coins it charges carprice.coin. With diamonds it charges
    /// saleprice for the sale car while the sale runs, otherwise carprice.gem. A short balance
    /// sends the player to the matching shop instead.
    /// </summary>
    public void buycarfun()
    {
        if (isMoneyCur)
        {
            if (Money >= carprice[currentCar].coin)
            {
                AudioController.instance.play(AudioType.UI_BUY);
                // On success the screen state returns to the one saved before the confirm pop-up,
                // normally the garage.
                curmainuistate = premainuistate;
                premainuistate = MAINUISTATE.POPCHOICE;
                Money -= carprice[currentCar].coin;
                carinfo[currentCar].isLock = 0;
                SaveData();
                saveCarinfo();
                CarinfoChange();
                Platform.flurryEvent_pay_car(currentCar + 1, 0);
            }
            else
            {
                curmainuistate = MAINUISTATE.MONEYUI;
                popupUIController.instance.popbuymoneywinAppear();
            }

        }
        else
        {
            // Buying the sale car ends the sale, removes the main-screen banner and unlocks all
            // six of its colours at once.
            if (currentCar == OnSaleCarNum && isshowsale == 1)
            {
                if (Diamond >= saleprice)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    curmainuistate = premainuistate;
                    premainuistate = MAINUISTATE.POPCHOICE;
                    Diamond -= saleprice;
                    carinfo[currentCar].isLock = 0;
                    isshowsale = 0;
                    PlayerPrefs.SetInt("isshowsale", 0);
                    saledisappear();
                    for (int i = 0; i < 6; i++)
                    {
                        colorinfo[currentCar].colorLock[i] = 0;
                    }
                    SaveData();
                    saveCarinfo();
                    savecolorinfo();
                    CarinfoChange();
                    Platform.flurryEvent_pay_timeoffer();
                    Platform.flurryEvent_pay_car(currentCar + 1, 1);
                }
                else
                {
                    curmainuistate = MAINUISTATE.DIAMONDUI;
                    popupUIController.instance.popbuydiamondwinAppear();
                }
            }
            else
            {

                if (Diamond >= carprice[currentCar].gem)
                {
                    AudioController.instance.play(AudioType.UI_BUY);
                    curmainuistate = premainuistate;
                    premainuistate = MAINUISTATE.POPCHOICE;
                    Diamond -= carprice[currentCar].gem;
                    carinfo[currentCar].isLock = 0;
                    SaveData();
                    saveCarinfo();
                    CarinfoChange();
                    Platform.flurryEvent_pay_car(currentCar + 1, 1);
                }
                else
                {
                    curmainuistate = MAINUISTATE.DIAMONDUI;
                    popupUIController.instance.popbuydiamondwinAppear();
                }

            }

        }
        uistate = UISTATE.NONE;
        isclickbuy = 0;
    }

    /// <summary>
    /// Completes a colour purchase that selectColor already checked against the balance. It marks
    /// the swatch as owned, charges through moneysub or diamondsub (which also save), applies the
    /// colour and moves the selection marker.
    /// </summary>
    public void buycolorfun()
    {
        duihaoFlag[currentcolor].enabled = true;
        priceFlag[currentcolor].enabled = false;
        priceLabel[currentcolor].enabled = false;
        colorinfo[currentCar].colorLock[currentcolor] = 0;

        if (buycolortype == 1)
        {
            moneysub(buycolornum);
        }
        if (buycolortype == 2)
        {
            diamondsub(buycolornum);
        }

        CarsMaterials[currentCar].SetColor("_Color", carcolorsdata[currentCar].carcolors[currentcolor]);
        colorinfo[currentCar].currentColor = currentcolor;
        savecolorinfo();
        colorSelectObj.parent = colorsBtn[currentcolor].transform;
        colorSelectObj.localPosition = new Vector3(0, 0, 0);
        colorSelectObj.localScale = new Vector3(1, 1, 1);
        uistate = UISTATE.NONE;
        isclickbuy = 0;
        AudioController.instance.play(AudioType.UI_Paint);
        Platform.flurryEvent_pay_car_color(currentCar + 1, currentcolor + 1);
    }

    /// <summary>
    /// Refreshes a completed slot early for refreshspend diamonds. The refresh countdown restarts
    /// for any remaining completed slots, and the panels re-sort and the labels redraw.
    /// </summary>
    public void buytaskfun()
    {
        if (Diamond >= refreshspend)
        {
            AudioController.instance.play(AudioType.UI_BUY);
            curmainuistate = premainuistate;
            premainuistate = MAINUISTATE.POPCHOICE;
            Diamond -= refreshspend;
            gamemodeinf[refreshTask].isComplete = 0;
            randomOneGame(refreshTask);
            taskstarttime = taskrefreshtime;
            StartCompleteTime = Environment.TickCount.ToString();

            SaveData();
            TaskSort(true, false);
            SaveDayTask();
            ShowDailyTask();
        }
        else
        {
            curmainuistate = MAINUISTATE.DIAMONDUI;
            popupUIController.instance.popbuydiamondwinAppear();
        }
        uistate = UISTATE.NONE;
        isclickbuy = 0;
    }
    /// <summary>
    /// Discards an active task by marking its slot complete and stamping its order. If no countdown
    /// was running before this, one starts now; TaskSort then places the slot in the refresh queue.
    /// </summary>
    public void deltaskfun()
    {
        curmainuistate = premainuistate;
        premainuistate = MAINUISTATE.POPCHOICE;
        gamemodeinf[refreshTask].isComplete = 1;
        if (daojishiList.Count == 0)
        {
            taskstarttime = taskrefreshtime;
            StartCompleteTime = Environment.TickCount.ToString();
        }
        taskTime[refreshTask] = taskdaojishiNUM;
        taskdaojishiNUM++;
        TaskSort(true, false);
        SaveDayTask();
        ShowDailyTask();
        uistate = UISTATE.NONE;
        isclickbuy = 0;
    }
    /// <summary>
    /// Unlocks the chosen slot for diamonds; randomOneGame clears the lock and gives it a new task
    /// in one step.
    /// </summary>
    public void unlocktaskfun()
    {
        if (Diamond >= unlockspend[refreshTask])
        {
            AudioController.instance.play(AudioType.UI_BUY);
            curmainuistate = premainuistate;
            premainuistate = MAINUISTATE.POPCHOICE;
            Diamond -= unlockspend[refreshTask];
            randomOneGame(refreshTask);
            SaveData();
            TaskSort(true, false);
            SaveDayTask();
            ShowDailyTask();
        }
        else
        {
            curmainuistate = MAINUISTATE.DIAMONDUI;
            popupUIController.instance.popbuydiamondwinAppear();
        }
        uistate = UISTATE.NONE;
        isclickbuy = 0;
    }
    /// <summary>
    /// Adds and saves; the subtracting versions below charge only when the balance covers the
    /// amount and return whether they did.
    /// </summary>
    public void moneyadd(int num)
    {
        Money += num;
        SaveData();
    }
    public void diamondadd(int num)
    {
        Diamond += num;
        SaveData();
    }
    public bool moneysub(int num)
    {
        if (Money >= num)
        {
            Money -= num;
            SaveData();
            return true;
        }
        return false;
    }
    public bool diamondsub(int num)
    {
        if (Diamond >= num)
        {
            Diamond -= num;
            SaveData();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Seconds since a screen change started; it grows until just over 0.5 s, and Escape is ignored
    /// until it reaches 0.5.
    /// </summary>
    float backtime = 0;
    /// <summary>
    /// Maps the Escape key to the back action of the current screen or pop-up. A showing small
    /// full-screen ad is closed first and counts as the whole back action.
    /// </summary>
    public void BackFuns()
    {
        if (backtime <= 0.5f)
        {
            backtime += Time.deltaTime;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && backtime >= 0.5f)
        {
			if(Platform.isFullScreenSmallShowing())
			{
				Platform.hideFullScreenSmall();
			}else
			{
				// While firsttime is not 0 the Escape key does nothing here.
				if(firsttime != 0)
					return;
				switch (curmainuistate)
				{
					case MAINUISTATE.UIEXIT:
						OnClickexitnoBtn(null);
						break;
					case MAINUISTATE.MAINUI:
						// On the main screen during the second guide step, Escape advances the
						// guide instead of opening the exit dialog.
						if(mainsecon == 1)
						{
							GuideUIController.instance.mainOnClickNextStep(null);
						}
						else
						{
							exitappear();
						}
						break;
					case MAINUISTATE.FREEUI:
						OnclickfreebackBtn(null);
						break;
					case MAINUISTATE.TASKUI:
						OnclickdaybackBtn(null);
						break;
					case MAINUISTATE.GAREGEUI:
						OnclickcarbackBtn(null);
						break;
					case MAINUISTATE.MOREUI:
						break;
					case MAINUISTATE.ACHIEVEMENTUI:
						OnClickachievementbackBtn(null);
						break;
					case MAINUISTATE.ONSALE:
						CloseOnSale(null);
						break;
					case MAINUISTATE.PAINTUI:
						OnClickColorBackBtn(null);
						break;
					case MAINUISTATE.UPGRADEUI_speed:
						closespeedwin(null);
						break;
					case MAINUISTATE.UPGRADEUI_acc:
						closeaccwin(null);
						break;
					case MAINUISTATE.UPGRADEUI_steer:
						closesteerwin(null);
						break;
					case MAINUISTATE.DAILYBONUS:
						popupUIController.instance.closedayBtn(null);
						break;
					case MAINUISTATE.OPTIONSUI:
						popupUIController.instance.settingClose(null);
						break;
					case MAINUISTATE.SHOWCARUI:
						OnClickallscreenback(null);
						break;
					case MAINUISTATE.SHOWCARUI_COLOR:
						OnClickcolorallback(null);
						break;
					case MAINUISTATE.POPCHOICE:
						popupUIController.instance.OnClickcancelBtn(null);
						break;
					case MAINUISTATE.POPPOINT:
						popupUIController.instance.OnClickpointoutcancelBtn(null);
						break;
					case MAINUISTATE.MONEYUI:
						popupUIController.instance.OnClickbuymoneybackBtn(null);
						break;
					case MAINUISTATE.DIAMONDUI:
						popupUIController.instance.OnClickbuydiamondbackBtn(null);
						break;
					case MAINUISTATE.ENERGYUI:
						popupUIController.instance.OnClickenergycancelBtn(null);
						break;
					case MAINUISTATE.CREDITS:
						popupUIController.instance.closeCreditsBtn(null);
						break;
					default:
						break;
				}
				// Restarts the guard so one press cannot trigger two back actions in a row.
				backtime = 0;
			}
        }
    }

    /// <summary>
    /// Losing focus schedules a notification and clears isfocusResume. Regaining focus cancels
    /// notifications and, after that first loss, reloads data and tasks as Start does, so energy
    /// and task refreshes earned while away are applied.
    /// </summary>
    void OnApplicationFocus(bool isfocus)
    {
        if (!isfocus)
        {
            isfocusResume = false;
            Platform.setNotification();
        }
        else
        {
            Platform.cancleAllNotification();
            if (isfocusResume)
            {
                return;
            }
            ReadData();
            ReadDayTask();
            ReadTime();
            TaskSort(true, true);
            ShowDailyTask();
            // TaskSort(true, true) moves taskUI off screen, so it is moved back when the task
            // screen, or a pop-up over it, was showing.
            if (UIisTask())
            {
                taskUI.localPosition = appearPos;
            }
        }
    }

    /// <summary>
    /// True when the task screen is showing or a shop or confirm pop-up opened from it is in front.
    /// </summary>
    public bool UIisTask()
    {
        if (curmainuistate == MAINUISTATE.TASKUI)
        {
            return true;
        }
        else if (curmainuistate == MAINUISTATE.MONEYUI && premainuistate == MAINUISTATE.TASKUI)
        {
            return true;
        }
        else if (curmainuistate == MAINUISTATE.DIAMONDUI && premainuistate == MAINUISTATE.TASKUI)
        {
            return true;
        }
        else if (curmainuistate == MAINUISTATE.ENERGYUI && premainuistate == MAINUISTATE.TASKUI)
        {
            return true;
        }
        else if (curmainuistate == MAINUISTATE.POPCHOICE && premainuistate == MAINUISTATE.TASKUI)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Converts total experience to (level, leftover) by subtracting LevelExp[0], LevelExp[1] and
    /// so on while the remainder covers the next requirement. Example: 250 experience with
    /// requirements 100 and 200 leaves 150 at level 2. If all 24 requirements are covered, the
    /// result is level 25 with 0 leftover.
    /// </summary>
    public Vector2 GetLevelExp(int exp)
    {
        Vector2 temp = new Vector2(0, 0);
        int j;
        j = 0;
        while (true)
        {
            if (j < 24)
            {
                if ((exp - LevelExp[j]) >= 0)
                {
                    exp -= LevelExp[j];
                }
                else
                {
                    temp.x = j + 1;
                    temp.y = exp;
                    break;
                }
            }
            else
            {
                break;
            }
            j++;
        }
        if (j == 24)
        {
            temp.x = 25;
            temp.y = 0;
        }
        return temp;
    }
    public int GetLevelnum()
    {
        return (int)GetLevelExp(Exprience).x;
    }

    /// <summary>
    /// On Sale
    /// </summary>

    public UILabel mainsalelabel;
    public UISprite miansalesprite;

    public UILabel saleuilabel;

    /// <summary>
    /// Called once per second while the sale runs: counts allsaletime down and shows it as H:MM:SS
    /// on the main screen, garage and sale pop-up. Example: 3725 s shows "1:02:05".
    /// </summary>
    public void SaleTimeController()
    {
        if (isshowsale == 1)
        {
            allsaletime -= 1;
            hours = allsaletime / 3600;
            minutes = (allsaletime - hours * 3600) / 60;
            seconds = (allsaletime - hours * 3600) % 60;
            showtimelayout = hours + ":";
            if (minutes < 10)
            {
                showtimelayout += "0" + minutes + ":";
            }
            else
            {
                showtimelayout += minutes + ":";
            }
            if (seconds < 10)
            {
                showtimelayout += "0" + seconds;
            }
            else
            {
                showtimelayout += seconds;
            }
            mainsalelabel.text = showtimelayout;
            garagesalelabel.text = showtimelayout;
            saleuilabel.text = showtimelayout;
            // At zero the sale is switched off in PlayerPrefs, the garage is refreshed if it shows
            // the sale car, and the main-screen banner is hidden.
            if (allsaletime <= 0)
            {
                isshowsale = 0;
                PlayerPrefs.SetInt("isshowsale", 0);
                if (currentCar == OnSaleCarNum && curmainuistate == MAINUISTATE.GAREGEUI)
                {
                    CarinfoChange();
                }
                saledisappear();
            }

        }

    }
    /// <summary>
    /// Hides only the main screen's sale sprite and label; the garage and pop-up labels stay as
    /// they are.
    /// </summary>
    public void saledisappear()
    {
        if (miansalesprite.enabled)
        {
            miansalesprite.enabled = false;
        }
        if (mainsalelabel.enabled)
        {
            mainsalelabel.enabled = false;
        }
    }
    public void saleappear()
    {
        if (!miansalesprite.enabled)
        {
            miansalesprite.enabled = true;
        }
        if (!mainsalelabel.enabled)
        {
            mainsalelabel.enabled = true;
        }
    }
}
