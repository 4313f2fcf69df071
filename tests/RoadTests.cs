// The city's roads, route finding and the minimap, run in scene 2 as the host builds it;
// then the rules: shortest route and distance, the locator, MapCalController's walk.
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the city scene's road graph, route finding, minimap and pooled props through a test
/// host. Most facts boot scene 2 with City, then move the car, feed touches or call the game's
/// methods, step the engine and compare positions, routes and pool lists with hand-worked figures.
/// The helpers keep no state of their own: they read scene singletons (road list, minimap, route
/// finder) that City clears by reflection before each boot. ToMap and the expected positions use
/// one minimap unit per 5 m, with world x shifted by 200 and z by 100.
/// </summary>
public class RoadTests
{
    /// <summary>
    /// Road and P index the live road list, so they only mean something after scene 2 has been
    /// built.
    /// </summary>
    static RoadInfoNew Road(int i) { return roadInfoListNew.instance.roadList[i]; }
    static RoadPointNew P(int road, int index) { return Road(road).roadPointList[index]; }
    /// <summary>
    /// Map is looked up on every read, so each use sees the minimap of the scene that is loaded at
    /// that moment.
    /// </summary>
    static Minimap Map { get { return Object.FindObjectOfType<Minimap>(); } }

    /// <summary>
    /// Scene 2 reached the way the menu's Continue does it. While scene 2 has no car (the car is
    /// another part of the scene), the HUD minimap, which reads the car every frame, is held still.
    /// </summary>
    static void City(Quality quality = Quality.High)
    {
        // A new run of the program: no singleton of an earlier run is left.
        List<System.Type> types = new List<System.Type>(typeof(Minimap).Assembly.GetTypes());
        // The closed generic type is added by hand, because the open generic definitions that
        // GetTypes yields are skipped below.
        types.Add(typeof(MonoInstance<AudioController>));
        foreach (System.Type t in types)
        {
            // Only a public static field named instance is considered, and types with unbound
            // generic parameters are passed over, since a field on them cannot be set.
            System.Reflection.FieldInfo f = t.ContainsGenericParameters ? null : t.GetField("instance", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            // Only fields typed as a Unity Object are nulled, so other statics named instance keep
            // their values across facts.
            if (f != null && typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        }
        // The quality is settled before the boot, so the boot and the scene are built for that
        // quality.
        SetQuality(quality);
        // Each boot gets a new temporary file path, so nothing written by an earlier fact is read
        // back.
        Game.Boot(System.IO.Path.GetTempFileName());
        GameController.ModeTypeInit(GAMEMODE.FREE, 0, 0, 0);
        GameController.TaskInit(0, 0, new taskdata(), 0);
        GameController.CarInfoInit(100, 300, 12, Color.white);
        // Loading scene 0 with loadlevel set to 2 makes the loader go on to scene 2, as the menu's
        // Continue does.
        Loading.loadlevel = 2;
        Engine.LoadSceneNow(0);
        // At most 300 frames are stepped while waiting for scene 2, and the assert below fails the
        // fact if it never arrives.
        for (int i = 0; i < 300 && Application.loadedLevel != 2; i++) Engine.Step();
        Assert.Equal(2, Application.loadedLevel);
        Game.Do("wait 1");
    }

    /// <summary>High: 1280x720 with 2048/512 MB; Worst: 128/64 MB.</summary>
    static void SetQuality(Quality q)
    {
        Screen.width = 1280; Screen.height = 720;
        SystemInfo.systemMemorySize = q == Quality.Worst ? 128 : 2048;
        SystemInfo.graphicsMemorySize = q == Quality.Worst ? 64 : 512;
        // Clearing hasInit makes the next CurrentQuality read work out the quality again from the
        // memory sizes set just above.
        GlobalInf.hasInit = false;
        Assert.Equal(q, GlobalInf.CurrentQuality);
        // The memory sizes go back to the High figures once the quality has been read.
        SystemInfo.systemMemorySize = 2048; SystemInfo.graphicsMemorySize = 512;
    }

    static Findwayedit Finder()
    {
        // The prefab is spawned only when no finder exists yet, and the return relies on the
        // spawned object having set instance.
        if (Findwayedit.instance == null) Object.Instantiate(Resources.Load("graphdata/FindWayEdit"));
        return Findwayedit.instance;
    }

    static Vector3 ToMap(Vector3 world)
    {
        // Example: world (205, 0, 250) gives MinimapOrigin + (81, -398, 70), since (205 + 200) / 5
        // = 81 and (250 + 100) / 5 = 70.
        return RoadGrid.MinimapOrigin + new Vector3((world.x + 200) / 5, -398, (world.z + 100) / 5);
    }

    /// <summary>
    /// One engine step follows the new touches, so the scripts' per-frame input handling sees them
    /// in exactly one frame.
    /// </summary>
    static void Touch(params UnityEngine.Touch[] t) { Input.SetTouches(t); Engine.Step(); }
    static UnityEngine.Touch T(TouchPhase phase, Vector3 pos, Vector2 delta = default(Vector2))
    {
        // Only x and y of the screen point are kept, and the screen depth in z is dropped.
        return new UnityEngine.Touch { phase = phase, position = new Vector2(pos.x, pos.y), deltaPosition = delta };
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " got " + actual);
    }

    // ------------------------------------------------------------------ jobs

    [Fact]
    public void HudMinimapFollowsTheCarAndTurnsWithIt()
    {
        City();
        Transform car = PlayerCarController.instance.m_transform;
        car.position = new Vector3(250, 0, 300);
        car.eulerAngles = new Vector3(0, 90, 0);
        Game.Do("wait 1");
        Vector3 at = car.position;
        // Car at (250, 0, 300) gives the player marker (90, -396, 80).
        Vector3 expected = new Vector3((at.x + 200) / 5, -396, (at.z + 100) / 5);
        Near(expected, Map.minimapPlayer.transform.localPosition);
        // The map object follows the same x and z, but it sits at y -100.
        Near(new Vector3(expected.x, -100, expected.z), Map.miniMapObj.transform.localPosition);
        // The marker must match the car's heading to one decimal place, while the map object only
        // has to match to a whole degree.
        Assert.Equal(car.eulerAngles.y, Map.minimapPlayer.transform.localEulerAngles.y, 1);
        Assert.Equal(car.eulerAngles.y, Map.miniMapObj.transform.localEulerAngles.y, 0);
        car.eulerAngles = new Vector3(0, 180, 0);
        Engine.Step();
        // One frame after a 90° turn, the map must lie strictly between the old and new headings.
        // That shows it eases round instead of snapping.
        float halfway = Map.miniMapObj.transform.localEulerAngles.y;
        Assert.True(halfway > 90.5f && halfway < 179.5f, "the map eases round: " + halfway);
        Game.Do("wait 1");
        Assert.Equal(car.eulerAngles.y, Map.miniMapObj.transform.localEulerAngles.y, 0);
    }

    /// <summary>By typed commands in free roam: the big map's screen stands in for the HUD, takes a tap and goes back.</summary>
    [Fact]
    public void BigMapScreenTakesATapInPlaceOfTheHudByCommands()
    {
        // This fact reaches free roam through the menu's buttons rather than City, so it sets the
        // quality itself.
        SetQuality(Quality.High);
        TestKit.Played();
        TestKit.Do("tap classicmodeBtn", "wait 1", "tap uberbtn", "wait 1", "tap ContinueBtn", "wait 8");
        string before = MapLine();
        TestKit.Do("hold car_AccBtn", "wait 2", "release car_AccBtn");
        // Two seconds of acceleration must change the map line, which shows it tracks the moving
        // car.
        Assert.NotEqual(before, MapLine());
        Assert.DoesNotContain("minimapBackBtn", Game.Show());
        TestKit.Do("tap minimapBtn", "wait 1");
        Assert.Contains("minimapBackBtn: [tap]", Game.Show());
        // While the big map is open, the HUD's accelerator is inactive.
        Assert.False(TestKit.Active("car_AccBtn"));
        TestKit.Do("drag maparea 100 0", "drag maparea 0 0");
        // The backreferences make the route end where the flag is. The route must start at x 100
        // with y in 100..199.
        Assert.Matches(@"big map open; flag at \((\d+), (\d+)\); route \d+ points from \(100, 1\d\d\) to \(\1, \2\)", MapLine());
        TestKit.Do("tap minimapBackBtn", "wait 1.5");
        Assert.True(TestKit.Active("car_AccBtn"));
        Assert.DoesNotContain("minimapBackBtn", Game.Show());
    }

    /// <summary>
    /// Returns null when no line of the shown state starts with "map: ".
    /// </summary>
    static string MapLine() { return System.Array.Find(Game.Show().Split('\n'), l => l.StartsWith("map: ")); }

    [Fact]
    public void BigMapTapSetsFlagAndRouteThenPansZoomsAndCloses()
    {
        City();
        GameObject camObj = Object.FindObjectOfType<Minimap>().transform.Find("minimapCamera").gameObject;
        // The big map camera starts inactive and only comes on with the minimap button.
        Assert.False(camObj.activeSelf);
        PlayerCarController.instance.m_transform.position = new Vector3(150, 0, 103);
        GameUIControllerNew.instance.OnClickminimapBtn(null);
        Game.Do("wait 1");
        // Opening the big map stops time in the current mode.
        Assert.True(GameController.instance.curMode.timestop);
        Assert.True(camObj.activeInHierarchy);
        Camera cam = camObj.GetComponent<Camera>();
        Assert.Equal(60, cam.orthographicSize);

        // A tap beside road 16 (x 200, z 200..300): the flag stands there and the destination is set.
        Vector3 target = new Vector3(205, 0, 250);
        // The tap is made where the big map camera sees the target's minimap position.
        Vector3 screen = cam.WorldToScreenPoint(ToMap(target));
        Touch(T(TouchPhase.Began, screen));
        Touch(T(TouchPhase.Ended, screen));
        minimapCamera big = camObj.GetComponent<minimapCamera>();
        // The camera turns the tap back into world coordinates to within 0.2.
        Near(new Vector3(target.x, 0, target.z), big.tempworldpos, 0.2f);
        Transform flag = Map.clickflag;
        Assert.True(flag.gameObject.activeSelf);
        Near(new Vector3(ToMap(target).x, flag.position.y, ToMap(target).z), flag.position, 0.1f);
        Assert.Equal(flag.position.x, Map.curDesPos.x, 3);

        // The route line: from the car along the roads to the tap.
        Assert.True(Map.isDrawLinePath);
        Assert.Same(Road(16), Map.end.roadInfo);
        Vector3[] line = Map.linerenderer.positions;
        Assert.True(line.Length >= 3, "line points: " + line.Length);
        // Example: ToMap((200, 0, 250)) is origin + (80, -398, 70). The line's last point is that
        // road point raised by one unit.
        Near(ToMap(new Vector3(200, 0, 250)) + Vector3.up, line[line.Length - 1], 0.1f);     // the route ends on the road beside the tap

        // One finger pans the map; two fingers pinch: closer zooms out, apart zooms back in.
        Vector3 before = camObj.transform.localPosition;
        Touch(T(TouchPhase.Moved, new Vector3(640, 360, 0), new Vector2(-20, 0)));
        // A 20-pixel drag to the left moves the camera 10 units to the right, the opposite way at
        // half the scale.
        Assert.Equal(before.x + 10, camObj.transform.localPosition.x, 3);
        Touch(T(TouchPhase.Moved, new Vector3(400, 360, 0)), T(TouchPhase.Moved, new Vector3(900, 360, 0)));
        // The first two-finger frame only records the 500-pixel spread, so the size stays 60.
        Assert.Equal(60, cam.orthographicSize);
        Touch(T(TouchPhase.Moved, new Vector3(450, 360, 0)), T(TouchPhase.Moved, new Vector3(850, 360, 0)));
        Touch(T(TouchPhase.Moved, new Vector3(500, 360, 0)), T(TouchPhase.Moved, new Vector3(800, 360, 0)));
        // Pinching closer over two frames (spread 400, then 300) zooms out by 2 per frame: 60, 62,
        // 64.
        Assert.Equal(64, cam.orthographicSize);
        Touch(T(TouchPhase.Moved, new Vector3(400, 360, 0)), T(TouchPhase.Moved, new Vector3(900, 360, 0)));
        // Spreading back to 500 zooms in by one step, to 62.
        Assert.Equal(62, cam.orthographicSize);

        GameUIControllerNew.instance.OnClickminimapbackBtn(null);
        // Closing waits 1.5 s before the camera is checked as off and time as running again.
        Game.Do("wait 1.5");
        Assert.False(camObj.activeSelf);
        Assert.False(GameController.instance.curMode.timestop);
    }

    [Fact]
    public void ModesFindAPointAtARoadDistanceAndItsDistance()
    {
        City();
        RoadPointNew start = P(0, 0);
        // Above the lowest quality: the route finder made from its prefab, as GameController does.
        Findwayedit finder = Finder();
        // Five tries are made because the found point may differ between calls. Each must be 250
        // to 310 m away along the roads.
        for (int i = 0; i < 5; i++)
        {
            RoadPointNew found = finder.GetAroundPoint(start, 250);
            Assert.NotNull(found.roadInfo);
            float d = finder.GetDistance(start, found);
            Assert.InRange(d, 250f, 310f);
        }
        // The lowest: MapCalController's walk, 260 m east along the first road line.
        RoadPointNew walked = MapCalController.instance.GetAroundPointSmallPhone(start, 250);
        // Road 0 starts at (100, 100) with points 20 m apart, and road 2 starts at (300, 100). A
        // 260 m walk east ends at (360, 100), which is P(2, 3).
        Assert.Same(P(2, 3), walked);
        // The walk overshoots 250 to 260 because it stops at the first point at or beyond the
        // distance.
        Assert.Equal(260f, MapCalController.instance.GetDistanceSmallPhone(), 3);
        // The route finder agrees with the walk on the same two points.
        Assert.Equal(260f, finder.GetDistance(start, walked), 3);
    }

    [Fact]
    public void StreetLightHitAbove8FallsAndGoesBackToItsPoolAfter4s()
    {
        City();
        BuildingPool pool = GameObject.Find("streetlightpool").GetComponent<BuildingPool>();
        // At the start, every light spot has a light handed out by the pool.
        Assert.Equal(RoadGrid.LightSpots.Length, pool.enableList.Count);
        // The fast ball at 12 m/s is above the 8 threshold the fact's name gives, and the slow one
        // at 5 m/s is below it.
        GameObject fast = Ball(new Vector3(120, 1, 95), new Vector3(0, 0, -12));
        GameObject slow = Ball(new Vector3(160, 1, 92), new Vector3(0, 0, -5));
        Game.Do("wait 1");
        // Lights are picked out by their x position near each ball's lane.
        GameObject hit = pool.enableList.Find(l => l.transform.position.x < 121 && l.transform.position.x > 119);
        GameObject brushed = pool.enableList.Find(l => l.transform.position.x > 159 && l.transform.position.x < 161);
        Assert.NotNull(hit.GetComponent<Rigidbody>());
        // The hit light has a Rigidbody and has moved more than 1 m from its spot, while the
        // brushed one stays fixed on its spot.
        Assert.True((hit.transform.position - RoadGrid.LightSpots[0]).magnitude > 1, "knocked over: " + hit.transform.position);
        Assert.Null(brushed.GetComponent<Rigidbody>());
        Assert.Equal(RoadGrid.LightSpots[1], brushed.transform.position);
        // 3.5 s after the balls were made, the hit light is still shown, since it fell less than 4
        // s earlier.
        Game.Do("wait 2.5");
        Assert.True(hit.activeSelf);
        Game.Do("wait 1");
        // After 4.5 s the light has been returned, moved from the enabled list to the disabled
        // list.
        Assert.False(hit.activeSelf);
        Assert.Contains(hit, pool.disableList);
        Assert.DoesNotContain(hit, pool.enableList);
        Assert.True(brushed.activeSelf);
        // Handed out again it stands fixed, and knows its pool.
        Assert.Same(hit, pool.GetObj());
        Engine.Step();
        Assert.True(hit.activeSelf);
        Assert.Null(hit.GetComponent<Rigidbody>());
        Assert.Same(pool, hit.GetComponent<StreetLight>().objPool);
        Object.Destroy(fast); Object.Destroy(slow);
    }

    static GameObject Ball(Vector3 at, Vector3 velocity)
    {
        GameObject ball = new GameObject("ball");
        ball.transform.position = at;
        ball.AddComponent<SphereCollider>();
        Rigidbody rb = ball.AddComponent<Rigidbody>();
        // Without gravity, the ball keeps its set velocity along the ground.
        rb.useGravity = false;
        rb.velocity = velocity;
        return ball;
    }

    [Fact]
    public void EditorToolsPlaceAndCopyTheBlockMapsBuildings()
    {
        City();
        BlockMapDateNew map = VirtualminiMapController.instance.blockMap;
        BuildingPoolList pools = Object.FindObjectOfType<BuildingPoolList>();
        buildingpoolEdit edit = new GameObject("buildingpoolEdit").AddComponent<buildingpoolEdit>();
        edit.BMDN = map;
        edit.BPL = pools;
        // Setting isrun makes the tool place the block map's buildings in the next frame, and it
        // clears the flag itself.
        edit.isrun = true;
        Engine.Step();
        Assert.False(edit.isrun);
        BuildingInfo info = map.GetBlockDate(new Vector3(250, 0, 250)).buildingList[0];
        // The placed building is found by its position in the pool that info.index names.
        GameObject placed = pools.poolList[info.index].enableList.Find(b => (b.transform.position - info.position).sqrMagnitude < 0.01f);
        Assert.NotNull(placed);
        Assert.True(placed.activeInHierarchy);
        Assert.Equal(info.rotation.y, placed.transform.eulerAngles.y, 2);
        // Nine buildings in all are handed out from the first two pools.
        Assert.Equal(9, pools.poolList[0].enableList.Count + pools.poolList[1].enableList.Count);

        // The target block map is built as an empty grid of Blocks by Blocks blocks for the copy
        // to fill.
        BlockMapDateNew target = new GameObject("target").AddComponent<BlockMapDateNew>();
        target.blockLine = new BlockLineNew[RoadGrid.Blocks];
        for (int i = 0; i < RoadGrid.Blocks; i++)
        {
            target.blockLine[i] = new BlockLineNew { blockLine = new BlockDateNew[RoadGrid.Blocks] };
            for (int j = 0; j < RoadGrid.Blocks; j++) target.blockLine[i].blockLine[j] = new BlockDateNew();
        }
        CopyBuildingInfo copy = new GameObject("copy").AddComponent<CopyBuildingInfo>();
        copy.source = map;
        copy.target = target;
        copy.runFlag = true;
        Engine.Step();
        // The copy puts the same BuildingInfo object into the target, not a clone, and a block
        // with no buildings stays empty.
        Assert.Same(info, target.GetBlockDate(new Vector3(250, 0, 250)).buildingList[0]);
        Assert.Empty(target.blockLine[0].blockLine[0].buildingList);
    }

    [Fact]
    public void PedestriansComeOntoTheSidewalksAroundTheCar()
    {
        // The seed is fixed before the boot, so pedestrian spawning takes the same course on each
        // run.
        Random.InitState(5);
        City();
        PlayerCarController.instance.m_transform.position = new Vector3(150, 0, 100);
        // A copy of the list is walked because recycling takes AIs out of the enabled list.
        foreach (AIController old in NPCPoolController.instance.enableAIList.ToArray()) NPCPoolController.instance.RecycleAI(old);
        Game.Do("wait 4");
        List<AIController> walking = NPCPoolController.instance.enableAIList;
        int cap = VirtualminiMapController.instance.blockMap.GetBlockDate(new Vector3(150, 0, 100)).maxAINum;
        // Four seconds on, at least one pedestrian walks, and no more than the block's cap.
        Assert.InRange(walking.Count, 1, cap);
        foreach (AIController ai in walking)
        {
            Assert.NotNull(ai.curRoadPoint.roadInfo);
            Vector3 d = ai.transform.position - PlayerCarController.instance.m_transform.position;
            // Each pedestrian is, on the ground plane, within the spawn distance plus the widest
            // sidewalk plus 10 m of the car.
            Assert.True(new Vector3(d.x, 0, d.z).magnitude < CitySenceController.instance.npcProduceDistance + RoadGrid.SideWalkMax + 10);
        }
    }

    // ------------------------------------------------------------------ rules

    [Fact]
    public void ShortestRouteAndDistanceOnTheGrid()
    {
        City();
        Findwayedit finder = Finder();
        RoadPointNew a = P(0, 2), b = P(16, 3);     // (140, 100) and (200, 260)
        // Worked: 60 m east from (140, 100) to the crossing at (200, 100), then 160 m north to
        // (200, 260), gives 220 m in either direction.
        Assert.Equal(220f, finder.GetDistance(a, b), 3);
        Assert.Equal(220f, finder.GetDistance(b, a), 3);
        Assert.Equal(0f, finder.GetDistance(a, a));
        List<RoadPointNew> path = finder.Getpath(a, b);
        Assert.Same(a, path[0]);
        Assert.Same(b, path[path.Count - 1]);
        float along = 0;
        for (int i = 1; i < path.Count; i++)
        {
            bool linked = false;
            // Each step of the path must be one of the previous point's links.
            for (int k = 0; k < path[i - 1].linkPoint.Length; k++) linked |= path[i - 1].GetLinkPoint(k) == path[i];
            Assert.True(linked);
            along += Vector3.Distance(path[i - 1].position, path[i].position);
        }
        Assert.Equal(220f, along, 3);
        // It leaves road 0 by its higher end and enters road 16 by its lower end.
        Assert.Equal(new Vector2(1, 0), finder.FindTwoWayShortCrosspoint(a, b));
        // Both ways the route leaves by the lower end: road 0 at x 100 (80 m west), then north 60
        // m along road 12.
        Assert.Equal(new Vector2(0, 0), finder.FindTwoWayShortCrosspoint(P(0, 4), P(12, 3)));   // (180, 100) to (100, 160)
        Assert.Equal(new Vector2(0, 1), finder.FindTwoWayShortCrosspoint(P(3, 1), P(12, 3)));   // (120, 200) to (100, 160)
        // Worked: 20 m west from (120, 200) to (100, 200), then 40 m south to (100, 160), gives 60
        // m.
        Assert.Equal(60f, finder.GetDistance(P(3, 1), P(12, 3)), 3);
    }

    [Fact]
    public void LocatorFindsTheSegmentAtACrossingAndBetweenPoints()
    {
        City();
        VirtualminiMapController vm = VirtualminiMapController.instance;
        vm.GetPlayerLocation(new Vector3(145, 0, 103));
        // (145, 0, 103) lies between (140, 100) and (160, 100). The 3 m sideways offset is
        // ignored, leaving 5 m from the nearer point, point1.
        Assert.Same(P(0, 2), vm.playerLocation.point1);
        Assert.Same(P(0, 3), vm.playerLocation.point2);
        Assert.Equal(5f, vm.playerLocation.distanceFromPoint1, 3);
        vm.GetPlayerLocation(new Vector3(200, 0, 253));
        // On road 16, (200, 253) is 7 m from (200, 260), so that nearer point is point1 and (200,
        // 240) is point2.
        Assert.Same(P(16, 3), vm.playerLocation.point1);
        Assert.Same(P(16, 2), vm.playerLocation.point2);
        Assert.Equal(7f, vm.playerLocation.distanceFromPoint1, 3);

        vm.GetTargetLocation(new Vector3(201, 0, 199));
        // A target 1 m beside the crossing at (200, 200) is placed on a road segment there, with
        // targetFlag left false.
        Assert.False(vm.targetFlag);
        Near(new Vector3(200, 0, 200), vm.targetLocation.point1.position);
        RoadPointNew p1 = vm.targetLocation.point1, p2 = vm.targetLocation.point2;
        Assert.Same(p1.roadInfo, p2.roadInfo);
        // point1 and point2 are neighbours on one road, PointStep apart.
        Assert.Equal(RoadGrid.PointStep, Vector3.Distance(p1.position, p2.position), 3);
        Assert.True(vm.targetLocation.distanceFromPoint1 < 1.5f);
        // In the middle of a block the nearest road is still found.
        vm.GetTargetLocation(new Vector3(150, 0, 165));
        Assert.False(vm.targetFlag);
        Assert.Same(Road(3), vm.targetLocation.point1.roadInfo);
    }

    [Fact]
    public void SmallPhoneWalkGoesStraightOverCrossingsAndTurnsAtTheEdge()
    {
        City(Quality.Worst);
        MapCalController cal = MapCalController.instance;
        // From the west end of road 2 (300, 100): 100 m east to the corner, then north.
        RoadPointNew end = cal.GetAroundPointSmallPhone(P(2, 0), 200);
        Near(new Vector3(400, 0, 200), end.position);
        Assert.Equal(200f, cal.GetDistanceSmallPhone(), 3);
        // Just past a distance: the first point at or beyond it.
        end = cal.GetAroundPointSmallPhone(P(0, 0), 105);
        Near(new Vector3(220, 0, 100), end.position);
        Assert.Equal(120f, cal.GetDistanceSmallPhone(), 3);
        // Every crossing end skips the same-spot links (roadDistance 0) and has somewhere to go.
        foreach (RoadInfoNew road in roadInfoListNew.instance.roadList)
        {
            Assert.True(road.roadPointList.Length >= 6);
            foreach (RoadPointNew p in road.roadPointList)
            {
                int onward = 0;
                for (int k = 0; k < p.linkPoint.Length; k++)
                    if (p.roadDistance[k] != 0) onward++;
                    else Assert.Equal(p.position, p.GetLinkPoint(k).position);
                // Leaving out same-spot links, every point still has at least two links that lead
                // somewhere.
                Assert.True(onward >= 2);
            }
        }
        // A task point found by the walk has guest spots beside its road (six points: one pair).
        VirtualminiMapController.instance.GetPlayerLocation(end.position);
        List<PosInfo> spots = cal.GetGuestPos();
        Assert.Equal(2, spots.Count);
        // Each of the two spots stands 13 m from the midpoint of the road's third and fourth
        // points.
        Assert.Equal(13f, Vector3.Distance(spots[0].pos, (end.roadInfo.roadPointList[2].position + end.roadInfo.roadPointList[3].position) * 0.5f), 3);
        // A dead end whose only link is one that walks skip (roadDistance 0): the walk stops there.
        RoadInfoNew spur = new GameObject("spur").AddComponent<RoadInfoNew>();
        spur.roadPointList = new RoadPointNew[2];
        for (int i = 0; i < 2; i++)
            spur.roadPointList[i] = new RoadPointNew { position = new Vector3(0, 0, 10 * i), roadInfo = spur, roadDistance = new float[] { 10 - 10 * i },
                linkPoint = new[] { new LinkPointInfo { road = spur, pointIndex = 1 - i } } };
        // The walk runs on a task with a 5 s limit, so a walk that never stops fails the fact
        // instead of hanging it.
        System.Threading.Tasks.Task<RoadPointNew> walk = System.Threading.Tasks.Task.Run(() => cal.GetAroundPointSmallPhone(spur.roadPointList[0], 100));
        Assert.True(walk.Wait(5000));
        // The walk halts at point 1 after 10 m, short of the 100 m asked for.
        Assert.Same(spur.roadPointList[1], walk.Result);
        Assert.Equal(10f, cal.GetDistanceSmallPhone(), 3);
    }
}
