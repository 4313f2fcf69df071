/*
 * Drives the first-game tutorial as a numbered sequence of steps. A step advances on a click of
 * one of ClickBtns, after a 5-second timer, or once the player drives near the guide's start or
 * end point. Each step may trigger a side effect, mostly braking or releasing the car. It then
 * shows or hides the pointing finger, the overlay and the hint text, based on per-step arrays. The
 * class also handles the control-type picker, the tutorial failure and retry popups, the rating
 * popup and a short task hint banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstUIcontroller : MonoBehaviour {

	public static FirstUIcontroller instance;
	public Transform transUI;
	public Transform hintfinger;
	public List<UIEventListener> ClickBtns;
	/// <summary>
	/// For each step, the index into ClickBtns that the finger points at. Its count sets how many
	/// steps the tutorial has.
	/// </summary>
	public List<int> stepnum;
	public string[] contents;
	public bool[] showfinger;
	/// <summary>
	/// showfinger, showtransui, contents and fingerRot are all read by CurStep, so each needs at
	/// least as many entries as stepnum.
	/// </summary>
	public bool[] showtransui;
	public int[] fingerRot;

	/// <summary>
	/// fingerRot values 0 to 3 select one of these: no rotation, or 90, 180 or 270 degrees about z.
	/// </summary>
	private Vector3[] hintrotate = {Vector3.zero,new Vector3(0,0,90),new Vector3(0,0,180),new Vector3(0,0,270)};
	/// <summary>
	/// UI is hidden by moving it to this off-screen local position and shown again by moving it to
	/// appearpos.
	/// </summary>
	private Vector3 disappearpos = new Vector3(2000f, 2000f, 0f);
	private Vector3 appearpos = Vector3.zero;
	public int CurStep;
	public Transform contentObj;
	public UILabel hintContent;
	public GameObject okobj;
	public bool isfirstcomein;
	public TweenPosition taskhintobj;
	public UILabel taskcontent;

	private bool timebegin;
	private float spacoftime;
	private bool isdrivetostart;
	private bool isdrivetoend;

	public Animation conUIanima;
	public UIEventListener btncon;
	public UIEventListener slidecon;
	public UISprite btnselt;
	public UISprite slidselt;
	public UIEventListener conokbtn;
	public UISprite truecambtn;
	public UISprite falsecambtn;
	public Transform minimapBtn;

	public Animation gamefailUIanima;
	public UIEventListener retryBtn;

	public UIEventListener ratebtn;
	public Transform rateUI;
	public Animation rateanima;
	public UIEventListener rateclosebtn;

	void Awake(){
		if(instance==null)
		{
			instance = this;
		}
		// Tutorial buttons are wired up only for a first-time player.
		if(GameController.isFirstTime==1)
		{
			initBtn();	
		}
	}
	void OnDestroy(){
		if(instance != null)
		{
			instance = null;
		}
	}

	void Update () {
		if(timebegin)
		{
			spacoftime+=Time.deltaTime;
			// Timed steps advance once more than 5 seconds have passed.
			if(spacoftime>5)
			{
				timebegin=false;
				spacoftime = 0.0f;
				NextStep(null);
			}
		}
		// Driving steps advance once the player is within 20 units of the guide's start or end
		// point.
		if(isdrivetostart&&GuideModeController.instance.getdisPlayerToStart()<20)
		{
			isdrivetostart=false;
			NextStep(null);
		}
		if(isdrivetoend&&GuideModeController.instance.getdisPlayerToEnd()<20)
		{
			isdrivetoend=false;
			NextStep(null);
		}
	}

	public void initBtn()
	{
		for(int i=0;i<ClickBtns.Count;i++)
		{
			// Every tutorial button advances the step. The other buttons below each get their own
			// handler.
			ClickBtns[i].onClick	+=	new UIEventListener.VoidDelegate(NextStep);
		}
		btncon.onClick	=	new UIEventListener.VoidDelegate(btnconOnClick);
		slidecon.onClick=	new UIEventListener.VoidDelegate(slideconOnClick);
		conokbtn.onClick+=	new UIEventListener.VoidDelegate(conokbtnOnClick);
		retryBtn.onClick	= new UIEventListener.VoidDelegate(guideRetryFun);
		ratebtn.onClick	= new UIEventListener.VoidDelegate(ratefun);
		rateclosebtn.onClick	= new UIEventListener.VoidDelegate(rateclosefun);
	}

	public void guideRetryFun(GameObject btn)
	{
		// Retry fades the screen and does the reset half a second later, while the screen is dark.
		GameUIControllerNew.instance.blackappear();
		Invoke("midblackfun",0.5f);
	}

	public void midblackfun()
	{
		gamefailUIanima.transform.localPosition=disappearpos;
		// Restarts the tutorial from step 0 before the guide itself is reset.
		GameSceneFirstComein();
		GuideModeController.instance.guidereset ();
		PlayerCarController.instance.isbrake=false;
	}

	public void guidefailappear()
	{
		gamefailUIanima.gameObject.SetActiveRecursively(true);
		hintfinger.parent=retryBtn.gameObject.transform;
		hintfinger.localPosition=appearpos;
		// The failure popup's finger always uses the rotation picked by fingerRot[0].
		hintfinger.transform.rotation=Quaternion.Euler(hintrotate[fingerRot[0]]);
		gamefailUIanima.transform.localPosition=appearpos;
		gamefailUIanima.Play("PopWinAnimation");
		PlayerCarController.instance.isbrake = true;
	}

	public void btnconOnClick(GameObject btn)
	{
		btnselt.enabled = true;
		slidselt.enabled = false;
		GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON;
		GameUIControllerNew.instance.ControStateChange();
		GameUIControllerNew.instance.ControllState();
		// Saves the chosen control type: 0 for buttons, 1 for slide.
		PlayerPrefs.SetInt("carcontrollertype",0);
	}

	public void slideconOnClick(GameObject btn)
	{
		btnselt.enabled = false;
		slidselt.enabled = true;
		GlobalInf.carCtrlType = CARCTRLTYPE.SLIDE;
		GameUIControllerNew.instance.ControStateChange();
		GameUIControllerNew.instance.ControllState();
		PlayerPrefs.SetInt("carcontrollertype",1);
	}

	public void conokbtnOnClick(GameObject btn)
	{
		conUIanima.transform.localPosition=disappearpos;
	}

	public void controllUIappear()
	{
		GameUIControllerNew.instance.ControllState();
		conUIanima.transform.localPosition=appearpos;
		conUIanima.Play("PopWinAnimation");
	}

	public void NextStep(GameObject btn)
	{
		// Does nothing before GameSceneFirstComein starts the tutorial or after it has ended.
		if(isfirstcomein)
		{
			// Step effects: 3 and 5 start the 5-second timer, 8 and 12 start a drive to the
			// guide's start or end, and most other listed steps set or release the brake.
			CurStep++;
			if(CurStep<stepnum.Count)
			{
				switch(CurStep)
				{
					case 1:
						controllUIappear();
						break;
					case 3:
						timebegin=true;
						spacoftime=0.0f;
						break;
					case 4:
						PlayerCarController.instance.isbrake=true;
						// falsecambtn covers the real camera button while the ok button is hidden.
						// Step 5 moves it away again and enables the real button.
						falsecambtn.transform.position=truecambtn.transform.position;
						NGUITools.SetActive(okobj,false);
						break;
					case 5:
						NGUITools.SetActive(okobj,true);
						PlayerCarController.instance.isbrake=false;
						falsecambtn.transform.position=disappearpos;
						truecambtn.enabled = true;
						GameUIControllerNew.instance.OnClickCameraBtn(null);
						timebegin=true;
						spacoftime=0.0f;
						break;
					case 6:
						PlayerCarController.instance.isbrake=true;
						break;
					case 8:
						GuideModeController.instance.SetTakeoutStart();
						PlayerCarController.instance.isbrake=false;
						isdrivetostart=true;
						GuideModeController.instance.settimebegin();
						break;
					case 9:
						PlayerCarController.instance.isbrake=true;
						break;
					case 10:
						PlayerCarController.instance.isbrake=false;
						break;
					case 11:
						PlayerCarController.instance.isbrake=true;
						break;
					case 12:
						PlayerCarController.instance.isbrake=false;
						isdrivetoend=true;
						GuideModeController.instance.settimebegin();
						break;
					case 13:
						PlayerCarController.instance.isbrake=true;
						break;
					default:
						break;
				}

				if(showfinger[CurStep])
				{
					hintfinger.parent=ClickBtns[stepnum[CurStep]].gameObject.transform;
					hintfinger.localPosition=appearpos;
					hintfinger.transform.rotation=Quaternion.Euler(hintrotate[fingerRot[CurStep]]);
				}else{
					hintfinger.localPosition=disappearpos;
				}

				if(showtransui[CurStep])
				{
					transUI.localPosition=appearpos;
				}else{
					transUI.localPosition=disappearpos;
				}

				// An empty content string hides the text box for that step.
				if(contents[CurStep]!=string.Empty)
				{
					contentObj.localPosition=appearpos;
					hintContent.text=contents[CurStep];
				}else{
					contentObj.localPosition=disappearpos;
				}

				// Reports each step reached to the platform's event tracking.
				Platform.flurryEvent_guide_first_game(CurStep);
			}
			else
			{
				// Past the last step, all tutorial UI is hidden and the brake is released, which
				// ends the tutorial.
				isfirstcomein=false;
				hintfinger.localPosition=disappearpos;
				transUI.localPosition=disappearpos;
				contentObj.localPosition=disappearpos;
				NGUITools.SetActive(hintfinger.gameObject ,false);
				NGUITools.SetActive(transUI.gameObject ,false);
				NGUITools.SetActive(contentObj.gameObject ,false);
				NGUITools.SetActive(conUIanima.transform.gameObject ,false);
				NGUITools.SetActive(falsecambtn.gameObject ,false);
				PlayerCarController.instance.isbrake=false;
			}
		}

	}

	public void GameSceneFirstComein()
	{
		// Starting at step 0 applies that step's finger, text and overlay, but no step effect and
		// no finger rotation.
		if(stepnum.Count>0)
		{
			NGUITools.SetActive(hintfinger.gameObject ,true);
			NGUITools.SetActive(transUI.gameObject ,true);
			NGUITools.SetActive(contentObj.gameObject ,true);
			NGUITools.SetActive(conUIanima.transform.gameObject ,true);
			NGUITools.SetActive(falsecambtn.gameObject ,true);
			NGUITools.SetActive(minimapBtn.gameObject,false);
			truecambtn.enabled=false;
			isfirstcomein=true;
			CurStep=0;
			if(showfinger[CurStep])
			{
				hintfinger.parent=ClickBtns[stepnum[CurStep]].gameObject.transform;
				hintfinger.localPosition=appearpos;
			}else{
				hintfinger.localPosition=disappearpos;
			}
			
			if(contents[CurStep]!=string.Empty)
			{
				contentObj.localPosition=appearpos;
				hintContent.text=contents[CurStep];
			}else{
				contentObj.localPosition=disappearpos;
			}

			if(showtransui[CurStep])
			{
				transUI.localPosition=appearpos;
			}else{
				transUI.localPosition=disappearpos;
			}
		}
	}

	public void taskhintappear(string str)
	{
		taskhintobj.PlayForward();
		taskcontent.text=str;
		// The hint tween plays in reverse after 3 seconds.
		Invoke("taskhintdisappear",3f);
	}

	public void taskhintdisappear()
	{
		taskhintobj.PlayReverse();
    }

	public void ratefun(GameObject btn)
	{
		Platform.rating();
	}

	public void rateclosefun(GameObject btn)
	{
		rateUI.localPosition = disappearpos;
	}

	public void rateUIappear()
	{
		rateUI.localPosition = appearpos;
		rateanima.Play("PopWinAnimation");
	}
}
