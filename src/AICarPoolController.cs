using UnityEngine;

/// <summary>
/// Pool of AI traffic cars. CurPhonetypeAIcarNum caps how many are ever made on this device; 0
/// stops new ones.
/// </summary>
public class AICarPoolController : MonoBehaviour {
	public static AICarPoolController instance;

	public int CurPhonetypeAIcarNum;

	void Awake () {
		if(instance==null)
		{
			instance=this;
		}
	}

	void OnDestroy()
	{
		if(instance==this)
		{
			instance=null;
		}
	}

	void Start () {
		// Caps by quality, as NPCPoolController does for pedestrians. Any other quality keeps the
		// serialized value.
		switch(GlobalInf.CurrentQuality)
		{
		case Quality.Worst:
			CurPhonetypeAIcarNum=3;
			break;
		case Quality.Low:
			CurPhonetypeAIcarNum=5;
			break;
		case Quality.Medium:
			CurPhonetypeAIcarNum=8;
			break;
		case Quality.High:
			CurPhonetypeAIcarNum=12;
			break;
		default:
			break;
		}
	}
}
