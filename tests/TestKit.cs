// What the tests share: a new save, and a new run of the program on a save as a player starts it.
using Host;
using UnityEngine;
using Xunit;

static class TestKit
{
    public static void Do(params string[] lines) { foreach (string l in lines) Assert.Equal("", Game.Do(l)); }
    public static bool Active(string name) { return Game.Find(name) != null; }
    public static int Pref(string key) { return PlayerPrefs.GetInt(key, -99); }

    public static string NewSave() { string p = System.IO.Path.GetTempFileName(); System.IO.File.Delete(p); return p; }

    /// <summary>A new run of the program on the save prefs with seed (key, value pairs) added, menu shown: the
    /// statics a run of the program starts with are set back first (the engine keeps statics, as Unity does).</summary>
    public static void Launch(string prefs, params object[] seed)
    {
        foreach (System.Type t in new[] { typeof(ModeUIcontroller), typeof(popupUIController), typeof(GuideUIController), typeof(AchievementController),
                 typeof(PlayerPrefsController), typeof(taskdatacontroller), typeof(UIinitController), typeof(Curvemove),
                 typeof(GameController), typeof(GameUIControllerNew), typeof(FirstUIcontroller), typeof(prefsgamecon), typeof(PlayerCarState),
                 typeof(PlayerCarController), typeof(FreeModeController), typeof(TaxiModeController), typeof(UberModeController),
                 typeof(ExpressModeController), typeof(TakeoutModeController), typeof(GuideModeController), typeof(CitySenceController),
                 typeof(VirtualminiMapController), typeof(Findwayedit), typeof(MonoInstance<AudioController>) })
            t.GetField("instance").SetValue(null, null);
        Time.timeScale = 1;
        GlobalInf.hasInit = false;
        GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON;
        Loading.loadlevel = 1;
        ModeUIcontroller.showUI = 0;
        Loaddummyone.progress = 0;
        GameUIControllerNew.adshowtimes = 0;
        GuestAnimation.iscalltaxi = true;
        PlayerPrefs.Save();
        PlayerPrefs.filePath = prefs;
        for (int i = 0; i < seed.Length; i += 2)
        {
            if (seed[i + 1] is int v) PlayerPrefs.SetInt((string)seed[i], v);
            else PlayerPrefs.SetString((string)seed[i], (string)seed[i + 1]);
        }
        PlayerPrefs.Save();
        Game.Boot(prefs);
        Random.InitState(7);
        Game.Do("wait 5");
    }

    /// <summary>A save past the menu's tutorials with the given extra values, menu shown.</summary>
    public static string Played(params object[] seed)
    {
        string p = NewSave();
        object[] all = new object[seed.Length + 6];
        new object[] { "FirstTime", 0, "mainsecond", 0, "modefirsttime", 0 }.CopyTo(all, 0);
        seed.CopyTo(all, 6);
        Launch(p, all);
        return p;
    }
}
