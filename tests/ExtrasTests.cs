// Scene helpers, debug overlays and editor tools, through the scenes the host builds.
// ExtrasTests: the menu's extras, and the rules of the two unused containers. ExtrasCityTests:
// the city's extras; they need the city that host/CityScene.cs builds (LookatPlayer reads
// CarCamera.instance in Start, ObjIsrendering needs a camera, ReadTaskData fills the modes).
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using static TestKit;

/// <summary>
/// Shared set-up for both test classes: Menu and City each clear the scene singletons and boot on a
/// fresh save, Get finds a component by object name, and Console captures log output around an
/// action.
/// </summary>
static class ExtrasRun
{

    /// <summary>Clears every scene singleton left by an earlier run (first-wins ones would keep it).</summary>
    static void ClearSingletons()
    {
        // Scans every type in the game's assembly for a static field named instance that the type
        // itself declares, and resets the reference-typed ones to null. Without this, a singleton
        // from an earlier test's scene would survive into this one.
        foreach (System.Type t in typeof(GameController).Assembly.GetTypes())
        {
            // Open generic definitions are skipped because their static fields have no concrete
            // storage, and reflection throws when asked to set them.
            if (t.IsGenericTypeDefinition) continue;
            FieldInfo f = t.GetField("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (f != null && !f.FieldType.IsValueType) f.SetValue(null, null);
        }
        // GetTypes does not return closed generic types such as MonoInstance<AudioController>, so
        // this instance has to be cleared by hand.
        MonoInstance<AudioController>.instance = null;
    }

    /// <summary>A new run of the program on an empty save, menu shown.</summary>
    public static void Menu()
    {
        ClearSingletons();
        // These statics are reset before Boot so that a value left by an earlier test cannot carry
        // into the new run.
        Loading.loadlevel = 1;
        ModeUIcontroller.showUI = 0;
        Game.Boot(NewSave());
        // The wait gives the booted scenes five seconds of play before the test inspects them.
        Game.Do("wait 5");
    }

    /// <summary>A new run, straight into the city in free roam with the first car, as the
    /// garage's Continue sends it.</summary>
    public static void City()
    {
        ClearSingletons();
        Game.Boot(NewSave());
        // The order is mode, task, car stats, then the level to load. Scene 0 is loaded with
        // loadlevel 2, the same pair ContinueSpendsEnergySetsTheRunAndLoadsTheCity expects after
        // Continue. CityShowsFrameRateAndTheSignTurnsToTheCamera then finds level 2 loaded.
        GameController.ModeTypeInit(GAMEMODE.FREE, 0, 0, 0);
        GameController.TaskInit(0, 0, new taskdata(), 0);
        GameController.CarInfoInit(60, 150, 10, Color.white);
        Loading.loadlevel = 2;
        Engine.LoadSceneNow(0);
        Game.Do("wait 5");
    }

    /// <summary>
    /// Neither lookup is checked, so a missing object or component surfaces as an exception or a
    /// null in the calling test.
    /// </summary>
    public static T Get<T>(string name) where T : Component { return Game.Find(name).GetComponent<T>(); }

    /// <summary>What Debug.Log and print write while action runs (an editor tool's console).</summary>
    public static List<string> Console(System.Action action)
    {
        // Engine.log is pointed at a fresh writer only for the action and cleared in finally, so
        // an action that throws cannot leave later tests logging into this writer.
        StringWriter w = new StringWriter();
        Engine.log = w;
        try { action(); }
        finally { Engine.log = null; }
        // Splitting on both '\n' and '\r' with empty entries removed turns "\r\n" endings into one
        // line each and drops blank lines.
        return new List<string>(w.ToString().Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// Counts whole-line matches only, so a line that merely contains "run" is not counted.
    /// </summary>
    public static int Count(List<string> lines, string line) { return lines.FindAll(l => l == line).Count; }
}

public class ExtrasTests
{
    [Fact]
    public void MenuShowsFrameRateAndDeviceOverlays()
    {
        // The expected strings are the defaults that other tests restore in their finally blocks:
        // a 1280×720 screen, 2048 and 512 of memory, and steps of 1/30 s.
        ExtrasRun.Menu();
        string show = Game.Show();
        Assert.Contains("FPS: 30.00\n", show);
        Assert.Contains("screen: Screen:1280*720\n", show);
        Assert.Contains("memorysize: MemorySize:2048\n", show);
        Assert.Contains("graphicsmemorysize: GraphicsMemorySize:512\n", show);
        Assert.Contains("currentquality: currentQuality:High\n", show);
        Assert.Equal(60, Application.targetFrameRate);
    }

    /// <summary>The readout is the real frame rate whatever the time scale, coloured by band, and
    /// a pause (time scale 0) must not leave it reading NaN.</summary>
    [Fact]
    public void FrameRateReadoutFollowsFrameTimeAndSurvivesPause()
    {
        ExtrasRun.Menu();
        GUIText text = ExtrasRun.Get<GUIText>("FPS");
        // The finally block puts back steps of 1/30 s and a time scale of 1; the "30.00" expected
        // by other tests depends on both.
        try
        {
            // Each band is held for 1.5 s so the readout has refreshed before it is checked. At 15
            // fps it must be red, at 24 yellow, and at 60 green.
            Time.fixedDeltaTime = 1f / 15f;
            Game.Do("wait 1.5");
            Assert.Equal("15.00", text.text);
            Assert.Equal(Color.red, text.material.color);
            Time.fixedDeltaTime = 1f / 24f;
            Game.Do("wait 1.5");
            Assert.Equal("24.00", text.text);
            Assert.Equal(Color.yellow, text.material.color);
            Time.fixedDeltaTime = 1f / 60f;
            Game.Do("wait 1.5");
            Assert.Equal("60.00", text.text);
            Assert.Equal(Color.green, text.material.color);
            Time.fixedDeltaTime = 1f / 30f;
            // With steps of 1/30 s but a time scale of 0.5 the readout must still say 30.00, so it
            // follows real frame time and not scaled game time.
            Time.timeScale = 0.5f;
            Game.Do("wait 2");
            Assert.Equal("30.00", text.text);
            // A second at time scale 0 is the pause case. Every one of the 30 steps after resuming
            // must already read 30.00, with no NaN or stale value in between.
            Time.timeScale = 0f;
            Game.Do("wait 1");
            Time.timeScale = 1f;
            for (int i = 0; i < 30; i++) { Engine.Step(); Assert.Equal("30.00", text.text); }
        }
        finally { Time.fixedDeltaTime = 1f / 30f; Time.timeScale = 1f; }
    }

    /// <summary>The backdrop is 480 UI units high and as wide as the screen's shape (integer
    /// maths); the list's cells are fractions of its clipped panel; the device readout follows.</summary>
    [Fact]
    public void BackdropAndListCellsFitTheScreen()
    {
        ExtrasRun.Menu();
        // At 480 units high on 1280×720, the width is 480 × 1280 / 720 = 853.33, which integer
        // maths truncates to 853.
        Assert.Equal(853, ExtrasRun.Get<UISprite>("screenback").width);
        UIGrid grid = ExtrasRun.Get<UIGrid>("listgrid");
        Assert.Equal(80f, grid.cellHeight);
        Assert.Equal(800f, grid.cellWidth);
        try
        {
            // hasInit is cleared before the second run, and again in finally, so the changed
            // values, and then the restored ones, are not masked by the state of the earlier run.
            Screen.width = 1024; Screen.height = 768; SystemInfo.systemMemorySize = 1024; SystemInfo.graphicsMemorySize = 256;
            GlobalInf.hasInit = false;
            ExtrasRun.Menu();
            // 480 × 1024 / 768 gives exactly 640. With 1024 and 256 of memory, the quality readout
            // drops from High to Medium.
            Assert.Equal(640, ExtrasRun.Get<UISprite>("screenback").width);
            Assert.Contains("screen: Screen:1024*768\n", Game.Show());
            Assert.Contains("currentquality: currentQuality:Medium\n", Game.Show());
        }
        finally
        {
            Screen.width = 1280; Screen.height = 720; SystemInfo.systemMemorySize = 2048; SystemInfo.graphicsMemorySize = 512;
            GlobalInf.hasInit = false;
        }
    }

    /// <summary>Editor tool: ticking runflag prints each list item's name, then its number, once.</summary>
    [Fact]
    public void TestStringToIntPrintsTheListItemNumbersOnce()
    {
        ExtrasRun.Menu();
        TestStringToInt tool = ExtrasRun.Get<TestStringToInt>("TestStringToInt");
        // Only one step is captured. The tool must clear runflag itself, and each item name must
        // be followed by its number twice.
        tool.runflag = true;
        List<string> log = ExtrasRun.Console(() => Engine.Step());
        Assert.False(tool.runflag);
        // The filter keeps lines that start with "listitem" or with a digit. Indexing l[0] cannot
        // fail because Console has already dropped empty lines.
        Assert.Equal(new[] { "listitem0", "0", "0", "listitem1", "1", "1", "listitem2", "2", "2", "listitem3", "3", "3" }, log.FindAll(l => l.StartsWith("listitem") || char.IsDigit(l[0])));
        // A second step logs no item names, so one tick of runflag gives exactly one pass.
        Assert.Empty(ExtrasRun.Console(() => Engine.Step()).FindAll(l => l.StartsWith("listitem")));
    }

    [Fact]
    public void MyStackIsLastInFirstOutAndEmptyPopGivesDefault()
    {
        // The caller supplies the backing list. GetAt(0) returning "a" shows the first item pushed
        // stays at index 0, with the top at the end.
        MyStack<string> s = new MyStack<string> { data = new List<string>() };
        s.Push("a"); s.Push("b"); s.Push("c");
        Assert.Equal(3, s.Count);
        Assert.Equal("a", s.GetAt(0));
        Assert.Equal("c", s.Pop());
        Assert.Equal("b", s.Pop());
        Assert.Equal(1, s.Count);
        Assert.Equal("a", s.Pop());
        // Popping an empty stack returns default, which is null for string, and leaves Count at 0
        // instead of throwing. The stack still works afterwards.
        Assert.Null(s.Pop());
        Assert.Equal(0, s.Count);
        Assert.Empty(s.data);
        s.Push("d");
        Assert.Equal("d", s.Pop());
    }

    [Fact]
    public void OneLengthQueueHoldsTwoFirstInFirstOut()
    {
        // The queue's capacity is the length of the array the caller supplies, here 2.
        OneLengthQueue<string> q = new OneLengthQueue<string> { list = new string[2] };
        Assert.True(q.Add("a"));
        Assert.True(q.Add("b"));
        // A full queue refuses with false and keeps its current contents.
        Assert.False(q.Add("c"));
        Assert.Equal("a", q.Get());
        // Get returns the front item and shifts the rest forward, leaving null in the freed slot.
        Assert.Equal(new[] { "b", null }, q.list);
        Assert.True(q.Add("d"));
        Assert.Equal("b", q.Get());
        Assert.Equal("d", q.Get());
        Assert.Equal(new string[] { null, null }, q.list);
        // Get on an empty queue returns null and leaves length at 0.
        Assert.Null(q.Get());
        Assert.Equal(0, q.length);
    }
}

/// <summary>Needs the city built by host/CityScene.cs (chase camera, mode controllers, ReadTaskData).</summary>
public class ExtrasCityTests
{
    /// <summary>
    /// Gives the heading of v in degrees, measured from +z towards +x. This is the convention of
    /// eulerAngles.y, so DeltaAngle can compare the two directly.
    /// </summary>
    static float Yaw(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }

    [Fact]
    public void CityShowsFrameRateAndTheSignTurnsToTheCamera()
    {
        ExtrasRun.City();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains("FPS: 30.00\n", Game.Show());
        Transform cam = CarCamera.instance.transform;
        Transform sign = Game.Find("billboard").transform;
        // The offset (30, 5, 40) is about 50.2 units away, well inside 200. The 5-unit rise lets
        // the pitch check show that the sign turns only about its vertical axis.
        sign.position = cam.position + new Vector3(30, 5, 40);
        sign.rotation = Quaternion.identity;
        Game.Do("wait 1");
        Vector3 to = cam.position - sign.position;
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(Yaw(to), sign.eulerAngles.y)), 0f, 2f);
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(0f, sign.eulerAngles.x)), 0f, 0.1f);
        // Beyond 200 units it keeps its heading.
        sign.position = cam.position + new Vector3(0, 0, 250);
        // At 250 units straight ahead the sign must keep the 45° heading set here, to within
        // 0.01°.
        sign.rotation = Quaternion.Euler(0, 45, 0);
        Game.Do("wait 1");
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(45f, sign.eulerAngles.y)), 0f, 0.01f);
    }

    /// <summary>isRendering tells whether a camera drew the sign in the frame before.</summary>
    [Fact]
    public void SignKnowsWhetherACameraDrawsIt()
    {
        ExtrasRun.City();
        Transform cam = Camera.main.transform;
        GameObject sign = Game.Find("billboard");
        ObjIsrendering r = sign.GetComponent<ObjIsrendering>();
        // Places the sign 20 units straight ahead of the main camera, inside its view.
        sign.transform.position = cam.position + cam.forward * 20;
        // Two steps are taken: one in which the sign is drawn, and one in which the flag can
        // report that earlier frame.
        Engine.Step();
        Engine.Step();
        Assert.True(r.isRendering);
        sign.transform.position = new Vector3(0, -50000, 0);
        Engine.Step();
        // Moved far out of view, the flag still reads true for one step because it reflects the
        // previous frame, and turns false only after the next step.
        Assert.True(r.isRendering);
        Engine.Step();
        Assert.False(r.isRendering);
    }

    [Fact]
    public void FigurePlaysQueuedClipsInTurn()
    {
        ExtrasRun.City();
        MyAnimaQue que = ExtrasRun.Get<MyAnimaQue>("animaman");
        Animation anim = que.anima;
        // With nothing queued, an added clip starts playing at once.
        que.AddAnima(anim.clips[1]);
        Assert.True(anim.IsPlaying("walk"));
        que.AddAnima(anim.clips[2]);
        que.AddAnima(anim.clips[0]);
        Game.Do("wait 0.5");
        Assert.True(anim.IsPlaying("walk"));
        // After 0.5 s walk is still playing and three clips are counted, so the count includes the
        // clip now playing. Wave follows 0.2 s later with two left.
        Assert.Equal(3, que.queue.Count);
        Game.Do("wait 0.2");
        Assert.True(anim.IsPlaying("wave"));
        Assert.Equal(2, que.queue.Count);
        Game.Do("wait 0.6");
        Assert.True(anim.IsPlaying("idle"));
        Game.Do("wait 0.6");
        // Once the queue has drained, a newly added clip again plays immediately.
        Assert.Empty(que.queue);
        que.AddAnima(anim.clips[2]);
        Assert.True(anim.IsPlaying("wave"));
    }

    /// <summary>The orbit turns only once armed (isfirst), and only for a one-finger move.</summary>
    [Fact]
    public void OrbitTurnsForOneFingerOnceArmed()
    {
        ExtrasRun.City();
        CameraTouchOrbit orbit = CameraTouchOrbit.instance;
        Assert.Same(Game.Find("CameraTouchOrbit"), orbit.gameObject);
        // A single moved touch with a 40-pixel rightward delta, reused for every step below.
        Touch move = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(40, 0) };
        Input.SetTouches(move);
        // Not armed yet, so the rotation must stay at identity.
        Engine.Step();
        Assert.Equal(Quaternion.identity, orbit.transform.rotation);
        orbit.isfirst = true;
        Engine.Step();
        Assert.True(orbit.istrue);
        // Two fingers give no turn even though the orbit is armed.
        Input.SetTouches(move, move);
        Engine.Step();
        Assert.Equal(Quaternion.identity, orbit.transform.rotation);
        // Ten one-finger steps must turn the heading left by 20° to 180°. DeltaAngle first maps
        // eulerAngles.y from 0..360 to -180..180 so the sign of the turn shows.
        for (int i = 0; i < 10; i++) { Input.SetTouches(move); Engine.Step(); }
        float yaw = Mathf.DeltaAngle(0f, orbit.transform.eulerAngles.y);
        Assert.InRange(yaw, -180f, -20f);
        // Arming again snaps the heading back to 0.
        orbit.isfirst = true;
        Engine.Step();
        Assert.Equal(0f, orbit.transform.eulerAngles.y);
    }

    /// <summary>An AI route over the scene's waypoints visits them in order on the ground and wraps.</summary>
    [Fact]
    public void WaypointRouteLoops()
    {
        ExtrasRun.City();
        WayPoints way = ExtrasRun.Get<WayPoints>("WayPoints");
        Assert.Equal(4, way.length);
        // The route is built with an object initialiser and not attached to a GameObject; only
        // wayPoints is set.
        AIWayPointsCtl route = new AIWayPointsCtl { wayPoints = way };
        // Six calls cover one lap of four points plus two more, so calls 4 and 5 must return
        // points 0 and 1 again. Each result is at height 0 and within one unit of its waypoint
        // horizontally.
        for (int i = 0; i < 6; i++)
        {
            Vector3 p = route.GetPoint(), want = way.points[i % 4].position;
            Assert.Equal(0f, p.y);
            Assert.InRange(Mathf.Abs(p.x - want.x), 0f, 1f);
            Assert.InRange(Mathf.Abs(p.z - want.z), 0f, 1f);
        }
    }

    /// <summary>Editor tools on the editor's block maps: place the listed buildings from the pools,
    /// copy the lists into the other map; InitBuildingPool and InitStrait only log "run", once.</summary>
    [Fact]
    public void BuildingToolsPlaceAndCopyTheBlockLists()
    {
        ExtrasRun.City();
        buildingpoolEdit edit = ExtrasRun.Get<buildingpoolEdit>("buildingpoolEdit");
        BuildingPool house = edit.BPL.poolList[0], shop = edit.BPL.poolList[1];
        Assert.Empty(house.enableList);
        // One tick of isrun places every listed building and clears the flag, giving three houses
        // and one shop.
        edit.isrun = true;
        Engine.Step();
        Assert.False(edit.isrun);
        Assert.Equal(3, house.enableList.Count);
        Assert.Single(shop.enableList);
        // The single shop comes from the second building of block [1][1]. It takes that position
        // and a 90° turn about y, is active, and carries Instantiate's "(Clone)" name.
        BuildingInfo last = edit.BMDN.blockLine[1].blockLine[1].buildingList[1];
        Assert.Equal(last.position, shop.enableList[0].transform.position);
        Assert.Equal(90f, shop.enableList[0].transform.eulerAngles.y, 3);
        Assert.True(shop.enableList[0].activeInHierarchy);
        Assert.Equal("shop(Clone)", shop.enableList[0].name);

        CopyBuildingInfo copier = ExtrasRun.Get<CopyBuildingInfo>("CopyBuildingInfo");
        // The target's [0][0] list is given one entry first, so the test can see that the copy
        // overwrites rather than merges.
        copier.target.blockLine[0].blockLine[0].buildingList = new[] { new BuildingInfo() };
        copier.runFlag = true;
        List<string> log = ExtrasRun.Console(() => Engine.Step());
        Assert.False(copier.runFlag);
        Assert.Equal(1, ExtrasRun.Count(log, "run"));
        // Assert.Equal compares arrays element by element, so all four lists of the 2×2 blocks
        // must match the source's. [0][0] ends empty because the source's list is empty.
        for (int i = 0; i < 2; i++)
            for (int j = 0; j < 2; j++)
                Assert.Equal(copier.source.blockLine[i].blockLine[j].buildingList, copier.target.blockLine[i].blockLine[j].buildingList);
        Assert.Empty(copier.target.blockLine[0].blockLine[0].buildingList);

        InitBuildingPool init = ExtrasRun.Get<InitBuildingPool>("InitBuildingPool");
        InitStrait strait = ExtrasRun.Get<InitStrait>("InitStrait");
        init.runFlag = true;
        strait.runFlag = true;
        // Two steps for the two tools must log "run" twice, one per tool. Both flags clear and the
        // house pool stays at 3, so neither tool places buildings.
        log = ExtrasRun.Console(() => { Engine.Step(); Engine.Step(); });
        Assert.Equal(2, ExtrasRun.Count(log, "run"));
        Assert.False(init.runFlag);
        Assert.False(strait.runFlag);
        Assert.Equal(3, house.enableList.Count);
        Assert.Same(roadInfoListNew.instance, strait.roadList);
    }

    /// <summary>Editor tool: ticking runFlag reads the level distance tables of the four modes
    /// from the task table (meal rows 2-6, express 7-11, online 12-16, taxi 17-21).</summary>
    [Fact]
    public void ReadTaskDataFillsTheModeLevelTables()
    {
        ExtrasRun.City();
        ReadTaskData reader = Object.FindObjectOfType<ReadTaskData>();
        // Every distance table and expectdis is zeroed first, so the values checked below must
        // come from this run of the reader and not from the scene's set-up. The taxi's own level
        // rows have no expectdis to clear.
        foreach (expresstasklevel l in reader.Expinstance.exptaskleveldata) { System.Array.Clear(l.distance, 0, l.distance.Length); l.expectdis = 0; }
        foreach (Ubertasklevel l in reader.Uberinstance.ubertaskleveldata) { System.Array.Clear(l.distance, 0, l.distance.Length); l.expectdis = 0; }
        foreach (taxitasklevel l in reader.Taxiinstance.taxitaskleveldata) System.Array.Clear(l.distance, 0, l.distance.Length);
        foreach (Ubertasklevel l in reader.Taxiinstance.ubertaskleveldata) { System.Array.Clear(l.distance, 0, l.distance.Length); l.expectdis = 0; }
        foreach (takeouttasklevel l in reader.Takeinstance.takeouttaskleveldata) { System.Array.Clear(l.distance, 0, l.distance.Length); l.expectdis = 0; }
        reader.runFlag = true;
        // A single step does the whole read and clears runFlag.
        Engine.Step();
        Assert.False(reader.runFlag);
        expresstasklevel e4 = reader.Expinstance.exptaskleveldata[4];
        Assert.Equal(new float[] { 250, 350, 300, 400, 350, 450, 350, 450, 400, 500 }, Head(e4.distance, 10));
        Assert.Equal(1900f, e4.expectdis);
        Assert.Equal(new float[] { 150, 250, 250, 350 }, Head(reader.Expinstance.exptaskleveldata[0].distance, 4));
        Assert.Equal(new float[] { 200, 300, 450, 550 }, Head(reader.Uberinstance.ubertaskleveldata[4].distance, 4));
        Assert.Equal(750f, reader.Uberinstance.ubertaskleveldata[4].expectdis);
        Assert.Equal(new float[] { 100, 200, 200, 300 }, Head(reader.Taxiinstance.ubertaskleveldata[0].distance, 4));
        Assert.Equal(400f, reader.Taxiinstance.ubertaskleveldata[0].expectdis);
        Assert.Equal(new float[] { 400, 500 }, Head(reader.Taxiinstance.taxitaskleveldata[4].distance, 2));
        Assert.Equal(new float[] { 200, 300, 250, 350, 300, 400, 300, 400, 350, 450 }, Head(reader.Takeinstance.takeouttaskleveldata[4].distance, 10));
        Assert.Equal(400f, reader.Takeinstance.takeouttaskleveldata[0].expectdis);
    }

    /// <summary>
    /// Copies the first n elements so that only the head of each table is compared. It throws if a
    /// is shorter than n.
    /// </summary>
    static float[] Head(float[] a, int n) { float[] h = new float[n]; System.Array.Copy(a, h, n); return h; }
}
