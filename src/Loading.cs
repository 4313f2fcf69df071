/*
 * Frees memory, then loads scene loadlevel asynchronously and feeds a smoothed percentage to the
 * matching dummy loading screen every frame.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
    public static int loadlevel = 1;//0为开始场景
    AsyncOperation async;
    int progress = 0;
    int toprogress = 0;
	// Use this for initialization
	void Awake () {
        GlobalInf.SetBegin();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
	}
	void Start () {
        async = Application.LoadLevelAsync(loadlevel);
        progress = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (async != null)
        {
            if (!async.isDone)
            {
                // E.g. async.progress 0.45 gives 45; progress then climbs one step per frame
                // toward it rather than jumping.
                toprogress = (int)(async.progress * 100);
            }
        }
        if (progress < toprogress) { progress++; }
        if (loadlevel == 2)
        {
            Loaddummyone.progress = progress;
        }else if(loadlevel==1)
        {
            Loaddummy.progress = progress;
        }
	}
}
