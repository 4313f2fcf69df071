/*
 * Pools skid-smoke effects: getSmokeObj places one at a position and plays the car brake sound,
 * and recycleSmokeObj returns it. The pool cap comes from the graphics quality read in Start, so
 * Worst and Low disable smoke while Medium and High allow 10 and 20 instances. Reuse takes the
 * front of disableList; new objects are instantiated only while under the cap, after which
 * requests are dropped. Active objects sit in enableList, which also blocks a new smoke within 1
 * unit of an existing one.
 */
using UnityEngine;
using System.Collections.Generic;
public class SmokePool : MonoBehaviour {
    
    public static SmokePool instance;
    
    public Smokeprefab SlipPrefab;
    
    public List<Smokeprefab> enableList = new List<Smokeprefab> ();
    public List<Smokeprefab> disableList = new List<Smokeprefab> ();
    
    private GameObject tempobj;
    private Smokeprefab tempsc;
    
    private int CurTypePhoneNum;
    private int curnum;
    
    void Awake ()
    {
        if (instance == null) {
            instance = this;
        }
    }
    
    void Start(){
        curnum = 0;
		// Any other quality leaves the cap at its default of zero, which disables smoke.
		switch(GlobalInf.CurrentQuality){
		case Quality.Worst : CurTypePhoneNum = 0;break;
		case Quality.Low : CurTypePhoneNum = 0;break;
		case Quality.Medium : CurTypePhoneNum = 10;break;
		case Quality.High : CurTypePhoneNum = 20;break;
		default : break;
		}
    }
    
    public void getSmokeObj (Vector3 smokepos)
    {
        if (CurTypePhoneNum == 0) {
            return;
        }
        
        // Prevents stacking; an active smoke at (0,0,0) blocks a request at (0.5,0,0).
        if (!checkempty (smokepos)) {
            return;
        }
        tempsc = null;
        
        
        if (disableList.Count > 0) {
            tempsc = disableList [0];
            tempsc.transform.position = smokepos;
            MonoInstance<AudioController>.instance.play (AudioType.CAR_BRAKE);
            tempsc.gameObject.SetActiveRecursively (true);
            tempsc.resetSmoke ();
            enableList.Add (tempsc);
            disableList.RemoveAt (0);
        } else {
            // With a cap of 10 and nothing recycled, the eleventh request returns with no smoke
            // and no sound.
            if (curnum < CurTypePhoneNum) {
                tempsc = Instantiate (SlipPrefab) as Smokeprefab;                                
                curnum++;
                tempsc.transform.position = smokepos;
                tempsc.transform.parent = transform;                
                MonoInstance<AudioController>.instance.play (AudioType.CAR_BRAKE);
                tempsc.gameObject.SetActiveRecursively (true);
                tempsc.resetSmoke ();
                enableList.Add (tempsc);
            }
        }
    }

    public void recycleSmokeObj (Smokeprefab recobj)
    {
        recobj.transform.gameObject.SetActiveRecursively (false);
        enableList.Remove (recobj);
        disableList.Add (recobj);
        // Zeroes position relative to the parent, which is this pool for instances created here.
        recobj.transform.localPosition = Vector3.zero;
    }

    public bool checkempty (Vector3 checkpos)
    {
        for (int i = 0; i < enableList.Count; i++) {
            if (Vector3.Distance (enableList [i].transform.position, checkpos) < 1) {
                return false;
            }
        }
        return true;
    }
}
