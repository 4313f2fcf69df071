// Stand-in for Platform, the game's bridge to the phone's native services: ads (full-screen,
// feature view), billing, Flurry analytics, local notifications, the rating page, the launch
// screens and the server time. No phone here: ads, analytics, notifications and rating accept the
// call and show nothing; the store takes each purchase and answers unpaid, so nothing is granted
// (only a test may make it answer paid); the server time is this machine's clock.
using System;
using UnityEngine;

public static class Platform
{
    /// <summary>
    /// What each store pack gives: ids 0-5 are coin packs, 6-11 diamond packs.
    /// </summary>
    public static int[] COINS_ADD = new int[] { 5000, 12000, 30000, 65000, 140000, 300000, 20, 50, 120, 260, 550, 1200 };

    /// <summary>
    /// Set once the launch screen has been taken away (UIinitController.startGame).
    /// </summary>
    public static bool hasWaitFakeLoadingOver = false;

    /// <summary>
    /// Seconds the launch screen stays before UIinitController takes it away.
    /// </summary>
    public static float lanuchWaitTime = 1f;

    private static bool storeAnswersPaid = false;
    private static int bonusDaysTaken = 0;
    private static int lastBonusDay = -1;

    // ---- start-up ----

    public static void init()
    {
    }

    public static void disableFakeLoading()
    {
    }

    public static void disableFeatureScreen()
    {
    }

    // ---- billing ----

    public static void createBilling()
    {
    }

    /// <summary>
    /// Hands pack id to the store and returns true: the purchase is the store's now, so the caller
    /// grants nothing itself. The store's answer (unpaid here) comes back through OnBillingAnswer.
    /// </summary>
    public static bool callBilling(int id)
    {
        OnBillingAnswer(id, storeAnswersPaid);
        return true;
    }

    /// <summary>
    /// For tests only: makes the store answer paid (true) or unpaid (false, the default).
    /// </summary>
    public static void testStoreAnswersPaid(bool paid)
    {
        storeAnswersPaid = paid;
    }

    /// <summary>
    /// The store's answer. Unpaid grants nothing; paid adds the pack to the player's coins (ids
    /// 0-5) or diamonds (6-11), as the menu's own shop does.
    /// </summary>
    private static void OnBillingAnswer(int id, bool paid)
    {
        if (!paid || id < 0 || id >= COINS_ADD.Length || ModeUIcontroller.instance == null)
        {
            return;
        }
        if (id < 6)
        {
            ModeUIcontroller.instance.moneyadd(COINS_ADD[id]);
        }
        else
        {
            ModeUIcontroller.instance.diamondadd(COINS_ADD[id]);
        }
    }

    public static bool getAdFree()
    {
        return false;
    }

    // ---- ads ----

    public static void showFullScreenSmall()
    {
    }

    public static void showFullScreenSmallExit()
    {
    }

    public static void hideFullScreenSmall()
    {
    }

    public static bool isFullScreenSmallReady()
    {
        return false;
    }

    public static bool isFullScreenSmallShowing()
    {
        return false;
    }

    public static void showFeatureView(FeatureViewPosType pos = FeatureViewPosType.MIDDLE)
    {
    }

    public static void hideFeatureView()
    {
    }

    public static void showMoreGames()
    {
    }

    // ---- notifications, rating, quitting ----

    public static void setNotification()
    {
    }

    public static void cancleAllNotification()
    {
    }

    public static void rating()
    {
    }

    public static void quitGame()
    {
    }

    // ---- server time and the daily bonus ----

    /// <summary>
    /// Seconds since 1970-01-01 UTC by this machine's clock; never 0, which would mean no network.
    /// </summary>
    public static long getServerTime()
    {
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// Whole days since 1970-01-01 by this machine's local date, so it goes up by one at local
    /// midnight.
    /// </summary>
    public static int getintervaldays()
    {
        return (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
    }

    public static void showNotNetwork()
    {
    }

    /// <summary>
    /// Records that today's login bonus was taken; a second call on the same day counts once.
    /// </summary>
    public static void SetBonusDay()
    {
        int today = getintervaldays();
        if (today != lastBonusDay)
        {
            lastBonusDay = today;
            bonusDaysTaken++;
        }
    }

    /// <summary>
    /// How many days the login bonus has been taken since the program started.
    /// </summary>
    public static int GetBonusAlreadyGet()
    {
        return bonusDaysTaken;
    }

    // ---- analytics (Flurry events) ----

    public static void flurryEvent_quest(int mode, int level, int car)
    {
    }

    public static void flurryEvent_free_taxi()
    {
    }

    public static void flurryEvent_free_free()
    {
    }

    public static void flurryEvent_free_taxi_per(int car, int passengers)
    {
    }

    public static void flurryEvent_free_free_time(int minutes)
    {
    }

    public static void flurryEvent_free_free_distance(int km)
    {
    }

    public static void flurryEvent_Carinfo_task(int car, int mode, int level, int result)
    {
    }

    public static void flurryEvent_pay_car_att(int car, int attribute, int newLevel)
    {
    }

    public static void flurryEvent_pay_car(int car, int currency)
    {
    }

    public static void flurryEvent_pay_timeoffer()
    {
    }

    public static void flurryEvent_pay_car_color(int car, int color)
    {
    }

    public static void flurryEvent_daily(int days)
    {
    }

    public static void flurryEvent_daily_task(int task)
    {
    }

    public static void flurryEvent_achievement(int achievement, int star)
    {
    }

    public static void flurryEvent_guide_first(int step)
    {
    }

    public static void flurryEvent_guide_first_game(int step)
    {
    }
}
