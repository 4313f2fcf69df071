// The task modes, each started from the menu as a player starts it and run through the
// host's scenes and commands (taxi, online ride, parcel and meal delivery, the guided first play,
// the results saved and shown back in the menu, quitting); then the rules they rest on (the time
// allowance, the grading, rewards by result and crashes, level up). Tests stand the car still
// beside a stop as a player arriving there would.
using System;
using Host;
using UnityEngine;
using Xunit;
using static TestKit;

public class ModeTests : IDisposable
{
    static PlayerCarController Car { get { return PlayerCarController.instance; } }

    /// <summary>From the menu into the city: free play's taxi, or the quest board's slot, then the garage's Continue; the loading cover gone.</summary>
    static void Start(string slot)
    {
        if (slot == "taxibtn") Do("tap classicmodeBtn", "wait 1", "tap taxibtn", "wait 1");
        else Do("tap dailytaskBtn", "wait 1", "tap " + slot, "wait 1.5");
        Do("tap ContinueBtn");
        // Bounded to 100 engine steps, so a scene load that never reaches level 2 cannot loop
        // forever; the assertions that follow then fail instead.
        for (int i = 0; i < 100 && Application.loadedLevel != 2; i++) Engine.Step();
        Do("wait 4");
    }

    /// <summary>The car stood still beside the stop, on the road, as a player arriving there.</summary>
    static void StopAt(Checkcollider zone)
    {
        // With a parent, the car goes 8 units along the parent's forward from the parent's
        // position: a parent at (100, 0, 150) facing +x puts the car at (108, 0, 150). A zone
        // without a parent puts the car on the zone itself, because toRoad is then zero.
        Transform t = zone.transform.parent != null ? zone.transform.parent : zone.transform;
        Vector3 toRoad = zone.transform.parent != null ? t.forward : Vector3.zero;
        // The car is stopped before it is moved, so it arrives at rest rather than carrying its
        // old speed into the zone.
        Car.stoptheCar();
        Car.m_transform.position = t.position + toRoad * 8f;
        // The short wait gives the zone a few frames to notice the car before the caller checks or
        // waits further.
        Do("wait 0.2");
    }

    /// <summary>Waits (in steps of a tenth of a second, at most max seconds) until show prints text.</summary>
    static void Until(string text, float max = 30)
    {
        // The 0.1 s steps add up as a float, so max = 30 allows about 300 runs of the engine. The
        // loop ends early as soon as the text appears.
        for (float t = 0; t < max && !Game.Show().Contains(text); t += 0.1f) Engine.Run(0.1f);
        // This repeats the check as an assertion, so a timeout fails with the text missing from
        // show's output rather than passing silently.
        Assert.Contains(text, Game.Show());
    }

    public void Dispose()
    {
        // These undo global state the tests change: the pause test leaves time scale checks
        // behind, and the guided play switches the control type.
        Time.timeScale = 1;
        GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON;
        UnityEngine.Random.InitState(Environment.TickCount);    // the fixed seed stays in these tests
    }

    /// <summary>Puts the car on the roads in turn (a new road rolls the street guests) until one stands in the street.</summary>
    static Checkcollider Hail()
    {
        // There are five road positions, taken in turn. Each move onto a new road gives the street
        // guests another roll.
        Vector3[] roads = { new Vector3(150, 0, 100), new Vector3(100, 0, 250), new Vector3(250, 0, 200), new Vector3(300, 0, 350), new Vector3(350, 0, 300) };
        // 40 attempts make eight passes over the five roads before giving up.
        for (int i = 0; i < 40; i++)
        {
            Car.stoptheCar();
            Car.m_transform.position = roads[i % roads.Length];
            Do("wait 0.1");
            // The first guest zone active in the hierarchy is returned. A null result means none
            // appeared in all 40 tries.
            foreach (Checkcollider c in TaxiModeController.instance.GuestObj)
                if (c.gameObject.activeInHierarchy) return c;
        }
        return null;
    }

    // ---------------------------------------------------------------- 1. taxi
    [Fact]
    public void TaxiHailsCarriesPaysAndEndsWithTheTaxiResult()
    {
        Played("MoneyAmount", 500, "experience", 50);
        Start("taxibtn");
        Assert.Equal(GAMEMODE.TAXI, GameController.gamemode);
        // This is a prefix match: any clock reading from 4:50 to 4:59 after the load's waits
        // passes.
        Assert.Contains("timelabel: 4:5", Game.Show());
        TaxiModeController taxi = TaxiModeController.instance;
        // The private field is set through reflection by SetField below.
        SetField(taxi, "TimeofTaskProduce", -100f);     // no online order before the street fares

        Checkcollider guest = Hail();
        // The stop list names the guest's parent object, because that parent is what stands in the
        // street.
        Assert.Contains("stops: " + guest.transform.parent.name + " at", Game.Show());
        StopAt(guest);
        Do("wait 0.5");
        Assert.Contains("taxichoiceuilabel: distance:", Game.Show());
        Do("tap accepttaxibtn", "wait 1.2");
        // Accepting the fare hides the guest's street object: the guest is now in the car.
        Assert.False(guest.transform.parent.gameObject.activeSelf);
        Assert.Contains("taxiend at", Game.Show());
        Assert.Contains("taskcontent: Take the guest to the flag on the map.", Game.Show());
        StopAt(taxi.endObj);
        Do("wait 1.2");
        // The fare is a tenth of the start-to-end distance, truncated: 357 m gives (int)35.7 = 35.
        // The range 10 to 60 therefore holds only for trips of about 100 to 609 m.
        int fare = (int)(taxi.DisFromStartToEnd * 0.1f);
        Assert.InRange(fare, 10, 60);
        string show = Game.Show();
        Assert.Contains("conlabel: You have finished an offline task", show);
        Assert.Contains("rewardlabel: +" + fare, show);
        // After the drop-off the car's state returns to FREE, which lets it take the next fare.
        Assert.Equal(PLAYERCARSTATE.FREE, PlayerCarState.instance.CurrentState);
        Do("tap popmoney_okbtn");

        guest = Hail();
        StopAt(guest);
        Do("tap giveuptaxibtn", "wait 0.2");
        Assert.Equal(PLAYERCARSTATE.FREE, PlayerCarState.instance.CurrentState);
        Assert.DoesNotContain("taxiend", Game.Show());

        // Putting the field back to 0 lets the online orders start again, and the timing that
        // follows is measured from here.
        SetField(taxi, "TimeofTaskProduce", 0f);
        float asked = Time.time;
        Until("choicetext: distance:", 35);
        Assert.InRange(Time.time - asked, 10, 30);      // an order every 10 to 29 s
        Assert.Contains("title: ONLINE ORDER", Game.Show());
        Do("tap AcceptTaskBtn", "wait 0.2");
        Assert.Equal(PLAYERCARSTATE.UBER, PlayerCarState.instance.CurrentState);
        // Only one pickup zone is expected to be active, namely the one for the accepted order.
        Checkcollider pickup = taxi.uberGuestObj.Find(c => c.gameObject.activeInHierarchy);
        StopAt(pickup);
        Do("wait 1.2");
        StopAt(taxi.EndPoint);
        Do("wait 1.2");
        Assert.Contains("conlabel: You have finished an online task", Game.Show());
        // The online pay is the distance cast to int and then divided by 10 in integer arithmetic:
        // 457.8 becomes 457, then 45.
        int online = (int)taxi.uberdisgame / 10;
        Do("tap popmoney_okbtn");

        // Cutting the round's time limit to 2 s makes the round end inside the 2.5 s wait, so the
        // result screen shows "Time out!".
        GameUIControllerNew.alltimelimit = 2;
        Do("wait 2.5");
        show = Game.Show();
        Assert.Contains("title: TAXI RESULT", show);
        Assert.Contains("taxiwarnlabel: Time out!", show);
        Assert.Contains("allpersonnum: 2", show);
        Assert.Contains("offlinecash: " + fare, show);
        Assert.Contains("onlinecash: " + online, show);
        Assert.Contains("allexp_taxi: 33", show);
        // Both the street fare and the online pay are added to the 500 the save started with.
        Assert.Equal(500 + fare + online, Pref("MoneyAmount"));
        Assert.Equal(50 + 33, Pref("experience"));
        Assert.Equal(2, Pref("dailytaxitasknum"));   // every fare of the round, street and online
        Assert.Equal(1, Pref("alltaskubernum"));
    }

    // ---------------------------------------------------------------- 2. online ride
    static Checkcollider Shown(Checkcollider[] zones) { return Array.Find(zones, c => c.gameObject.activeInHierarchy); }

    [Fact]
    public void OnlineRideIsOfferedTimedGradedAndPaid()
    {
        Played("taskislock2", 0, "MoneyAmount", 500, "experience", 0);
        Start("three");
        Assert.Equal(GAMEMODE.UBER, GameController.gamemode);
        UberModeController uber = UberModeController.instance;
        Until("choicetext: distance:");
        string show = Game.Show();
        Assert.Contains("title: ONLINE ORDER", show);
        // The distance shown is rounded to two decimals: 1234.567 × 100 = 123456.7, which rounds
        // to 123457 and divides back to 1234.57.
        Assert.Contains("choicetext: distance:" + Mathf.Round(uber.DisFromStartToEnd * 100) / 100 + " timeoflimit:" + uber.TimeofLimit, show);
        // The allowance is the distance at 24 km/h in seconds, truncated: 1000 m × 3.6 / 24 = 150
        // s.
        Assert.Equal((int)(uber.DisFromStartToEnd * 3.6f / 24f), uber.TimeofLimit);    // online level 1: 24 km/h
        // The offer is left open for 4.5 s before it is accepted, which shows that time spent on
        // an open offer is not taken from the ride.
        Do("wait 4.5", "tap AcceptTaskBtn", "wait 2.1");
        Assert.Equal(PLAYERCARSTATE.UBER, PlayerCarState.instance.CurrentState);
        int left = uber.TimeofLimit;
        // The allowance is shown as m:ss with two-digit seconds: 150 s reads "2:30" and 65 s reads
        // "1:05".
        Assert.Contains("timelimitlabel: " + left / 60 + ":" + (left % 60).ToString("00"), Game.Show());
        StopAt(Shown(uber.startpoints));
        Do("wait 1.2");
        Assert.Contains("rideend at", Game.Show());
        // Slowly: most of the time allowed goes by before the drop-off.
        Do("wait " + (int)(uber.TimeofLimit * 0.8f));
        // The pickup waits plus 80 % of the allowance leave too little time for EXCELLENT, so this
        // drop-off is graded GOOD.
        StopAt(uber.EndPoint);
        Do("wait 1.2");
        show = Game.Show();
        Assert.Contains("ResultName: GOOD", show);
        // GOOD pays a base of 300, plus 10 % (30) for no pedestrian hit, 20 % (60) for no car
        // rubbed and 50 % (150) for perfect driving, 540 in all. The same shares on 60 experience
        // give 108.
        Assert.Contains("CashAdd: +" + (300 + 30 + 60 + 150), show);
        Assert.Contains("ExpAdd: +" + (60 + 6 + 12 + 30), show);
        // Only this ride's 540 is added to the 500 money that Played set.
        Assert.Equal(500 + 540, Pref("MoneyAmount"));
        Assert.Equal(2, Pref("finishtasknum"));
        Assert.Equal(1, Pref("dailytaskubernum"));

        // Quickly on a new run, after a declined offer whose time does not count: excellent, for no
        // crashes; too slowly: time out; into the guest: killed.
        Played("taskislock2", 0);
        // Played resets the slot's lock before each fresh start. The money and experience are left
        // as this ride left them.
        Start("three");
        Until("choicetext: distance:");
        // The first offer is declined, and the second one is the ride that gets graded.
        Do("tap GiveUpTaskBtn", "wait 0.5");
        Until("choicetext: distance:");
        Do("tap AcceptTaskBtn", "wait 0.5");
        StopAt(Shown(UberModeController.instance.startpoints));
        Do("wait 1.2");
        // Only 40 % of the allowance passes before the drop-off, which is fast enough for
        // EXCELLENT.
        Do("wait " + (int)(UberModeController.instance.TimeofLimit * 0.4f));
        StopAt(UberModeController.instance.EndPoint);
        Do("wait 1.2");
        Assert.Contains("ResultName: EXCELLENT", Game.Show());
        // EXCELLENT's base is 450, with the same shares added: 45 + 90 + 225, for 810 in all.
        Assert.Contains("CashAdd: +" + (450 + 45 + 90 + 225), Game.Show());

        // Two failure runs: false runs the clock out, true drives into the guest.
        foreach (bool hit in new[] { false, true })
        {
            Played("taskislock2", 0);
            Start("three");
            Until("choicetext: distance:");
            Do("tap AcceptTaskBtn", "wait 0.5");
            Transform guest = Shown(UberModeController.instance.startpoints).transform.parent;
            if (hit)
            {
                // Half a unit out along the guest's forward at speed 30, the car is already
                // touching the guest as the wait begins.
                Car.m_transform.position = guest.position + guest.forward * 0.5f;
                Car.currentSpeed = 30;
            }
            else UberModeController.instance.TimeofLimit = 2;
            Do("wait 3.5");
            show = Game.Show();
            Assert.Contains("ResultName: FAILED", show);
            Assert.Contains("warningLabel: " + (hit ? "You killed the key person!" : "Time out!"), show);
            Assert.Contains("CashAdd: +60", show);          // the task's fail reward
        }
    }

    // ---------------------------------------------------------------- 3, 4. parcel and meal delivery
    [Fact]
    public void MealDeliveryPicksUpThenDeliversInTheModesOrderAgainstTheClock()
    {
        Played("taskindex0", 2, "tasklevel0", 2, "MoneyAmount", 0, "experience", 0);
        Start("one");
        Assert.Equal(GAMEMODE.TAKEOUT, GameController.gamemode);
        TakeoutModeController meal = TakeoutModeController.instance;
        Assert.Equal(2, meal.currenttasklevel);
        string show = Game.Show();
        Assert.Contains("stops: waiter at", show);
        Assert.Contains("timelimitlabel: ", show);
        // Only the rough size of the allowance is checked here. Its exact value is tested in
        // DeliveryTimeIsTheRouteAtTheGoodSpeedAndStopsGoNearestFirst.
        Assert.True(meal.TimeofLimit > 5);
        StopAt(meal.takeoutman);
        Do("wait 1.2");
        Assert.Contains("tasknumlabel: 0/3", Game.Show());
        Assert.Contains("taskcontent: Deliver the meals", Game.Show());
        // TaskPoint holds the pickup at index 0 and the three drop-offs at 1 to 3, which is why k
        // runs from 1 to 3.
        Assert.Equal(4, meal.TaskPoint.Count);
        for (int k = 1; k <= 3; k++)
        {
            // The route on the minimap leads to the next stop of the order the mode worked out.
            Assert.Same(meal.TaskPoint[k], meal.minimap.end);
            // The minimap marker that is active and nearest TaskPoint[k] gives the index. That
            // index is then used in DestinationObj, so the two lists must line up entry for entry.
            int i = meal.MinimapDesObj.FindIndex(f => f.gameObject.activeSelf && f.CurNearPoint == meal.TaskPoint[k]);
            StopAt(meal.DestinationObj[i]);
            // Each stop must be served within 1.2 s of the car arriving.
            Until("tasknumlabel: " + k + "/3", 1.2f);   // two stops on one spot are served in turn
        }
        show = Game.Show();
        Assert.Contains("ResultName: EXCELLENT", show);
        // The base of 600 at EXCELLENT for this level, plus 10 %, 20 % and 50 %, gives 1080. That
        // is the whole balance, since the save started at 0.
        Assert.Contains("CashAdd: +" + (600 + 60 + 120 + 300), show);
        Assert.Equal(1080, Pref("MoneyAmount"));
        Assert.Equal(3, Pref("dailytakeoutnum"));
        Assert.Equal(1, Pref("alltakeouttasknum"));
    }

    [Fact]
    public void ACarHitOnTheWayCostsTheCarRubBonusAndTheExcellentGrade()
    {
        Played("MoneyAmount", 0);
        Start("one");
        Assert.Contains("points from (100, 150) to", Game.Show());  // to the waiter
        // Holding the accelerator drives the car north from its start at (100, 150) until the
        // assertions below release it.
        Do("hold car_AccBtn");          // straight north into the car parked at (100, 250)
        // The rub achievement's label turns to its failed text once the car is hit.
        Until("caritemtext: No car rubbed!", 15);
        Assert.Contains("crashes 1 cars", Game.Show());
        Do("release car_AccBtn");
        TakeoutModeController meal = TakeoutModeController.instance;
        StopAt(meal.takeoutman);
        Do("wait 1.2");
        StopAt(meal.DestinationObj.Find(d => d.gameObject.activeInHierarchy));
        Do("wait 1.2");
        string show = Game.Show();
        Assert.Contains("ResultName: GOOD", show);
        Assert.Contains("carrubcash: +0", show);
        // A GOOD base of 200 plus only the 10 % no-hit share (20) gives 220. The rub share and the
        // perfect-driving share both need a crash-free drive.
        Assert.Contains("CashAdd: +220", show);
        Assert.Equal(1, Pref("CrashCarNum"));
    }

    [Fact]
    public void ParcelDeliveryFailsWhenTheCourierIsHitOrTimeRunsOut()
    {
        Played("taskislock1", 0, "MoneyAmount", 0);
        Start("two");
        Assert.Equal(GAMEMODE.EXPRESS, GameController.gamemode);
        ExpressModeController parcel = ExpressModeController.instance;
        Transform courier = parcel.ExpressPostman.transform.parent;
        Assert.Contains("stops: courier at", Game.Show());
        // The car is half a unit behind the courier along the courier's forward and moving at 30,
        // so it strikes the courier at once.
        Car.m_transform.position = courier.position - courier.forward * 0.5f;
        Car.currentSpeed = 30;
        Do("wait 2.5");
        string show = Game.Show();
        Assert.Contains("ResultName: FAILED", show);
        Assert.Contains("warningLabel: You killed the key person!", show);
        // Parcel delivery's failure pays 40, and that is the whole balance, since the save started
        // at 0.
        Assert.Contains("CashAdd: +40", show);
        Assert.Equal(40, Pref("MoneyAmount"));

        Played("taskislock1", 0);
        Start("two");
        // An allowance of 1 s runs out well inside the 3.5 s wait.
        ExpressModeController.instance.TimeofLimit = 1;
        Do("wait 3.5");
        Assert.Contains("warningLabel: Time out!", Game.Show());
    }

    // ---------------------------------------------------------------- 5. guided first play
    static string Hint { get { return FirstUIcontroller.instance.hintContent.text; } }

    /// <summary>Tutorial steps 0 to 7: OK, the control chooser, OK, a drive, the camera button, OK, OK.</summary>
    static void FirstSteps()
    {
        Assert.Contains("hintContent: Welcome to the city!", Game.Show());
        Do("tap okbtn");
        Assert.Contains("title: CONTROLS", Game.Show());
        Do("tap slidecon");
        Assert.Equal(CARCTRLTYPE.SLIDE, GlobalInf.carCtrlType);
        Assert.True(Active("sliderThumb"));
        Do("tap btncon", "tap conokbtn");
        Assert.True(Active("car_AccBtn"));
        Assert.DoesNotContain("title: CONTROLS", Game.Show());
        // 5.5 s with the accelerator held is the "drive" step. After it, the next hint appears and
        // the car is braked.
        Do("tap okbtn", "hold car_AccBtn", "wait 5.5", "release car_AccBtn");
        Assert.StartsWith("Tap the camera button", Hint);
        Assert.True(Car.isbrake);
        // The camera's enabled flag is recorded so the button's toggle can be checked either way,
        // whichever camera is active at the start.
        bool chase = CarCamera.instance.enabled;
        Do("tap falsecambtn", "wait 1");
        Assert.NotEqual(chase, CarCamera.instance.enabled);
        // The camera step runs on a timer. The job hint appears after the wait, without any tap.
        Do("wait 4.5");
        Assert.StartsWith("Your first job", Hint);
        Do("tap okbtn", "tap okbtn");
        Assert.Equal("Drive to the waiter at the flag.", Hint);
        // The brake that was held through the hints is released once the job begins.
        Assert.False(Car.isbrake);
    }

    [Fact]
    public void GuidedFirstPlayTeachesFailsRetriesAndDeliversThenAsksForARating()
    {
        // A new save makes this the player's first play, so the quest board's first slot opens the
        // guided mode instead of a normal task.
        Launch(NewSave());
        // This path also taps CarClickArea, choosing a car in the garage before Continue, which
        // Start does not do.
        Do("tap dailytaskBtn", "wait 1", "tap one", "wait 1.5", "tap CarClickArea", "wait 1", "tap ContinueBtn");
        for (int i = 0; i < 100 && Application.loadedLevel != 2; i++) Engine.Step();
        Do("wait 4");
        Assert.Equal(GAMEMODE.GUIDE, GameController.gamemode);
        // The minimap button stays hidden during the guided play.
        Assert.False(Active("minimapBtn"));
        FirstSteps();
        GuideModeController guide = GuideModeController.instance;
        Transform waiter = guide.takeoutman.transform.parent;
        Assert.Contains("stops: guidewaiter at (212, 250)", Game.Show());
        Assert.True(guide.MinimapTakeoutStartObj.gameObject.activeSelf);

        // Into the waiter: the guided play fails and starts over.
        Car.m_transform.position = waiter.position + waiter.forward * 0.5f;
        Car.currentSpeed = 30;
        Do("wait 2.5");
        Assert.Contains("title: FAILED: retryBtn", Game.Show());
        Do("tap retryBtn", "wait 0.6");
        Assert.DoesNotContain("FAILED", Game.Show());
        Assert.Equal(Prefabs.Start, Car.m_transform.position);
        Assert.Equal(PLAYERCARSTATE.FREE, PlayerCarState.instance.CurrentState);
        FirstSteps();
        Do("wait 61");      // no pickup for a minute: the hint comes
        Assert.Contains("taskcontent: Follow the flag on the minimap.", Game.Show());

        // At 18 units from the waiter the car is close enough for the stop hint but not close
        // enough for a pickup.
        Car.m_transform.position = waiter.position + waiter.forward * 18f;
        Do("wait 0.2");
        Assert.StartsWith("Stop beside the waiter to pick up", Hint);
        Do("tap okbtn");
        StopAt(guide.takeoutman);
        Do("wait 1.2");
        Assert.StartsWith("Take the meal to the customer", Hint);
        Assert.Contains("guidecustomer at (350, 288)", Game.Show());
        Do("tap okbtn");
        Transform customer = guide.DestinationObj.transform.parent;
        // Again 18 units out, which brings up the customer hint without completing the delivery.
        Car.m_transform.position = customer.position + customer.forward * 18f;
        Do("wait 0.2");
        Assert.StartsWith("Stop beside the customer", Hint);
        Do("tap okbtn");
        // After its last OK, no hint remains on screen.
        Assert.DoesNotContain("hintContent", Game.Show());
        StopAt(guide.DestinationObj);
        Do("wait 1.2");
        string show = Game.Show();
        Assert.Contains("ResultName: EXCELLENT", show);
        Assert.Contains("CashAdd: +540", show);
        Assert.Contains("title: RATE US", show);
        Do("tap ratebtn", "tap rateclosebtn");
        Assert.DoesNotContain("RATE US", Game.Show());
        // Finishing clears both first-time flags, so the next visit to the quest board gives
        // normal tasks.
        Assert.Equal(0, Pref("modefirsttime"));
        Assert.Equal(0, GameController.isFirstTime);
    }

    // ---------------------------------------------------------------- 6. results saved, shown in the menu
    [Fact]
    public void FinishedSlotDailyTasksAchievementsAndLevelShowInTheMenu()
    {
        // The save holds 90 experience, just under Lv.2's 100. Two daily tasks (3 of 2, 4 of 5)
        // are set up, and the stored interval days are set to the current value from Platform.
        Played("MoneyAmount", 0, "experience", 90, "intervaldaysnum", Platform.getintervaldays(),
               "daytaskdtm0", 3, "daytasktaskamount0", 2, "daytaskrewardamount0", 100, "daytaskdtm1", 4, "daytasktaskamount1", 5, "daytaskrewardamount1", 200);
        Assert.Contains("ExprienceLabel: Lv.1", Game.Show());
        Start("one");
        TakeoutModeController meal = TakeoutModeController.instance;
        StopAt(meal.takeoutman);
        Do("wait 1.2");
        StopAt(meal.DestinationObj.Find(d => d.gameObject.activeInHierarchy));
        Do("wait 1.2");
        // 108 experience on a fresh slot at EXCELLENT-free GOOD grading: 60 + 6 + 12 + 30.
        Assert.Contains("ExpAdd: +108", Game.Show());
        Do("tap GameOverBackBtn", "wait 6");
        Assert.Equal(1, Application.loadedLevel);
        string show = Game.Show();
        // 540 money comes from a balance of 0 and one GOOD meal delivery.
        Assert.Contains("MoneyLabel: 540", show);
        Assert.Contains("ExprienceLabel: Lv.2", show);      // 198 exp: 100 for Lv.1, 98 of Lv.2's 150
        // Slot 0's mode info is marked complete after the finish.
        Assert.Equal(1, ModeUIcontroller.instance.gamemodeinf[0].isComplete);
        Assert.Contains("slot1: next task", show);          // back on the quest board
        Do("tap daybackchoiceBtn", "wait 1", "tap DailyBonusBtn", "wait 0.5");
        show = Game.Show();
        // Both daily tasks count the one meal delivery: 1 of 2 and 1 of 5.
        Assert.Contains("dailyprogress1: 1/2", show);
        Assert.Contains("dailyprogress2: 1/5", show);
        Do("tap dayclosebtn", "wait 0.5", "tap AchievementBtn", "wait 1");
        show = Game.Show();
        Assert.Contains("progress0: 1/10", show);
        Assert.Contains("progress2: 1/5", show);
        Assert.Contains("progress3: 1/10", show);
    }

    // ---------------------------------------------------------------- 7. quitting
    [Fact]
    public void PauseQuitsATaskToTheMenuAndTheBackKeyPausesAndLeavesTheResult()
    {
        Played("taskislock1", 0);
        Start("two");
        // The back key opens the pause screen and stops time.
        Do("back");
        Assert.Contains("title: PAUSED", Game.Show());
        Assert.Equal(0f, Time.timeScale);
        // A second back key closes the pause screen and restores time scale 1.
        Do("back");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("PAUSED", Game.Show());
        Do("tap PauseBtn", "tap exitBtn", "wait 6");
        Assert.Equal(1, Application.loadedLevel);
        // Time scale is back to 1 after quitting to the menu, even though the quit started on the
        // paused screen.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-1, Pref("finishtasknum"));
        // The slot still shows the same task and level, because quitting did not advance it.
        Assert.Contains("slot2: Express  Lv.1", Game.Show());

        Do("tap daybackchoiceBtn", "wait 1");
        Start("taxibtn");
        // In taxi mode, quitting from pause goes to the taxi result rather than straight to the
        // menu.
        Do("back", "tap exitBtn");
        string show = Game.Show();
        Assert.Contains("title: TAXI RESULT", show);
        Assert.DoesNotContain("taxiwarnlabel", show);
        // A back key on the taxi result screen returns to the menu.
        Do("back", "wait 6");
        Assert.Equal(1, Application.loadedLevel);
    }

    // ---------------------------------------------------------------- rules
    static void SetField(object o, string name, object v)
    {
        // Only non-public instance fields declared on the object's runtime type are found. A wrong
        // name returns null from GetField, and SetValue then throws NullReferenceException.
        o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, v);
    }

    [Fact]
    public void DeliveryTimeIsTheRouteAtTheGoodSpeedAndStopsGoNearestFirst()
    {
        Played("taskindex0", 4, "tasklevel0", 4);
        Start("one");
        TakeoutModeController meal = TakeoutModeController.instance;
        StopAt(meal.takeoutman);
        int left = meal.TimeofLimit;
        Do("wait 1.2");
        Assert.Equal(5, meal.TaskPoint.Count);
        Findwayedit route = Findwayedit.instance;
        float sum = 0;
        for (int i = 1; i < 5; i++)
        {
            sum += route.GetDistance(meal.TaskPoint[i - 1], meal.TaskPoint[i]);
            // Greedy order: from each point, the next stop is no farther than any stop still left
            // after it.
            for (int j = i + 1; j < 5; j++)
                Assert.True(route.GetDistance(meal.TaskPoint[i - 1], meal.TaskPoint[i]) <= route.GetDistance(meal.TaskPoint[i - 1], meal.TaskPoint[j]));
        }
        // The stored route length equals the sum of the legs in that order, to two decimals.
        Assert.Equal(sum, meal.ShortestRouteDis, 2);
        // The route at 32 km/h is added to what was left: 800 m × 3.6 / 32 = 90 s on top of left.
        Assert.Equal(left + (int)(sum * 3.6f / 32f), meal.TimeofLimit);     // meal level 5: 32 km/h
    }

    [Fact]
    public void GradeIsExcellentAboveThePerfectAverageSpeedAndRewardsFollowResultAndCrashes()
    {
        Played("MoneyAmount", 0);
        Start("one");
        TakeoutModeController meal = TakeoutModeController.instance;
        GameUIControllerNew ui = GameUIControllerNew.instance;
        // 1000 m in 100 s is 36 km/h, over meal level 1's 35: excellent; in 110 s (32.7 km/h): good.
        foreach (int left in new[] { 20, 10 })
        {
            // The comment above works with 500 + 500 m of route and 60 + 60 s, less the time left.
            // With 20 s left that is 100 s; with 10 s left it is 110 s.
            SetField(meal, "disfromcar", 500f);
            meal.ShortestRouteDis = 500;
            SetField(meal, "timefromcar", 60);
            SetField(meal, "shortesttime", 60);
            meal.TimeofLimit = left;
            // The UI state is set back to NORMAL before each finish, so each call reaches the
            // game-over screen as a fresh task end would.
            ui.CurrentUIState = CurUIState.NORMAL;
            meal.TakeoutTaskFinish();
            Assert.Contains("ResultName: " + (left == 20 ? "EXCELLENT" : "GOOD"), Game.Show());
        }
        // An excellent drive with a crash is paid as good.
        meal.CrashCarNum = 1;
        ui.CurrentUIState = CurUIState.NORMAL;
        // A crash count of 1 makes a grade code of 2 show as GOOD instead of EXCELLENT, paying 200
        // + 20 (only the no-hit share).
        ui.GameOverUIEnter(2, 0);
        Assert.Contains("ResultName: GOOD", Game.Show());
        Assert.Contains("CashAdd: +" + (200 + 20), Game.Show());

        // Base, no-hit 10 %, no-rub 20 %, perfect driving 50 % (with neither); a failure pays the base only.
        meal.CrashCarNum = 0;
        // Base 100 and 50, with all three shares: 100 + 10 + 20 + 50 = 180 and 50 + 5 + 10 + 25 =
        // 90.
        ui.ShowGameOverinfo(100, 50, 1);
        Assert.Equal("+180 +90", ui.CashAdd.text + " " + ui.ExpAdd.text);
        meal.CrashPersonNum = 1;
        // A pedestrian hit removes the no-hit share and the perfect share: 100 + 20 = 120 and 50 +
        // 10 = 60, and both flags show "cha".
        ui.ShowGameOverinfo(100, 50, 1);
        Assert.Equal("+120 +60", ui.CashAdd.text + " " + ui.ExpAdd.text);
        Assert.Equal("cha", ui.npchitflag.spriteName);
        Assert.Equal("cha", ui.perfectdrflag.spriteName);
        meal.CrashPersonNum = 0;
        meal.CrashCarNum = 2;
        // Rubbing cars removes the rub share and the perfect share: 100 + 10 = 110 and 50 + 5 =
        // 55.
        ui.ShowGameOverinfo(100, 50, 1);
        Assert.Equal("+110 +55", ui.CashAdd.text + " " + ui.ExpAdd.text);
        meal.CrashCarNum = 0;
        // A third argument of 0 is the failed case: the base only, with the pass flag showing
        // "cha" and the perfect cash at +0.
        ui.ShowGameOverinfo(100, 50, 0);
        Assert.Equal("+100 +50", ui.CashAdd.text + " " + ui.ExpAdd.text);
        Assert.Equal("cha", ui.gamepassflag.spriteName);
        Assert.Equal("+0", ui.perfectdrcash.text);
    }

    [Fact]
    public void TwoDropOffsEnteredAtOnceAreServedInTurn()
    {
        Played("taskislock1", 0, "taskindex1", 6, "tasklevel1", 1);
        Start("two");
        ExpressModeController parcel = ExpressModeController.instance;
        StopAt(parcel.ExpressPostman);
        Do("wait 1.2");
        Assert.Contains("tasknumlabel: 0/2", Game.Show());
        // Both recipients on one spot: both zones fire in the same frame.
        Car.m_transform.position = new Vector3(0, 0, -500);
        parcel.DestinationObj[0].isEnter = parcel.DestinationObj[1].isEnter = true;
        Do("wait 0.8");
        Assert.Contains("tasknumlabel: 1/2", Game.Show());
        Do("wait 1");
        Assert.Contains("tasknumlabel: 2/2", Game.Show());
        foreach (Checkcollider d in parcel.DestinationObj.GetRange(0, 2))
            Assert.True(d.transform.parent.GetComponent<DesMan>().boxmesh.enabled);
        Assert.Contains("ResultName: EXCELLENT", Game.Show());
    }

    [Fact]
    public void LevelRisesWithExperienceByTheLevelTable()
    {
        // Each pair gives an experience value and the level expected for it: 100 reaches Lv.2 and
        // 250 reaches Lv.3, so Lv.2 spans 150.
        foreach (int[] c in new[] { new[] { 99, 1 }, new[] { 100, 2 }, new[] { 249, 2 }, new[] { 250, 3 } })
        {
            Played("experience", c[0]);
            Assert.Contains("ExprienceLabel: Lv." + c[1], Game.Show());
        }
    }
}
