/*
 * Keeps the player's save data in memory and copies it to and from Unity PlayerPrefs, one key per
 * value. A single shared copy is exposed through the static instance field. Awake only sizes the
 * arrays; nothing is loaded until another script calls the Read-style methods, and nothing is
 * stored until it calls the matching Save-style methods. The data is split into groups: general
 * progress, daily counters and lifetime totals, achievement stars, the two everyday tasks, eight
 * task slots, car stats, and car colours. Each group has its own read/save pair, so a caller must
 * save every group it changed.
 */
using UnityEngine;

public class PlayerPrefsController : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake to run, and reset to null in OnDestroy; other scripts reach the data
    /// through this reference.
    /// </summary>
    public static PlayerPrefsController instance;

    /// <summary>
    /// All three flags read as 1 when their key has never been written, so a fresh install starts
    /// with them set.
    /// </summary>
    [HideInInspector]
    public int FirstTime;
    [HideInInspector]
    public int modefirsttime;
    [HideInInspector]
    public int mainsecond;

    /// <summary>
    /// Currency and progress values; on a fresh install Read gives 100 money, 5 diamonds, 20 energy
    /// and 0 experience.
    /// </summary>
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
    public int isfirstclickmoregame;
    [HideInInspector]
    public int isshowsale;
    [HideInInspector]
    public string salestarttime;
    [HideInInspector]
    public int CarControllerType;
    [HideInInspector]
    public int MusicState;
    [HideInInspector]
    public int SfxState;

    /// <summary>
    /// Three completion flags, stored under dailyiscomplete0 to dailyiscomplete2 by saveeverytask
    /// and read back by readeverytask.
    /// </summary>
    [HideInInspector]
    public int[] dailyisComplete;
    /// <summary>
    /// Per-day counters, stored under keys prefixed "daily" and zeroed by dailydataclear. The
    /// matching all* fields are lifetime totals that only readachievement and saveachievement
    /// handle.
    /// </summary>
    [HideInInspector]
    public int ubertasknum;
    [HideInInspector]
    public int taxitasknum;
    [HideInInspector]
    public int completetasknum;
    [HideInInspector]
    public int intervaldaysnum;
    [HideInInspector]
    public int distance;
    [HideInInspector]
    public int alldistance;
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

    [HideInInspector]
    public int CrashCarNum;
    [HideInInspector]
    public int CrashPersonNum;

    /// <summary>
    /// These arrays are public, but Awake replaces each of them with a new array, so any values set
    /// in the Inspector do not survive.
    /// </summary>
    public GameModeInf[] dailytask;
    public CarAttribute[] carattribute;
    public ColorAttribute[] coloratt;
    public OnedayTask[] EverydayTask;
    public starisreward[] starreward;



    /// <summary>
    /// Loaded and saved by ReadDayTask and SaveDayTask. daojishiNUM reads as 1 and FinishTaskNum as
    /// -1 when nothing is stored.
    /// </summary>
    [HideInInspector]
    public int daojishiNUM;
    /// <summary>
    /// Awake does not allocate these three arrays. They must already hold at least
    /// carattribute.Length entries before ReadCarAttribute runs, because they supply each car's
    /// default stats.
    /// </summary>
    [HideInInspector]
    public int[] initialspeed;
    [HideInInspector]
    public int[] initialacc;
    [HideInInspector]
    public int[] initialsteerangle;
    [HideInInspector]
    public int[] taskdaojishi;
    [HideInInspector]
    public string StartCompleteTime;
    [HideInInspector]
    public int FinishTaskNum;

    /// <summary>
    /// Loaded by Read from the key "shownotification", which defaults to 0. Save does not write it
    /// back.
    /// </summary>
    [HideInInspector]
    public int showNoti;

    // Use this for initialization
    void Awake()
    {
        // Only the first object to wake becomes the instance. A later one keeps its own arrays but
        // cannot be reached through instance.
        if (instance == null)
        {
            instance = this;
        }

        // The sizes 8, 3 and 2 must match the hard-coded loop bounds and the numbered keys in the
        // read/save methods below. Changing one of them means changing those methods as well.
        dailytask = new GameModeInf[8];
        carattribute = new CarAttribute[8];
        coloratt = new ColorAttribute[8];
        dailyisComplete = new int[3];
        EverydayTask = new OnedayTask[2];
        starreward = new starisreward[8];
        taskdaojishi = new int[8];

        // Each star entry gets 3 flags and each colour entry gets 6 lock flags, matching the j
        // bounds in readachievement, saveachievement, ReadColors and SaveColors.
        for (int i = 0; i < 8; i++)
        {
            starreward[i].isalreward = new int[3];
        }
        for (int i = 0; i < 8; i++)
        {
            coloratt[i].colorLock = new int[6];
        }
    }

    private void OnDestroy()
    {
        // This runs whenever any PlayerPrefsController is destroyed, and it clears the shared
        // reference even if a different object was the instance.
        if (instance != null)
        {
            instance = null;
        }
    }

    public void Read()
    {
        // The second argument is used only when the key is missing, so these numbers are the
        // starting values for a new player.
        FirstTime = PlayerPrefs.GetInt("FirstTime", 1);
        modefirsttime = PlayerPrefs.GetInt("modefirsttime", 1);
        mainsecond = PlayerPrefs.GetInt("mainsecond", 1);

        MoneyAmount = PlayerPrefs.GetInt("MoneyAmount", 100);
        DiamondNum = PlayerPrefs.GetInt("DiamondNum", 5);
        energy = PlayerPrefs.GetInt("energy", 20);
        experience = PlayerPrefs.GetInt("experience", 0);
        CurrentCar = PlayerPrefs.GetInt("CurrentCar", 0);
        // No default is passed, so a new player gets whatever GetString returns for a missing key.
        // Code that parses this string as a time has to allow for that.
        energyDateTime = PlayerPrefs.GetString("energyDateTime");
        isshowsale = PlayerPrefs.GetInt("isshowsale", 0);
        salestarttime = PlayerPrefs.GetString("salestarttime");

        // The key is lowercase while the field name is capitalised. Renaming the key would make
        // existing players lose the stored setting.
        CarControllerType = PlayerPrefs.GetInt("carcontrollertype", 0);
        MusicState = PlayerPrefs.GetInt("musicstate", 1);
        SfxState = PlayerPrefs.GetInt("sfxstate", 1);
        // The single-argument GetInt returns 0 for a missing key, so notifications start switched
        // off.
        showNoti = PlayerPrefs.GetInt("shownotification");

        isfirstclickmoregame = PlayerPrefs.GetInt("firstclickmoregame", 1);

        // Field names do not match key names: taxitasknum is stored under "dailytaxitasknum", and
        // completetasknum under "dailycompletenum". Save and dailydataclear use the same strings.
        taxitasknum = PlayerPrefs.GetInt("dailytaxitasknum", 0);
        ubertasknum = PlayerPrefs.GetInt("dailyubertasknum", 0);
        completetasknum = PlayerPrefs.GetInt("dailycompletenum", 0);
        distance = PlayerPrefs.GetInt("dailydistance", 0);
        takeoutnum = PlayerPrefs.GetInt("dailytakeoutnum", 0);
        takeouttasknum = PlayerPrefs.GetInt("dailytakeouttasknum", 0);
        expressnum = PlayerPrefs.GetInt("dailyexpressnum", 0);
        expresstasknum = PlayerPrefs.GetInt("dailyexpresstasknum", 0);
        taskubernum = PlayerPrefs.GetInt("dailytaskubernum", 0);

        // These keys have no default, so both counts start at 0.
        CrashCarNum = PlayerPrefs.GetInt("CrashCarNum");
        CrashPersonNum = PlayerPrefs.GetInt("CrashPersonNum");
    }

    public void Save()
    {
        // Save writes only part of what Read loads. mainsecond, isshowsale, salestarttime,
        // CarControllerType, MusicState, SfxState, showNoti and isfirstclickmoregame are read
        // above but not written here.
        PlayerPrefs.SetInt("FirstTime", FirstTime);
        PlayerPrefs.SetInt("modefirsttime", modefirsttime);
        PlayerPrefs.SetInt("MoneyAmount", MoneyAmount);
        PlayerPrefs.SetInt("DiamondNum", DiamondNum);
        PlayerPrefs.SetInt("energy", energy);
        PlayerPrefs.SetInt("experience", experience);
        PlayerPrefs.SetInt("CurrentCar", CurrentCar);
        PlayerPrefs.SetString("energyDateTime", energyDateTime);

        // The key strings must stay identical to those in Read and dailydataclear, or saved
        // counters will not be found again.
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
            for (int j = 0; j < 3; j++)
            {
                // C# joins a string and two ints as text, so i=2 and j=1 give the key
                // "starisreward21". Both indices stay below 10, so no two (i, j) pairs can produce
                // the same key.
                starreward[i].isalreward[j] = PlayerPrefs.GetInt("starisreward" + i + j, 0);
            }
        }
        // Lifetime totals. allcompletetasknum is stored under "allcompletenum", not under its own
        // field name.
        alltaxitasknum = PlayerPrefs.GetInt("alltaxitasknum", 0);
        allubertasknum = PlayerPrefs.GetInt("allubertasknum", 0);
        allcompletetasknum = PlayerPrefs.GetInt("allcompletenum", 0);
        alldistance = PlayerPrefs.GetInt("alldistance", 0);
        alltakeoutnum = PlayerPrefs.GetInt("alltakeoutnum", 0);
        alltakeouttasknum = PlayerPrefs.GetInt("alltakeouttasknum", 0);
        allexpressnum = PlayerPrefs.GetInt("allexpressnum", 0);
        allexpresstasknum = PlayerPrefs.GetInt("allexpresstasknum", 0);
        alltaskubernum = PlayerPrefs.GetInt("alltaskubernum", 0);
    }

    public void saveachievement()
    {
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // This writes all 24 star flags, using the same key format as readachievement.
                PlayerPrefs.SetInt("starisreward" + i + j, starreward[i].isalreward[j]);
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
    public void saveoneachievement(int x, int y)
    {
        // Marks one star reward as claimed, both in memory and in PlayerPrefs, at once. There is
        // no range check, so x must be 0–7 and y must be 0–2.
        starreward[x].isalreward[y] = 1;
        PlayerPrefs.SetInt("starisreward" + x + y, 1);
    }

    public void readeverytask()
    {
        dailyisComplete[0] = PlayerPrefs.GetInt("dailyiscomplete0", 0);
        dailyisComplete[1] = PlayerPrefs.GetInt("dailyiscomplete1", 0);
        dailyisComplete[2] = PlayerPrefs.GetInt("dailyiscomplete2", 0);
        // Reads -1 when the key has never been saved, which is different from the 0 that a saved
        // count could hold.
        intervaldaysnum = PlayerPrefs.GetInt("intervaldaysnum", -1);

        // The two everyday tasks default to different dtm values: slot 0 reads 0 and slot 1 reads
        // 3. Their amounts and completion flags default to 0.
        EverydayTask[0].dtm = PlayerPrefs.GetInt("daytaskdtm0", 0);
        EverydayTask[0].taskAmount = PlayerPrefs.GetInt("daytasktaskamount0");
        EverydayTask[0].rewardAmount = PlayerPrefs.GetInt("daytaskrewardamount0");
        EverydayTask[0].iscomplete = PlayerPrefs.GetInt("daytaskiscomplete0");
        EverydayTask[1].dtm = PlayerPrefs.GetInt("daytaskdtm1", 3);
        EverydayTask[1].taskAmount = PlayerPrefs.GetInt("daytasktaskamount1");
        EverydayTask[1].rewardAmount = PlayerPrefs.GetInt("daytaskrewardamount1");
        EverydayTask[1].iscomplete = PlayerPrefs.GetInt("daytaskiscomplete1");
    }

    public void saveeverytask()
    {
        PlayerPrefs.SetInt("dailyiscomplete0", dailyisComplete[0]);
        PlayerPrefs.SetInt("dailyiscomplete1", dailyisComplete[1]);
        PlayerPrefs.SetInt("dailyiscomplete2", dailyisComplete[2]);
        PlayerPrefs.SetInt("intervaldaysnum", intervaldaysnum);
        PlayerPrefs.SetInt("daytaskdtm0", EverydayTask[0].dtm);
        PlayerPrefs.SetInt("daytasktaskamount0", EverydayTask[0].taskAmount);
        PlayerPrefs.SetInt("daytaskrewardamount0", EverydayTask[0].rewardAmount);
        PlayerPrefs.SetInt("daytaskiscomplete0", EverydayTask[0].iscomplete);
        PlayerPrefs.SetInt("daytaskdtm1", EverydayTask[1].dtm);
        PlayerPrefs.SetInt("daytasktaskamount1", EverydayTask[1].taskAmount);
        PlayerPrefs.SetInt("daytaskrewardamount1", EverydayTask[1].rewardAmount);
        PlayerPrefs.SetInt("daytaskiscomplete1", EverydayTask[1].iscomplete);
    }

    // get passenger task num
    public int gettakepersonnum()
    {
        // Adds the daily taxi and uber counters. For example, 2 taxi and 3 uber trips give 5.
        return taxitasknum + ubertasknum;
    }

    public void dailydataclear()
    {
        // Only the nine daily counters are reset. The all* totals, dailyisComplete and the
        // everyday tasks are left alone.
        taxitasknum = 0;
        ubertasknum = 0;
        completetasknum = 0;
        distance = 0;
        takeoutnum = 0;
        takeouttasknum = 0;
        expressnum = 0;
        expresstasknum = 0;
        taskubernum = 0;

        // The zeros are written straight to PlayerPrefs, so the reset survives even if Save is
        // never called afterwards.
        PlayerPrefs.SetInt("dailytaxitasknum", 0);
        PlayerPrefs.SetInt("dailyubertasknum", 0);
        PlayerPrefs.SetInt("dailycompletenum", 0);
        PlayerPrefs.SetInt("dailydistance", 0);
        PlayerPrefs.SetInt("dailytakeoutnum", 0);
        PlayerPrefs.SetInt("dailytakeouttasknum", 0);
        PlayerPrefs.SetInt("dailyexpressnum", 0);
        PlayerPrefs.SetInt("dailyexpresstasknum", 0);
        PlayerPrefs.SetInt("dailytaskubernum", 0);
    }

    public void ReadDayTask()
    {
        for (int i = 0; i < 8; i++)
        {
            // Keys run from daojishi0 to daojishi7, and each entry reads 0 when missing.
            taskdaojishi[i] = PlayerPrefs.GetInt("daojishi" + i, 0);
        }
        daojishiNUM = PlayerPrefs.GetInt("daojishiNUM", 1);
        StartCompleteTime = PlayerPrefs.GetString("startcompletetime");
        FinishTaskNum = PlayerPrefs.GetInt("finishtasknum", -1);

        // Each slot has its own defaults, used only until SaveDayTask has stored the slot. After
        // that, the saved values win, including the mode name.
        dailytask[0].tasklistindex = PlayerPrefs.GetInt("taskindex0", 0);
        dailytask[0].modename = PlayerPrefs.GetString("taskname0", "Meal Delivery");
        dailytask[0].time = PlayerPrefs.GetInt("tasktime0", 0);
        dailytask[0].level = PlayerPrefs.GetInt("tasklevel0", 0);
        dailytask[0].isComplete = PlayerPrefs.GetInt("taskisComplete0", 0);
        dailytask[0].needenergy = PlayerPrefs.GetInt("taskneedenergy0", 2);
        dailytask[0].isLock = PlayerPrefs.GetInt("taskislock0", 1);

        dailytask[1].tasklistindex = PlayerPrefs.GetInt("taskindex1", 5);
        dailytask[1].modename = PlayerPrefs.GetString("taskname1", "Express");
        dailytask[1].time = PlayerPrefs.GetInt("tasktime1", 0);
        dailytask[1].level = PlayerPrefs.GetInt("tasklevel1", 0);
        dailytask[1].isComplete = PlayerPrefs.GetInt("taskisComplete1", 0);
        dailytask[1].needenergy = PlayerPrefs.GetInt("taskneedenergy1", 2);
        dailytask[1].isLock = PlayerPrefs.GetInt("taskislock1", 1);

        dailytask[2].tasklistindex = PlayerPrefs.GetInt("taskindex2", 10);
        dailytask[2].modename = PlayerPrefs.GetString("taskname2", "Passenger");
        dailytask[2].time = PlayerPrefs.GetInt("tasktime2", 0);
        dailytask[2].level = PlayerPrefs.GetInt("tasklevel2", 0);
        dailytask[2].isComplete = PlayerPrefs.GetInt("taskisComplete2", 0);
        dailytask[2].needenergy = PlayerPrefs.GetInt("taskneedenergy2", 3);
        dailytask[2].isLock = PlayerPrefs.GetInt("taskislock2", 1);

        dailytask[3].tasklistindex = PlayerPrefs.GetInt("taskindex3", 11);
        dailytask[3].modename = PlayerPrefs.GetString("taskname3", "Passenger");
        dailytask[3].time = PlayerPrefs.GetInt("tasktime3", 0);
        dailytask[3].level = PlayerPrefs.GetInt("tasklevel3", 1);
        dailytask[3].isComplete = PlayerPrefs.GetInt("taskisComplete3", 0);
        dailytask[3].needenergy = PlayerPrefs.GetInt("taskneedenergy3", 4);
        dailytask[3].isLock = PlayerPrefs.GetInt("taskislock3", 1);

        dailytask[4].tasklistindex = PlayerPrefs.GetInt("taskindex4", 12);
        dailytask[4].modename = PlayerPrefs.GetString("taskname4", "Passenger");
        dailytask[4].time = PlayerPrefs.GetInt("tasktime4", 0);
        dailytask[4].level = PlayerPrefs.GetInt("tasklevel4", 2);
        dailytask[4].isComplete = PlayerPrefs.GetInt("taskisComplete4", 0);
        dailytask[4].needenergy = PlayerPrefs.GetInt("taskneedenergy4", 4);
        dailytask[4].isLock = PlayerPrefs.GetInt("taskislock4", 1);

        dailytask[5].tasklistindex = PlayerPrefs.GetInt("taskindex5", 7);
        dailytask[5].modename = PlayerPrefs.GetString("taskname5", "Express");
        dailytask[5].time = PlayerPrefs.GetInt("tasktime5", 0);
        dailytask[5].level = PlayerPrefs.GetInt("tasklevel5", 2);
        dailytask[5].isComplete = PlayerPrefs.GetInt("taskisComplete5", 0);
        dailytask[5].needenergy = PlayerPrefs.GetInt("taskneedenergy5", 5);
        dailytask[5].isLock = PlayerPrefs.GetInt("taskislock5", 1);

        dailytask[6].tasklistindex = PlayerPrefs.GetInt("taskindex6", 4);
        dailytask[6].modename = PlayerPrefs.GetString("taskname6", "Meal Delivery");
        dailytask[6].time = PlayerPrefs.GetInt("tasktime6", 0);
        dailytask[6].level = PlayerPrefs.GetInt("tasklevel6", 4);
        dailytask[6].isComplete = PlayerPrefs.GetInt("taskisComplete6", 0);
        dailytask[6].needenergy = PlayerPrefs.GetInt("taskneedenergy6", 5);
        dailytask[6].isLock = PlayerPrefs.GetInt("taskislock6", 1);

        dailytask[7].tasklistindex = PlayerPrefs.GetInt("taskindex7", 9);
        dailytask[7].modename = PlayerPrefs.GetString("taskname7", "Express");
        dailytask[7].time = PlayerPrefs.GetInt("tasktime7", 0);
        dailytask[7].level = PlayerPrefs.GetInt("tasklevel7", 4);
        dailytask[7].isComplete = PlayerPrefs.GetInt("taskisComplete7", 0);
        dailytask[7].needenergy = PlayerPrefs.GetInt("taskneedenergy7", 7);
        dailytask[7].isLock = PlayerPrefs.GetInt("taskislock7", 1);

        for (int i = 0; i < 8; i++)
        {
            // The game mode comes from the stored display name by exact, case-sensitive match. A
            // name that matches no case leaves rgm as it was.
            switch (dailytask[i].modename)
            {
                case "Meal Delivery":
                    dailytask[i].rgm = GAMEMODE.TAKEOUT;
                    break;
                case "Passenger":
                    dailytask[i].rgm = GAMEMODE.UBER;
                    break;
                case "Express":
                    dailytask[i].rgm = GAMEMODE.EXPRESS;
                    break;
            }
        }
    }

    public void SaveDayTask()
    {
        for (int i = 0; i < 8; i++)
        {
            // rgm is not saved; ReadDayTask rebuilds it from modename, so the name strings are
            // what actually persists a slot's mode.
            PlayerPrefs.SetInt("taskindex" + i, dailytask[i].tasklistindex);
            PlayerPrefs.SetString("taskname" + i, dailytask[i].modename);
            PlayerPrefs.SetInt("tasktime" + i, dailytask[i].time);
            PlayerPrefs.SetInt("tasklevel" + i, dailytask[i].level);
            PlayerPrefs.SetInt("taskisComplete" + i, dailytask[i].isComplete);
            PlayerPrefs.SetInt("taskneedenergy" + i, dailytask[i].needenergy);
            PlayerPrefs.SetInt("taskislock" + i, dailytask[i].isLock);
            // The per-slot countdown values are saved in the same loop, under the daojishi keys
            // that ReadDayTask reads.
            PlayerPrefs.SetInt("daojishi" + i, taskdaojishi[i]);
        }
        PlayerPrefs.SetInt("daojishiNUM", daojishiNUM);
        PlayerPrefs.SetString("startcompletetime", StartCompleteTime);
        PlayerPrefs.SetInt("finishtasknum", FinishTaskNum);
    }

    public void ReadCarAttribute()
    {
        // Car 0 defaults to unlocked (isLock 0), while every other car defaults to locked (1).
        // Upgrade levels start at 0 and the stats start from the initial* arrays.
        carattribute[0].maxspeed = PlayerPrefs.GetInt("carmaxspeed" + 0, initialspeed[0]);
        carattribute[0].acc = PlayerPrefs.GetInt("caracc" + 0, initialacc[0]);
        carattribute[0].steerangle = PlayerPrefs.GetInt("carsteerangle" + 0, initialsteerangle[0]);
        carattribute[0].speedlv = PlayerPrefs.GetInt("speedlv" + 0, 0);
        carattribute[0].acclv = PlayerPrefs.GetInt("acclv" + 0, 0);
        carattribute[0].steeranglelv = PlayerPrefs.GetInt("steeranglelv" + 0, 0);
        carattribute[0].isLock = PlayerPrefs.GetInt("carlock" + 0, 0);

        // Starts at 1 because car 0 was read separately with its unlocked default. "carmaxspeed" +
        // 3 gives the key "carmaxspeed3".
        for (int i = 1; i < carattribute.Length; i++)
        {
            carattribute[i].maxspeed = PlayerPrefs.GetInt("carmaxspeed" + i, initialspeed[i]);
            carattribute[i].acc = PlayerPrefs.GetInt("caracc" + i, initialacc[i]);
            carattribute[i].steerangle = PlayerPrefs.GetInt("carsteerangle" + i, initialsteerangle[i]);
            carattribute[i].speedlv = PlayerPrefs.GetInt("speedlv" + i, 0);
            carattribute[i].acclv = PlayerPrefs.GetInt("acclv" + i, 0);
            carattribute[i].steeranglelv = PlayerPrefs.GetInt("steeranglelv" + i, 0);
            // Cars 1 and up read 1 (locked) until a saved value exists.
            carattribute[i].isLock = PlayerPrefs.GetInt("carlock" + i, 1);
        }
    }

    public void SaveCarAttribute()
    {
        for (int i = 0; i < carattribute.Length; i++)
        {
            PlayerPrefs.SetInt("carmaxspeed" + i, carattribute[i].maxspeed);
            PlayerPrefs.SetInt("caracc" + i, carattribute[i].acc);
            PlayerPrefs.SetInt("carsteerangle" + i, carattribute[i].steerangle);
            PlayerPrefs.SetInt("speedlv" + i, carattribute[i].speedlv);
            PlayerPrefs.SetInt("acclv" + i, carattribute[i].acclv);
            PlayerPrefs.SetInt("steeranglelv" + i, carattribute[i].steeranglelv);
            PlayerPrefs.SetInt("carlock" + i, carattribute[i].isLock);
        }
    }

    public void ReadColors()
    {
        // The selected colour index for each car defaults to 0 when it has not been saved.
        coloratt[0].currentColor = PlayerPrefs.GetInt("currentcolor0");
        coloratt[1].currentColor = PlayerPrefs.GetInt("currentcolor1");
        coloratt[2].currentColor = PlayerPrefs.GetInt("currentcolor2");
        coloratt[3].currentColor = PlayerPrefs.GetInt("currentcolor3");
        coloratt[4].currentColor = PlayerPrefs.GetInt("currentcolor4");
        coloratt[5].currentColor = PlayerPrefs.GetInt("currentcolor5");
        coloratt[6].currentColor = PlayerPrefs.GetInt("currentcolor6");
        coloratt[7].currentColor = PlayerPrefs.GetInt("currentcolor7");
        for (int i = 0; i < coloratt.Length; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // The car's selected colour is always set to unlocked, whatever its stored lock
                // value is. So on a fresh install, colour 0 of every car starts unlocked and the
                // rest are locked.
                if (coloratt[i].currentColor == j)
                {
                    coloratt[i].colorLock[j] = 0;
                }
                else
                {
                    // The key joins both indices, so car 3, colour 5 reads "colorlock35". This
                    // works only while both indices stay below 10.
                    coloratt[i].colorLock[j] = PlayerPrefs.GetInt("colorlock" + i + j, 1);
                }
            }
        }
    }
    public void SaveColors()
    {
        for (int i = 0; i < coloratt.Length; i++)
        {
            PlayerPrefs.SetInt("currentcolor" + i, coloratt[i].currentColor);
            for (int j = 0; j < 6; j++)
            {
                // All six lock flags are written for every car, including the forced 0 for the
                // selected colour.
                PlayerPrefs.SetInt("colorlock" + i + j, coloratt[i].colorLock[j]);
            }
        }
    }

    public void DelAll()
    {
        // This deletes every PlayerPrefs key the application stores, not just the ones used here.
        // The in-memory fields keep their values until the Read methods are called again.
        PlayerPrefs.DeleteAll();
    }
}
