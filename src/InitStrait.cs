using UnityEngine;

[ExecuteInEditMode]
public class InitStrait : MonoBehaviour {


	public bool runFlag;
	public roadInfoListNew roadList;


	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(runFlag)
		{
			// Clearing the flag first makes each tick of the box print once.
			runFlag = false;
			print("run");
		}
	}

	public void Init()
	{
	}
	
	
	
}
