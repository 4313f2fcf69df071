/*
 * Drives the main menu's pop-up windows: purchase confirmation, coin and diamond stores, energy
 * refill, shortage prompt, daily bonus and tasks, settings and credits. initBtn wires every button
 * once and first refreshes the daily tasks, which are loaded from, regenerated through and saved
 * back to PlayerPrefsController. Windows are shown by moving them to appearPos and activating
 * them, and hidden by moving them to disappearPos and deactivating them. Most handlers also update
 * ModeUIcontroller's current and previous menu states, so back buttons can restore the screen that
 * opened them. Update polls the energy window only while the isbuyenergy flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class popupUIController : MonoBehaviour {
	/// <summary>
	/// Static access point, set by the first instance to wake.
	/// </summary>
	public static popupUIController instance;

	//购买窗口
	//提示窗口
	public UILabel contentText1;
	public UISprite midflag;
	public UILabel midnum;
	public UILabel contentText2;
	public Transform popchoicewin;
	public UIEventListener okbtn;
	public UIEventListener cancelbtn;

	//购买金钱窗口
	public List<UISprite> adsitems;
	public Transform popbuymoneywin;
	public UIEventListener buymoneybackbtn;
	public UIEventListener[] moneyItems;
	//购买钻石窗口
	public Transform popbuydiamondwin;
	public UIEventListener buydiamondbackbtn;
	public UIEventListener[] diamondItems;

	//购买能量窗口
	public Transform popenergywin;
	public UIEventListener energycancelbtn;
	public UIEventListener buyenergybtn;
	public UILabel energyContentText;
	public UILabel energyBtnText;
	/// <summary>
	/// Filled sprite whose fillAmount shows current energy over max_energy.
	/// </summary>
	public UISprite energyslider;//能量时进度条
	public UILabel energyprogresslabel;
	//能量不足窗口
	public Transform poppointoutwin;
	public UIEventListener pointoutyesbtn;
	public UIEventListener pointoutcancelbtn;


	//每日任务
	public Transform dailytaskwin;
	public Animation daytaskAnima;
	public UIEventListener DailyBonusBtn;
	public UISprite dailyTanhaoFlag;
	public UIEventListener dayclosebtn;
	public UIEventListener dayoutclosebtn;
	/// <summary>
	/// Slot 0 of these per-row arrays is the launch reward; slots 1 and 2 show everydaytask[0] and
	/// everydaytask[1].
	/// </summary>
	public UISlider[] dailytaskSlider;//3个每日任务进度条
	public UILabel[] dailynumlabel;//3个任务奖励数量
	public UILabel[] dailyjieshaolebal;//3个任务简介Label
	public UIEventListener[] dailyClaim;
	public UILabel[] progressLabel;
	public UISprite[] claimsprit;
	public UISprite[] claimGousprite;
	/// <summary>
	/// Tracks the day count at which the current daily tasks were generated; dailytaskcontroll
	/// compares it against today's count.
	/// </summary>
	public int launchrewardnum;
	public int intervaldaysnum;
	/// <summary>
	/// Index into denglureward; dailytaskshow resets it to 0, so the launch reward is always
	/// denglureward[0], which is 300.
	/// </summary>
	private int denglutianshu;
	/// <summary>
	/// The two generated daily tasks; readdailytask replaces both elements with the entries held by
	/// PlayerPrefsController.
	/// </summary>
	public OnedayTask[] everydaytask = new OnedayTask[2];
	/// <summary>
	/// Claim state per row: 0 is unclaimed and 1 is claimed, with row 0 being the launch reward.
	/// </summary>
	public int[] isclaimreward = new int[3];//领取了3个任务奖励的状态  0是没领取
	private int[] denglureward = {300,300,300,300,300,300,300};
	/// <summary>
	/// The tables below are indexed by a task's dtm type (0 to 7); set 1 feeds the first task,
	/// which pays coins, and set 2 the second, which pays diamonds and has doubled targets.
	/// </summary>
	private int[] taskamount1 = {2000,2,4,1,2,1,2,2};
	private int[] rewardamount1 = {500,500,500,500,500,500,500,500};
	private int[] taskamount2 = {4000,4,8,2,4,2,4,4};
	private int[] rewardamount2 = {2,2,2,2,2,2,2,2};
	/// <summary>
	/// Minimum player level for each task type; types 0 to 4 need level 0, so the type search in
	/// createdailytask always finds one for levels of 0 or above.
	/// </summary>
	private int[] unlocklevel = {0,0,0,0,0,2,2,4};


	//系统设置
	public UIEventListener settingBtn;
	public Transform optionsUI;
	public UIEventListener MusicBtn;
	public UIEventListener SfxBtn;
	public UISprite musicselect;
	public UISprite sfxselect;
	public UIEventListener optionsCloseBtn;
	public UIEventListener CreditsBtn;
	public  bool musicison = false;
	public  bool sfxison = false;
	public UIEventListener controllBtn;
	public UISprite selectsprite;
	public bool conishand = false;


	/// <summary>
	/// Knob positions for the music and sound toggles: rightpos marks off and leftpos marks on.
	/// </summary>
	private Vector3 leftpos=new Vector3(-25,2,0);
	private Vector3 rightpos=new Vector3(25,2,0);

	//credits窗口
	public Transform CreditsUI;
	public UIEventListener creditsclosebtn;

	private Vector3 appearPos=new Vector3(0,0,0);
	/// <summary>
	/// Hidden windows are also parked here, far off-screen, as well as being deactivated.
	/// </summary>
	private Vector3 disappearPos=new Vector3(2000,2000,0);
	/// <summary>
	/// Chosen by poppointoutwinAppear; true sends the shortage prompt's yes button to the coin
	/// store, false to the diamond store.
	/// </summary>
	private bool ismoneynotenough=true;
	private int  max_energy=20;
	private bool isbuyenergy=false;
	private int temptime;


	void Awake()
	{
		// Only the first instance registers, so a later duplicate leaves the reference unchanged.
		if (instance == null) {
						instance = this;
				} 
	}
	void OnDestroy()
	{
		// Clears the static reference whenever any instance is destroyed.
		if (instance != null) {
						instance = null;
				}
	}
	void Update()
	{
		// Refreshes the energy window every frame while it is open and energy is below max.
		if (isbuyenergy) {
		    energyTimeCon();
				}
	}



	/// <summary>
	/// Handlers are added with +=, so a second call would register each one again and a click would
	/// then run it twice.
	/// </summary>
	public void initBtn()
	{
		// Daily data is loaded and shown before any claim button can be wired and pressed.
		dailytaskcontroll();
		okbtn.onClick +=OnClickokBtn;
		cancelbtn.onClick +=OnClickcancelBtn;
		buymoneybackbtn.onClick +=OnClickbuymoneybackBtn;
		buydiamondbackbtn.onClick +=OnClickbuydiamondbackBtn;
		energycancelbtn.onClick +=OnClickenergycancelBtn;
		buyenergybtn.onClick +=OnClickbuyenergyBtn;
		pointoutyesbtn.onClick +=OnClickpointoutyesBtn;
		pointoutcancelbtn.onClick +=OnClickpointoutcancelBtn;
		// Assumes both store arrays hold at least six buttons.
		for(int i=0;i<6;i++)
		{
			moneyItems[i].onClick+=buymoneyitem;
			diamondItems[i].onClick+=buydiamonditem;
		}
		DailyBonusBtn.onClick +=OnClickdaybonusBtn;
		dayclosebtn.onClick +=closedayBtn;
		dayoutclosebtn.onClick +=closedayBtn;

		settingBtn.onClick +=settingUIAppear;
		MusicBtn.onClick+=changemusic;
		SfxBtn.onClick+=changesfx;
		optionsCloseBtn.onClick +=settingClose;
		CreditsBtn.onClick+=Credits;
		controllBtn.onClick +=changeCon;


		dailyClaim[0].onClick +=onclickdailyclaim0;
		dailyClaim[1].onClick +=onclickdailyclaim1;
		dailyClaim[2].onClick +=onclickdailyclaim2;

		creditsclosebtn.onClick +=closeCreditsBtn;

	}

	/// <summary>
	/// Loads the saved daily state, regenerates tasks when the day has changed, then refreshes the
	/// panel and the badge on the bonus button.
	/// </summary>
	public void dailytaskcontroll()
	{
		readdailytask();
		int todaysinterval = Platform.getintervaldays();


		// For example, saved day 100 and today 101 gives a difference of 1, so new tasks are made,
		// daily counters are cleared and day 101 is stored; on the same day, or if today's count
		// is lower, the saved tasks stay.
		if (todaysinterval- intervaldaysnum >= 1) {
			createdailytask();
						PlayerPrefsController.instance.dailydataclear();
						intervaldaysnum = todaysinterval;
						savedailytask();
				}


		dailytaskshow();
		dailyTanhaoFlag.enabled =checkdailycalim();
	}
	/// <summary>
	/// Resets all three claim flags and moves each task to its next unlocked type, filling in its
	/// target and reward from that task's table set.
	/// </summary>
	public void createdailytask()
	{
		int userlevel=ModeUIcontroller.instance.GetLevelnum();
		for(int i=0;i<3;i++)
		{
			isclaimreward[i]=0;
		}
		int tempDtm = everydaytask[0].dtm;
		// Types advance cyclically; for example, from type 4 at level 1, types 5, 6 and 7 need
		// levels above 1 and are skipped, wrapping to type 0.
		tempDtm = (tempDtm + 1) % 8;
		while (unlocklevel[tempDtm] > userlevel) {
			tempDtm = (tempDtm + 1) % 8;
				}
	everydaytask[0].dtm = tempDtm;
		everydaytask[0].taskAmount =	taskamount1[tempDtm];
		everydaytask[0].rewardAmount =rewardamount1[tempDtm];
		// A new task starts incomplete; onedayinfo sets it to 1 once progress reaches the target.
		everydaytask[0].iscomplete = 0;

		tempDtm = everydaytask[1].dtm;
		tempDtm = (tempDtm + 1) % 8;
		while (unlocklevel[tempDtm] > userlevel) {
			tempDtm = (tempDtm + 1) % 8;
		}
		everydaytask[1].dtm = tempDtm;
		everydaytask[1].taskAmount =	taskamount2[tempDtm];
		everydaytask[1].rewardAmount =rewardamount2[tempDtm];
		everydaytask[1].iscomplete = 0;

	}
	/// <summary>
	/// 读取
	/// </summary>
	public void readdailytask()
	{
		// The PlayerPrefsController values are refreshed first, so the copies below reflect what
		// it last read.
		PlayerPrefsController.instance.readeverytask();

		for(int i=0;i<3;i++)
		{
			isclaimreward[i]=PlayerPrefsController.instance.dailyisComplete[i];

		}
		everydaytask[0]=PlayerPrefsController.instance.EverydayTask[0];
		everydaytask[1]=PlayerPrefsController.instance.EverydayTask[1];

		intervaldaysnum=PlayerPrefsController.instance.intervaldaysnum;

	}
	/// <summary>
	/// 保存
	/// </summary>
	public void savedailytask()
	{
		// Writes the claim flags, both tasks and the day count back to PlayerPrefsController, then
		// has it persist them.
		for(int i=0;i<3;i++)
		{
			PlayerPrefsController.instance.dailyisComplete[i] =isclaimreward[i];
		}

		PlayerPrefsController.instance.EverydayTask[0]=everydaytask[0];
		PlayerPrefsController.instance.EverydayTask[1]=everydaytask[1];
		PlayerPrefsController.instance.intervaldaysnum=intervaldaysnum;

		PlayerPrefsController.instance.saveeverytask();
	}

	/// <summary>
	/// Row 0 always shows a completed launch task; rows 1 and 2 are filled from each task's type
	/// and the matching progress counter on PlayerPrefsController.
	/// </summary>
	public void dailytaskshow()
	{
		//第一个启动奖励
		dailytaskSlider[0].value =1;
		progressLabel[0].text ="1/1";
		denglutianshu=0;
		dailynumlabel[0].text =string.Empty+denglureward[denglutianshu];
		dailyjieshaolebal[0].text = "Launch Game";
		// The launch reward is claimable until its flag is 1, and a tick replaces the claim button
		// after claiming.
		if(isclaimreward[0]==1)
		{
			claimsprit[0].enabled =false;
			claimGousprite[0].enabled=true;
		}else
		{
			claimsprit[0].enabled =true;
			claimsprit[0].spriteName ="claim";
			claimGousprite[0].enabled=false;
		}



		//每日任务
		for(int y=0;y<2;y++)
		{

			// A type outside 0 to 7 leaves its row unchanged.
			switch(everydaytask[y].dtm)
			{
			case 0:
				dailyjieshaolebal[y+1].text = "Driving "+everydaytask[y].taskAmount+" M,in the game";
				onedayinfo(y+1,PlayerPrefsController.instance.distance,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 1:
				dailyjieshaolebal[y+1].text = "Finish "+everydaytask[y].taskAmount+" tasks,in the quest board";
				onedayinfo(y+1,PlayerPrefsController.instance.completetasknum,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 2:
				dailyjieshaolebal[y+1].text = "Deliver "+everydaytask[y].taskAmount+" passenges,in taxi mode";
				onedayinfo(y+1,PlayerPrefsController.instance.gettakepersonnum(),everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 3:
				dailyjieshaolebal[y+1].text = "Complete "+everydaytask[y].taskAmount+" meal delivery tasks";
				onedayinfo(y+1,PlayerPrefsController.instance.takeouttasknum,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 4:
				dailyjieshaolebal[y+1].text = "Delivery food for "+everydaytask[y].taskAmount+" persons";
				onedayinfo(y+1,PlayerPrefsController.instance.takeoutnum,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 5:
				dailyjieshaolebal[y+1].text = "Finish "+everydaytask[y].taskAmount+" express tasks";
				onedayinfo(y+1,PlayerPrefsController.instance.expresstasknum,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 6:
				dailyjieshaolebal[y+1].text = "Send express for "+everydaytask[y].taskAmount+" persons";
				onedayinfo(y+1,PlayerPrefsController.instance.expressnum,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;
			case 7:
				dailyjieshaolebal[y+1].text = "Finish "+everydaytask[y].taskAmount+" online orders";
				onedayinfo(y+1,PlayerPrefsController.instance.taskubernum,everydaytask[y].taskAmount,everydaytask[y].rewardAmount);
				break;


			default:
				break;
			}
		}
	}

	/// <summary>
	/// tasknum is the UI row (1 or 2): it indexes the row's widgets and isclaimreward, while
	/// tasknum - 1 indexes everydaytask. comtask is the live counter and taskamount the target.
	/// </summary>
	public void onedayinfo(int tasknum,int comtask,int taskamount,int rewardnum)
	{
		// A task already marked complete shows full progress whatever the counter now holds.
		if (everydaytask[tasknum - 1].iscomplete == 1) {
			dailytaskSlider[tasknum].value = 1;
			progressLabel[tasknum].text = taskamount + "/" + taskamount;
			if(isclaimreward[tasknum]==1)
			{
				//已经领取
				claimsprit[tasknum].enabled =false;
				claimGousprite[tasknum].enabled=true;
			}else
			{
				//还没领取
				claimsprit[tasknum].enabled =true;
				claimsprit[tasknum].spriteName ="claim";
				claimGousprite[tasknum].enabled=false;
			}
				} else {
						// For example, 3 of 4 gives a slider value of 0.75 and the label "3/4",
						// with the grey claim sprite.
						if (comtask < taskamount) {
								dailytaskSlider [tasknum].value = ((float)comtask) / ((float)taskamount);
								progressLabel [tasknum].text = comtask + "/" + taskamount;
								claimsprit [tasknum].enabled = true;
								claimsprit [tasknum].spriteName = "claim_huise";
								claimGousprite [tasknum].enabled = false;
								
						} else {
								// Reaching the target marks the task complete and saves at once,
								// so later refreshes take the completed branch.
								everydaytask [tasknum - 1].iscomplete = 1;
								dailytaskSlider [tasknum].value  = 1;
								progressLabel [tasknum].text = taskamount + "/" + taskamount;
								claimsprit [tasknum].enabled = true;
								claimsprit [tasknum].spriteName = "claim";
								claimGousprite [tasknum].enabled = false;
								savedailytask ();
						}
				}
		dailynumlabel[tasknum].text =string.Empty+rewardnum;
	}

	//打开每日登陆窗口
	public void OnClickdaybonusBtn(GameObject btn)
	{
		// A server time of 0 is treated as having no network; the panel stays closed and the badge
		// is hidden.
		if (Platform.getServerTime() != 0) {
						MonoInstance<AudioController>.instance.play (AudioType.UI_BTN);
						ModeUIcontroller.instance.curmainuistate = MAINUISTATE.DAILYBONUS;
						ModeUIcontroller.instance.premainuistate = MAINUISTATE.MAINUI;

						dailytaskwin.localPosition = appearPos;
						NGUITools.SetActive (dailytaskwin.gameObject, true);
						daytaskAnima.Play ("PopWinAnimation");
				} else {
						//无网络
						Platform.showNotNetwork ();
						dailyTanhaoFlag.enabled =false;
				}
	}

	/// <summary>
	/// Toggles between slide and button car control. Starting from conishand false, the click
	/// selects SLIDE and then flips the flag to true, so a stored 1 goes with SLIDE and 0 with
	/// BUTTON.
	/// </summary>
	public void changeCon(GameObject btn)
	{
		if(!conishand)
		{
			selectsprite.spriteName="shouji-xuanze";
			GlobalInf.carCtrlType=CARCTRLTYPE.SLIDE;
		}else
		{
			selectsprite.spriteName="shouji-xuanze-2";
			GlobalInf.carCtrlType=CARCTRLTYPE.BUTTON;
		}

		conishand=!conishand;

		if(conishand)
		{
			PlayerPrefsController.instance.CarControllerType =1;
			PlayerPrefs.SetInt("carcontrollertype",1);
		}else{
			PlayerPrefsController.instance.CarControllerType =0;
			PlayerPrefs.SetInt("carcontrollertype",0);
		}
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
	}
	//系统设置窗口
	public void settingUIAppear(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = MAINUISTATE.OPTIONSUI;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.MAINUI;
		
		optionsUI.localPosition = appearPos;
		NGUITools.SetActive(optionsUI.gameObject, true);
	}
	
	//音乐开关
	public void changemusic(GameObject btn)
	{
		// musicison false means this click turns music off and moves the knob right; the flag then
		// flips to true, so a stored "musicstate" of 0 matches music off and 1 matches music on.
		if(!musicison)
		{
			MonoInstance<AudioController>.instance.turnOffMusic();
			GlobalInf.ismusic=false;
			musicselect.transform.localPosition=rightpos;
		}else
		{
			MonoInstance<AudioController>.instance.turnOnMusic();
			GlobalInf.ismusic=true;
			musicselect.transform.localPosition=leftpos;
		}
		// The flip happens after the audio change, so the branch above acts on the state from
		// before the click.
		musicison=!musicison;
		if(musicison)
		{
			PlayerPrefs.SetInt("musicstate", 0);
		}
		else{
			PlayerPrefs.SetInt("musicstate", 1);
		}
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		
	}
	//音效开关
	public void changesfx(GameObject btn)
	{
		// Same pattern as changemusic: "sfxstate" 0 is saved when sound has just been turned off,
		// and 1 when it has been turned back on.
		if(!sfxison)
		{
			MonoInstance<AudioController>.instance.turnOffSound();
			GlobalInf.issfx=false;
			sfxselect.transform.localPosition=rightpos;
		}else
		{
			MonoInstance<AudioController>.instance.turnOnSound();
			GlobalInf.issfx=true;
			sfxselect.transform.localPosition=leftpos;
		}
		sfxison=!sfxison;
		if(sfxison)
		{
			PlayerPrefs.SetInt("sfxstate", 0);
		}
		else{
			PlayerPrefs.SetInt("sfxstate", 1);
		}
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
	}
	public void settingClose(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = MAINUISTATE.MAINUI;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.OPTIONSUI;
		
		optionsUI.localPosition =disappearPos;
		NGUITools.SetActive(optionsUI.gameObject, false);
	}


	//打开credits界面
	public void Credits(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = MAINUISTATE.CREDITS;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.OPTIONSUI;

		optionsUI.localPosition =disappearPos;
		NGUITools.SetActive(optionsUI.gameObject, false);

		CreditsUI.localPosition = appearPos;
		NGUITools.SetActive(CreditsUI.gameObject, true);
	}
	/// <summary>
	/// Returns from credits to the options window, reversing Credits.
	/// </summary>
	public void closeCreditsBtn(GameObject btn)
	{
		
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = MAINUISTATE.OPTIONSUI;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.CREDITS;
		
		optionsUI.localPosition =appearPos;
		NGUITools.SetActive(optionsUI.gameObject, true);
		
		CreditsUI.localPosition = disappearPos;
		NGUITools.SetActive(CreditsUI.gameObject, false);
	}

	//关闭每日登陆任务窗口
	public void closedayBtn(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = MAINUISTATE.MAINUI;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.DAILYBONUS;
		dailytaskwin.localPosition = disappearPos;
		NGUITools.SetActive(dailytaskwin.gameObject, false);
	}
	//领取每日登陆任务奖励
	public void onclickdailyclaim0(GameObject btn)
	{
		// Claims only once per day cycle; the flag is set before checkdailycalim, so the badge
		// already reflects this claim.
		if (isclaimreward[0] == 0) {
					MonoInstance<AudioController>.instance.play (AudioType.UI_BUY);
					isclaimreward [0] = 1;
					claimsprit [0].enabled = false;
					claimGousprite [0].enabled = true;
					dailyTanhaoFlag.enabled = checkdailycalim ();
					// Pays the launch reward in coins, denglureward[0] since denglutianshu is 0.
					ModeUIcontroller.instance.moneyadd (denglureward [denglutianshu]);
					savedailytask ();
            
            		Platform.SetBonusDay();
           			Platform.flurryEvent_daily(Platform.GetBonusAlreadyGet());
				}
	}
	public void onclickdailyclaim1(GameObject btn)
	{
		// Row 1 pays everydaytask[0]'s reward in coins, and only after the task is complete and
		// before it has been claimed.
		if (everydaytask [0].iscomplete == 1&&isclaimreward [1] == 0) {
					MonoInstance<AudioController>.instance.play (AudioType.UI_BUY);
					isclaimreward [1] = 1;
					claimsprit [1].enabled = false;
					claimGousprite [1].enabled = true;
					dailyTanhaoFlag.enabled = checkdailycalim ();
					ModeUIcontroller.instance.moneyadd (everydaytask [0].rewardAmount);
            Platform.flurryEvent_daily_task(1);
					savedailytask ();
            
				}
	}
	public void onclickdailyclaim2(GameObject btn)
	{
		// Row 2 pays everydaytask[1]'s reward in diamonds, under the same conditions.
		if (everydaytask [1].iscomplete == 1 && isclaimreward [2] == 0) {
					MonoInstance<AudioController>.instance.play (AudioType.UI_BUY);
					isclaimreward [2] = 1;
					claimsprit [2].enabled = false;
					claimGousprite [2].enabled = true;
					dailyTanhaoFlag.enabled = checkdailycalim ();
					ModeUIcontroller.instance.diamondadd (everydaytask [1].rewardAmount); 
            		Platform.flurryEvent_daily_task(2);
					savedailytask ();
				}
	}

	/// <summary>
	/// True when any row can be claimed now, which drives the badge on the daily bonus button.
	/// </summary>
	public bool checkdailycalim()
	{
		if(isclaimreward[0]==0)
		{
			return true;
		}
		if(everydaytask[0].iscomplete==1&&isclaimreward[1]==0)
		{
			return true;
		}
		if(everydaytask[1].iscomplete==1&&isclaimreward[2]==0)
		{
			return true;
		}	
		return false;
	}

	//购买金钱窗口
	//购买物品
	public void buymoneyitem(GameObject btn)
	{
		// Maps the store button's object name to product ids 0 to 5; any other name does nothing.
		switch(btn.name)
		{
		case "buysprite0":
			changeMoney(0);
			break;
		case "buysprite1":
			changeMoney(1);
			break;
		case "buysprite2":
			changeMoney(2);
			break;
		case "buysprite3":
			changeMoney(3);
			break;
		case "buysprite4":
			changeMoney(4);
			break;
		case "buysprite5":
			changeMoney(5);
			break;
		
		}
	}
	public void changeMoney(int id)
	{
		// When callBilling returns false, the amount in COINS_ADD for this id is credited here
		// straight away; when it returns true, nothing is added in this method.
		if(!Platform.callBilling(id))
		{
			ModeUIcontroller.instance.moneyadd(Platform.COINS_ADD[id]);
		}
	}
	public void buydiamonditem(GameObject btn)
	{
		// The same button names as the coin store map to ids 6 to 11 here.
		switch(btn.name)
		{
		case "buysprite0":
			changeDiamond(6);
	
			break;
		case "buysprite1":
			changeDiamond(7);
			
			break;
		case "buysprite2":
			changeDiamond(8);
			break;
		case "buysprite3":
			changeDiamond(9);
			break;
		case "buysprite4":
			changeDiamond(10);
			break;
		case "buysprite5":
			changeDiamond(11);
			break;
		
		}
	}
	public void changeDiamond(int id)
	{
		if(!Platform.callBilling(id))
		{
			// Diamond amounts come from the same COINS_ADD table, at ids 6 to 11.
			ModeUIcontroller.instance.diamondadd(Platform.COINS_ADD[id]);
		}
	}
	public void OnClickpointoutyesBtn(GameObject btn)
	{
		// When the player is ad free, ad entries are disabled; nothing in this class enables them
		// again.
		if (Platform.getAdFree() ) {
				for(int i=0;i<adsitems.Count;i++)
				{
					if(adsitems[i].enabled)
					{
						adsitems[i].enabled=false;
					}
				}
		}

		if(ismoneynotenough)
		{
			// Only the current state is changed here, so the previous state set by whoever opened
			// the prompt stays as the store's back target.
			ModeUIcontroller.instance.curmainuistate = MAINUISTATE.MONEYUI;
			popbuymoneywin.localPosition =appearPos;
			poppointoutwin.localPosition = disappearPos;
			NGUITools.SetActive(popbuymoneywin.gameObject, true);
			NGUITools.SetActive(poppointoutwin.gameObject, false);
		}else
		{
			ModeUIcontroller.instance.curmainuistate = MAINUISTATE.DIAMONDUI;
			popbuydiamondwin.localPosition =appearPos;
			poppointoutwin.localPosition = disappearPos;
			NGUITools.SetActive(popbuydiamondwin.gameObject, true);
			NGUITools.SetActive(poppointoutwin.gameObject, false);
		}

	}
	
	public void OnClickpointoutcancelBtn(GameObject btn)
	{
		// Returns to the screen that opened the prompt and records the prompt as the previous
		// state.
		ModeUIcontroller.instance.curmainuistate = ModeUIcontroller.instance.premainuistate;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.POPPOINT;
		poppointoutwin.localPosition = disappearPos;
		NGUITools.SetActive(poppointoutwin.gameObject, false);
	}
	/// <summary>
	/// Callers pass true for a coin shortage and false for a diamond shortage; yes then opens the
	/// matching store.
	/// </summary>
	public void poppointoutwinAppear(bool ismoneynot)
	{
		ismoneynotenough=ismoneynot;
		poppointoutwin.localPosition = appearPos;
		NGUITools.SetActive(poppointoutwin.gameObject, true);
	}
	//提示购买窗口
	public void OnClickokBtn(GameObject btn)
	{
		// Confirm only sets isclickbuy to 1 and hides the window, leaving the menu states as they
		// are; cancel restores the previous state and sets it to 2.
		ModeUIcontroller.instance.isclickbuy=1;
		popchoicewin.localPosition =disappearPos;
		NGUITools.SetActive(popchoicewin.gameObject, false);
	}
	public void OnClickcancelBtn(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = ModeUIcontroller.instance.premainuistate;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.POPCHOICE;
		ModeUIcontroller.instance.isclickbuy=2;
		popchoicewin.localPosition =disappearPos;
		NGUITools.SetActive(popchoicewin.gameObject, false);
	}
	//购买金钱返回按键
	public void OnClickbuymoneybackBtn(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		// Back returns to the stored previous state; if that is the task screen, its panel is
		// moved back into view.
		ModeUIcontroller.instance.curmainuistate = ModeUIcontroller.instance.premainuistate;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.MONEYUI;

		popbuymoneywin.localPosition =disappearPos;
		NGUITools.SetActive(popbuymoneywin.gameObject, false);
		if(ModeUIcontroller.instance.curmainuistate==MAINUISTATE.TASKUI)
		{
			ModeUIcontroller.instance.taskUI.localPosition =appearPos;
		}

	}
	public void OnClickbuydiamondbackBtn(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = ModeUIcontroller.instance.premainuistate;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.DIAMONDUI;
		popbuydiamondwin.localPosition = disappearPos;
		NGUITools.SetActive(popbuydiamondwin.gameObject, false);
		if(ModeUIcontroller.instance.curmainuistate==MAINUISTATE.TASKUI)
		{
			ModeUIcontroller.instance.taskUI.localPosition =appearPos;
		}
	}


	public void OnClickenergycancelBtn(GameObject btn)
	{
		MonoInstance<AudioController>.instance.play(AudioType.UI_BTN);
		ModeUIcontroller.instance.curmainuistate = ModeUIcontroller.instance.premainuistate;
		ModeUIcontroller.instance.premainuistate = MAINUISTATE.ENERGYUI;
		// Stops the per-frame energy refresh before hiding the window.
		isbuyenergy = false;
		popenergywin.localPosition =disappearPos;
		NGUITools.SetActive(popenergywin.gameObject, false);
		if(ModeUIcontroller.instance.curmainuistate==MAINUISTATE.TASKUI)
		{
			ModeUIcontroller.instance.taskUI.localPosition =appearPos;
		}
	}

	public void OnClickbuyenergyBtn(GameObject btn)
	{
		// Refilling costs one diamond per missing point; for example, 14 of 20 energy costs 6. If
		// diamondsub returns false, the diamond store opens instead.
		if (ModeUIcontroller.instance.diamondsub(max_energy-ModeUIcontroller.instance.AllEnergy)) {
					MonoInstance<AudioController>.instance.play(AudioType.UI_BUY);
					ModeUIcontroller.instance.AllEnergy =max_energy;
					ModeUIcontroller.instance.SaveData();
					energyContentText.text="Energy is full!";
					NGUITools.SetActive(buyenergybtn.gameObject, false);

				} else {
					ModeUIcontroller.instance.OnClickBuyDiamondBtn(null);
				}
	}
	/// <summary>
	/// Setting isbuyenergy starts the per-frame refresh in Update, which fills in the texts and
	/// slider.
	/// </summary>
	public void popenergywinAppear()
	{
		isbuyenergy = true;


		popenergywin.localPosition =appearPos;
		NGUITools.SetActive(popenergywin.gameObject, true);

	}
	public void popenergywinDisappear()
	{
		isbuyenergy=false;
		
		popenergywin.localPosition =disappearPos;
		NGUITools.SetActive(popenergywin.gameObject, false);
	}
	public void energyTimeCon()
	{
		// At full energy the refill button is hidden and polling stops until the window is opened
		// again.
		if(ModeUIcontroller.instance.AllEnergy>=max_energy)
		{
			energyslider.fillAmount =1;
			energyprogresslabel.text=max_energy+"/"+max_energy;
			energyContentText.text="Energy is full!";
			NGUITools.SetActive(buyenergybtn.gameObject, false);
			isbuyenergy=false;
		}else
		{
			NGUITools.SetActive(buyenergybtn.gameObject, true);
			temptime=ModeUIcontroller.instance.energyRecoverTime;
			// Formats the seconds left until the next point as minutes:seconds, padding seconds
			// below 10; for example, 125 gives "2:05" and 130 gives "2:10".
			energyContentText.text = "next energy!\n" + temptime/60 + ":";
			if(((temptime)%60)>=10){    
				energyContentText.text += (temptime)%60;
			}else{
				energyContentText.text += "0" + (temptime)%60;
			}
			energyBtnText.text=(max_energy-ModeUIcontroller.instance.AllEnergy)+"  fill the energy";
			// For example, 14 energy gives a fill of 0.7 and the label "14/20".
			energyslider.fillAmount =(float)(ModeUIcontroller.instance.AllEnergy)/(float)max_energy;
			energyprogresslabel.text=ModeUIcontroller.instance.AllEnergy+"/"+max_energy;
		}
	}
	/// <summary>
	/// uis picks the message text, and NONE leaves the previous text in place. flag 1 shows a coin
	/// icon with the price, 2 a diamond icon, and any other value hides both and moves the text
	/// toward the centre.
	/// </summary>
	public void popchoicewinAppear(int spendmoney,UISTATE uis,int flag)
	{
	
		switch (uis)
		{
			case UISTATE.NONE:
				break;
			case UISTATE.BUYCAR:
					contentText1.text="are U sure?";
					contentText2.text="buy the car.";
				break;
			case UISTATE.BUYCOLOR:
					contentText1.text="are U sure?";
					contentText2.text="buy the color.";
				break;
			case UISTATE.DELTASK:
					contentText1.text="Do U want to";
					contentText2.text="give up the task?";
				break;
			case UISTATE.BUYTASK:
					contentText1.text="are U sure?";
					contentText2.text="buy a new task.";
				break;
			case UISTATE.UNLOCKTASK:
					contentText1.text="are U sure?";
					contentText2.text="unlock the task.";
				break;
		}
		if(flag==1)
		{
			midflag.enabled =true;
			midnum.enabled=true;
			midflag.spriteName ="money";
			// Icon sizes differ per currency: 30 by 28 for coins, 36 by 28 for diamonds.
			midflag.SetDimensions(30,28);
			midnum.text=string.Empty+spendmoney;
			contentText1.transform.localPosition=new Vector3(0,42,0);
			contentText2.transform.localPosition=new Vector3(0,-20,0);
		}else if(flag==2)
		{
			midflag.enabled =true;
			midnum.enabled=true;
			midflag.spriteName ="diamond";
			midflag.SetDimensions(36,28);
			midnum.text=string.Empty+spendmoney;
			contentText1.transform.localPosition=new Vector3(0,42,0);
			contentText2.transform.localPosition=new Vector3(0,-20,0);

		}else
		{
			midflag.enabled =false;
			midnum.enabled=false;
			contentText1.transform.localPosition=new Vector3(0,30,0);
			contentText2.transform.localPosition=new Vector3(0,-5,0);
		}

		popchoicewin.localPosition =appearPos;
		NGUITools.SetActive(popchoicewin.gameObject, true);
	}
	/// <summary>
	/// Ads are hidden for ad-free players before the store is shown, and the platform's feature
	/// view is hidden while the store is open.
	/// </summary>
	public void popbuymoneywinAppear()
	{
		//是否显示ads  这里做过验证 可以显示ads 才显示

		if (Platform.getAdFree()) {
						for (int i = 0; i < adsitems.Count; i++) {
								if (adsitems [i].enabled) {
										adsitems [i].enabled = false;
								}
						}
				}
		
		popbuymoneywin.localPosition =appearPos;
		NGUITools.SetActive(popbuymoneywin.gameObject, true);

		Platform.hideFeatureView ();
	}
	
	/// <summary>
	/// Shares the ad list with the coin store, so disabling ads here affects both windows.
	/// </summary>
	public void popbuydiamondwinAppear()
	{
		if (Platform.getAdFree()) {
				for (int i = 0; i < adsitems.Count; i++) {
						if (adsitems [i].enabled) {
								adsitems [i].enabled = false;
						}
				}
		}
	
		popbuydiamondwin.localPosition = appearPos;
		NGUITools.SetActive(popbuydiamondwin.gameObject, true);

		Platform.hideFeatureView ();
	}
	
	/// <summary>
	/// Hides the window only; unlike the back button, it leaves the menu states unchanged.
	/// </summary>
	public void popbuymoneywinDisappear()
	{
		popbuymoneywin.localPosition =disappearPos;
		NGUITools.SetActive(popbuymoneywin.gameObject, false);
	}
	public void popbuydiamondwinDisappear()
	{
		popbuydiamondwin.localPosition =disappearPos;
		NGUITools.SetActive(popbuydiamondwin.gameObject, false);
	}

}
