/*
 * Runs a guided two-stage trip in which the player reaches a start zone and then a destination
 * zone. MyUpdate reads the player car's state each frame: in FREE it watches the start trigger,
 * and in TAKEOUT it watches the destination trigger. Entering either trigger blacks out the screen
 * and splits the work across two Invoke calls, 0.5 s and 1 s later, which move the minimap marker,
 * redraw the route, switch the state or open the end screens. A hint timer started by settimebegin
 * reshows hintcontent[1] after 60 s while free or 100 s while in TAKEOUT. guidereset puts both
 * triggers and the state back to the start.
 */
using UnityEngine;

public class GuideModeController : GameModeController {
	/// <summary>
	/// Set by the first Awake; OnDestroy clears it only when this object holds it.
	/// </summary>
	public static GuideModeController instance;
	
	public UILabel[] disuilabel;
	public UISprite[] disuisprite;
	public Checkcollider takeoutman;
	public minimapFlaginfo MinimapTakeoutStartObj;
	
	public minimapFlaginfo MinimapDesObj;
	public Checkcollider DestinationObj;
	/// <summary>
	/// Fetched from the destination's parent in endmidblack.
	/// </summary>
	private DesMan desmanscript;

	/// <summary>
	/// Only index 1 is used here, as the timed hint, so at least two entries are needed.
	/// </summary>
	public string[] hintcontent;
	private bool firstEnter = true;
	public bool ishavehit;
	/// <summary>
	/// Seconds since the last hint; it only grows while ishavehit is true.
	/// </summary>
	private float timecal;
	
	void Awake()
	{
		if(instance == null)
			instance = this;        
	}
	void OnDestroy()
	{
		if(instance == this)
			instance = null;

	}
	
	public override void MyUpdate()
	{
		base.MyUpdate();
		
		// firstEnter is set as true, while entering guide mode for the first time
		// there'll have a big amount of AICarPool and NPCPool Instance which are dangerous to FPS
		// so I decide to clean the pool artificially
		if (firstEnter)
		{
			AICarPoolController.instance.CurPhonetypeAIcarNum = 0;
            NPCPoolController.instance.CurPhonetypeAINum = 0;

			firstEnter = false;
		}
		
		switch(PlayerCarState.instance.CurrentState)
		{
			case PLAYERCARSTATE.FREE:
				// TakeoutStartEnter clears isEnter, so one entry schedules the fade only once.
				if (takeoutman.isEnter)
				{
					TakeoutStartEnter();
				}
				
				if (ishavehit)
				{
					timecal += Time.deltaTime;
					// The count carries across frames and resets after each hint, so the hint
					// repeats every 60 s while the car stays free.
					if (timecal > 60f)
					{
						FirstUIcontroller.instance.taskhintappear(hintcontent[1]);
						timecal = 0;
					}
				}
				break;
				
			case PLAYERCARSTATE.TAKEOUT:
				if (ishavehit)
				{
					timecal += Time.deltaTime;
					if (timecal > 100f)
					{
						FirstUIcontroller.instance.taskhintappear(hintcontent[1]);
						timecal = 0;
					}
				}
				TakeoutTaskProcess();
				break;
		}
	}
	
	public void SetTakeoutStart()
	{
		Vector3 worldpos = takeoutman.transform.parent.position;
		
		takeoutman.transform.parent.gameObject.SetActiveRecursively(true);
		// Maps world x/z to minimap local coordinates; e.g. x 300 with startX 100 gives (300 - 100
		// + 200) / 5 = 80, and z uses an offset of 100 instead of 200.
		float posx = (worldpos.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5;
		float posy = (worldpos.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5;
		MinimapTakeoutStartObj.transform.localPosition = new Vector3(posx, -396, posy);
		MinimapTakeoutStartObj.gameObject.SetActiveRecursively(true);
		minimap.setMinimapDes(MinimapTakeoutStartObj.transform.position, false);
		
		DrawThePath(worldpos, MinimapTakeoutStartObj.CurNearPoint);
	}
	
	public void TakeoutStartEnter()
	{
		// The brake stays set until blacklater releases it 1 s later.
		GameController.instance.currentCar.isbrake = true;
		GameUIControllerNew.instance.blackappear();
		// midblack swaps the markers under the black screen at 0.5 s, and blacklater hands control
		// back at 1 s. Invoke finds both by name, so renaming either method stops them from
		// running without any error.
		Invoke("midblack",.5f);
		Invoke("blacklater",1f);
        takeoutman.isEnter = false;
	}
	
	public void midblack()
	{
		minimap.ClearThePath();
		DestinationObj.transform.parent.gameObject.SetActiveRecursively(true);
		
		float posx;
		float posy;
		
		Vector3 worldpos = DestinationObj.transform.parent.position;
		posx = (worldpos.x - VirtualminiMapController.instance.blockMap.startX + 200) / 5;
        posy = (worldpos.z - VirtualminiMapController.instance.blockMap.startY + 100) / 5;
		MinimapDesObj.transform.localPosition = new Vector3(posx, -396, posy);
				
		MinimapDesObj.gameObject.SetActiveRecursively(true);
		minimap.setMinimapDes(MinimapDesObj.transform.position, false);
		DrawThePath(worldpos, MinimapDesObj.CurNearPoint);
		takeoutman.transform.parent.gameObject.SetActiveRecursively(false);
		takeoutman.firstFlag = true;
		
		
		MinimapTakeoutStartObj.gameObject.SetActiveRecursively(false);
		
		// From the next frame MyUpdate checks the destination instead; timecal is zeroed so the
		// 100 s hint count starts at the pickup.
		PlayerCarState.instance.CurrentState = PLAYERCARSTATE.TAKEOUT;
		timecal = 0;
	}
	
	public void blacklater()
	{
		GameController.instance.currentCar.isbrake = false;
		isEmptyCar = false;
		GameUIControllerNew.instance.ChangeEmptycarState(isEmptyCar);
		FirstUIcontroller.instance.NextStep(null);
		
		timestop = false;
	}
	
	public void TakeoutTaskProcess()
	{
		// isEnter is cleared at once so the end fade is scheduled only once.
		if (DestinationObj.isEnter)
		{
			GameUIControllerNew.instance.blackappear();
			Invoke("endmidblack",.5f);
			Invoke("endlater",1f);
            DestinationObj.isEnter = false;
		}
	}
	
	public void endmidblack()
	{
		minimap.ClearThePath();
		desmanscript = DestinationObj.transform.parent.GetComponent<DesMan>();
		desmanscript.getexpresslater();
		
		MinimapDesObj.transform.localPosition = new Vector3(0, 0, 0);
		MinimapDesObj.gameObject.SetActiveRecursively(false);
	}
	
	public void endlater()
	{
		GameUIControllerNew.instance.GameOverUIEnter(2, 0);
        FirstUIcontroller.instance.rateUIappear();
	}
	
	public void DrawThePath(Vector3 endpos, RoadPointNew roadpp)
	{
		// At Low quality no route is requested and isDrawLinePath is left as it was, though the
		// markers are still placed.
		if (GlobalInf.CurrentQuality > Quality.Low)
        {
            MinimapController.instance.Findclickwaypoint(endpos, roadpp);
            minimap.isDrawLinePath = true;
        }       
	}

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
    }
    
	public override void RetryMode()
	{
		base.RetryMode();
	}
	public override void Exit()
	{
		base.Exit();
	}
	
	public float getdisPlayerToStart()
	{
		// Measures to the zone's parent, the object that SetTakeoutStart shows and places on the
		// minimap.
		return Vector3.Distance(PlayerCarController.instance.m_transform.position, takeoutman.transform.parent.position);
    }
    
	public float getdisPlayerToEnd()
	{
		return Vector3.Distance(PlayerCarController.instance.m_transform.position, DestinationObj.transform.parent.position);
	}
	
	public void settimebegin()
	{
		// Starts the hint count from zero.
		ishavehit = true;
		timecal = 0;
	}
	public void guidereset()
	{
		PlayerCarController.instance.resetPos();
		minimap.ClearThePath();
		takeoutman.transform.parent.gameObject.SetActiveRecursively(false);
		DestinationObj.transform.parent.gameObject.SetActiveRecursively(false);
		takeoutman.isEnter = false;
		DestinationObj.isEnter = false;
		// Re-armed too: a car that stopped in a zone before the failure leaves it while the zone
		// is hidden, and a hidden zone hears no exit.
		takeoutman.firstFlag = true;
		DestinationObj.firstFlag = true;
		// Back in FREE, MyUpdate watches the start zone again, but the zone stays hidden until
		// SetTakeoutStart shows it.
		PlayerCarState.instance.CurrentState = PLAYERCARSTATE.FREE;
	}
}
