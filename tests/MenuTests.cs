// The menu's jobs, run through the scenes the host builds and its typed commands; then
// the rules they rest on; the float stat bars and the energy clock saved across a restart.
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using static TestKit;

public class MenuTests
{
    /// <summary>
    /// M is the live menu controller.
    /// </summary>
    static ModeUIcontroller M { get { return ModeUIcontroller.instance; } }
    /// <summary>
    /// Money and Diamond read its private fields through reflection, so the tests see the in-memory
    /// totals rather than the saved prefs.
    /// </summary>
    static int Money { get { return Priv("Money"); } }
    static int Diamond { get { return Priv("Diamond"); } }
    /// <summary>
    /// GetField returns null for an unknown name, so a renamed field shows up here as a
    /// NullReferenceException. The unboxing cast needs the field to be an int.
    /// </summary>
    static int Priv(string f) { return (int)typeof(ModeUIcontroller).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(M); }

    // ---------------------------------------------------------------- 1. launch and tutorials
    [Fact]
    public void LaunchShowsLoadingThenMenuAndRunsTheRightTutorial()
    {
        // One save path is reused for three launches so that each launch sees what the previous
        // one stored.
        string p = NewSave();
        Launch(p);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Active("loadingUI"));
        Assert.Contains("TextLabel: Welcome, driver!", Game.Show());
        Assert.Equal(1, Pref("isshowsale"));
        Assert.NotEqual("", PlayerPrefs.GetString("salestarttime"));
        Assert.Contains("mainsalelabel: 47:59:", Game.Show());
        // Quest board, first task, car, then Continue: finishing this path clears FirstTime and
        // starts the run in GUIDE mode.
        Do("tap dailytaskBtn", "wait 1", "tap one", "wait 1.5", "tap CarClickArea", "wait 1", "tap ContinueBtn");
        Assert.Equal(0, Pref("FirstTime"));
        Assert.Equal(GAMEMODE.GUIDE, GameController.gamemode);

        Launch(p);
        Assert.Contains("TextLabel: Quests pay coins", Game.Show());
        // Backing out of the quest board on the second launch clears mainsecond and hides the
        // tutorial text.
        Do("tap dailytaskBtn", "wait 1", "tap daybackchoiceBtn", "wait 1");
        Assert.Equal(0, Pref("mainsecond"));
        Assert.False(Active("TextLabel"));

        // By the third launch both tutorial flags are cleared, so the plain main menu shows.
        Launch(p);
        Assert.Equal(MAINUISTATE.MAINUI, M.curmainuistate);
        Assert.True(Active("GaregeBtn"));
        Assert.DoesNotContain("TextLabel", Game.Show());
    }

    // ---------------------------------------------------------------- 2. garage
    [Fact]
    public void GarageBrowsesTheEightCarsAndWraps()
    {
        Played();
        Do("tap GaregeBtn", "wait 1");
        Assert.Equal(MAINUISTATE.GAREGEUI, M.curmainuistate);
        // Car indices start at 0, so "car 1/8" is currentCar 0.
        Assert.Contains("car: car 1/8 TaxiCar (owned): speed 60", Game.Show());
        Do("tap NextBtn", "wait 0.6");
        Assert.Equal(1, M.currentCar);
        Assert.Contains("uimoneyprice: 3000", Game.Show());
        // Two taps of LastBtn from index 1 go 1 → 0 → 7, wrapping to the eighth car. That car is
        // priced 250 diamonds and its show model is spawned.
        Do("tap LastBtn", "wait 0.6", "tap LastBtn", "wait 0.6");
        Assert.Equal(7, M.currentCar);
        Assert.Contains("uidiamondprice: 250", Game.Show());
        Assert.NotNull(GameObject.Find("show_Sportscar3(Clone)"));
        Assert.NotNull(GameObject.Find("cheku(Clone)"));
        Do("tap carbackchoiceBtn", "wait 1");
        Assert.True(Active("GaregeBtn"));
    }

    /// <summary>The bars divide as floats, so a mid-range stat fills part of its bar.</summary>
    [Fact]
    public void StatBarsShowMidRangeStatsPartly()
    {
        Played();
        Do("tap GaregeBtn", "wait 3");
        // Dividing as floats, speed 60 in the 40..120 range fills (60 − 40) / 80 = 0.25. Integer
        // division would give 0, outside the range checked.
        Assert.InRange(M.uimaxspeed.fillAmount, 0.1f, 0.9f);  // speed 60 of 40..120
        Assert.InRange(M.uiacc.fillAmount, 0.1f, 0.9f);
        Assert.InRange(M.uisteerlimit.fillAmount, 0.1f, 0.9f);
        Do("tap topspeedUpBtn", "wait 3");
        Assert.InRange(M.fore_speed.fillAmount, 0.1f, 0.9f);
        Assert.InRange(M.limit_acc.fillAmount, 0.1f, 0.9f);
    }

    // ---------------------------------------------------------------- 3. buy a car
    [Fact]
    public void BuyCarForCoinsOrDiamondsThroughTheConfirmation()
    {
        Played("MoneyAmount", 5000, "DiamondNum", 40, "experience", 100);
        Do("tap GaregeBtn", "wait 1", "tap NextBtn", "wait 0.6", "tap MoneyBuyBtn");
        Assert.Contains("contentText2: buy the car.", Game.Show());
        Do("tap okbtn", "wait 0.5");
        // Car 1 costs 3000, so 5000 − 3000 = 2000 remains. Its lock pref is cleared and the paint
        // button appears.
        Assert.Equal(2000, Money);
        Assert.Equal(0, Pref("carlock1"));
        Assert.True(Active("ColorBtn"));
        // Car 2 is bought for diamonds at the same 100 experience, leaving 10 of the 40. The level
        // limit in the next test applies only to the coin price.
        Do("tap NextBtn", "wait 0.6", "tap DiamondBuyBtn", "tap okbtn");
        Assert.Equal(10, Diamond);
        Assert.Equal(0, Pref("carlock2"));
    }

    [Fact]
    public void BuyCarRefusesBelowLevelAndOpensTheShopWhenShort()
    {
        Played("MoneyAmount", 2900, "experience", 100);
        // 2900 is 100 short of car 1's 3000. Nothing is spent and the menu switches to the coin
        // shop.
        Do("tap GaregeBtn", "wait 1", "tap NextBtn", "wait 0.6", "tap MoneyBuyBtn", "tap okbtn");
        Assert.Equal(2900, Money);
        Assert.Equal(MAINUISTATE.MONEYUI, M.curmainuistate);
        Assert.True(Active("popbuymoneywin"));
        Do("tap buymoneybackbtn", "tap NextBtn", "wait 0.6");
        // Car 2's coin price needs level 4. At 100 experience the tap opens no confirmation and
        // the car stays locked.
        Assert.Contains("uilocklabel: GOLD buy at level 4", Game.Show());
        Do("tap MoneyBuyBtn");
        Assert.False(Active("popchoicewin"));
        Assert.Equal(1, M.carinfo[2].isLock);
    }

    [Fact]
    public void SaleCarIsBoughtForFiftyDiamondsWithAllColours()
    {
        Played("isshowsale", 1, "DiamondNum", 60);
        // The sale opens the garage on car index 3 with only the sale button offered. Buying it
        // takes 50 of the 60 diamonds and unlocks colour 5 of that car.
        Do("tap mainSaleBtn", "tap onsalearea", "wait 1");
        Assert.Equal(3, M.currentCar);
        Assert.False(Active("MoneyBuyBtn"));
        Do("tap SaleBuyBtn", "tap okbtn");
        Assert.Equal(10, Diamond);
        Assert.Equal(0, M.carinfo[3].isLock);
        Assert.Equal(0, Pref("colorlock35"));
        Assert.Equal(0, Pref("isshowsale"));
        // The sale flag and its menu label are switched off once bought.
        Assert.False(M.mainsalelabel.enabled);
    }

    // ---------------------------------------------------------------- 4. upgrades
    [Fact]
    public void UpgradeSpeedFourStepsAtTablePricesThenMax()
    {
        Played("MoneyAmount", 2000, "DiamondNum", 5);
        Do("tap GaregeBtn", "wait 1", "tap topspeedUpBtn");
        // The first speed step offers +5 km/h for 200 coins.
        Assert.Contains("content_speed: 60 + 5km/h.", Game.Show());
        Assert.Contains("buynum_speed: 200", Game.Show());
        Do("tap buy_speedbtn", "tap buy_speedbtn", "tap buy_speedbtn");
        // The first three steps cost 200, 400 and 600 coins, leaving 2000 − 1200 = 800. The fourth
        // is priced 5 diamonds, which uses all 5.
        Assert.Equal(2000 - 200 - 400 - 600, Money);
        Assert.Contains("buynum_speed: 5", Game.Show());
        Do("tap buy_speedbtn");
        Assert.Equal(0, Diamond);
        // Four steps take speed from 60 to 80 and speedlv0 to 4. The window then shows MAX and
        // hides its buy button.
        Assert.Equal(80, M.carinfo[0].maxspeed);
        Assert.Equal(4, Pref("speedlv0"));
        Assert.Contains("content_speed: The MAX", Game.Show());
        Assert.False(Active("buy_speedbtn"));
        Do("tap close_speedbtn", "tap accUpBtn", "wait 0.5", "tap buy_accbtn", "tap buy_accbtn", "tap buy_accbtn");
        Assert.Equal(MAINUISTATE.POPPOINT, M.curmainuistate);
        // Only two of the three taps buy a level. The third leaves the menu in POPPOINT with acc
        // at 180.
        Assert.Equal(2, M.carinfo[0].acclv);
        Assert.Equal(180, M.carinfo[0].acc);
    }

    /// <summary>A window that showed MAX still offers the next car's upgrade.</summary>
    [Fact]
    public void UpgradeIsOfferedOnTheNextCarAfterMax()
    {
        Played("MoneyAmount", 1000, "carlock1", 0, "speedlv0", 4);
        Do("tap GaregeBtn", "wait 1", "tap topspeedUpBtn", "wait 0.5");
        Assert.False(Active("buy_speedbtn"));
        // After a MAX window is closed, car 1's first speed step still sells for 300 coins (1000 →
        // 700) and shows speed 70 at level 1.
        Do("tap close_speedbtn", "tap NextBtn", "wait 0.6", "tap topspeedUpBtn", "wait 0.5", "tap buy_speedbtn");
        Assert.Equal(700, Money);
        Assert.Contains("speed 70 lv1", Game.Show());
    }

    /// <summary>A locked car's stat buttons are not drawn and take no touch.</summary>
    [Fact]
    public void LockedCarTakesNoUpgrade()
    {
        Played("MoneyAmount", 1000);
        Do("tap GaregeBtn", "wait 1", "tap NextBtn", "wait 0.6");
        // Game.Do answers with this message when the named object is inactive, so the tap reaches
        // nothing and no coins are spent.
        Assert.Equal("no active object topspeedUpBtn\n", Game.Do("tap topspeedUpBtn"));
        Assert.DoesNotContain("steerUpBtn: [tap]", Game.Show());
        Assert.Equal(1000, Money);
    }

    // ---------------------------------------------------------------- 5. paint
    [Fact]
    public void PaintBuysANewColourAndAppliesAnOwnedOne()
    {
        Played("MoneyAmount", 1000);
        Do("tap GaregeBtn", "wait 1", "tap ColorBtn", "wait 1");
        Assert.Contains("price2: 200", Game.Show());
        // Colour buttons are numbered from 1 while the saved index starts at 0. color2 sets
        // currentcolor0 to 1 and clears colorlock01, for 200 coins (1000 → 800).
        Do("tap color2", "tap okbtn");
        Assert.Equal(800, Money);
        Assert.Equal(0, Pref("colorlock01"));
        Assert.Equal(1, Pref("currentcolor0"));
        Assert.Equal(Color.red, M.CarsMaterials[0].color);
        // An owned colour is applied at no charge.
        Do("tap color1");
        Assert.Equal(0, Pref("currentcolor0"));
        Assert.Equal(Color.white, M.CarsMaterials[0].color);
        Do("tap color6");   // 6 diamonds, 5 held
        // Colour index 5 costs 6 diamonds with 5 held. The prompt shows, the lock stays at 1, and
        // "yes" leads on to the diamond shop.
        Assert.True(Active("poppointoutwin"));
        Assert.Equal(1, Pref("colorlock05"));
        Do("tap pointoutyesbtn");
        Assert.True(Active("popbuydiamondwin"));
    }

    // ---------------------------------------------------------------- 6. quest board
    [Fact]
    public void QuestBoardDeleteRefreshesAfterTheCountdown()
    {
        Played();
        // delete1 acts on gamemodeinf[0]: confirming marks it complete and starts its countdown
        // label.
        Do("tap dailytaskBtn", "wait 1", "tap delete1", "tap okbtn", "wait 1.1");
        Assert.Equal(1, M.gamemodeinf[0].isComplete);
        Assert.StartsWith("next task  ", M.DayTasklabel[0].text);
        // 320 s outlasts the countdown: the task returns, the countdown list empties, and the
        // label shows a level again.
        Do("wait 320");
        Assert.Equal(0, M.gamemodeinf[0].isComplete);
        Assert.Empty(M.daojishiList);
        Assert.Contains("Lv.", M.DayTasklabel[0].text);
    }

    [Fact]
    public void QuestBoardRefreshAndUnlockCostDiamonds()
    {
        Played("DiamondNum", 12);
        // Refreshing the deleted task costs 2 of the 12 diamonds, leaving 10.
        Do("tap dailytaskBtn", "wait 1", "tap delete1", "tap okbtn", "wait 0.5", "tap one", "tap okbtn");
        Assert.Equal(10, Diamond);
        Assert.Equal(0, M.gamemodeinf[0].isComplete);
        Assert.Contains("cost2: 10", Game.Show());
        // Unlocking slot two costs the remaining 10 and clears taskislock1.
        Do("tap two", "tap okbtn");
        Assert.Equal(0, Diamond);
        Assert.Equal(0, Pref("taskislock1"));
        Do("tap three", "tap okbtn");   // 15 diamonds, none held
        // Slot three needs 15 diamonds with none held, so it stays locked and the diamond shop
        // opens.
        Assert.Equal(MAINUISTATE.DIAMONDUI, M.curmainuistate);
        Assert.Equal(1, M.gamemodeinf[2].isLock);
    }

    // ---------------------------------------------------------------- 7, 8. free play and starting a run
    [Fact]
    public void FreePlayTaxiNeedsThreeEnergy()
    {
        // The energy clock starts now, so no point is recovered during the test.
        Played("energy", 2, "energyDateTime", System.Environment.TickCount.ToString());
        Do("tap classicmodeBtn", "wait 1", "tap taxibtn");
        Assert.Equal(MAINUISTATE.ENERGYUI, M.curmainuistate);
        Assert.True(Active("popenergywin"));
        // Taxi needs 3 energy with 2 held. The fill offer is 18 diamonds, one per point from 2 up
        // to 20, as in the shop test.
        Assert.Contains("energyBtnText: 18  fill the energy", Game.Show());
        // Uber is accepted with 2 energy and reaches the garage's Continue in FREE mode.
        Do("tap energycancelbtn", "tap uberbtn", "wait 1");
        Assert.True(Active("ContinueBtn"));
        Assert.Equal(GAMEMODE.FREE, M.currentGM);
    }

    [Fact]
    public void ContinueSpendsEnergySetsTheRunAndLoadsTheCity()
    {
        Played();
        Do("tap classicmodeBtn", "wait 1", "tap taxibtn", "wait 1", "tap NextBtn", "wait 0.6");
        Assert.False(Active("ContinueBtn"));    // car 2 is locked
        // Continue on car 0 spends 3 energy (20 → 17), sets TAXI with a 300 s limit and speed 60,
        // and loads scene 0 with loadlevel 2.
        Do("tap LastBtn", "wait 0.6", "tap ContinueBtn");
        Assert.Equal(17, Pref("energy"));
        Assert.Equal(GAMEMODE.TAXI, GameController.gamemode);
        Assert.Equal(300, GameUIControllerNew.alltimelimit);
        Assert.Equal(60, GameController.Carmaxspeed);
        Assert.Equal(2, Loading.loadlevel);
        Assert.Equal(0, Application.loadedLevel);
    }

    // ---------------------------------------------------------------- 9. achievements
    [Fact]
    public void AchievementStarIsClaimedForCoins()
    {
        Played("allcompletenum", 12);
        Do("tap AchievementBtn", "wait 1");
        string s = Game.Show();
        Assert.Contains("goal0text: Finish any 10 tasks, in the quest board.", s);
        Assert.Contains("reward0: 500", s);
        Assert.Contains("progress1: 0/10", s);
        Assert.False(Active("claimbtn1"));
        // The reward of 500 is added to the starting 100 and saved at once. The star's reward flag
        // is stored and the row moves on to its next goal, 12/50.
        Do("tap claimbtn0");
        Assert.Equal(600, Money);
        Assert.Equal(600, Pref("MoneyAmount"));
        Assert.Equal(1, Pref("starisreward00"));
        Assert.True(Curvemove.instance.jinbiflagobjs[0].enabled);
        Assert.Contains("progress0: 12/50", Game.Show());
    }

    // ---------------------------------------------------------------- 10. daily bonus and tasks
    [Fact]
    public void DailyBonusAndTasksAreClaimedAndRenewedOnANewDay()
    {
        // intervaldaysnum is set to today's day count, so the relaunch below counts as the same
        // day.
        string p = Played("intervaldaysnum", Platform.getintervaldays(), "dailycompletenum", 2, "daytaskdtm0", 1, "daytasktaskamount0", 2,
                          "daytaskrewardamount0", 500, "daytaskdtm1", 4, "daytasktaskamount1", 4, "daytaskrewardamount1", 2);
        Do("tap DailyBonusBtn", "wait 0.5");
        Assert.Contains("dailytask1: Finish 2 tasks,in the quest board", Game.Show());
        // The three claims bring coins to 100 + 300 + 500 = 900 and diamonds to 5.
        Do("tap dailyclaim0", "tap dailyclaim1", "tap dailyclaim2");
        Assert.Equal(100 + 300 + 500, Money);
        Assert.Equal(5, Diamond);
        Assert.Equal(1, Pref("dailyiscomplete0"));
        Launch(p);
        Assert.Equal(1, Pref("dailyiscomplete0"));
        // A saved day count one behind makes the launch a new day, which resets the claim and
        // moves daytaskdtm0 from 1 to 2.
        Launch(p, "intervaldaysnum", Platform.getintervaldays() - 1);
        Assert.Equal(0, Pref("dailyiscomplete0"));
        Assert.Equal(2, Pref("daytaskdtm0"));
    }

    // ---------------------------------------------------------------- 11. shop
    [Fact]
    public void ShopPacksGrantNothingUnpaidAndEnergyCostsADiamondAPoint()
    {
        Played("energy", 15, "DiamondNum", 6, "energyDateTime", System.Environment.TickCount.ToString());
        // Pack taps complete no payment, so the totals stay at 100 coins and 6 diamonds.
        Do("tap BuymoneyBtn", "tap buysprite0", "tap BuydiamondBtn", "tap buysprite5");
        Assert.Equal(100, Money);
        Assert.Equal(6, Diamond);
        // Filling from 15 to the cap of 20 costs 5 diamonds, one per point, leaving 1.
        Do("tap buydiamondbackbtn", "tap BuyenergyBtn", "wait 0.1", "tap buyenergybtn");
        Assert.Equal(20, M.AllEnergy);
        Assert.Equal(1, Diamond);
        Assert.Contains("energyContentText: Energy is full!", Game.Show());
    }

    // ---------------------------------------------------------------- 12. options
    [Fact]
    public void OptionsToggleMusicSoundAndControls()
    {
        Played();
        AudioSource music = AudioController.instance.uimenu;
        Assert.True(music.isPlaying);
        // The music button stops the menu music and saves musicstate 0. A second tap starts it
        // again.
        Do("tap settingBtn", "tap MusicBtn");
        Assert.False(music.isPlaying);
        Assert.Equal(0, Pref("musicstate"));
        Do("tap MusicBtn", "tap SfxBtn", "tap controllBtn");
        Assert.True(music.isPlaying);
        Assert.Contains("settings: music on, sound off, control slider", Game.Show());
        Assert.Equal(1, Pref("carcontrollertype"));
        Do("tap CreditsBtn");
        Assert.True(Active("creditsclosebtn"));
        // Back closes the credits first and then the settings.
        Do("back", "wait 0.6", "back");
        Assert.Equal(MAINUISTATE.MAINUI, M.curmainuistate);
    }

    // ---------------------------------------------------------------- 13. energy
    [Fact]
    public void EnergyRecoversOnlineAndCatchesUpOffline()
    {
        long t = System.Environment.TickCount;
        // 650 s away at energy 10 is two 300 s points plus 50 s. That gives 12 energy with about
        // 250 s left on the clock.
        Played("energy", 10, "energyDateTime", (t - 650000).ToString());
        Assert.Equal(12, M.AllEnergy);
        Assert.InRange(M.energyRecoverTime, 245, 250);
        // A further 270 s passes the remaining 250, so a 13th point is granted and saved.
        Do("wait 270");
        Assert.Equal(13, M.AllEnergy);
        Assert.Equal(13, Pref("energy"));
    }

    /// <summary>The saved clock start is now - (300 - left), so a restart grants nothing.</summary>
    [Fact]
    public void RestartBelowFullEnergyGrantsNoFreePoint()
    {
        // 15 is below the cap of 20, so the recovery clock is running.
        string p = Played("energy", 15);
        int before = M.AllEnergy;
        Do("wait 20");
        // SaveData followed by PlayerPrefs.Save stores the clock so the relaunch reads it.
        M.SaveData();
        PlayerPrefs.Save();
        Launch(p);
        // After 20 s of a 300 s point, the relaunch keeps the same energy with 270–285 s left. The
        // time already spent is carried over, not restarted.
        Assert.Equal(before, M.AllEnergy);
        Assert.InRange(M.energyRecoverTime, 270, 285);
    }

    // ---------------------------------------------------------------- 14. back key
    [Fact]
    public void BackKeyReturnsScreenByScreenAndExitsFromMain()
    {
        Played();
        // Back closes one layer at a time: the upgrade window, then the garage, then the main menu
        // opens the exit dialog.
        Do("tap GaregeBtn", "wait 1", "tap topspeedUpBtn", "wait 0.6", "back");
        Assert.Equal(MAINUISTATE.GAREGEUI, M.curmainuistate);
        Do("wait 0.6", "back", "wait 1");
        Assert.Equal(MAINUISTATE.MAINUI, M.curmainuistate);
        Do("back");
        Assert.Contains("title: Quit the game?", Game.Show());
        Do("wait 0.6", "back");
        // Back on the exit dialog closes it.
        Assert.False(Active("ExitUI"));
        // The first tap on More Games clears firstclickmoregame and hides its marker.
        Do("tap MoregameBtn");
        Assert.Equal(0, Pref("firstclickmoregame"));
        Assert.False(M.tanhaoflag_moregame.enabled);
        Do("wait 0.6", "back", "tap exityesbtn");
        Assert.True(Engine.quitRequested);
    }

    // ---------------------------------------------------------------- 15. focus
    [Fact]
    public void FocusLossAndReturnReloadTheMenu()
    {
        string p = Played();
        // Focus is lost with the quest board open, and a pref is changed while away.
        Do("tap dailytaskBtn", "wait 1", "focus off");
        PlayerPrefs.SetInt("MoneyAmount", 777);
        Do("focus on", "wait 0.2");
        // On return the menu rereads the prefs, so Money is 777, and the quest screen stays open
        // in place.
        Assert.Equal(777, Money);
        Assert.Equal(MAINUISTATE.TASKUI, M.curmainuistate);
        Assert.Equal(Vector3.zero, M.taskUI.localPosition);
    }

    // ---------------------------------------------------------------- the rules
    [Fact]
    public void LevelComesFromExperienceTable()
    {
        Played();
        // GetLevelExp returns (level, experience into that level). 200 gives level 2 plus 100 and
        // 250 is exactly level 3, so levels 1 and 2 cost 100 and 150. Large totals stop at level
        // 25.
        Assert.Equal(new Vector2(1, 0), M.GetLevelExp(0));
        Assert.Equal(new Vector2(2, 100), M.GetLevelExp(200));
        Assert.Equal(new Vector2(3, 0), M.GetLevelExp(250));
        Assert.Equal(new Vector2(25, 0), M.GetLevelExp(100000));
        // 460 − 100 − 150 = 210 into level 3. Lv.4 with a 0.04 fill means level 3 cost 200,
        // leaving 10 of level 4's 250.
        Launch(NewSave(), "FirstTime", 0, "mainsecond", 0, "experience", 460);
        Assert.Contains("ExprienceLabel: Lv.4", Game.Show());
        Assert.InRange(M.ExprienceProgressbar.fillAmount, 0.03f, 0.05f);   // 10 of 250
    }

    [Fact]
    public void TablesReachTheMenu()
    {
        Played();
        Assert.Equal(new[] { 60, 65, 70, 75, 80, 85, 90, 92 }, PlayerPrefsController.instance.initialspeed);
        Assert.Equal(80, M.cardata[0].attaingeldata[0].selfmax);
        Assert.Equal(5, M.cardata[0].uppricedata[0].gem[3]);
        Assert.Equal(3, M.carprice[2].buytype);
        Assert.Equal(6, M.carcolorsdata[0].colorprice[5].gem);
        Assert.Equal(1250, M.LevelExp[23]);
        Assert.Equal(16, taskdatacontroller.instance.unlocklevel[14]);
        Assert.Equal(1000000, AchievementController.instance.achievementoneitem[7].levelstar[2].totalnum);
    }

    [Fact]
    public void RefreshCountdownCatchesUpForTimeAway()
    {
        long t = System.Environment.TickCount;
        // Tasks 0 and 3 are complete with countdowns running, and the countdown start is 400 s
        // ago.
        Played("taskisComplete0", 1, "daojishi0", 1, "taskisComplete3", 1, "taskislock3", 0, "daojishi3", 2,
               "daojishiNUM", 3, "startcompletetime", (t - 400000).ToString());
        // The time away finishes task 0's countdown and part of the next: task 3 is still
        // complete, alone in daojishiList, with 195–200 s left.
        Assert.Equal(0, M.gamemodeinf[0].isComplete);
        Assert.Equal(1, M.gamemodeinf[3].isComplete);
        Assert.Equal(new[] { 3 }, M.daojishiList.ToArray());
        Assert.InRange(M.taskstarttime, 195, 200);
    }
}
