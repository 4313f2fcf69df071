// The player's car and the city scene. The jobs, run through the scenes the host builds and
// its typed commands (loading in, driving with buttons and with the slider, cameras, free roam,
// focus loss); then the car's rules (speed cap, steering by speed, braking and reverse, the
// isbrake hold, the distance count, hits on other cars, smoke and skid marks).
using System;
using Host;
using UnityEngine;
using Xunit;
using static TestKit;

/// <summary>
/// Each test rebuilds the game with City. City clears the singletons' static instance fields, boots
/// with an empty preferences path, sets up free roam and steps the engine into scene 2. Tests then
/// drive the game either through Do commands aimed at named UI objects or by setting the car's
/// press flags and calling Engine.Step directly. They read the car through Pos and Heading, both
/// taken relative to the start. Time and GlobalInf keep static state between tests, so Dispose
/// restores the time scale and control type even after a failed test.
/// </summary>
public class CityTests : IDisposable
{
    static PlayerCarController Car { get { return PlayerCarController.instance; } }
    static GameUIControllerNew Ui { get { return GameUIControllerNew.instance; } }
    /// <summary>
    /// The offset from the spawn point, so zero means the car is back where it began, as after
    /// retrygamecar.
    /// </summary>
    static Vector3 Pos { get { return Car.m_transform.position - Prefabs.Start; } }
    /// <summary>
    /// Unity's eulerAngles.y lies in 0 to 360, so a small left turn from 0 reads as just under 360.
    /// </summary>
    static float Heading { get { return Car.m_transform.eulerAngles.y; } }

    /// <summary>
    /// Into the city as the menu sends a player there (ModeUIcontroller.OnClickContinueBtn): free
    /// roam in car index car with the given stats and colour, through scene 0; loaded stops once
    /// scene 2 is built, else it waits for the loading cover to go.
    /// </summary>
    static void City(int car = 0, int speed = 100, int acc = 300, int steer = 12, bool loaded = true)
    {
        // Setting each static instance to null lets the new scene register fresh objects instead
        // of finding the previous test's ones. Every type listed needs a public static field named
        // instance, or GetField gives null and the call throws.
        foreach (Type t in new[] { typeof(GameController), typeof(GameUIControllerNew), typeof(FirstUIcontroller), typeof(prefsgamecon),
                 typeof(PlayerCarState), typeof(AICarPoolController), typeof(SmokePool), typeof(CameraChange), typeof(CarCamera), typeof(PlayerCarController),
                 typeof(FreeModeController), typeof(TaxiModeController), typeof(UberModeController), typeof(ExpressModeController),
                 typeof(TakeoutModeController), typeof(GuideModeController), typeof(CitySenceController), typeof(VirtualminiMapController),
                 typeof(Findwayedit), typeof(MonoInstance<AudioController>) })
            t.GetField("instance").SetValue(null, null);
        // A previous test may have switched to the slider or muted sound, so the defaults are set
        // back before booting.
        GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON;
        GlobalInf.ismusic = true; GlobalInf.issfx = true;
        Loaddummyone.progress = 0;
        // GetTempFileName creates a file with a unique name; deleting it leaves a path with no
        // file behind it.
        string prefs = System.IO.Path.GetTempFileName();
        System.IO.File.Delete(prefs);
        Game.Boot(prefs);
        GameController.ModeTypeInit(GAMEMODE.FREE, 0, 0, car);
        GameController.TaskInit(0, -1, new taskdata(), 0);
        GameController.CarInfoInit(speed, acc, steer, Color.red);
        Loading.loadlevel = 2;
        Engine.LoadSceneNow(0);
        // At most 100 frames, about 3.3 s at the default step, so a load that never finishes ends
        // the loop instead of hanging the test.
        for (int i = 0; i < 100 && Application.loadedLevel != 2; i++) Engine.Step();
        // Right after scene 2 loads, the loading cover is still up (test 1 checks this), so five
        // more seconds let it clear before driving.
        if (loaded) Do("wait 5");
    }

    /// <summary>
    /// xUnit calls Dispose after every test, including failed ones, so a test that stops while
    /// paused cannot leave timeScale at 0 for the next.
    /// </summary>
    public void Dispose() { Time.timeScale = 1; GlobalInf.carCtrlType = CARCTRLTYPE.BUTTON; }

    // ---------------------------------------------------------------- 1. loading into the city
    [Fact]
    public void LoadingShowsTheChosenCarThenTheHudWithCityMusic()
    {
        // loaded is false, so the checks below run while the loading cover still hides the
        // controls.
        City(car: 3, speed: 140, acc: 450, steer: 15, loaded: false);
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Active("LoadingUI"));
        Assert.False(Active("car_AccBtn"));
        Assert.Equal("Sportscar2(Clone)", Car.name);
        Assert.Equal(Color.red, Car.caroutmaterial.GetColor("_Color"));
        Assert.Equal(140, Car.maxSpeed);
        Assert.Equal(450, Car.maxTorque);
        // The steer stat of 15 is not used as given: the lock comes out at 19 degrees at rest and
        // 11 at top speed.
        Assert.Equal(19, Car.maxSteerAngle);
        Assert.Equal(11, Car.maxSpeedSteerAngle);
        // This value does not come from any argument of City.
        Assert.Equal(8000, Car.maxBrakeTorque);
        Assert.Same(Car.camLookTra, GameController.instance.cam.target);
        Assert.True(AudioController.instance.CarEngine.isPlaying);

        Do("wait 5");
        Assert.False(Active("LoadingUI"));
        string show = Game.Show();
        Assert.Contains("car_AccBtn: [tap]", show);
        Assert.Contains("car_TurnLeftBtn: [tap]", show);
        Assert.DoesNotContain("sliderThumb", show);
        Assert.DoesNotContain("ContinueBtn", show);
        Assert.Contains("hud: Sportscar2 (colour 1,0,0, top 140, acc 450, steer 19/11) 0 km/h", show);
        Assert.Contains("sound: city music engine", show);
        Assert.True(Ui.isnormalstate);
        Assert.Equal(1f, Ui.CarUI.value);
    }

    // ---------------------------------------------------------------- 2. driving with buttons
    [Fact]
    public void ButtonsAccelerateSteerBrakeAndReverse()
    {
        City();
        Do("hold car_AccBtn", "wait 2");
        Assert.InRange(Car.currentSpeed, 25, 35);
        Assert.True(Pos.z > 5 && Mathf.Abs(Pos.x) < 0.01f);
        Do("hold car_TurnLeftBtn", "wait 1", "release car_TurnLeftBtn");
        // Heading starts at 0, so turning left wraps to just below 360.
        Assert.InRange(Heading, 270, 355);
        Assert.True(Pos.x < -1);
        float heading = Heading;
        Do("hold car_TurnRightBtn", "wait 0.5", "release car_TurnRightBtn");
        Assert.True(Heading > heading);
        Do("release car_AccBtn", "hold car_BrakeBtn", "wait 0.3");
        // Only 0.3 s of braking has passed, so the car is still going forward.
        Assert.InRange(Car.currentSpeed, 20, 40);
        Do("wait 2");
        Assert.True(Car.currentSpeed < 0);
        Vector3 back = Pos;
        Do("wait 1");
        // A negative dot product with the facing means the car moves backwards.
        Assert.True(Vector3.Dot(Pos - back, Car.m_transform.forward) < -1);
        Do("release car_BrakeBtn");
        Assert.Contains("km/h at (", Game.Show());
    }

    // ---------------------------------------------------------------- 3. driving with the slider
    [Fact]
    public void SliderControlFromTheOptionsSteersWithTheSlider()
    {
        City();
        Do("tap PauseBtn", "tap optionsBtn", "tap controllBtn");
        Assert.Contains("settings: music on, sound on, control slider", Game.Show());
        Do("tap optionsCloseBtn", "tap ContinueBtn");
        Assert.Equal(CARCTRLTYPE.SLIDE, GlobalInf.carCtrlType);
        // The slider choice is saved as 1 under carcontrollertype.
        Assert.Equal(1, PlayerPrefs.GetInt("carcontrollertype"));
        Assert.True(Active("sliderThumb"));
        Assert.False(Active("car_AccBtn"));
        // Slider mode has its own accelerator, named without the car_ prefix.
        Do("hold AccBtn", "wait 2", "drag sliderThumb 100 0");
        Assert.InRange(Heading, 1, 90);
        Assert.Equal(0.5f, Ui.LRslider.value);
        float heading = Heading;
        Do("drag sliderfore -100 0");
        Assert.True(Mathf.DeltaAngle(heading, Heading) < -1);
        // Game.Do returns an error line when the named object is hidden.
        Assert.Equal("no active object car_TurnLeftBtn\n", Game.Do("hold car_TurnLeftBtn"));
    }

    // ---------------------------------------------------------------- 4. cameras
    [Fact]
    public void ChaseCameraFollowsTheButtonSwitchesViewsAndDraggingTurnsIt()
    {
        City();
        Transform cam = Camera.main.transform;
        Do("hold car_AccBtn", "hold car_TurnRightBtn", "wait 2", "release car_TurnRightBtn", "wait 1");
        // The expected camera spot is 6 m behind the look target. It is compared in the ground
        // plane only, so camera height does not count.
        Vector3 behind = Car.camLookTra.position - Car.m_transform.forward * 6f;
        Assert.True(Vector3.Distance(new Vector3(cam.position.x, 0, cam.position.z), new Vector3(behind.x, 0, behind.z)) < 2f);
        Assert.InRange(Mathf.DeltaAngle(cam.eulerAngles.y, Heading), -15, 15);

        // The first tap parents the camera to cam1 and turns off the chase script; the second tap
        // undoes both.
        Do("release car_AccBtn", "tap CameraChangeBtn", "wait 1");
        Assert.Same(Car.cam1, cam.parent);
        Assert.False(CarCamera.instance.enabled);
        Assert.Contains("camera fixed", Game.Show());
        Do("tap CameraChangeBtn", "wait 1");
        Assert.Null(cam.parent);
        Assert.True(CarCamera.instance.enabled);

        Do("wait 2");
        float yaw = cam.eulerAngles.y;
        Do("drag rotatearea 100 0");
        // Dragging turns the look target more than 30 degrees away from the car's heading; after 3
        // s the camera is back within 3 degrees of it.
        Assert.True(Mathf.DeltaAngle(Heading, Car.camLookTra.eulerAngles.y) > 30);
        Assert.True(Mathf.DeltaAngle(yaw, cam.eulerAngles.y) > 10);
        Do("wait 3");
        Assert.InRange(Mathf.DeltaAngle(Heading, cam.eulerAngles.y), -3, 3);
    }

    // ---------------------------------------------------------------- 5. free roam
    [Fact]
    public void FreeRoamCountsPausesAndQuitsToItsResultThenTheMenu()
    {
        City();
        float t0 = FreeModeController.instance.gameruntime;
        Do("hold car_AccBtn", "wait 4", "release car_AccBtn");
        // The range allows for the runtime landing a frame early or late.
        Assert.InRange(FreeModeController.instance.gameruntime - t0, 3.9f, 4.2f);
        int metres = Car.driveDistance;
        Assert.True(metres > 20);

        Do("tap PauseBtn");
        // With timeScale 0, deltaTime is 0, so neither the round clock nor the car moves.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("title: PAUSED", Game.Show());
        float t1 = FreeModeController.instance.gameruntime;
        Vector3 at = Pos;
        Do("wait 3");
        Assert.Equal(t1, FreeModeController.instance.gameruntime);
        Assert.Equal(at, Pos);
        Do("tap optionsBtn", "tap MusicBtn");
        Assert.False(AudioController.instance.CityBg.isPlaying);
        // The default of 1 makes a 0 proof that the off state was written.
        Assert.Equal(0, PlayerPrefs.GetInt("musicstate", 1));
        Do("tap MusicBtn", "tap optionsCloseBtn", "tap ContinueBtn", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(AudioController.instance.CityBg.isPlaying);
        Assert.True(FreeModeController.instance.gameruntime > t1);
        Assert.DoesNotContain("PAUSED", Game.Show());

        Do("tap PauseBtn", "tap exitBtn");
        metres = Car.driveDistance;
        int secs = (int)FreeModeController.instance.gameruntime;
        string show = Game.Show();
        Assert.Contains("dislabel: " + metres + "M", show);
        // The label reads minutes:seconds, and this round stays under a minute, so the minutes are
        // 00.
        Assert.Contains("gametimelabel: 00:" + secs.ToString("00"), show);
        Assert.DoesNotContain("freewarnreason", show);
        Assert.True(Car.isbrake);
        Do("tap freeexitbtn", "wait 3");
        // The exit goes through the loading scene with level 1 as its target, and time runs again.
        Assert.Equal(1, Loading.loadlevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Application.loadedLevel);
    }

    // ---------------------------------------------------------------- 6. focus lost
    [Fact]
    public void LosingFocusPausesTheRound()
    {
        City(loaded: false);
        Do("focus off", "focus on");
        Assert.Equal(1f, Time.timeScale);
        // Losing focus while the cover is up left the game running; once driving, it pauses.
        Do("wait 5", "hold car_AccBtn", "wait 1", "focus off");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CurUIState.PAUSE, Ui.CurrentUIState);
        Assert.Contains("title: PAUSED", Game.Show());
        Do("focus on", "wait 1");
        // Regaining focus does not resume the round; only ContinueBtn does.
        Assert.Equal(0f, Time.timeScale);
        Do("tap ContinueBtn", "wait 1");
        Assert.Equal(1f, Time.timeScale);
    }

    // ---------------------------------------------------------------- the car's rules
    /// <summary>Runs frames until the car's speed passes kmh (or the frames run out).</summary>
    static void DriveTo(float kmh)
    {
        Car.accBtnPressFlag = true;
        // The 600-frame cap (20 s at the default step) ends the loop if kmh is never reached. The
        // flag is set directly, bypassing the UI.
        for (int i = 0; i < 600 && Car.currentSpeed < kmh; i++) Engine.Step();
        Car.accBtnPressFlag = false;
    }

    [Fact]
    public void SpeedStopsAtTheCarsTopSpeed()
    {
        City(speed: 90, acc: 300);
        Do("hold car_AccBtn", "wait 3");
        // 3 s of acceleration gives about 45 km/h, about 15 km/h per second.
        Assert.InRange(Car.currentSpeed, 44, 46);
        Do("wait 10");
        Assert.Equal(90f, Car.currentSpeed);
        // 90 km/h divided by 3.6 is 25 m/s, so the rigidbody speed matches the cap.
        Assert.InRange(Car.rigidbody.velocity.magnitude, 24.9f, 25.1f);
    }

    /// <summary>The turning radius (metres) in one frame at kmh with full right lock.</summary>
    static float Radius(float kmh)
    {
        Car.currentSpeed = kmh;
        Car.rightArrowPressFlag = true;
        float before = Heading;
        Engine.Step();
        Car.rightArrowPressFlag = false;
        // The one-frame heading change, turned into radians per second. DeltaAngle keeps a step
        // from 359 to 1 degree at +2 rather than -358.
        float turned = Mathf.DeltaAngle(before, Heading) * Mathf.Deg2Rad / Time.deltaTime;
        // The radius is speed in m/s over yaw rate. At 10 km/h (2.78 m/s), a radius of 9 m means
        // about 0.31 rad/s.
        return Car.currentSpeed / 3.6f / turned;
    }

    [Fact]
    public void SteeringNarrowsWithSpeed()
    {
        City(speed: 100, steer: 12);
        float slow = Radius(10), mid = Radius(30), top = Radius(100);
        Assert.InRange(slow, 8.5f, 10f);
        Assert.True(mid > slow * 1.08f);
        Assert.True(top > mid * 3f);
        float rest = Heading;
        // At zero speed, full lock must leave the heading unchanged.
        Car.currentSpeed = 0; Car.rightArrowPressFlag = true;
        Engine.Step();
        Car.rightArrowPressFlag = false;
        Assert.Equal(rest, Heading);
    }

    [Fact]
    public void BrakeSlowsToAStopThenReversesUpToAQuarterOfTopSpeed()
    {
        City(speed: 100, acc: 300);
        DriveTo(60);
        Car.brakeBtnPressFlag = true;
        Do("wait 0.5");
        // From 60 km/h, half a second of braking takes off roughly 30 km/h.
        Assert.InRange(Car.currentSpeed, 28, 34);
        Do("wait 0.5");
        Assert.True(Car.currentSpeed <= 0);
        Do("wait 3");
        // Reverse stops at -25, a quarter of the top speed of 100.
        Assert.Equal(-25f, Car.currentSpeed);
        Assert.True(Vector3.Dot(Car.rigidbody.velocity, Car.m_transform.forward) < 0);
        Car.brakeBtnPressFlag = false;
        Car.accBtnPressFlag = true;
        Do("wait 0.3");
        Assert.InRange(Car.currentSpeed, -10, -5);
        Do("wait 1");
        Assert.True(Car.currentSpeed > 0);
        Car.accBtnPressFlag = false;
        Do("wait 1");
        Assert.InRange(Car.currentSpeed, 0, 10);
    }

    [Fact]
    public void IsbrakeHoldsTheCarAndRetryPutsItBackAtRest()
    {
        City();
        DriveTo(40);
        Car.isbrake = true;
        Car.accBtnPressFlag = true;
        // The car is held within 0.1 s, and its position stays fixed even with the accelerator
        // held.
        Do("wait 0.1");
        Vector3 held = Pos;
        Do("wait 2");
        Assert.Equal(0f, Car.currentSpeed);
        Assert.Equal(held, Pos);
        Car.isbrake = false;
        Do("wait 1");
        Assert.True(Pos.z > held.z + 1);
        Assert.True(Car.driveDistance > 0);
        // Retry puts the car back at the start with zero distance and speed, and clears the
        // accelerator flag.
        Car.retrygamecar();
        Assert.Equal(Vector3.zero, Pos);
        Assert.Equal(0, Car.driveDistance);
        Assert.Equal(0f, Car.currentSpeed);
        Assert.False(Car.accBtnPressFlag);
    }

    [Fact]
    public void DistanceCountsWholeMetresBothWays()
    {
        City(speed: 100, acc: 300);
        Do("hold car_AccBtn", "wait 3", "release car_AccBtn", "hold car_BrakeBtn");
        while (Car.currentSpeed > 0) Engine.Step();
        float forward = Pos.z;
        // The car drove straight, so Pos.z is the distance; the count holds whole metres, equal to
        // it or one lower.
        Assert.InRange(Car.driveDistance, (int)forward - 1, (int)forward);
        Do("wait 2", "release car_BrakeBtn", "wait 3");
        float back = forward - Pos.z;
        Assert.True(back > 2);
        // Reversing adds to the count rather than subtracting, so the total covers forward plus
        // back.
        Assert.InRange(Car.driveDistance, (int)(forward + back) - 1, (int)(forward + back));
    }

    /// <summary>A box on layer at at, measured from the car's start.</summary>
    static GameObject Block(string layer, Vector3 at)
    {
        GameObject go = new GameObject("block");
        go.layer = LayerMask.NameToLayer(layer);
        // at is relative to the start, like Pos, so Pos plus an offset places the box that far
        // from the car.
        go.transform.position = Prefabs.Start + at;
        // A box 2 m wide, 1.5 m high and 4 m long; a height of 0.75 puts its base at the start's
        // level.
        go.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        return go;
    }

    [Fact]
    public void HittingAnAiCarCountsACrashAndPlaysItsSound()
    {
        City();
        // Running into a box on the Building layer must not count as a car crash.
        Block("Building", new Vector3(0, 0.75f, 8));
        Do("hold car_AccBtn", "wait 3");
        Assert.Equal(0, GameController.instance.curMode.CrashCarNum);
        Assert.False(AudioController.instance.CarCrashCar.isPlaying);
        Block("AICar", Pos + Car.m_transform.forward * 8f + Vector3.up * 0.75f);
        Do("wait 1");
        Assert.Equal(1, GameController.instance.curMode.CrashCarNum);
        Assert.True(AudioController.instance.CarCrashCar.isPlaying);
        Do("wait 0.5");
        // Half a second more of contact with the same box leaves the count at 1.
        Assert.Equal(1, GameController.instance.curMode.CrashCarNum);
        Block("AICar", Pos + Car.m_transform.forward * 8f + Vector3.up * 0.75f);
        Do("wait 1");
        Assert.Equal(2, GameController.instance.curMode.CrashCarNum);
        Assert.Contains("crashes 2 cars", Game.Show());
    }

    [Fact]
    public void HardBrakingAtSpeedSmokesAndMarksTheRoad()
    {
        City(speed: 100, acc: 300);
        Skidmarks marks = UnityEngine.Object.FindObjectOfType<Skidmarks>();
        DriveTo(25);
        Car.brakeBtnPressFlag = true;
        Do("wait 0.3");
        // At 25 km/h, braking makes no smoke or marks; at 80 km/h it does, so the threshold lies
        // between.
        Assert.Empty(SmokePool.instance.enableList);
        Assert.Equal(0, marks.numMarks);
        Car.brakeBtnPressFlag = false;
        DriveTo(80);
        Car.brakeBtnPressFlag = true;
        Do("wait 0.5");
        Assert.NotEmpty(SmokePool.instance.enableList);
        Assert.True(marks.numMarks > 3);
        Assert.True(AudioController.instance.CarBrake.isPlaying);
        Car.brakeBtnPressFlag = false;
        Do("wait 3");
        // After 3 s, the smoke has gone from the enabled list back to the disabled one.
        Assert.Empty(SmokePool.instance.enableList);
        Assert.NotEmpty(SmokePool.instance.disableList);
    }
}
