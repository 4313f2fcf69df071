/*
 * This file holds two unrelated parts. A scene singleton picks a random task index from those the
 * player's level unlocks. Static globals hold settings and a device quality tier, which is worked
 * out from screen size and memory on the first read of CurrentQuality. Detection also caps
 * anti-aliasing and shader LOD, and SetBegin uses the tier to switch sound off once on the weakest
 * devices.
 */
using UnityEngine;

public class taskdatacontroller : MonoBehaviour {
	public static taskdatacontroller instance;
	public taskdata[] tasktextdata;
	public int[] unlocklevel;
	// Use this for initialization
	void Awake () {
		// The first instance to wake is kept, and OnDestroy clears the static reference.
		if(instance==null){
			instance= this;
		}
	}
	
	void OnDestroy(){
		if(instance!=null){
			instance=null;
		}
	}
	
	/// <summary>
	/// Only indices 0 to 14 are checked, so unlocklevel needs at least 15 entries. At least one of
	/// them must be unlocked, because slot 0 of the list is read. For example, with level 3 and
	/// limits 0, 0, 5 and so on, the list is {0, 1} and Random.Range(0, 2) returns 0 or 1.
	/// </summary>
	public int produceOneTask(int playerLevel)
	{
		var usefuldata=new System.Collections.Generic.List<int>();
		for (int i = 0; i < 15; i++)
		{
			if (playerLevel >= unlocklevel[i]) {
				usefuldata.Add(i);	
			}
			
		}
		
		int useindex=0;
		// With a single candidate, slot 0 is used without a random draw.
		if(usefuldata.Count>=2){
			useindex=Random.Range(0,usefuldata.Count);		
		}
		
		useindex=usefuldata[useindex];
		return useindex;
		
	}
}

public enum Quality
{
    Worst = 0,
    Low = 100,
    Medium = 200,
    High = 300,
}
public class GlobalInf : MonoBehaviour
{
	public static CARCTRLTYPE carCtrlType = CARCTRLTYPE.BUTTON;
    public static bool ismusic = true;
    public static bool issfx = true;
    private static bool issetbegin = true;
	private static Quality currentQuality = Quality.Low;

    public static int width;
    public static int height;

    public static int memory;
    public static int graphicMemory;


    public static bool hasInit;

    public static void SetBegin()
    {
        // issetbegin makes the mute happen once per run, so the player can turn sound back on
        // later.
        if (CurrentQuality == Quality.Worst && issetbegin == true)
        {
            PlayerPrefs.SetInt("musicstate", 0);
            PlayerPrefs.SetInt("sfxstate", 0);
            ismusic = false;
            issfx = false;
            issetbegin = false;
        }
    }

    public static int GetEnergyFilltime()
    {
        int energyCount = PlayerPrefs.GetInt("energy");
        // The value is 300 per missing unit below 20. For example, an energy of 17 gives 900, and
        // a missing key reads as 0 and gives 6000.
        int waittime = (20 - energyCount) * 300;
        return waittime;
    }


    public static Quality CurrentQuality
    {
        get
        {
            // Detection runs on the first read, so the Low default applies only until then.
            if (!hasInit)
                DetectQuality();
            return currentQuality;
        }
    }

    static void DetectQuality()
    {
        width = Screen.width;
        height = Screen.height;

        memory = SystemInfo.systemMemorySize;
        graphicMemory = SystemInfo.graphicsMemorySize;
        hasInit = true;

        // Takes the first size rule that matches. For example, 480×320 fits the middle rule, and
        // 800×480 with 512 + 128 MB falls to the last rule, where the total of 640 gives Medium.
        if ((width < 321) && (height < 241))
        {
            if ((memory < 350) || (graphicMemory < 140))
            {
                currentQuality = Quality.Worst;
            }
            else
            {
                currentQuality = Quality.Low;
            }
        }
        else if ((width <= 481) && (height < 321))
        {
            if (graphicMemory < 65)
            {
                currentQuality = Quality.Worst;
            }
            else if ((memory + graphicMemory) <= 512)
            {
                currentQuality = Quality.Low;
            }
            else
            {
                currentQuality = Quality.Medium;
            }
        }
        else
        {
            if ((graphicMemory + memory) < 257)
            {
                currentQuality = Quality.Worst;
            }
            else if ((graphicMemory + memory) <= 512)
            {
                currentQuality = Quality.Low;
            }
            else if ((graphicMemory + memory) <= 1500)
            {
                currentQuality = Quality.Medium;
            }
            else
            {
                currentQuality = Quality.High;
            }
        }

        // Low and Worst turn anti-aliasing off and cap shaders at LOD 201, while higher tiers
        // allow up to 301.
        if (currentQuality <= Quality.Low)
        {

            if (QualitySettings.antiAliasing != 0)
                QualitySettings.antiAliasing = 0;
            Shader.globalMaximumLOD = 201;
        }
        else
        {

            Shader.globalMaximumLOD = 301;
        }
    }
}
