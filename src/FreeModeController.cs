/*
 * Runs free-driving mode: it adds frame time to two running timers each update and hides all
 * distance labels and sprites on reset.
 */
using UnityEngine;

public class FreeModeController : GameModeController {
	
	public static FreeModeController instance;
	
	public UILabel[] disuilabel;
	public UISprite[] disuisprite;
	public float gameruntime;
	public float adtime;
	
	void Awake(){
		if(instance==null)
		{
			instance = this;
		}		
		mode = GAMEMODE.FREE;
	}
	
	void OnDestroy(){
		if(instance == this)
			instance = null;
	} 
	
	public override void MyUpdate ()
	{
		base.MyUpdate ();
		gameruntime+=Time.deltaTime;
		adtime+=Time.deltaTime;
	}
	
	public override void Reset ()
	{
		base.Reset ();
		// Reset hides these widgets by disabling the components, not by deactivating their
		// GameObjects.
		for(int i=0;i<disuilabel.Length;i++)
		{
			disuilabel[i].enabled=false;
		}		
		for(int i=0;i<disuisprite.Length;i++)
		{
			disuisprite[i].enabled=false;
		}
	}
	
	public override void RetryMode ()
	{
		base.RetryMode ();
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}
}
