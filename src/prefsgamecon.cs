/*
 * Holds player progress, settings and counters in memory and copies them to and from PlayerPrefs.
 * Read and Save cover currency, energy, settings and daily counters. readachievement and
 * saveachievement cover lifetime totals and the 8 by 3 grid of star reward flags, which Awake must
 * allocate before either runs. The first instance becomes the shared instance and gives it up when
 * destroyed. taskdata is a plain serializable record of one task's energy cost, score thresholds
 * and rewards.
 */
using UnityEngine;
using System;
public class prefsgamecon : MonoBehaviour {
	public static prefsgamecon instance = null;

	[HideInInspector]
	public int FirstTime;
	[HideInInspector]
	public int FreeFirstTime;
	[HideInInspector]
	public int modefirsttime;
	[HideInInspector]
	public int MoneyAmount;
	[HideInInspector]
	public int DiamondNum;
	[HideInInspector]
	public int energy;
	[HideInInspector]
	public int experience;
    [HideInInspector]
    public int CurrentCar;
	[HideInInspector]
	public string energyDateTime;

	[HideInInspector]
	public int CarControllerType;//0.左手重力感应，1.右手重力感应，2.左手虚拟方向盘，3.右手虚拟方向盘

	[HideInInspector]
	public int MusicState;//背景声音打开状态，0.关闭，1.打开
	[HideInInspector]
	public int SfxState;//音效打开状态，0.关闭，1.打开
	[HideInInspector]
	public int[] dailyisComplete;

	[HideInInspector]
	public int ubertasknum;
	[HideInInspector]
	public int taxitasknum;
	[HideInInspector]
	public int completetasknum;

	[HideInInspector]
	public int intervaldaysnum;
	[HideInInspector]
	public int distance;//单日跑的公里数

	[HideInInspector]
	public int alldistance;//所有跑的公里数

	[HideInInspector]
	public int takeoutnum;
	[HideInInspector]
	public int alltakeoutnum;
	[HideInInspector]
	public int takeouttasknum;
	[HideInInspector]
	public int alltakeouttasknum;
	[HideInInspector]
	public int expressnum;
	[HideInInspector]
	public int allexpressnum;
	[HideInInspector]
	public int expresstasknum;
	[HideInInspector]
	public int allexpresstasknum;
	[HideInInspector]
	public int taskubernum;
	[HideInInspector]
	public int alltaskubernum;

	[HideInInspector]
	public int allubertasknum;
	[HideInInspector]
	public int alltaxitasknum;
	[HideInInspector]
	public int allcompletetasknum;
	//车祸次数
	[HideInInspector]
	public int CrashCarNum;
	//撞人次数
	[HideInInspector]
	public int CrashPersonNum;
	//是否显示积分墙的红点
	[HideInInspector]
	public int showNoti;
    public starisreward[] starreward;
	void Awake()
	{ 
		// A later copy does not replace the existing instance, but still builds its own reward
		// grid.
		if(instance == null)
		{
			instance = this;
		}

        starreward = new starisreward[8];
        for (int i = 0; i < 8; i++)
        {
            // Each of the 8 entries gets 3 flags, matching the loops in readachievement and
            // saveachievement.
            starreward[i].isalreward = new int[3];
        }
	}
	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}
	public void Read()
	{
		FirstTime = PlayerPrefs.GetInt("FirstTime", 0);
		FreeFirstTime = PlayerPrefs.GetInt("freefirsttime", 0);
		modefirsttime = PlayerPrefs.GetInt("modefirsttime", 0);
		// Defaults apply only when a key is missing, so a new player starts with 100000 money,
		// 5000 diamonds, 10 energy and 1000 experience.
		MoneyAmount = PlayerPrefs.GetInt("MoneyAmount", 100000);
		DiamondNum = PlayerPrefs.GetInt("DiamondNum", 5000);
        energy = PlayerPrefs.GetInt("energy", 10);
		experience = PlayerPrefs.GetInt("experience", 1000);
		CurrentCar = PlayerPrefs.GetInt("CurrentCar", 0);
		energyDateTime = PlayerPrefs.GetString("energyDateTime");
		
		// Save does not write carcontrollertype, musicstate, sfxstate or shownotification, so this
		// class only loads them.
		CarControllerType = PlayerPrefs.GetInt("carcontrollertype", 0);
		
		MusicState = PlayerPrefs.GetInt("musicstate", 1);
		SfxState = PlayerPrefs.GetInt("sfxstate", 1);

        showNoti = PlayerPrefs.GetInt("shownotification");
        // Key strings sometimes differ from field names, such as dailycompletenum for
        // completetasknum. Renaming a key drops the stored value back to its default.
        taxitasknum = PlayerPrefs.GetInt("dailytaxitasknum", 0);
        ubertasknum = PlayerPrefs.GetInt("dailyubertasknum", 0);
        completetasknum = PlayerPrefs.GetInt("dailycompletenum", 0);
        distance = PlayerPrefs.GetInt("dailydistance", 0);
        takeoutnum = PlayerPrefs.GetInt("dailytakeoutnum", 0);
        takeouttasknum = PlayerPrefs.GetInt("dailytakeouttasknum", 0);
        expressnum = PlayerPrefs.GetInt("dailyexpressnum", 0);
        expresstasknum = PlayerPrefs.GetInt("dailyexpresstasknum", 0);
        taskubernum = PlayerPrefs.GetInt("dailytaskubernum", 0);

		CrashCarNum = PlayerPrefs.GetInt("CrashCarNum");
		CrashPersonNum = PlayerPrefs.GetInt("CrashPersonNum");
	}
	/// <summary>
	/// Sets values only. None of these methods call PlayerPrefs.Save, so Unity writes them to disk
	/// on its own flush, such as a normal quit.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetInt("FirstTime", FirstTime);
		PlayerPrefs.SetInt("freefirsttime", FreeFirstTime);
		PlayerPrefs.SetInt("modefirsttime", modefirsttime);
		PlayerPrefs.SetInt("MoneyAmount", MoneyAmount);
		PlayerPrefs.SetInt("DiamondNum", DiamondNum);
		PlayerPrefs.SetInt("energy", energy);
		PlayerPrefs.SetInt("experience", experience);
		PlayerPrefs.SetInt("CurrentCar", CurrentCar);
		PlayerPrefs.SetString("energyDateTime", energyDateTime);
		PlayerPrefs.SetInt("dailytaxitasknum", taxitasknum);
		PlayerPrefs.SetInt("dailyubertasknum", ubertasknum);
		PlayerPrefs.SetInt("dailycompletenum", completetasknum);
		PlayerPrefs.SetInt("dailydistance", distance);
		PlayerPrefs.SetInt("dailytakeoutnum", takeoutnum);
		PlayerPrefs.SetInt("dailytakeouttasknum", takeouttasknum);
		PlayerPrefs.SetInt("dailyexpressnum", expressnum);
		PlayerPrefs.SetInt("dailyexpresstasknum", expresstasknum);
		PlayerPrefs.SetInt("dailytaskubernum", taskubernum);
		PlayerPrefs.SetInt("CrashCarNum", CrashCarNum);
		PlayerPrefs.SetInt("CrashPersonNum", CrashPersonNum);
	}
	public void readachievement()
	{ 
        for (int i = 0; i < 8; i++)
        {
            for (int k = 0; k < 3; k++)
            {
                // Keys join the two digits, so i 2 and k 1 give starisreward21. Both indices stay
                // single digits, so keys do not collide.
                starreward[i].isalreward[k] = PlayerPrefs.GetInt("starisreward" + i + k, 0);
            }
        }
		
		// Lifetime totals use all-prefixed keys, separate from the daily keys Read loads, so
		// changing daily counters leaves these intact.
		alltaxitasknum = PlayerPrefs.GetInt("alltaxitasknum", 0);
		allubertasknum = PlayerPrefs.GetInt("allubertasknum", 0);
		allcompletetasknum = PlayerPrefs.GetInt("allcompletenum", 0);
		alldistance = PlayerPrefs.GetInt("alldistance", 0);
		alltakeoutnum = PlayerPrefs.GetInt("alltakeoutnum", 0);
		alltakeouttasknum = PlayerPrefs.GetInt("alltakeouttasknum", 0);
		allexpressnum =  PlayerPrefs.GetInt("allexpressnum", 0);
		allexpresstasknum = PlayerPrefs.GetInt("allexpresstasknum", 0);
		alltaskubernum = PlayerPrefs.GetInt("alltaskubernum", 0);


		
	}
	public void saveachievement()
	{
        for (int i = 0; i < 8; i++)
        {
            for (int k = 0; k < 3; k++)
            {
                PlayerPrefs.SetInt("starisreward" + i + k, starreward[i].isalreward[k]);
            }
        }
        
		PlayerPrefs.SetInt("alltaxitasknum", alltaxitasknum);
		PlayerPrefs.SetInt("allubertasknum", allubertasknum);
		PlayerPrefs.SetInt("allcompletenum", allcompletetasknum);
		PlayerPrefs.SetInt("alldistance", alldistance);
		PlayerPrefs.SetInt("alltakeoutnum", alltakeoutnum);
		PlayerPrefs.SetInt("alltakeouttasknum", alltakeouttasknum);
		
		PlayerPrefs.SetInt("allexpressnum", allexpressnum);
		PlayerPrefs.SetInt("allexpresstasknum", allexpresstasknum);
		PlayerPrefs.SetInt("alltaskubernum", alltaskubernum);


	}
	/// <summary>
	/// Marks one reward as claimed and stores it at once. x must be 0 to 7 and y 0 to 2, or the
	/// array index throws.
	/// </summary>
	public void saveoneachievement(int x,int y)
	{
        starreward[x].isalreward[y] = 1;
        PlayerPrefs.SetInt("starisreward" + x + y, 1);
	}
	/// <summary>
	/// Sum of today's taxitasknum and ubertasknum; for example, 3 and 2 give 5.
	/// </summary>
	public int gettakepersonnum()
	{
		return taxitasknum+ubertasknum;
	}


}
/// <summary>
/// Serializable, so Unity shows and saves these fields when a component holds this type.
/// </summary>
[System.Serializable]
public class taskdata
{ 
	public int energy;//所需能量数
	public float goodscores;//合格分数
	public float perfectscores;//完美分数
	public int failexp;//失败经验
	public int failcash;//失败现金
	public int goodexp;//合格经验
	public int goodcash;//合格现金
	public int excellentexp;//完美经验
	public int excellentcash;//完美现金
}
