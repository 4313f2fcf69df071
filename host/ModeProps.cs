// Scene 2's mode props: what the task modes move about, in plain form. The taxi guests and the
// online-ride guests (GuestAnimation people, each with a stop zone), the drop-off zones (endObj,
// EndPoint), the minimap flags (under the minimap's root), the parcel courier and the waiter
// (ExpressMan), the recipients (DesMan) of the parcel and meal modes, the guide's placed waiter and
// customer beside RoadGrid's roads, the hint texts, the task timer and counter, and the tutorial
// of FirstUIcontroller with its control chooser, failure and rate windows. People stand hidden until
// a mode places them; a stop zone is a trigger child of its person reaching out over the road.
using System.Collections.Generic;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class ModeProps
    {
        public const float ZoneRadius = 6f;
        /// <summary>The guide's waiter and customer, at the kerb (12 m from the middle) of the roads x = 200 and z = 300.</summary>
        public static readonly Vector3 GuideStart = new Vector3(212, 0, 250), GuideEnd = new Vector3(350, 0, 288);

        public static readonly string[] TutorialSteps =
        {
            "Welcome to the city! Tap OK to start your first day.",
            "Choose how you steer: buttons or slider. Then tap OK.",
            "Hold the pedal to drive and the arrows to steer. Tap OK.",
            "Drive around a little.",
            "Tap the camera button to change the view.",
            "The driver's view. Tap the camera button again any time.",
            "Your first job: a meal delivery. Tap OK.",
            "The flag on the minimap shows where to go. Tap OK.",
            "Drive to the waiter at the flag.",
            "Stop beside the waiter to pick up the meal. Tap OK.",
            "Stop beside the waiter.",
            "Take the meal to the customer at the flag. Tap OK.",
            "Drive to the customer.",
            "Stop beside the customer to deliver the meal. Tap OK."
        };

        static UIEventListener Button(Transform parent, string name)
        {
            return (UIEventListener)Add(Obj(name, parent), typeof(UIEventListener));
        }

        static Transform Window(Transform parent, string name, string caption, bool active)
        {
            Transform t = Obj(name, parent).transform;
            t.localPosition = Parked;
            if (caption != null) Label(t, "title", caption);
            if (!active) t.gameObject.SetActive(false);
            return t;
        }

        /// <summary>Every stop zone made, for the read-out.</summary>
        static List<Checkcollider> zones;

        /// <summary>
        /// A stop zone: a trigger sphere in front of the person (who faces the road) reaching to the
        /// middle of the road; it does not reach a car that the person has just left (beside it,
        /// facing away).
        /// </summary>
        static Checkcollider Zone(Transform parent, string name)
        {
            GameObject go = Obj(name, parent);
            SphereCollider s = go.AddComponent<SphereCollider>();
            s.isTrigger = true;
            s.radius = ZoneRadius;
            s.center = new Vector3(0, 1, ZoneRadius);
            Checkcollider c = go.AddComponent<Checkcollider>();
            zones.Add(c);
            return c;
        }

        /// <summary>A drop-off point without a person: a trigger sphere at the kerb, as wide as the road's half.</summary>
        static Checkcollider Point(string name)
        {
            GameObject go = Obj(name, null, false);
            SphereCollider s = go.AddComponent<SphereCollider>();
            s.isTrigger = true;
            s.radius = 12f;
            Checkcollider c = go.AddComponent<Checkcollider>();
            zones.Add(c);
            return c;
        }

        /// <summary>A person standing on their feet: collider and Rigidbody on the root, the animated model (People.AnimatedBody), the ring above.</summary>
        static GameObject Person(string name, bool active, out Animation anima, out Transform ring)
        {
            GameObject go = Obj(name, null, active);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.9f, 0);
            box.size = new Vector3(0.6f, 1.8f, 0.6f);
            go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            anima = People.AnimatedBody(go.transform, "model", go.layer);
            ring = Obj("ringflag", go.transform).transform;
            ring.localPosition = new Vector3(0, 2.5f, 0);
            return go;
        }

        static Checkcollider Guest(string name, int n)
        {
            Animation anima;
            Transform ring;
            GameObject go = Person(name, false, out anima, out ring);
            GuestAnimation g = go.AddComponent<GuestAnimation>();
            g.anima = anima;
            g.ringflag = ring;
            g.isgirl = n % 2 == 1;
            g.ragdollnum = People.Walkers.Length + n % 2;
            return Zone(go.transform, name + "zone");
        }

        static Checkcollider Recipient(string name, int n)
        {
            Animation anima;
            Transform ring;
            GameObject go = Person(name, false, out anima, out ring);
            DesMan d = go.AddComponent<DesMan>();
            d.anima = anima;
            d.ringflag = ring.gameObject;
            d.isgirl = n % 2 == 1;
            d.ragdollnum = People.Walkers.Length + n % 2;
            MeshRenderer boxmesh = Obj("box", go.transform).AddComponent<MeshRenderer>();
            boxmesh.enabled = false;
            d.boxmesh = boxmesh;
            return Zone(go.transform, name + "zone");
        }

        static Checkcollider KeyPerson(string name, bool kuaidi)
        {
            Animation anima;
            Transform ring;
            GameObject go = Person(name, false, out anima, out ring);
            ExpressMan m = go.AddComponent<ExpressMan>();
            m.anima = anima;
            m.boot = anima.transform;
            m.ringflag = ring;
            m.iskuaidi = kuaidi;
            return Zone(go.transform, name + "zone");
        }

        /// <summary>The five drop-offs of a delivery mode (recipients name0..name4) and their minimap flags.</summary>
        static List<Checkcollider> Stops(string name, string flag, Minimap minimap, minimapCamera big, out List<minimapFlaginfo> flags)
        {
            List<Checkcollider> zones = new List<Checkcollider>();
            flags = new List<minimapFlaginfo>();
            for (int i = 0; i < 5; i++)
            {
                zones.Add(Recipient(name + i, i));
                flags.Add(Flag(flag + i, minimap, big));
            }
            return zones;
        }

        static minimapFlaginfo Flag(string name, Minimap minimap, minimapCamera big)
        {
            GameObject go = Obj(name, minimap == null ? null : minimap.transform, false);
            go.transform.localPosition = new Vector3(0, -396, 0);
            minimapFlaginfo f = go.AddComponent<minimapFlaginfo>();
            if (minimap != null) minimap.minimapFlags.Add(go.transform);
            if (big != null) big.posflag.Add(f);
            return f;
        }

        /// <summary>The road point nearest pos, or null in a scene without roads.</summary>
        public static RoadPointNew NearestPoint(Vector3 pos)
        {
            roadInfoListNew roads = Object.FindObjectOfType<roadInfoListNew>();
            RoadPointNew best = null;
            if (roads == null || roads.roadList == null) return null;
            foreach (RoadInfoNew road in roads.roadList)
                foreach (RoadPointNew p in road.roadPointList)
                    if (best == null || (p.position - pos).sqrMagnitude < (best.position - pos).sqrMagnitude) best = p;
            return best;
        }

        public static void Build()
        {
            GameController game = Object.FindObjectOfType<GameController>();
            GameUIControllerNew ui = Object.FindObjectOfType<GameUIControllerNew>();
            Minimap minimap = Object.FindObjectOfType<Minimap>();
            minimapCamera big = Object.FindObjectOfType<minimapCamera>();
            Transform hud = ui.CarUI.transform;
            zones = new List<Checkcollider>();

            // The task clock and the delivery counter of the timed modes, on the HUD.
            GameObject timeObj = Obj("timelimitObj", hud, false);
            UILabel timeLabel = Label(timeObj.transform, "timelimitlabel", "");
            GameObject numObj = Obj("tasknumObj", hud, false);
            UILabel numLabel = Label(numObj.transform, "tasknumlabel", "");
            foreach (GameModeController m in new GameModeController[] { game.UberMode, game.ExpressMode, game.TakeoutMode })
            {
                m.timelimitObj = timeObj;
                m.timelimitlabel = timeLabel;
                m.tasknumObj = numObj;
                m.tasknumlabel = numLabel;
            }

            Taxi(game.TaxiMode, minimap, big);
            Uber(game.UberMode, minimap, big);

            ExpressModeController express = game.ExpressMode;
            express.ExpressPostman = KeyPerson("courier", true);
            express.MinimapExpressStartObj = Flag("expressstartflag", minimap, big);
            express.DestinationObj = Stops("parcelrecipient", "parcelflag", minimap, big, out express.MinimapDesObj);
            express.desnum = new[] { 1, 2, 3, 3, 4 };
            express.hintcontent = new[] { "Deliver the parcels to the flags on the map before time runs out." };

            TakeoutModeController takeout = game.TakeoutMode;
            takeout.takeoutman = KeyPerson("waiter", false);
            takeout.MinimapTakeoutStartObj = Flag("takeoutstartflag", minimap, big);
            takeout.DestinationObj = Stops("mealcustomer", "mealflag", minimap, big, out takeout.MinimapDesObj);
            takeout.desnum = new[] { 1, 2, 3, 3, 4 };
            takeout.hintcontent = new[] { "Deliver the meals to the flags on the map before time runs out." };

            Guide(game.GuideMode, minimap, big);
            Tutorial(Object.FindObjectOfType<FirstUIcontroller>(), ui, hud.root);

            ModeReadout readout = Obj("stops", hud).AddComponent<ModeReadout>();
            readout.label = readout.gameObject.AddComponent<UILabel>();
            readout.zones = zones.ToArray();
        }

        static void Taxi(TaxiModeController taxi, Minimap minimap, minimapCamera big)
        {
            taxi.GuestObj = new List<Checkcollider>();
            taxi.uberGuestObj = new List<Checkcollider>();
            for (int i = 0; i < 3; i++)
            {
                taxi.GuestObj.Add(Guest("taxiguest" + i, i));
                taxi.uberGuestObj.Add(Guest("onlineguest" + i, i + 1));
            }
            taxi.endObj = Point("taxiend");
            taxi.EndPoint = Point("onlineend");
            taxi.minimapTaxiEnd = Flag("taxiendflag", minimap, big);
            taxi.minimapStart = Flag("onlinestartflag", minimap, big);
            taxi.minimapEnd = Flag("onlineendflag", minimap, big);
            // The city (100..400 on both axes) from the world origin: the near half hails most.
            taxi.CityLoop = new[] { 250f, 400f };
            taxi.hintcontent = new[] { "Take the guest to the flag on the map." };
            taxi.uberhintcontent = new[] { "", "Online order: pick the guest up at the flag.", "Take the guest to the flag on the map." };
        }

        static void Uber(UberModeController uber, Minimap minimap, minimapCamera big)
        {
            uber.startpoints = new Checkcollider[5];
            for (int i = 0; i < 5; i++) uber.startpoints[i] = Guest("rideguest" + i, i);
            uber.EndPoint = Point("rideend");
            uber.minimapStart = Flag("ridestartflag", minimap, big);
            uber.minimapEnd = Flag("rideendflag", minimap, big);
            uber.hintcontent = new[] { "The guest has gone.", "Pick the guest up at the flag before time runs out.", "Take the guest to the flag before time runs out." };
        }

        /// <summary>The guide's waiter on the road x = 200 and its customer on the road z = 300, both facing the road.</summary>
        static void Guide(GuideModeController guide, Minimap minimap, minimapCamera big)
        {
            guide.takeoutman = KeyPerson("guidewaiter", false);
            Transform waiter = guide.takeoutman.transform.parent;
            waiter.position = GuideStart;
            waiter.forward = -Vector3.right;
            guide.DestinationObj = Recipient("guidecustomer", 1);
            Transform customer = guide.DestinationObj.transform.parent;
            customer.position = GuideEnd;
            customer.forward = Vector3.forward;
            guide.MinimapTakeoutStartObj = Flag("guidestartflag", minimap, big);
            guide.MinimapTakeoutStartObj.CurNearPoint = NearestPoint(GuideStart);
            guide.MinimapDesObj = Flag("guideendflag", minimap, big);
            guide.MinimapDesObj.CurNearPoint = NearestPoint(GuideEnd);
            guide.hintcontent = new[] { "", "Follow the flag on the minimap." };
        }

        /// <summary>
        /// The first play's tutorial: 14 steps (the step actions of FirstUIcontroller.NextStep go to
        /// 13). The finger points at ClickBtns[stepnum]: 0 the tip's OK, 1 the control chooser's OK,
        /// 2 the stand-in camera button laid over the real one in step 4.
        /// </summary>
        static void Tutorial(FirstUIcontroller first, GameUIControllerNew ui, Transform root)
        {
            first.transUI = Window(root, "transUI", null, false);
            first.contentObj = Window(root, "contentObj", null, false);
            first.hintContent = Label(first.contentObj, "hintContent", "");
            UIEventListener ok = Button(first.contentObj, "okbtn");
            first.okobj = ok.gameObject;
            first.hintfinger = Window(root, "hintfinger", null, false);
            Label(first.hintfinger, "finger", "finger here");

            Transform chooser = Window(root, "controlUI", "CONTROLS: btncon (buttons), slidecon (slider), conokbtn", false);
            first.conUIanima = chooser.gameObject.AddComponent<Animation>();
            first.btncon = Button(chooser, "btncon");
            first.slidecon = Button(chooser, "slidecon");
            first.btnselt = Obj("btnselt", chooser).AddComponent<UISprite>();
            first.slidselt = Obj("slidselt", chooser).AddComponent<UISprite>();
            first.slidselt.enabled = false;
            first.conokbtn = Button(chooser, "conokbtn");

            first.truecambtn = ui.CameraChangeBtn.gameObject.AddComponent<UISprite>();
            UIEventListener fake = Button(root, "falsecambtn");
            fake.transform.localPosition = Parked;
            fake.gameObject.SetActive(false);
            first.falsecambtn = fake.gameObject.AddComponent<UISprite>();
            first.minimapBtn = ui.minimapBtn.transform;

            Transform fail = Window(root, "guidefailUI", "FAILED: retryBtn", false);
            first.gamefailUIanima = fail.gameObject.AddComponent<Animation>();
            first.retryBtn = Button(fail, "retryBtn");
            first.rateUI = Window(root, "rateUI", "RATE US: ratebtn, rateclosebtn", true);
            first.rateanima = first.rateUI.gameObject.AddComponent<Animation>();
            first.ratebtn = Button(first.rateUI, "ratebtn");
            first.rateclosebtn = Button(first.rateUI, "rateclosebtn");

            // The task tip slides in from off screen and back.
            GameObject tip = Obj("taskhint", root);
            tip.transform.localPosition = Parked;
            first.taskhintobj = tip.AddComponent<TweenPosition>();
            first.taskhintobj.from = Parked;
            first.taskhintobj.to = new Vector3(0, 300, 0);
            first.taskhintobj.duration = 0.3f;
            first.taskhintobj.enabled = false;
            first.taskcontent = Label(tip.transform, "taskcontent", "");

            first.ClickBtns = new List<UIEventListener> { ok, first.conokbtn, fake };
            first.stepnum = new List<int> { 0, 1, 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            first.showfinger = new[] { true, true, true, false, true, false, true, true, false, true, false, true, false, true };
            first.showtransui = (bool[])first.showfinger.Clone();
            first.fingerRot = new int[14];
            first.contents = (string[])TutorialSteps.Clone();

            // In the game's scene the HUD stands behind the loading cover; here it is hidden until
            // the cover goes (the guided play never calls CarUIShow).
            HudBehindCover cover = root.gameObject.AddComponent<HudBehindCover>();
            cover.cover = ui.LoadingUI.gameObject;
            cover.hud = ui.CarUI.gameObject;
        }
    }

    /// <summary>
    /// The host's stand-in for draw order (not a game script): the HUD, drawn under the loading
    /// cover in the game's scene, shows once the cover is switched off.
    /// </summary>
    public class HudBehindCover : MonoBehaviour
    {
        public GameObject cover, hud;
        bool shown;

        void Update()
        {
            if (shown || cover.activeSelf) return;
            shown = true;
            if (!hud.activeSelf) hud.SetActive(true);
        }
    }

    /// <summary>
    /// The host's own read-out (not a game script): the stops the player can see in the street (a
    /// person with the ring above, or a drop-off marker; a person served or dropped off has lost
    /// the ring), each with where it stands and how far it is from the car, so that `show` can
    /// print what the screen and the minimap show as pictures.
    /// </summary>
    public class ModeReadout : MonoBehaviour
    {
        public UILabel label;
        public Checkcollider[] zones;

        void LateUpdate()
        {
            PlayerCarController car = PlayerCarController.instance;
            string s = "";
            foreach (Checkcollider z in zones)
            {
                if (z == null || !z.gameObject.activeInHierarchy || !z.collider.enabled) continue;
                Transform t = z.transform.parent != null ? z.transform.parent : z.transform;
                Transform ring = t.Find("ringflag");
                if (ring != null && !ring.gameObject.activeSelf) continue;
                Vector3 p = t.position;
                s += (s == "" ? "" : "; ") + t.name + " at (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.z) + ")";
                if (car != null) s += " " + Mathf.RoundToInt(Vector3.Distance(p, car.m_transform.position)) + " m";
            }
            label.text = s;
        }
    }
}
