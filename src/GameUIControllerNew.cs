/*
 * Drives the in-game HUD and menus for a driving game: steering and pedal input, a countdown
 * clock, pause, options, credits and minimap screens, task-choice pop-ups, and three result
 * screens that work out rewards and save them. Button events wired in InitBtn call handler methods
 * that move panels between appearPos and disappearPos or toggle them active, and record the screen
 * in CurrentUIState. Update forwards slider steering, runs the clock and sends Escape through a
 * switch on CurrentUIState. Screen changes that need a fade are staged with Invoke, and pausing
 * sets Time.timeScale to 0, which also halts the clock and any pending Invoke. Each game-over path
 * returns early once CurrentUIState is GAMEOVER, so its rewards and save happen at most once per
 * game over.
 */
using UnityEngine;

public class GameUIControllerNew : MonoBehaviour {

    /// <summary>
    /// Single shared instance, set by the first component to wake and cleared only when that same
    /// component is destroyed.
    /// </summary>
    public static GameUIControllerNew instance;

    /// <summary>
    /// Screen currently on top. Escape handling and changeTopause branch on it, and the game-over
    /// methods use GAMEOVER as a guard against running twice.
    /// </summary>
    public CurUIState CurrentUIState;
    /// <summary>
    /// Positions for the music and sfx toggle knobs: leftpos shows the option on, rightpos shows it
    /// off.
    /// </summary>
    private Vector3 leftpos = new Vector3(-25, 2, 0);
    private Vector3 rightpos = new Vector3(25, 2, 0);
    /// <summary>
    /// Panels are shown by moving them to appearPos and hidden by moving them far off-screen to
    /// disappearPos, often together with activating or deactivating them.
    /// </summary>
    private Vector3 appearPos = new Vector3(0, 0, 0);
    private Vector3 disappearPos = new Vector3(2000, 2000, 0);

    /// <summary>
    /// Bonus fractions of the base reward for no NPC hit, no car rubbed and a run with neither,
    /// used by ShowGameOverinfo.
    /// </summary>
    float npchitcoefficient = 0.1f, carrubcoefficient = 0.2f, perfectdrcoefficient = 0.5f;

    /// <summary>
    /// Failure reasons indexed by the warn or fail number given to the game-over methods. Index 2
    /// is the one the countdown uses when it runs out.
    /// </summary>
    string[] CauseofFailure = { "You hit too many people!", "You killed the key person!", "Time out!" };
    //Control
    public Minimap minimap;
    public Transform sliderCon;
    public UISlider LRslider;
    public UIEventListener sliderThumb;
    public UIEventListener sliderfore;

    public UIEventListener car_AccBtn;
    public UIEventListener car_BrakeBtn;
    public Transform BtnCon;
    public UIEventListener AccBtn;
    public UIEventListener BrakeBtn;

    public UIEventListener car_TurnLeftBtn;
    public UIEventListener car_TurnRightBtn;

    public UILabel timelabel;
    public GameObject timeobj;

    /// <summary>
    /// Seconds left on the countdown. It is static, so it outlives this component; RetryUI resets
    /// it to 300 in taxi mode.
    /// </summary>
    public static int alltimelimit = 20;
    public UIEventListener PauseBtn;
    public UIEventListener ContinueBtn;
    public UIEventListener optionsBtn;
    public UIEventListener exitBtn;

    public UIEventListener AcceptTaskBtn;
    public UIEventListener GiveUpTaskBtn;

    public TweenPosition TaxiChoiceui;
    public UIEventListener accepttaxibtn, giveuptaxibtn;
    public UILabel taxichoiceuilabel;

    public UIEventListener minimapBtn;
    public UIEventListener minimapBackBtn;

    public TweenPosition TaskChoiceUI;
    public Transform GameOverUI;
    public TweenAlpha CarUI;
    public Transform PauseUI;
    public Transform PauseBG;

    public UIEventListener CameraChangeBtn;
    public UIEventListener GameOverBackBtn;

    public Transform LoadingUI;
    public UILabel ResultName;
    public UILabel ExpAdd;
    public UILabel CashAdd;
    public UISprite SuccessFlag;
    public UISprite SuccessRing;
    public UISprite FailFlag;
    public UISprite warningFlag;
    public UILabel warningLabel;
    public UILabel gamepasscash;
    public UILabel gamepassexp;
    public UISprite gamepassflag;
    public UILabel npchitcash;
    public UILabel npchitexp;
    public UISprite npchitflag;
    public UILabel carrubcash;
    public UILabel carrubexp;
    public UISprite carrubflag;
    public UILabel perfectdrcash;
    public UILabel perfectdrexp;
    public UISprite perfectdrflag;

    public UILabel choicetext;

    /// <summary>
    /// Passed to CameraChange.ChangePosition and then flipped, so each camera-button press
    /// alternates between the two camera positions.
    /// </summary>
    public bool cameraFlag = false;

    public bool minimapisOpen = false;
    public minimapCamera minicamera;//minimap camera  

    public GameObject minimapUIcam;
    public GameObject oldUIcam;

    public MeshRenderer minimapMat;

    public Material appearmapmat, disappearmapmat;

    public Transform optionsUI;

    public UIEventListener MusicBtn;

    public UIEventListener SfxBtn;

    public UISprite musicselect;

    public UISprite sfxselect;

    public UIEventListener optionsCloseBtn;

    public UIEventListener CreditsBtn;

    /// <summary>
    /// musicison and sfxison are true while that sound is switched off: changemusic turns music off
    /// when musicison is false and then sets it to true, and CarUIShow sets it to false when
    /// GlobalInf.ismusic is on.
    /// </summary>
    public bool musicison = false;
    public bool sfxison = false;

    public UIEventListener controllBtn;

    public UISprite selectsprite;

    /// <summary>
    /// True while slide steering is selected and false for button steering. changeCon stores 1 or 0
    /// under "carcontrollertype" to match.
    /// </summary>
    public bool conishand = false;

    public Transform creditsUI;
    public UIEventListener creditsclose;
    public TweenAlpha blackscreen;

    public GameObject popmoneyobj;
    public Animation popmoneyani;
    public UILabel rewardlabel, conlabel;

    public UIEventListener popmoney_okbtn;

    public Transform npcitemobj;
    public TweenAlpha npcitemalpha;
    public UILabel npcitemtext;

    public Transform caritemobj;
    public TweenAlpha caritemalpha;
    public UILabel caritemtext;

    /// <summary>
    /// Must be true for Escape and changeTopause to act. It is only read here.
    /// </summary>
    public bool isnormalstate = false;
    /// <summary>
    /// True while the slider thumb or slider foreground is held. While it is false, Update keeps
    /// the slider centred and sends zero steering.
    /// </summary>
    public bool isturn = false;
    /// <summary>
    /// Stops AllTimeController from counting. It is set by the minimap, the reward pop-up and every
    /// game-over screen, and cleared when those close or after a retry.
    /// </summary>
    public bool isalltimestop = false;
    public UISprite CarStateUI;

    /// <summary>
    /// Seconds gathered toward the next one-second tick of alltimelimit.
    /// </summary>
    float timetemp = 0;
    /// <summary>
    /// Set when a pause must wait a second for its ad. showadPause freezes time only if the flag is
    /// still set, so resuming within that second cancels the freeze.
    /// </summary>
    bool IsTimeStopFlag = false;

    /// <summary>
    /// /Taxi
    /// </summary>
    public Transform gameoverui_taxi;
    public UILabel allpersonnum, allmoney_taxi, allexp_taxi;
    public UILabel onlinepernum, onlinecash, onlineexp;
    public UILabel offlinepernum, offlinecash, offlineexp;
    public UISprite taxiwarningflag;
    public UILabel taxiwarnlabel;
    public UIEventListener taxi_exitbtn;
    /// <summary>
    /// /Free
    /// </summary>
	public Transform gameoverUIfree;
	public UILabel dislabel, gametimelabel;
    public UISprite freewarningflag;
    public UILabel freewarnreason;
    public UIEventListener freeexitbtn;
    /// <summary>
    /// Totals credited by DataSave. They are filled by whichever of gameover_taxi or
    /// ShowGameOverinfo ran last.
    /// </summary>
    int allrewardcash = 0, allrewardexp = 0;

	/// <summary>
	/// Makes the loading overlay visible on wake and claims the singleton if no instance exists
	/// yet.
	/// </summary>
	void Awake()
    {
        if (!LoadingUI.gameObject.active)
        {
            LoadingUI.gameObject.SetActiveRecursively(true);
        }
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Clears the singleton only if it points at this object, so destroying a second copy leaves
    /// the first in place.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
    void Start()
    {
        InitBtn();
    }

    /// <summary>
    /// Subscribes every button to its handler. Most use += and add to existing handlers, while
    /// freeexitbtn, taxi_exitbtn and popmoney_okbtn use =, which replaces any handler already set.
    /// AccBtn and car_AccBtn share a handler, as do the two brake buttons, so both control layouts
    /// drive the same car flags.
    /// </summary>
    public void InitBtn()
    {
        sliderThumb.onPress += OnPressSliderLR;
        sliderfore.onPress += OnPressSliderFore;
        car_AccBtn.onPress += OnPressCar_AccBtn;
        car_BrakeBtn.onPress += OnPressCar_BrakeBtn;

        AccBtn.onPress += OnPressCar_AccBtn;
        BrakeBtn.onPress += OnPressCar_BrakeBtn;

        car_TurnLeftBtn.onPress += OnPressCar_TurnLeftBtn;
        car_TurnRightBtn.onPress += OnPressCar_TurnRightBtn;

        PauseBtn.onClick += OnClickPauseBtn;
        ContinueBtn.onClick += OnClickContinueBtn;
        optionsBtn.onClick += OnClickoptionsBtn;
        exitBtn.onClick += OnClickexitBtn;

        AcceptTaskBtn.onClick += OnClickAcceptTaskBtn;
        GiveUpTaskBtn.onClick += OnClickGiveUpTaskBtn;
        
        accepttaxibtn.onClick += accepttaxibtnfun;
        giveuptaxibtn.onClick += giveuptaxibtnfun;

        minimapBtn.onClick += OnClickminimapBtn;
        minimapBackBtn.onClick += OnClickminimapbackBtn;

        CameraChangeBtn.onClick += OnClickCameraBtn;
        GameOverBackBtn.onClick += OnClickGameBackBtn;

        // Both result-screen exit buttons go to the same return-to-menu handler as the main
        // game-over back button.
        freeexitbtn.onClick = OnClickGameBackBtn;

        taxi_exitbtn.onClick = OnClickGameBackBtn;

        MusicBtn.onClick += changemusic;
        SfxBtn.onClick += changesfx;

        optionsCloseBtn.onClick += settingClose;

        CreditsBtn.onClick += Credits;

        controllBtn.onClick += changeCon;

        creditsclose.onClick += CloseCredits;

        popmoney_okbtn.onClick = OKpopmoneyfun;
    }

    /// <summary>
    /// Runs every frame even while paused, because Escape must still work at timeScale 0. The clock
    /// needs no separate pause check, since Time.deltaTime is zero then.
    /// </summary>
    void Update()
    {
        if (GlobalInf.carCtrlType == CARCTRLTYPE.SLIDE)
        {
            if (isturn)
            {
                // Maps the slider range 0..1 to steering -1..1. For example, a value of 0.75 gives
                // (0.75 - 0.5) / 0.5 = 0.5, half right, and 0 gives -1, full left.
                PlayerCarController.instance.SliderControl((LRslider.value - 0.5f) / 0.5f);
            }
            else
            {
                LRslider.value = 0.5f;
                PlayerCarController.instance.SliderControl(0);
            }
        }

        AllTimeController();

        if (Input.GetKeyDown(KeyCode.Escape) && isnormalstate)
        {
            // A full-screen ad that is showing takes Escape first. It is hidden and nothing else
            // happens on that press.
            if (Platform.isFullScreenSmallShowing())
            {
                Platform.hideFullScreenSmall();
                return;
            }
            switch (CurrentUIState)
            {
                case CurUIState.NORMAL:
                    OnClickPauseBtn(null);
                    break;
                case CurUIState.PAUSE:
                    // Same as the continue button but without the button sound: hide the pause
                    // panels, restart time, clear the pending ad freeze and go back to NORMAL.
                    PauseUI.localPosition = disappearPos;
                    PauseBG.localPosition = disappearPos;
                    Time.timeScale = 1;
                    IsTimeStopFlag = false;
                    Platform.hideFeatureView();
                    CurrentUIState = CurUIState.NORMAL;
                    break;
                case CurUIState.FINISHTASK:
                    OKpopmoneyfun(null);
                    break;
                case CurUIState.SETTING:
                    // Escape from options returns to the pause panel, as settingClose does,
                    // without the button sound.
                    optionsUI.localPosition = disappearPos;
                    if (optionsUI.gameObject.active)
                    {
                        optionsUI.gameObject.SetActiveRecursively(false);
                    }
                    if (!PauseUI.gameObject.active)
                    {
                        PauseUI.gameObject.SetActiveRecursively(true);
                    }
                    CurrentUIState = CurUIState.PAUSE;
                    break;
                case CurUIState.CREDITS:
                    CloseCredits(null);
                    break;
                case CurUIState.MINIMAP:
                    OnClickminimapbackBtn(null);
                    break;
                case CurUIState.GAMEOVER:
                    // Escape on a result screen leaves for scene 0 the same way OnClickGameBackBtn
                    // does, minus the sound.
                    Platform.hideFeatureView();
                    CurrentUIState = CurUIState.NORMAL;
                    if (Time.timeScale != 1)
                    {
                        Time.timeScale = 1;
                        IsTimeStopFlag = false;
                    }
                    Loading.loadlevel = 1;
                    Application.LoadLevel(0);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Counts alltimelimit down one step per second of game time and redraws the clock label. When
    /// it reaches zero, it marks the task as not finished, puts the car in GAMEOVER and opens the
    /// taxi result screen with reason 2.
    /// </summary>
    public void AllTimeController()
    {
        if (alltimelimit > 0 && !isalltimestop)
        {
            timetemp += Time.deltaTime;
            if (timetemp >= 1)
            {
                // Resetting to 0 rather than subtracting 1 drops the extra fraction of each frame,
                // so a tick happens on the first frame at or after each full second.
                timetemp = 0;
                alltimelimit--;
            }
            if (alltimelimit <= 0)
            {
                // This runs whatever the game mode is, so any mode whose clock runs out ends on
                // the taxi result screen. The car-state check keeps that screen from opening
                // twice.
                GameController.isTaskFinish = false;
                if (PlayerCarState.instance.CurrentState != PLAYERCARSTATE.GAMEOVER)
                {
                    PlayerCarState.instance.CurrentState = PLAYERCARSTATE.GAMEOVER;
					instance.gameover_taxi(2);
                }
                alltimelimit = 0;
            }
        }
        // At zero the clock object is hidden. Otherwise it shows minutes:seconds, padding seconds
        // to two digits: 125 becomes "2:05" and 70 becomes "1:10".
        if (alltimelimit == 0)
        {
            if (timeobj.active)
            {
                timeobj.SetActiveRecursively(false);
            }
        }
        else
        {
            timelabel.text = alltimelimit / 60 + ":";
            if (alltimelimit % 60 >= 10)
            {
                timelabel.text += alltimelimit % 60;
            }
            else
            {
                timelabel.text += "0" + alltimelimit % 60;
            }
        }
    }

    /// <summary>
    /// Shows the clock in red when the flag is true and white otherwise.
    /// </summary>
    public void settimeColor(bool istrueten)
    {
        if (istrueten)
        {
            timelabel.color = Color.red;
        }
        else
        {
            timelabel.color = Color.white;
        }
    }

    /// <summary>
    /// Toggles between slide and button steering, swaps the selector sprite, shows the matching
    /// control layout through ControllState and saves the choice. The branch reads conishand before
    /// it is flipped, so false selects SLIDE and saves 1.
    /// </summary>
    public void changeCon(GameObject btn)
    {
        if (!conishand)
        {
            GlobalInf.carCtrlType = CARCTRLTYPE.SLIDE;
            selectsprite.spriteName = "shouji-xuanze";
            ControllState();
        }
        else
        {
            GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON;
            selectsprite.spriteName = "shouji-xuanze-2";
            ControllState();
        }
        conishand = !conishand;
        if(conishand)
        {
            PlayerPrefs.SetInt("carcontrollertype", 1);
        }
        else
        {
            PlayerPrefs.SetInt("carcontrollertype", 0);
        }
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
    }

    /// <summary>
    /// Toggles music and moves the knob. It saves "musicstate" as 0 when music has just been turned
    /// on and 1 when turned off, since musicison is true when music is off.
    /// </summary>
    public void changemusic(GameObject btn)
    {
        if (!musicison)
        {
            MonoInstance<AudioController>.instance.turnOffMusic();
            GlobalInf.ismusic = false;
            musicselect.transform.localPosition = rightpos;
        }
        else
        {
            MonoInstance<AudioController>.instance.turnOnMusic();
            GlobalInf.ismusic = true;
            musicselect.transform.localPosition = leftpos;
        }
        musicison = !musicison;
        if (musicison)
        {
            PlayerPrefs.SetInt("musicstate",0);
        }
        else
        {
            PlayerPrefs.SetInt("musicstate", 1);
        }
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
    }

    /// <summary>
    /// Same toggle pattern as changemusic, applied to sound effects and saved as "sfxstate".
    /// </summary>
    public void changesfx(GameObject btn)
    {
        if (!sfxison)
        {
            MonoInstance<AudioController>.instance.turnOffSound();
            GlobalInf.issfx = false;
            sfxselect.transform.localPosition = rightpos;
        }
        else
        {
            MonoInstance<AudioController>.instance.turnOnSound();
            GlobalInf.issfx = true;
            sfxselect.transform.localPosition = leftpos;
        }
        sfxison = !sfxison;
        if (sfxison)
        {
            PlayerPrefs.SetInt("sfxstate",0);
        }
        else
        {
            PlayerPrefs.SetInt("sfxstate",1);
        }
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
    }

    /// <summary>
    /// Closes options and returns to the pause panel. The game stays paused because timeScale is
    /// not touched.
    /// </summary>
    public void settingClose(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        optionsUI.localPosition = disappearPos;
        NGUITools.SetActive(optionsUI.gameObject, false);
        NGUITools.SetActive(PauseUI.gameObject, true);
        CurrentUIState = CurUIState.PAUSE;
    }

    /// <summary>
    /// Swaps the options panel for credits. CloseCredits reverses this and returns to SETTING, not
    /// straight to the pause panel.
    /// </summary>
    public void Credits(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        CurrentUIState = CurUIState.CREDITS;
        optionsUI.localPosition = disappearPos;
        NGUITools.SetActive(optionsUI.gameObject, false);
		
        creditsUI.localPosition = appearPos;
        NGUITools.SetActive(creditsUI.gameObject, true);
    }

    public void CloseCredits(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        CurrentUIState = CurUIState.SETTING;
        optionsUI.localPosition = appearPos;
        NGUITools.SetActive(optionsUI.gameObject, true);

        creditsUI.localPosition = disappearPos;
        NGUITools.SetActive(creditsUI.gameObject, false);
    }

    /// <summary>
    /// Replaces the pause panel with options while time stays frozen.
    /// </summary>
    public void OnClickoptionsBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        NGUITools.SetActive(PauseUI.gameObject, false);
        optionsUI.localPosition = appearPos;
        NGUITools.SetActive(optionsUI.gameObject, true);
        CurrentUIState = CurUIState.SETTING;
    }
    /// <summary>
    /// Taxi and free modes end on their own result screen with reason 3, which shows no failure
    /// reason. Any other mode returns at once to scene 0 after restoring normal time.
    /// </summary>
    public void OnClickexitBtn(GameObject btn)
    {
        if (GameController.gamemode == GAMEMODE.TAXI)
        {
            PauseUI.localPosition = disappearPos;
            // Time runs again, so the result screen's scheduled ad can fire.
            Time.timeScale = 1;
            instance.gameover_taxi(3);
        }
        else if (GameController.gamemode == GAMEMODE.FREE)
        {
            PauseUI.localPosition = disappearPos;
            instance.gameover_free(3);
        }
        else
        {
            Platform.hideFeatureView();
            if (Time.timeScale != 1)
            {
                Time.timeScale = 1;
                IsTimeStopFlag = false;
            }
            Loading.loadlevel = 1;
            Application.LoadLevel(0);
        }
    }

    /// <summary>
    /// Opens the minimap behind a half-second black fade. It stops the car and both timers straight
    /// away, and minimapstate swaps the cameras once the screen is dark.
    /// </summary>
    public void OnClickminimapBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        blackappear();
        minimapisOpen = true;
        minimap.isrotate = false;
        minimap.turnrighttheflag();
        PlayerCarController.instance.stoptheCar();
        CurrentUIState = CurUIState.MINIMAP;
        GameController.instance.curMode.timestop = true;
        isalltimestop = true;
        // Invoke uses scaled time, so this swap would stall if time were frozen. Here time is
        // still running.
        Invoke("minimapstate", 0.5f);
    }
    /// <summary>
    /// Turns on and resets the minimap camera, swaps the HUD camera for the minimap UI camera and
    /// shows the map material.
    /// </summary>
    public void minimapstate()
    {
        minicamera.transform.gameObject.SetActiveRecursively(true);
        minicamera.ResetPos();
        minimapUIcam.SetActiveRecursively(true);
        oldUIcam.SetActiveRecursively(false);
        minimapMat.sharedMaterial = appearmapmat;
    }   
    /// <summary>
    /// Closes the minimap in two steps: cameras swap back under the fade at 0.5 s, and the timers
    /// and NORMAL state return at 1 s, once the fade has cleared. CurrentUIState stays MINIMAP
    /// until then.
    /// </summary>
    public void OnClickminimapbackBtn(GameObject btn)
    {

        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        blackappear();
        Invoke("minimapbackstate", 0.5f);
        // Resumes timers only after the fade has finished, so the clock does not run while the
        // screen is still dark.
        Invoke("timeSetbegin", 1);
    }
    public void minimapbackstate()
    {
        minicamera.transform.gameObject.SetActiveRecursively(false);
        minimapUIcam.SetActiveRecursively(false);
        oldUIcam.SetActiveRecursively(true);
        ControllState();
        minimapMat.sharedMaterial = disappearmapmat;
    }
    /// <summary>
    /// Clears every minimap flag and starts both the mode timer and the countdown again.
    /// </summary>
    public void timeSetbegin()
    {
        minimapisOpen = false;
        minimap.isrotate = true;
        CurrentUIState = CurUIState.NORMAL;
        GameController.instance.curMode.timestop = false;
        isalltimestop = false;
    }
    /// <summary>
    /// Shows only the control layout that matches GlobalInf.carCtrlType. minimapbackstate calls it
    /// because the old UI camera comes back with its children.
    /// </summary>
    public void ControllState()
    {
        if (GlobalInf.carCtrlType == CARCTRLTYPE.BUTTON)
        {
            sliderCon.gameObject.SetActiveRecursively(false);
            BtnCon.gameObject.SetActiveRecursively(true);
        }
        else
        {
            BtnCon.gameObject.SetActiveRecursively(false);
            sliderCon.gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Shows the pause panels and the feature view and normally freezes time at once. In free mode,
    /// once adtime is over 60, freezing is put off by one second so the invoked ad can run, and
    /// adtime restarts from 0.
    /// </summary>
    public void OnClickPauseBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        PauseBG.localPosition = appearPos;
        PauseUI.localPosition = appearPos;
        CurrentUIState = CurUIState.PAUSE;
        Platform.showFeatureView();
        if (GameController.gamemode == GAMEMODE.FREE)
        {
            // The threshold is strict, so adtime must go past 60, not just reach it.
            if (FreeModeController.instance.adtime > 60)
            {
                IsTimeStopFlag = true;
                Invoke("showadPause", 1);
                FreeModeController.instance.adtime = 0;
            }
            else
            {
                Time.timeScale = 0;
            }
        }
        else
        {
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Shows the ad, then freezes time only if the pause is still pending. If continue was pressed
    /// within that second, the game keeps running.
    /// </summary>
    public void showadPause()
    {
        Platform.showFullScreenSmall();
        if (IsTimeStopFlag)
        {
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Invoked one second after result screens and reward pop-ups. If time has been frozen before
    /// then, it will not fire.
    /// </summary>
    public void showad()
    {
        Platform.showFullScreenSmall();
    }

    /// <summary>
    /// Hides the pause panels and feature view, restarts time and cancels any pending ad freeze
    /// from OnClickPauseBtn.
    /// </summary>
    public void OnClickContinueBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        PauseBG.localPosition = disappearPos;
        PauseUI.localPosition = disappearPos;
        CurrentUIState = CurUIState.NORMAL;
        Platform.hideFeatureView();
        Time.timeScale = 1;
        IsTimeStopFlag = false;
    }

    /// <summary>
    /// Leaves the level for scene 0, making sure time is running again so the next scene does not
    /// start frozen.
    /// </summary>
    public void OnClickGameBackBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        Platform.hideFeatureView();
        CurrentUIState = CurUIState.NORMAL;
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
            IsTimeStopFlag = false;
        }
        Loading.loadlevel = 1;
        Application.LoadLevel(0);
    }
    /// <summary>
    /// Restarts the current run in place: it shows the loading overlay, refills the taxi clock,
    /// unfreezes time, marks the car empty, hides the result screen and resets the car. The overlay
    /// and the countdown freeze are lifted two seconds later by disloadingUI.
    /// </summary>
    public void RetryUI()
    {
        LoadingUI.gameObject.SetActiveRecursively(true);
        if (GameController.gamemode == GAMEMODE.TAXI)
        {
            alltimelimit = 300;
        }
        CurrentUIState = CurUIState.NORMAL;
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
            IsTimeStopFlag = false;
        }
        ChangeEmptycarState(true);
        GameOverUI.localPosition = disappearPos;
        GameOverUI.gameObject.SetActiveRecursively(false);
        PlayerCarController.instance.retrygamecar();
        Invoke("disloadingUI", 2);
    }
    public void disloadingUI()
    {
        LoadingUI.gameObject.SetActiveRecursively(false);
        isalltimestop = false;
    }

    /// <summary>
    /// Switches the camera view behind the black fade. The change happens at 0.5 s, when the screen
    /// is fully dark.
    /// </summary>
    public void OnClickCameraBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        blackappear();
        Invoke("camlater", 0.5f);
    }
    public void camlater()
    {
        CameraChange.instance.ChangePosition(cameraFlag);
        cameraFlag = !cameraFlag;
    }
    /// <summary>
    /// The press handlers copy the pressed state straight into PlayerCarController flags, true on
    /// press and false on release, so holding a button keeps the action going.
    /// </summary>
    public void OnPressCar_TurnLeftBtn(GameObject btn, bool isPress)
    {
        PlayerCarController.instance.leftArrowPressFlag = isPress;
    }
    public void OnPressCar_TurnRightBtn(GameObject btn, bool isPress)
    {
        PlayerCarController.instance.rightArrowPressFlag = isPress;
    }
    public void OnPressCar_AccBtn(GameObject btn, bool isPress)
    {
        PlayerCarController.instance.accBtnPressFlag = isPress;
    }
    public void OnPressCar_BrakeBtn(GameObject btn, bool isPress)
    {
        PlayerCarController.instance.brakeBtnPressFlag = isPress;
    }
    /// <summary>
    /// Releasing either the thumb or the slider body snaps the slider back to centre at once.
    /// Update also re-centres it while isturn is false.
    /// </summary>
    public void OnPressSliderLR(GameObject btn, bool isPress)
    {
        isturn = isPress;
        if (!isPress)
        {
            LRslider.value = 0.5f;
        }
    }
    public void OnPressSliderFore(GameObject btn, bool isPress)
    {
        isturn = isPress;
        if (!isPress)
        {
            LRslider.value = 0.5f;
        }
    }
    /// <summary>
    /// Sets the accept flag on both mode controllers, so each picks it up the next time it checks,
    /// then slides the choice panel away.
    /// </summary>
    public void OnClickAcceptTaskBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        UberModeController.instance.isAcceptTask = true;
        TaxiModeController.instance.isAcceptTask = true;
        UberChoiceUIExit();
    }

    public void OnClickGiveUpTaskBtn(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        UberModeController.instance.isGiveUpTask = true;
        TaxiModeController.instance.isGiveUpTask = true;
        UberChoiceUIExit();
    }
    #region taxi UI

    /// <summary>
    /// Shows the task-choice panel with distance and time limit, without checking the clock or
    /// changing the car state, unlike the one-argument version.
    /// </summary>
    public void UberChoiceUIEnter(float distance, int time)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_popwin);
        // Rounds to two decimals for display, for example 3.14159 to 3.14.
        distance = Mathf.Round(distance * 100) / 100;
        choicetext.text = "distance:" + distance + "\ntimeoflimit:" + time;
        TaskChoiceUI.PlayForward();
    }
    /// <summary>
    /// Offers a task only while more than 10 seconds remain, and puts the car into CHOICE while the
    /// panel is up.
    /// </summary>
    public void UberChoiceUIEnter(float distance)
    {
        if (alltimelimit > 10)
        {
            PlayerCarState.instance.CurrentState = PLAYERCARSTATE.CHOICE;
            MonoInstance<AudioController>.instance.play(AudioType.UI_popwin);
            distance = Mathf.Round(distance * 100) / 100;
            choicetext.text = "distance:" + distance;
            TaskChoiceUI.PlayForward();
        }
    }
    public void UberChoiceUIExit()
    {
        TaskChoiceUI.PlayReverse();
    }

    /// <summary>
    /// Both taxi offers need more than 2 seconds left. They use their own panel and sound, and put
    /// the car into CHOICE.
    /// </summary>
    public void TaxiChoiceUIEnter(float distance, int time)
    {
        if (alltimelimit > 2)
        {
            PlayerCarState.instance.CurrentState = PLAYERCARSTATE.CHOICE;
            MonoInstance<AudioController>.instance.play(AudioType.UI_popwin_taxi);
            distance = Mathf.Round(distance * 100) / 100;
            taxichoiceuilabel.text = "distance:" + distance + "\ntimeoflimit:" + time;
            TaxiChoiceui.PlayForward();
        }
    }
    public void TaxiChoiceUIEnter(float distance)
    {
        if (alltimelimit > 2)
        {
            PlayerCarState.instance.CurrentState = PLAYERCARSTATE.CHOICE;
            MonoInstance<AudioController>.instance.play(AudioType.UI_popwin_taxi);
            distance = Mathf.Round(distance * 100) / 100;
            taxichoiceuilabel.text = "distance:" + distance;
            TaxiChoiceui.PlayForward();
        }
    }
    public void TaxiChoiceUIExit()
    {
        TaxiChoiceui.PlayReverse();
    }

    /// <summary>
    /// Accept and give-up close the taxi panel and leave a flag for TaxiModeController to act on.
    /// </summary>
    public void accepttaxibtnfun(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        TaxiChoiceUIExit();
        TaxiModeController.instance.isaccept = true;
    }
    public void giveuptaxibtnfun(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
        TaxiChoiceUIExit();
        TaxiModeController.instance.isgiveup = true;
    }
    #endregion

    /// <summary>
    /// Brings the control layout, selector sprite and conishand into line with
    /// GlobalInf.carCtrlType, for when the type is set elsewhere, such as at level start.
    /// </summary>
    public void ControStateChange()
    {
        if (GlobalInf.carCtrlType == CARCTRLTYPE.BUTTON)
        {
            sliderCon.gameObject.SetActiveRecursively(false);
            BtnCon.gameObject.SetActiveRecursively(true);
            selectsprite.spriteName = "shouji-xuanze-2";
            conishand = false;
        }
        else
        {
            BtnCon.gameObject.SetActiveRecursively(false);
            sliderCon.gameObject.SetActiveRecursively(true);
            selectsprite.spriteName = "shouji-xuanze";
            conishand = true;
        }
    }
    /// <summary>
    /// Activates the car HUD and brings its controls and sound toggles into line with the global
    /// settings before it fades in. The toggle flags are set opposite to the global on/off values,
    /// to match changemusic and changesfx.
    /// </summary>
    public void CarUIShow()
    {
        CarUI.transform.gameObject.SetActiveRecursively(true);
        ControStateChange();
        if (GlobalInf.ismusic)
        {
            musicselect.transform.localPosition = leftpos;
            musicison = false;
        }
        else
        {
            musicselect.transform.localPosition = rightpos;
            musicison = true;
        }
        if (GlobalInf.issfx)
        {
            sfxselect.transform.localPosition = leftpos;
            sfxison = false;
        }
        else
        {
            sfxselect.transform.localPosition = rightpos;
            sfxison = true;
        }
        CarUI.PlayForward();
    }
    /// <summary>
    /// Starts the reverse fade and deactivates the HUD in the same call.
    /// </summary>
    public void CarUIDisappear()
    {
        CarUI.PlayReverse();
        CarUI.transform.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Taxi result screen. It counts finished fares by type, turns driven distance into cash, shows
    /// the totals, sets the failure reason, stops driving and the clock, may schedule an ad, sends
    /// an analytics event and saves through DataSave.
    /// </summary>
    public void gameover_taxi(int warnflag)
    {
        if (CurrentUIState == CurUIState.GAMEOVER)
        {
            return;
        }
        MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
        MonoInstance<AudioController>.instance.stop(AudioType.CITY_BG);
        MonoInstance<AudioController>.instance.stop(AudioType.CAR_ENGINE);
        MonoInstance<AudioController>.instance.play(AudioType.UI_gameover);
        int ubernum = TaxiModeController.instance.finishubernum;
        int taxinum = TaxiModeController.instance.finishtaxinum;
        int allnum = ubernum + taxinum;
        // Cash is a tenth of the distance driven for each fare type, truncated: 1234.5 gives 123.
        int ubercash = (int)(TaxiModeController.instance.uberdisgame * 0.1f);
        int taxicash = (int)(TaxiModeController.instance.taxidisgame * 0.1f);
        int allcash = ubercash + taxicash;
        // Experience is 18 per Uber fare and 15 per taxi fare. For example, 2 Uber and 3 taxi
        // fares give 36 + 45 = 81.
        int uberexp = ubernum * 18;
        int taxiexp = taxinum * 15;
        int allexp = uberexp + taxiexp;
        allpersonnum.text = "" + allnum;
        onlinepernum.text = "" + ubernum;
        offlinepernum.text = "" + taxinum;
        allmoney_taxi.text = "" + allcash;
        onlinecash.text = "" + ubercash;
        offlinecash.text = "" + taxicash;
        allexp_taxi.text = "" + allexp;
        onlineexp.text = "" + uberexp;
        offlineexp.text = "" + taxiexp;
        // These totals are what DataSave adds to the saved money and experience.
        allrewardcash = allcash;
        allrewardexp = allexp;

        // warnflag 0, 1 or 2 shows that CauseofFailure entry, and 3 hides the reason, as for a
        // player exit.
        if (warnflag != 3)
        {
            taxiwarnlabel.text = CauseofFailure[warnflag];
            taxiwarningflag.enabled = true;
            taxiwarnlabel.enabled = true;
        }
        else
        {
            taxiwarningflag.enabled = false;
            taxiwarnlabel.enabled = false;
        }

        PlayerCarController.instance.isbrake = true;
        // Starts the staged minimap exit, which restores the normal cameras.
        if (CurrentUIState == CurUIState.MINIMAP)
        {
            OnClickminimapbackBtn(null);
        }
        isalltimestop = true;
        gameoverui_taxi.localPosition = appearPos;
        NGUITools.SetActive(gameoverui_taxi.gameObject, true);

        // An ad is scheduled once adsoftime goes past 60. CurrentUIState is still the earlier
        // screen here, so the feature view is shown only if the game was not already paused.
        if (TaxiModeController.instance.adsoftime > 60)
        {
            TaxiModeController.instance.adsoftime = 0;
            Invoke("showad", 1);
            if (CurrentUIState != CurUIState.PAUSE)
            {
                Platform.showFeatureView();
            }
        }
        CurrentUIState = CurUIState.GAMEOVER;

        //flurry
        Platform.flurryEvent_free_taxi_per(GameController.CarTypeIndex + 1, allnum);

        // Saves after allrewardcash and allrewardexp are set, so this run's cash and experience
        // are credited.
        DataSave();
    }

    /// <summary>
    /// Free-mode result screen: it shows distance and run time, sets the failure reason, stops
    /// driving and the clock and sends analytics. No reward is saved on this path.
    /// </summary>
    public void gameover_free(int freewarnnum)
    {
        if (CurrentUIState == CurUIState.GAMEOVER)
        {
            return;
        }
        MonoInstance<AudioController>.instance.stop(AudioType.CITY_BG);
        MonoInstance<AudioController>.instance.stop(AudioType.CAR_ENGINE);
        MonoInstance<AudioController>.instance.play(AudioType.UI_gameover);
        dislabel.text = "" + PlayerCarController.instance.driveDistance + "M";
        // Formats whole seconds as mm:ss with both parts zero-padded: 125 s becomes 02:05 and 600
        // s becomes 10:00.
        int totaltime = (int)FreeModeController.instance.gameruntime;
        int gameminute = totaltime / 60;
        int gameseconds = totaltime % 60;
        string clocktime;
        if (gameminute < 10)
        {
            clocktime = "0" + gameminute + ":";
        }
        else
        {
            clocktime = "" + gameminute + ":";
        }
        if (gameseconds < 10)
        {
            clocktime = clocktime + "0" + gameseconds;
        }
        else
        {
            clocktime = clocktime + gameseconds;
        }
        gametimelabel.text = clocktime;

        if (freewarnnum != 3)
        {
            freewarnreason.text = CauseofFailure[freewarnnum];
            freewarningflag.enabled = true;
            freewarnreason.enabled = true;
        }
        else
        {
            freewarningflag.enabled = false;
            freewarnreason.enabled = false;
        }

        PlayerCarController.instance.isbrake = true;
        if (CurrentUIState == CurUIState.MINIMAP)
        {
            OnClickminimapbackBtn(null);
        }
        isalltimestop = true;
        CurrentUIState = CurUIState.GAMEOVER;
        gameoverUIfree.localPosition = appearPos;
        NGUITools.SetActive(gameoverUIfree.gameObject, true);

        //flurry
        Platform.flurryEvent_free_free_time(totaltime / 60);
        Platform.flurryEvent_free_free_distance(PlayerCarController.instance.driveDistance / 1000);
    }

    /// <summary>
    /// Result screen for the task modes. result 0 is a fail with reason failnum, 1 is good, and 2
    /// is excellent only with no crashed people or cars, otherwise good. It works out rewards
    /// through ShowGameOverinfo, shows the screen, shows an ad on alternate calls and saves.
    /// </summary>
    public void GameOverUIEnter(int result, int failnum)
    {
        if (CurrentUIState == CurUIState.GAMEOVER)
        {
            return;
        }
        MonoInstance<AudioController>.instance.stop(AudioType.TIMEOUT);
        MonoInstance<AudioController>.instance.stop(AudioType.CITY_BG);
        MonoInstance<AudioController>.instance.stop(AudioType.CAR_ENGINE);

        // A fail shows the warning and the fail mark. Any other result shows the success mark and
        // ring.
        if (result == 0)
        {
            warningFlag.enabled = true;
            warningLabel.enabled = true;
            SuccessFlag.enabled = false;
            SuccessRing.enabled = false;
            FailFlag.enabled = true;
        }
        else
        {
            warningFlag.enabled = false;
            warningLabel.enabled = false;
            SuccessFlag.enabled = true;
            SuccessRing.enabled = true;
            FailFlag.enabled = false;
        }
        // Analytics mode code: TAKEOUT 0, EXPRESS 1, UBER 2. Any other mode keeps 0.
        int uploadgamemode = 0;
        switch (GameController.gamemode)
        {
            case GAMEMODE.TAKEOUT:
                uploadgamemode = 0;
                break;
            case GAMEMODE.EXPRESS:
                uploadgamemode = 1;
                break;
            case GAMEMODE.UBER:
                uploadgamemode = 2;
                break;
        }
        switch (result)
        {
            case 0:
                MonoInstance<AudioController>.instance.play(AudioType.UI_gameover_fail);
                ResultName.text = "FAILED";
                warningLabel.text = CauseofFailure[failnum];
                ShowGameOverinfo(GameController.curTaskData.failcash, GameController.curTaskData.failexp, 0);

                Platform.flurryEvent_Carinfo_task(GameController.CarTypeIndex + 1, uploadgamemode, GameController.currentlevel, 0);

                break;
            case 1:
                MonoInstance<AudioController>.instance.play(AudioType.UI_gameover);
                ResultName.text = "GOOD";
                ShowGameOverinfo(GameController.curTaskData.goodcash, GameController.curTaskData.goodexp, 1);

                Platform.flurryEvent_Carinfo_task(GameController.CarTypeIndex + 1, uploadgamemode, GameController.currentlevel, 1);

                break;
            case 2:
                MonoInstance<AudioController>.instance.play(AudioType.UI_gameover);
                // Excellent needs both crash counters at zero, the same test ShowGameOverinfo uses
                // for its perfect-drive bonus.
                if (GameController.instance.curMode.CrashPersonNum == 0 && GameController.instance.curMode.CrashCarNum == 0)
                {
                    ResultName.text = "EXCELLENT";
                    // On the first-time run, excellent pays a fixed 300 cash and 35 experience,
                    // and no analytics event is sent.
                    if (GameController.isFirstTime == 1)
                    {
                        ShowGameOverinfo(300, 35, 2);
                    }
                    else
                    {
                        ShowGameOverinfo(GameController.curTaskData.excellentcash, GameController.curTaskData.excellentexp, 2);
                        
                        Platform.flurryEvent_Carinfo_task(GameController.CarTypeIndex + 1, uploadgamemode, GameController.currentlevel, 2);
                    }
                }
                else
                {
                    ResultName.text = "GOOD";
                    ShowGameOverinfo(GameController.curTaskData.goodcash, GameController.curTaskData.goodexp, 1);

                    Platform.flurryEvent_Carinfo_task(GameController.CarTypeIndex + 1, uploadgamemode, GameController.currentlevel, 1);
                }
                break;
            default:
                break;
        }
        PlayerCarController.instance.isbrake = true;
        if (CurrentUIState == CurUIState.MINIMAP)
        {
            OnClickminimapbackBtn(null);
        }
        isalltimestop = true;
        CurrentUIState = CurUIState.GAMEOVER;
        GameOverUI.localPosition = appearPos;
        GameOverUI.gameObject.SetActiveRecursively(true);

        //show ad
        if (GameController.isFirstTime != 1)
        {
            // adshowtimes flips between 0 and 1 on each non-first-time result, so an ad is shown
            // on every other one, starting with the first.
            if (adshowtimes == 0)
            {
                Platform.showFeatureView();
                Invoke("showad", 1);
            }
            adshowtimes = (adshowtimes + 1) % 2;
        }

        DataSave();
    }

    /// <summary>
    /// Static, so the alternation carries across level reloads in the same session.
    /// </summary>
    public static int adshowtimes = 0;

    /// <summary>
    /// Sets the base reward, then adds bonuses: 10% for no people hit, 20% for no cars rubbed and
    /// 50% for neither. For example, 100 cash and 20 exp with no crashes gives 100 + 10 + 20 + 50 =
    /// 180 cash and 20 + 2 + 4 + 10 = 36 exp. On a fail (overnum 0), the marks still follow the
    /// crash counts, but every bonus is +0.
    /// </summary>
    public void ShowGameOverinfo(int cashrenum,int exprenum,int overnum)
    {
        allrewardcash = cashrenum;
        allrewardexp = exprenum;
        gamepasscash.text = "+" + cashrenum;
        gamepassexp.text = "+" + exprenum;
        // Any overnum other than 0 counts as passed.
        if(overnum != 0)
        {
            gamepassflag.spriteName = "gou";
        }
        else
        {
            gamepassflag.spriteName = "cha";
        }      
        // Each bonus is truncated to an int on its own, so 15 exp gives 1, not 1.5, for the 10%
        // bonus.
        if(GameController.instance.curMode.CrashPersonNum>0)
        {
            npchitflag.spriteName = "cha";
            npchitcash.text = "+0";
            npchitexp.text = "+0";
        }
        else
        {
            npchitflag.spriteName = "gou";
            if (overnum == 0)
            {
                npchitcash.text =  "+0";
                npchitexp.text =  "+0";
            }
            else
            {
                npchitcash.text = "+" + (int)(cashrenum*npchitcoefficient);
                npchitexp.text = "+" + (int)(exprenum * npchitcoefficient);
                allrewardcash += (int)(cashrenum * npchitcoefficient);
                allrewardexp += (int)(exprenum * npchitcoefficient);
            }
        }
        if(GameController.instance.curMode.CrashCarNum>0)
        {
            carrubflag.spriteName = "cha";
            carrubcash.text =  "+0";
            carrubexp.text =  "+0";
        }
        else
        {
            carrubflag.spriteName = "gou";
            if(overnum == 0)
            {
                carrubcash.text =  "+0";
                carrubexp.text =  "+0";
            }
            else
            {
                carrubcash.text = "+" + (int)(cashrenum * carrubcoefficient);
                carrubexp.text = "+" + (int)(exprenum * carrubcoefficient);
                allrewardcash += (int)(cashrenum * carrubcoefficient);
                allrewardexp += (int)(exprenum * carrubcoefficient);
            }
        }
        // The perfect-drive bonus needs both crash counters at zero, so a clean run earns all
        // three bonuses, 80% on top of the base.
        if(GameController.instance.curMode.CrashPersonNum==0&&GameController.instance.curMode.CrashCarNum==0)
        {
            perfectdrflag.spriteName = "gou";
            if (overnum == 0)
            {
                perfectdrcash.text =  "+0";
                perfectdrexp.text =  "+0";
            }
            else
            {
                perfectdrcash.text = "+" + (int)(cashrenum * perfectdrcoefficient);
                perfectdrexp.text = "+" + (int)(exprenum * perfectdrcoefficient);
                allrewardcash += (int)(cashrenum * perfectdrcoefficient);
                allrewardexp += (int)(exprenum * perfectdrcoefficient);
            }
        }
        else
        {
            perfectdrflag.spriteName = "cha";
            perfectdrcash.text =  "+0";
            perfectdrexp.text =  "+0";
        }
        // The headline totals include the base reward and every bonus granted above.
        CashAdd.text = "+" + allrewardcash;
        ExpAdd.text = "+" + allrewardexp;
    }

    /// <summary>
    /// Loads stored progress and achievements, adds this run's crashes, distance, task counts and
    /// rewards, then writes both back. Reading first keeps the additions on top of the saved
    /// totals.
    /// </summary>
    public void DataSave()
    {
        prefsgamecon.instance.Read();
        prefsgamecon.instance.readachievement();

        prefsgamecon.instance.CrashCarNum += GameController.instance.curMode.CrashCarNum;
        prefsgamecon.instance.CrashPersonNum += GameController.instance.curMode.CrashPersonNum;
        prefsgamecon.instance.distance += PlayerCarController.instance.driveDistance;
        prefsgamecon.instance.alldistance += PlayerCarController.instance.driveDistance;
        // A finished task records its task index and bumps per-mode counters. EXPRESS and TAKEOUT
        // also add the number of deliveries made.
        if (GameController.isTaskFinish)
        {
            PlayerPrefs.SetInt("finishtasknum", GameController.currentTask);
            prefsgamecon.instance.completetasknum += 1;
            prefsgamecon.instance.allcompletetasknum += 1;
            switch (GameController.gamemode)
            {
                case GAMEMODE.EXPRESS:
                    prefsgamecon.instance.expressnum+= GameController.instance.curMode.CompleteTaskNum;
                    prefsgamecon.instance.allexpressnum += GameController.instance.curMode.CompleteTaskNum;
                    prefsgamecon.instance.expresstasknum += 1;
                    prefsgamecon.instance.allexpresstasknum += 1;
                    break;
                case GAMEMODE.TAKEOUT:
                    prefsgamecon.instance.takeoutnum += GameController.instance.curMode.CompleteTaskNum;
                    prefsgamecon.instance.alltakeoutnum += GameController.instance.curMode.CompleteTaskNum;
                    prefsgamecon.instance.takeouttasknum += 1;
                    prefsgamecon.instance.alltakeouttasknum += 1;
                    break;
                case GAMEMODE.UBER:
                    prefsgamecon.instance.taskubernum += 1;
                    prefsgamecon.instance.alltaskubernum += 1;
                    break;
                default:
                    break;
            }
        }
        else if (GameController.gamemode == GAMEMODE.TAXI)
        {
            // Taxi runs reach here because AllTimeController clears isTaskFinish before its game
            // over. They add completed fares and online fares to the totals.
            prefsgamecon.instance.taxitasknum += GameController.instance.curMode.CompleteTaskNum;
            prefsgamecon.instance.alltaxitasknum += GameController.instance.curMode.CompleteTaskNum;
            prefsgamecon.instance.taskubernum += TaxiModeController.instance.finishubernum;
            prefsgamecon.instance.alltaskubernum += TaxiModeController.instance.finishubernum;
        }
        // Adds whatever allrewardcash and allrewardexp hold from the result screen that filled
        // them last.
        prefsgamecon.instance.MoneyAmount += allrewardcash;
        prefsgamecon.instance.experience += allrewardexp;
        // Clears the first-time flag both in memory and in saved data, so the fixed first-time
        // reward is given once.
        if (GameController.isFirstTime == 1)
        {
            GameController.isFirstTime = 0;
            prefsgamecon.instance.modefirsttime = 0;
        }

        prefsgamecon.instance.Save();
        prefsgamecon.instance.saveachievement();
    }

    /// <summary>
    /// Tints the car-state icon white for an empty car and yellow otherwise.
    /// </summary>
    public void ChangeEmptycarState(bool isempty)
    {
        if (isempty)
        {
            CarStateUI.color = Color.white;
        }
        else
        {
            CarStateUI.color = Color.yellow;
        }
    }
    /// <summary>
    /// Fades the black overlay in and starts fading it out after 0.5 s. Callers schedule their
    /// screen swap at 0.5 s, so it happens while the screen is dark.
    /// </summary>
    public void blackappear()
    {
        blackscreen.PlayForward();
        Invoke("blackdisappear", 0.5f);
    }
    public void blackdisappear()
    {
        blackscreen.PlayReverse();
    }

    /// <summary>
    /// Shows the fare-reward pop-up and freezes both the countdown and the fare timer until OK is
    /// pressed. Here an ad is scheduled when adsoftime reaches 60 or more.
    /// </summary>
    public void popupmoneywin(int moneynum,bool isonline)
    {
        if (TaxiModeController.instance.adsoftime >= 60)
        {
            TaxiModeController.instance.adsoftime = 0;
            Invoke("showad", 1);
        }
        popmoneyobj.transform.localPosition = appearPos;
        if (isonline)
        {
            conlabel.text = "You have finished an online task";
        }
        else
        {
            conlabel.text = "You have finished an offline task";
        }
        rewardlabel.text = "+" + moneynum;
        popmoneyani.Play("PopWinAnimation");
        isalltimestop = true;
        TaxiModeController.instance.isUbertimestop = true;
        CurrentUIState = CurUIState.FINISHTASK;
    }
    /// <summary>
    /// Closes the reward pop-up and starts both timers again. Escape on FINISHTASK calls this too.
    /// </summary>
    public void OKpopmoneyfun(GameObject btn)
    {
        MonoInstance<AudioController>.instance.play(AudioType.UI_BUY);
        popmoneyobj.transform.localPosition = disappearPos;
        isalltimestop = false;
        TaxiModeController.instance.isUbertimestop = false;
        CurrentUIState = CurUIState.NORMAL;
    }

    #region handcatch UI
    /// <summary>
    /// Shows the "No NPC hit!" notice for 2 s, fades it for 1 s, then moves it off-screen.
    /// carachifalse does the same for "No car rubbed!".
    /// </summary>
    public void npcachifalse()
    {
        npcitemtext.text = "No NPC hit!";
        npcitemobj.localPosition = appearPos;
        npcitemalpha.PlayForward();
        Invoke("npcachifalsedis", 2);
    }
    public void npcachifalsedis()
    {
        npcitemalpha.PlayReverse();
        Invoke("npcachilater", 1);
    }
    public void npcachilater()
    {
        npcitemobj.localPosition = disappearPos;
    }

    public void carachifalse()
    {
        caritemtext.text = "No car rubbed!";
        caritemobj.localPosition = appearPos;
        caritemalpha.PlayForward();
        Invoke("carachifalsedis", 2);
    }
    public void carachifalsedis()
    {
        caritemalpha.PlayReverse();
        Invoke("carachilater", 1);
    }
    public void carachilater()
    {
        caritemobj.localPosition = disappearPos;
    }

    #endregion

    /// <summary>
    /// Brings any screen into the paused state without leaving it. It does nothing on PAUSE,
    /// GAMEOVER or FINISHTASK, or when isnormalstate is false.
    /// </summary>
    public void changeTopause()
    {
        if(isnormalstate)
        {
            switch (CurrentUIState)
            {
                case CurUIState.NORMAL:
                    OnClickPauseBtn(null);
                    break;
                case CurUIState.PAUSE:
                    break;
                case CurUIState.SETTING:
                    optionsUI.localPosition = disappearPos;
                    NGUITools.SetActive(optionsUI.gameObject, false);
                    NGUITools.SetActive(PauseUI.gameObject, true);
                    CurrentUIState = CurUIState.PAUSE;
                    break;
                // CloseCredits first returns to options and sets SETTING, then this case closes
                // options into the pause panel.
                case CurUIState.CREDITS:
                    CloseCredits(null);
                    optionsUI.localPosition = disappearPos;
                    NGUITools.SetActive(optionsUI.gameObject, false);
                    NGUITools.SetActive(PauseUI.gameObject, true);
                    CurrentUIState = CurUIState.PAUSE;
                    break;
                // Starts the minimap exit and then pauses. With time frozen, the invoked steps
                // that swap the cameras and restart the timers wait until play resumes.
                case CurUIState.MINIMAP:
                    OnClickminimapbackBtn(null);
                    OnClickPauseBtn(null);
                    break;
                case CurUIState.GAMEOVER:
                    break;
                default:
                    break;
            }
        }
    }
}
