// Pedestrians walk, idle, die when hit; the pools and ragdolls; the hit limit. The city
// is reached as the menu reaches it; the tests bring pedestrians out through GetNPC on a small ring
// road far from the city, and hit them with the city's car, its own driving off and its speed set.
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

public class PeopleTests : System.IDisposable
{
    /// <summary>
    /// The ring road is built here, far from the city's own roads and pedestrians.
    /// </summary>
    static readonly Vector3 Far = new Vector3(3000, 0, 3000);
    static NPCPoolController Pool { get { return NPCPoolController.instance; } }
    static GameModeController Mode { get { return GameController.instance.curMode; } }

    public void Dispose()
    {
        // These restore the screen, memory, init flag, audio flags and taxi-call flag that City
        // and the guest tests change.
        Screen.width = 1280; Screen.height = 720; SystemInfo.systemMemorySize = 2048; SystemInfo.graphicsMemorySize = 512;
        GlobalInf.hasInit = false;
        GlobalInf.ismusic = true; GlobalInf.issfx = true;
        GuestAnimation.iscalltaxi = true;
    }

    /// <summary>A new run in the city in mode, on a device of quality q (kept until Dispose); unless spawner, the city's spawner is stopped and the pool emptied.</summary>
    static void City(Quality q = Quality.High, GAMEMODE mode = GAMEMODE.FREE, bool spawner = false)
    {
        // Each public static "instance" field that is not readonly and is declared on its own
        // non-generic type is cleared, so no object from an earlier run stays reachable.
        foreach (System.Type t in typeof(AIController).Assembly.GetTypes())
        {
            FieldInfo f = t.GetField("instance", BindingFlags.Public | BindingFlags.Static);
            if (f != null && !f.IsInitOnly && !t.ContainsGenericParameters && f.DeclaringType == t) f.SetValue(null, null);
        }
        // MonoInstance<T> is generic and is skipped by the loop above, so its audio instance is
        // cleared by hand.
        MonoInstance<AudioController>.instance = null;
        // Quality is chosen through the reported memory: High 2048, Medium 1024, Low 256, and
        // anything else 128. Graphics memory is a quarter of that.
        int mem = q == Quality.High ? 2048 : q == Quality.Medium ? 1024 : q == Quality.Low ? 256 : 128;
        SystemInfo.systemMemorySize = mem; SystemInfo.graphicsMemorySize = mem / 4;
        GlobalInf.hasInit = false;
        Assert.Equal(q, GlobalInf.CurrentQuality);
        // The default memory is restored once quality has been read, and the chosen quality still
        // holds.
        SystemInfo.systemMemorySize = 2048; SystemInfo.graphicsMemorySize = 512;
        GlobalInf.issfx = true;
        GameController.ModeTypeInit(mode, 0, 600, 0);
        GameController.TaskInit(0, 0, new taskdata(), 0);
        GameController.CarInfoInit(120, 300, 12, Color.white);
        // A new temporary prefs file gives each run an empty save.
        string prefs = System.IO.Path.GetTempFileName();
        Game.Boot(prefs);
        Loading.loadlevel = 2;
        Engine.LoadSceneNow(0);
        Game.Do("wait 5");
        Assert.Equal(2, Application.loadedLevel);
        if (spawner) return;
        if (CitySenceController.instance != null) CitySenceController.instance.enabled = false;
        // A copy of the list is walked, because recycling moves each pedestrian out of
        // enableAIList.
        foreach (AIController ai in Pool.enableAIList.ToArray()) Pool.RecycleAI(ai);
    }

    /// <summary>The city's car at pos facing +z, its own driving off: it moves only as the test moves it.</summary>
    static PlayerCarController Car(Vector3 pos)
    {
        PlayerCarController car = PlayerCarController.instance;
        // With the controller disabled, the car moves only when a test sets its position or
        // velocity.
        car.enabled = false;
        car.transform.position = pos;
        car.transform.rotation = Quaternion.identity;
        return car;
    }

    /// <summary>Drives the car at speed (km/h, signed) from 4 units behind target along +z, for the given seconds.</summary>
    static void Hit(PlayerCarController car, Transform target, float speed, float seconds = 0.3f)
    {
        // The car starts 4 units south of the target and facing +z.
        car.transform.position = target.position - new Vector3(0, 0, 4);
        // currentSpeed is the value the kill check reads (KillSpeeds). It is separate from the
        // body's velocity, which only brings the car into contact.
        car.currentSpeed = speed;
        car.rigidbody.velocity = new Vector3(0, 0, 10);
        // The invariant culture keeps the decimal point, as in "0.3", whatever the machine's
        // locale.
        Game.Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Zeroing the velocity leaves the car where the contact left it.
        car.rigidbody.velocity = Vector3.zero;
    }

    /// <summary>A ring road at Far: four points round a 20-unit square, each linked to both neighbours; sidewalks 4 to 5 out.</summary>
    static RoadPointNew[] Ring()
    {
        RoadInfoNew road = new GameObject("testroad").AddComponent<RoadInfoNew>();
        road.minSideWalkDis = 4;
        road.maxSideWalkDis = 5;
        Vector3[] c = { new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(20, 0, 20), new Vector3(0, 0, 20) };
        road.roadPointList = new RoadPointNew[4];
        for (int i = 0; i < 4; i++)
        {
            RoadPointNew p = new RoadPointNew();
            p.position = Far + c[i];
            // Each point's forward runs from the previous corner to the next one: for point 0,
            // (20,0,0) − (0,0,20) normalises to (0.707, 0, −0.707).
            p.forward = (c[(i + 1) % 4] - c[(i + 3) % 4]).normalized;
            // Up × forward = (f.z, 0, −f.x). For point 0 that is (−0.707, 0, −0.707), pointing out
            // of the square, which is where the sidewalks lie.
            p.right = Vector3.Cross(Vector3.up, p.forward);
            p.roadInfo = road;
            // Each point links to its previous and its next neighbour, and both links are 20 long,
            // the side of the square.
            p.linkPoint = new[] { new LinkPointInfo { road = road, pointIndex = (i + 3) % 4 }, new LinkPointInfo { road = road, pointIndex = (i + 1) % 4 } };
            p.roadDistance = new float[] { 20, 20 };
            road.roadPointList[i] = p;
        }
        return road.roadPointList;
    }

    /// <summary>GetNPC as the city calls it; the pedestrian that came out, or null.</summary>
    static AIController Spawn(RoadPointNew cur, RoadPointNew pre, Vector3 pos)
    {
        int n = Pool.enableAIList.Count;
        Pool.GetNPC(cur, pre, pos);
        // GetNPC appends to enableAIList, so a longer list means the new pedestrian is at index n.
        return Pool.enableAIList.Count > n ? Pool.enableAIList[n] : null;
    }

    /// <summary>A pedestrian standing idle at Far + offset beside the ring's first point.</summary>
    static AIController Idle(RoadPointNew[] ring, Vector3 offset)
    {
        // The pedestrian heads from ring[0] towards ring[1].
        AIController ai = Spawn(ring[1], ring[0], Far + offset);
        // The pedestrian is forced idle so it stands where a Hit can find it. The short wait lets
        // the state take effect.
        ai.ChangeState(AISTATE.IDLE);
        Game.Do("wait 0.1");
        return ai;
    }

    /// <summary>
    /// Both the flag and the state are required, so a pedestrian that is only flagged does not
    /// count as dead.
    /// </summary>
    static bool Dead(AIController ai) { return ai.dieFlag && ai.curState.stateName == AISTATE.DIE; }
    /// <summary>
    /// Only the horizontal speed is measured, so falling or settling does not count as walking.
    /// </summary>
    static float Flat(Vector3 v) { return new Vector3(v.x, 0, v.z).magnitude; }

    // ---------------------------------------------------------------- the jobs
    [Fact]
    public void PedestriansWalkPointToPointStandIdleAndGoBackWhenTheCarIsFar()
    {
        City();
        Random.InitState(1);
        // 35 units from the ring's centre at (10, 10), the car is near enough to keep the walkers
        // out.
        PlayerCarController car = Car(Far + new Vector3(10, 0, 45));
        RoadPointNew[] ring = Ring();
        AIController[] ais = new AIController[4];
        // Walker i starts 4.5 units out from corner i, inside the 4 to 5 sidewalk band, and heads
        // for the next corner.
        for (int i = 0; i < 4; i++) ais[i] = Spawn(ring[(i + 1) % 4], ring[i], ring[i].position + ring[i].right * 4.5f);
        foreach (AIController ai in ais)
        {
            Assert.True(ai.gameObject.activeInHierarchy);
            Assert.Same(Pool.transform, ai.transform.parent);
            Assert.Same(ai.skinappearmat, ai.skinObj.renderer.sharedMaterial);
        }
        int[] passed = new int[4];
        bool idled = false, walked = false;
        RoadPointNew[] last = new RoadPointNew[4];
        // 1800 engine steps, with all four walkers checked after each one.
        for (int f = 0; f < 60 * 30; f++)
        {
            Engine.Step();
            for (int i = 0; i < 4; i++)
            {
                AIController ai = ais[i];
                if (ai.curRoadPoint != last[i])
                {
                    // A point counts as passed on its cross line only (either way along the road).
                    if (last[i] != null) Assert.True(Mathf.Abs(Vector3.Dot(ai.transform.position - last[i].position, last[i].forward)) < 1.1f);
                    passed[i]++;
                    last[i] = ai.curRoadPoint;
                }
                float v = Flat(ai.rigidbody.velocity);
                // Only states past 0.5 s are checked, so the change between idle and walk is not
                // measured.
                if (ai.curState.stateName == AISTATE.IDLE && ai.curState.sumTime > 0.5f)
                {
                    Assert.Equal(0f, v, 3);
                    Assert.True(ai.anima.IsPlaying(ai.idleState.animaClip[ai.idleState.animaIndex].name));
                    idled = true;
                }
                if (ai.curState.stateName == AISTATE.WALK && ai.curState.sumTime > 0.5f)
                {
                    // Walking runs at the walk state's set speed, to two decimals.
                    Assert.Equal(ai.walkState.speed, v, 2);
                    Assert.True(ai.anima.IsPlaying("walk"));
                    walked = true;
                }
                // The corners lie about 14.1 from the centre, and a sidewalk adds at most 5, so 25
                // allows for drift while still catching a walker that leaves.
                Assert.True((ai.transform.position - (Far + new Vector3(10, 0, 10))).magnitude < 25f);
            }
        }
        Assert.True(idled && walked);
        foreach (AIController ai in ais) Assert.Same(ai.skinNormalMat, ai.skinObj.renderer.sharedMaterial);
        // The count includes the first point each walker is given, so 3 means at least two points
        // passed.
        foreach (int n in passed) Assert.True(n >= 3, "each walker passed at least two road points");
        // Moving the car 190 units from the centre takes every walker beyond the recycle distance.
        car.transform.position = Far + new Vector3(10, 0, 200);
        Game.Do("wait 1.2");
        foreach (AIController ai in ais)
        {
            Assert.False(ai.gameObject.activeInHierarchy);
            Assert.Contains(ai, Pool.disableAIList);
        }
        Assert.Empty(Pool.enableAIList);
    }

    [Fact]
    public void HittingAPedestrianFastKillsItIntoARagdollWithTheCrashSound()
    {
        City();
        PlayerCarController car = Car(Far);
        // The pedestrian stands 5 units south of the ring's first corner.
        AIController ai = Idle(Ring(), new Vector3(0, 0, -5));
        Vector3 head = ai.anima.transform.Find("hips/spine/head").localPosition;
        Hit(car, ai.transform, 35);
        Assert.True(Dead(ai));
        Assert.Equal(1, Mode.CrashPersonNum);
        Assert.True(MonoInstance<AudioController>.instance.CarCrashHuman.isPlaying);
        Assert.Same(RagDollPool.instance.npcRagdollList[ai.ragdollindex], ai.ragDollObj);
        Assert.Same(ai.transform, ai.ragDollObj.transform.parent);
        Assert.True(ai.ragDollObj.activeInHierarchy);
        Assert.False(ai.anima.gameObject.activeSelf);
        Assert.Equal(head, ai.ragDollObj.transform.Find("hips/spine/head").localPosition);
        // The dead pedestrian's collider is turned off, so the body no longer blocks the car.
        Assert.False(ai.collider.enabled);
    }

    [Fact]
    public void HittingAGuestRecipientOrKeyPersonKillsThem()
    {
        City();
        PlayerCarController car = Car(Far);
        // The three guests stand 10 units apart, so each Hit meets only its own target.
        GuestAnimation guest = Guest<GuestAnimation>(Far + new Vector3(10, 0, 0));
        DesMan recipient = Guest<DesMan>(Far + new Vector3(20, 0, 0), 5);
        ExpressMan courier = Guest<ExpressMan>(Far + new Vector3(30, 0, 0));
        courier.iskuaidi = true;
        GuestAnimation.iscalltaxi = false;
        Game.Do("wait 0.1");
        // Speed 6 is enough to kill a guest; a street pedestrian needs more than 30 (KillSpeeds).
        Hit(car, guest.transform, 6, 0.2f);
        Assert.True(guest.isDie);
        Assert.Same(RagDollPool.instance.npcRagdollList[4], guest.ragDollObj);
        Assert.True(guest.ragDollObj.activeInHierarchy && !guest.anima.gameObject.activeSelf);
        Assert.Equal(1, Mode.CrashPersonNum);
        Assert.True(Mode.timestop);
        Hit(car, recipient.transform, 6, 0.2f);
        Assert.True(recipient.isDie);
        Assert.Same(RagDollPool.instance.npcRagdollList[5], recipient.ragDollObj);
        Assert.True(recipient.ragDollObj.activeInHierarchy && !recipient.anima.gameObject.activeSelf);
        // Killing the recipient ends the task: the car's state becomes GAMEOVER.
        Assert.Equal(PLAYERCARSTATE.GAMEOVER, PlayerCarState.instance.CurrentState);
        // The courier is hit in reverse at −6, and as the key person it gets the courier ragdoll.
        Hit(car, courier.transform, -6, 0.2f);
        Assert.True(courier.isDie);
        Assert.Same(RagDollPool.instance.kuaidiRagdoll, courier.ragDollObj);
        Assert.True(courier.ragDollObj.activeInHierarchy && !courier.boot.gameObject.activeSelf);
        Game.Do("wait 2.2");
        Assert.Contains("You killed the key person!", Game.Show());
    }

    /// <summary>A taxi guest, parcel recipient or key person, as the city places them, with its model from People.Body.</summary>
    static T Guest<T>(Vector3 pos, int ragdoll = 4) where T : MonoBehaviour
    {
        int layer = LayerMask.NameToLayer("NPC");
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.layer = layer;
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        go.AddComponent<Rigidbody>();
        T g = go.AddComponent<T>();
        Animation anim = People.AnimatedBody(go.transform, "model", layer);
        GameObject ring = new GameObject("ringflag");
        ring.transform.SetParent(go.transform, false);
        // Public fields of T are matched by name. Types that lack a field are skipped, and
        // ringflag gets either the object or its transform, whichever its type asks for.
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.Name == "anima") f.SetValue(g, anim);
            if (f.Name == "boot") f.SetValue(g, anim.transform);
            if (f.Name == "ringflag") f.SetValue(g, f.FieldType == typeof(GameObject) ? (object)ring : ring.transform);
            if (f.Name == "boxmesh") f.SetValue(g, ring.AddComponent<MeshRenderer>());
            if (f.Name == "ragdollnum") f.SetValue(g, ragdoll);
        }
        go.SetActive(true);
        return g;
    }

    [Fact]
    public void FiveHitsCountDownTheLabelAndEndTheRound()
    {
        City();
        PlayerCarController car = Car(Far);
        RoadPointNew[] ring = Ring();
        for (int i = 0; i < 5; i++)
        {
            // The pedestrians stand 8 units apart, and each is hit at 35, above the kill speed.
            Hit(car, Idle(ring, new Vector3(i * 8, 0, -5)).transform, 35);
            // The label counts the hits still allowed: "4/5" after the first, and "0/5" after the
            // fifth.
            Assert.Equal(5 - (i + 1) + "/5", GameController.instance.crashpersonlabel.text);
        }
        Game.Do("wait 0.5");
        Assert.Contains("You hit too many people!", Game.Show());
        Assert.True(Mode.timestop);
        // The round's end for too many hits stands in place of the no-hit achievement's failed
        // text.
        Assert.DoesNotContain("No NPC hit!", Game.Show());
    }

    [Fact]
    public void AKilledGuestEndsTheRideWithItsFailureScreen()
    {
        City(Quality.High, GAMEMODE.UBER);
        PlayerCarController car = Car(Far);
        GuestAnimation guest = Guest<GuestAnimation>(Far + new Vector3(10, 0, 0));
        GuestAnimation.iscalltaxi = false;
        // The guest is handed to the ride's controller, and the car is put in the UBER state, as
        // for a ride in progress.
        UberModeController.instance.guestanima = guest;
        PlayerCarState.instance.CurrentState = PLAYERCARSTATE.UBER;
        Hit(car, guest.transform, 6, 0.2f);
        Game.Do("wait 2");
        Assert.Contains("You killed the key person!", Game.Show());
    }

    [Fact]
    public void TheFirstHitAndCrashOfATaskShowTheFailedAchievements()
    {
        City(Quality.High, GAMEMODE.EXPRESS);
        PlayerCarController car = Car(Far);
        Hit(car, Idle(Ring(), new Vector3(0, 0, -5)).transform, 35);
        Game.Do("wait 0.2");
        Assert.Contains("No NPC hit!", Game.Show());
        // A car crash is counted directly, without driving into anything.
        Mode.CrashCarNum++;
        Game.Do("wait 0.2");
        Assert.Contains("No car rubbed!", Game.Show());
    }

    [Fact]
    public void PedestriansComeOutNearTheCarUpToTheCap()
    {
        // At Low quality, with the city's spawner running, at most 7 pedestrians come out (see
        // CapFollowsTheDeviceQuality).
        City(Quality.Low, GAMEMODE.FREE, true);
        Game.Do("wait 10");
        Vector3 car = PlayerCarController.instance.m_transform.position;
        Assert.InRange(Pool.enableAIList.Count, 1, 7);
        foreach (AIController ai in Pool.enableAIList) Assert.True((ai.transform.position - car).sqrMagnitude <= Pool.NPCRecycleDIstance);
    }

    // ---------------------------------------------------------------- the rules
    [Fact]
    public void EveryBodyHasItsRagdollsBones()
    {
        City();
        RagDollPool pool = RagDollPool.instance;
        // Each pedestrian prefab is checked against the ragdoll its ragdollindex selects.
        foreach (AIController ai in Pool.npcObjPrefabs) SameBones(ai.anima.transform, pool.GetNpcRagdoll(ai.ragdollindex));
        foreach (GameObject go in Engine.SceneObjects())
        {
            // Each guest, recipient and key person in the scene is checked against the ragdoll it
            // would get.
            foreach (GuestAnimation g in go.GetComponents<GuestAnimation>()) SameBones(g.anima.transform, pool.GetGuestRagdoll(g.ragdollnum));
            foreach (DesMan d in go.GetComponents<DesMan>()) SameBones(d.anima.transform, pool.GetGuestRagdoll(d.ragdollnum));
            foreach (ExpressMan e in go.GetComponents<ExpressMan>()) SameBones(e.boot, pool.GetkeypersonRagdoll(e.iskuaidi));
        }
    }

    /// <summary>SetChildPos pairs children by index: the trees must have one shape (a ragdoll out of range means the "die" clip).</summary>
    static void SameBones(Transform body, GameObject ragdoll)
    {
        // A null ragdoll is skipped, because such a body plays the "die" clip instead.
        if (ragdoll != null) Assert.Equal(Shape(body), Shape(ragdoll.transform));
    }

    static string Shape(Transform t)
    {
        string s = "(";
        // Only the nesting is compared, not the names: a root with two leaf children gives
        // "(()())".
        foreach (Transform c in t) s += Shape(c);
        return s + ")";
    }

    [Fact]
    public void KillSpeeds()
    {
        City();
        PlayerCarController car = Car(Far);
        RoadPointNew[] ring = Ring();
        AIController a = Idle(ring, new Vector3(0, 0, -5)), b = Idle(ring, new Vector3(10, 0, -5)), c = Idle(ring, new Vector3(20, 0, -5)), d = Idle(ring, new Vector3(30, 0, -5));
        // An impact at 30 does not kill.
        Hit(car, a.transform, 30);
        Assert.False(Dead(a));
        car.currentSpeed = 40;
        Game.Do("wait 0.1");
        Assert.False(Dead(a));
        car.currentSpeed = 41;
        Game.Do("wait 0.1");
        Assert.True(Dead(a), "pressing on above 40 kills");
        // On impact, 30.5 already kills, so the impact threshold sits just above 30.
        Hit(car, b.transform, 30.5f);
        Assert.True(Dead(b));
        Hit(car, c.transform, -31);
        Assert.True(Dead(c), "reversing counts too");
        Hit(car, d.transform, 25);
        car.transform.position = Far + new Vector3(30, 0, 20);
        Game.Do("wait 0.2");
        car.currentSpeed = 50;
        Game.Do("wait 0.2");
        Assert.False(Dead(d), "a car that drove off no longer presses");
        // Three deaths: a, b and c.
        Assert.Equal(3, Mode.CrashPersonNum);
    }

    [Fact]
    public void IdleLastsThreeSecondsAndTheDeadGoBackAfterThree()
    {
        City();
        PlayerCarController car = Car(Far);
        RoadPointNew[] ring = Ring();
        AIController ai = Idle(ring, new Vector3(0, 0, -5));
        Vector3 at = ai.transform.position;
        Game.Do("wait 2.7");
        Assert.Equal(AISTATE.IDLE, ai.curState.stateName);
        Assert.Equal(0f, (ai.transform.position - at).magnitude, 3);
        Game.Do("wait 0.4");
        Assert.Equal(AISTATE.WALK, ai.curState.stateName);
        Game.Do("wait 0.5");
        Assert.True((ai.transform.position - at).magnitude > 0.3f);

        Hit(car, ai.transform, 35);
        GameObject ragdoll = ai.ragDollObj;
        Game.Do("wait 2.6");
        Assert.True(ai.gameObject.activeSelf && Dead(ai));
        Game.Do("wait 0.6");
        Assert.False(ai.gameObject.activeSelf);
        Assert.Contains(ai, Pool.disableAIList);
        // Recycling drops the ragdoll reference and puts the ragdoll back, inactive, under the
        // pool.
        Assert.Null(ai.ragDollObj);
        Assert.Same(RagDollPool.instance.transform, ragdoll.transform.parent);
        Assert.False(ragdoll.activeSelf);

        // The car's speed is zeroed so the respawned pedestrian is not killed again by the car
        // that stands there.
        car.currentSpeed = 0;
        Pool.disableAIList.Remove(ai);
        Pool.disableAIList.Insert(0, ai);
        AIController again = Spawn(ring[1], ring[0], Far + new Vector3(0, 0, -5));
        Assert.Same(ai, again);
        Assert.False(again.dieFlag);
        // A reused pedestrian comes back alive, with its collider and animated body on again.
        Assert.True(again.collider.enabled && again.anima.gameObject.activeSelf);
    }

    [Fact]
    public void WalkersGoBackBeyondTwiceTheProduceDistance()
    {
        City();
        // The recycle distance is 3600, the square of 60, which is twice the 30 in the expression.
        Assert.Equal(30f * 30f * 4f, Pool.NPCRecycleDIstance);
        PlayerCarController car = Car(Far);
        AIController ai = Idle(Ring(), new Vector3(0, 0, -5));
        car.transform.position = ai.transform.position + new Vector3(0, 0, 59);
        Game.Do("wait 1.2");
        Assert.True(ai.gameObject.activeSelf);
        car.transform.position = ai.transform.position + new Vector3(0, 0, 61);
        Game.Do("wait 1.2");
        Assert.False(ai.gameObject.activeSelf);
        Assert.Contains(ai, Pool.disableAIList);
    }

    [Fact]
    public void CapFollowsTheDeviceQuality()
    {
        foreach (var cap in new[] { (Quality.Worst, 5), (Quality.Low, 7), (Quality.Medium, 10), (Quality.High, 15) })
        {
            City(cap.Item1);
            Car(Far);
            RoadPointNew[] ring = Ring();
            // Twenty spawns on a 6-unit grid of 5 by 4, spaced beyond the 5-unit overlap test in
            // NoWalkerComesOutOnTopOfAnother.
            for (int i = 0; i < 20; i++) Spawn(ring[1], ring[0], Far + new Vector3(i % 5 * 6, 0, i / 5 * 6));
            Assert.Equal(cap.Item2, Pool.CurPhonetypeAINum);
            // The cap limits every pedestrian made, active or pooled.
            Assert.Equal(cap.Item2, Pool.enableAIList.Count + Pool.disableAIList.Count);
            // A ragdoll pool exists only above the lowest quality.
            Assert.Equal(cap.Item1 > Quality.Worst, RagDollPool.instance != null);
        }
    }

    [Fact]
    public void NoWalkerComesOutOnTopOfAnother()
    {
        City();
        Car(Far);
        RoadPointNew[] ring = Ring();
        Assert.NotNull(Spawn(ring[1], ring[0], Far));
        // (3, 0, 4) is exactly 5 from the first walker and is refused; (4, 0, 4), about 5.66 away,
        // is allowed.
        Assert.Null(Spawn(ring[1], ring[0], Far + new Vector3(3, 0, 4)));
        Assert.NotNull(Spawn(ring[1], ring[0], Far + new Vector3(4, 0, 4)));
    }

    [Fact]
    public void LowestQualityPlaysTheDieClipInsteadOfARagdoll()
    {
        City(Quality.Worst);
        PlayerCarController car = Car(Far);
        AIController ai = Idle(Ring(), new Vector3(0, 0, -5));
        Hit(car, ai.transform, 35);
        Assert.True(Dead(ai));
        Assert.True(ai.anima.IsPlaying("die"));
        Assert.Null(ai.ragDollObj);
        // Without a ragdoll, the animated body stays shown, playing "die".
        Assert.True(ai.anima.gameObject.activeSelf);
        Game.Do("wait 3.2");
        Assert.Contains(ai, Pool.disableAIList);

        // Above it, a pedestrian whose ragdoll the pool does not hold plays the clip too.
        City();
        car = Car(Far);
        ai = Idle(Ring(), new Vector3(0, 0, -5));
        // The index is one past the end of the pool's list, so the pool has no ragdoll for it.
        ai.ragdollindex = RagDollPool.instance.npcRagdollList.Count;
        Hit(car, ai.transform, 35);
        Assert.True(Dead(ai));
        Assert.True(ai.anima.IsPlaying("die"));
    }

    /// <summary>At the lowest quality the dead keep their colliders: a second touch is no second death; a recipient hit
    /// after its delivery stops walking, and brought out again it can be hit again.</summary>
    [Fact]
    public void ADeadGuestOrRecipientDiesOnce()
    {
        City(Quality.Worst, GAMEMODE.EXPRESS);
        PlayerCarController car = Car(Far);
        GuestAnimation guest = Guest<GuestAnimation>(Far + new Vector3(10, 0, 0));
        DesMan recipient = Guest<DesMan>(Far + new Vector3(20, 0, 0), 5);
        GuestAnimation.iscalltaxi = false;
        Game.Do("wait 0.1");
        Hit(car, guest.transform, 6, 0.2f);
        // The second touch at the lowest quality finds the collider still on but counts no second
        // death.
        Hit(car, guest.transform, 6, 0.2f);
        Assert.Equal(1, Mode.CrashPersonNum);
        // The recipient is set to its state after the delivery before it is hit.
        recipient.getexpresslater();
        Hit(car, recipient.transform, 6, 0.2f);
        Hit(car, recipient.transform, 6, 0.2f);
        Assert.Equal(2, Mode.CrashPersonNum);
        Assert.True(recipient.anima.IsPlaying("die"));
        recipient.gameObject.SetActive(false);
        recipient.gameObject.SetActive(true);
        Hit(car, recipient.transform, 6, 0.2f);
        Assert.True(recipient.isDie);
        Assert.Equal(PLAYERCARSTATE.GAMEOVER, PlayerCarState.instance.CurrentState);
    }
}
