// Scene 2, the city: GameController with its six mode controllers, the HUD and its overlay screens
// (GameUIControllerNew) under the UI camera oldUIcam, the big map's screen under minimapUIcam,
// the guide's controller, the save, the car state, the pools, the sounds,
// the chase camera with its view switch and rotate area, the loading cover, and ReadTaskData, whose
// readers fill the modes' level tables from Resources/TXTDATA/task.txt as the editor did. The roads,
// the minimap and the city manager come from RoadGrid, the pedestrians from People, what the
// task modes move about (guests, zones, flags, the tutorial) from ModeProps. Screens that
// the game moves off screen start at (2000,2000,0); those it switches on start inactive. Every
// button carries a label "[tap]" so that `show` lists the buttons one can tap.
using System.Reflection;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class CityScene
    {
        static T Mode<T>(string name) where T : GameModeController { return Obj(name, null).AddComponent<T>(); }

        // ---------------------------------------------------------------- the scene
        public static void Build()
        {
            Transform root = Obj("UI Root", null).transform;
            // First, so that the car GameController makes in its Awake finds the sounds awake.
            Sounds(Obj("AudioController", null).AddComponent<AudioController>());

            GameController game = Obj("GameController", null).AddComponent<GameController>();
            game.FreeMode = Mode<FreeModeController>("FreeMode");
            game.TaxiMode = Mode<TaxiModeController>("TaxiMode");
            game.UberMode = Mode<UberModeController>("UberMode");
            game.ExpressMode = Mode<ExpressModeController>("ExpressMode");
            game.TakeoutMode = Mode<TakeoutModeController>("TakeoutMode");
            game.GuideMode = Mode<GuideModeController>("GuideMode");
            GameUIControllerNew ui = Obj("GameUIControllerNew", null).AddComponent<GameUIControllerNew>();
            Obj("FirstUIcontroller", null).AddComponent<FirstUIcontroller>();
            Obj("prefsgamecon", null).AddComponent<prefsgamecon>();
            Obj("PlayerCarState", null).AddComponent<PlayerCarState>();
            Obj("AICarPoolController", null).AddComponent<AICarPoolController>();

            // Tyre smoke: the pool clones its puff, kept here switched off as the prefab.
            SmokePool smoke = Obj("SmokePool", null).AddComponent<SmokePool>();
            smoke.SlipPrefab = Obj("SmokePuff", smoke.transform, false).AddComponent<Smokeprefab>();

            // The chase camera; CameraChange parents it to the car's cam1 for the fixed view.
            GameObject camera = Obj("Main Camera", null);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 1.5f, -6);
            CarCamera chase = camera.AddComponent<CarCamera>();
            chase.distance = 6f; chase.height = 1.5f; chase.heightDamping = 2f; chase.rotationDamping = 3f;
            game.cam = chase;
            CameraChange change = Obj("CameraChange", null).AddComponent<CameraChange>();
            change.cam = camera.transform;
            change.camC = chase;

            // The UI cameras: oldUIcam holds the HUD and the city's screens, minimapUIcam the big map's.
            Put(ui, root, "oldUIcam minimapUIcam");
            ui.minimapUIcam.SetActive(false);
            Hud(ui.oldUIcam.transform, game, ui);
            Screens(root, ui);
            BigMap(root, ui);
            TaskTables(game);
            Traffic();
        }

        /// <summary>The looping music and engine, and two voices each for the pedestrian and guest cries.</summary>
        static void Sounds(AudioController audio)
        {
            Put(audio, audio.transform, "CityBg CarEngine");
            audio.CityBg.loop = true;
            audio.CarEngine.loop = true;
            audio.crashgirl = new AudioSource[2];
            audio.crashboy = new AudioSource[2];
            audio.aitaxi_boy = new AudioSource[2];
            audio.aitaxi_girl = new AudioSource[2];
        }

        /// <summary>
        /// The driving HUD, hidden until the loading cover goes (CarUIShow): the button panel (BtnCon:
        /// pedals and arrows), the slider panel (sliderCon: the steering slider, its own pedals),
        /// pause, camera, minimap, the rotate area, the round clock, the hit counter and the read-out.
        /// </summary>
        static void Hud(Transform root, GameController game, GameUIControllerNew ui)
        {
            Transform hud = Put(ui, root, "CarUI");
            hud.gameObject.SetActive(false);
            ui.CarUI.from = 0f; ui.CarUI.to = 1f;

            Transform buttons = Put(ui, hud, "BtnCon");
            Put(ui, buttons, "car_AccBtn car_BrakeBtn car_TurnLeftBtn car_TurnRightBtn");
            Transform slider = Put(ui, hud, "sliderCon");
            Put(ui, slider, "LRslider AccBtn BrakeBtn");
            ui.LRslider.gameObject.AddComponent<UIWidget>().width = 200;
            ui.LRslider.value = 0.5f;
            Put(ui, At(ui.LRslider), "sliderThumb sliderfore");

            Put(ui, hud, "PauseBtn CameraChangeBtn minimapBtn CarStateUI timeobj");
            Put(ui, ui.timeobj.transform, "timelabel");
            game.crashpersonlabel = Label(hud, "crashpersonlabel", "5/5");

            CamRotate rotate = Obj("CamRotate", null).AddComponent<CamRotate>();
            rotate.cam = game.cam;
            rotate.rotateAreaBtn = (UIEventListener)Add(Obj("rotatearea", hud), typeof(UIEventListener));

            CityReadout readout = Obj("hud", hud).AddComponent<CityReadout>();
            readout.label = readout.gameObject.AddComponent<UILabel>();
        }

        /// <summary>The loading cover, the fade, pause, options, credits, offers, results and notices.</summary>
        static void Screens(Transform root, GameUIControllerNew ui)
        {
            Put(ui, root, "LoadingUI");
            ui.LoadingUI.gameObject.AddComponent<Loaddummyone>();
            ui.LoadingUI.gameObject.AddComponent<UILabel>().text = "Loading...";
            Put(ui, root, "blackscreen");
            ui.blackscreen.from = 0f; ui.blackscreen.to = 1f;

            Transform cam = ui.oldUIcam.transform;
            Panel(ui, cam, "PauseBG", null);
            Transform pause = Panel(ui, cam, "PauseUI", "PAUSED: ContinueBtn, optionsBtn, exitBtn");
            Put(ui, pause, "ContinueBtn optionsBtn exitBtn");

            Transform options = Win(ui, cam, "optionsUI", "OPTIONS: MusicBtn, SfxBtn, controllBtn (buttons/slider), CreditsBtn, optionsCloseBtn");
            Put(ui, options, "MusicBtn SfxBtn controllBtn CreditsBtn optionsCloseBtn musicselect sfxselect selectsprite");
            CityReadout toggles = Obj("settings", options).AddComponent<CityReadout>();
            toggles.label = toggles.gameObject.AddComponent<UILabel>();
            toggles.settings = true;
            Transform credits = Win(ui, cam, "creditsUI", "CREDITS");
            Put(ui, credits, "creditsclose");

            Transform offer = Panel(ui, cam, "TaskChoiceUI", "ONLINE ORDER");
            ui.TaskChoiceUI.from = Parked;
            Put(ui, offer, "choicetext AcceptTaskBtn GiveUpTaskBtn");
            Transform hail = Panel(ui, cam, "TaxiChoiceui", "TAXI");
            ui.TaxiChoiceui.from = Parked;
            Put(ui, hail, "taxichoiceuilabel accepttaxibtn giveuptaxibtn");

            Transform over = Win(ui, cam, "GameOverUI", "RESULT");
            Put(ui, over, "ResultName ExpAdd CashAdd SuccessFlag SuccessRing FailFlag warningFlag warningLabel GameOverBackBtn");
            Put(ui, over, "gamepasscash gamepassexp gamepassflag npchitcash npchitexp npchitflag carrubcash carrubexp carrubflag perfectdrcash perfectdrexp perfectdrflag");
            Transform taxi = Win(ui, cam, "gameoverui_taxi", "TAXI RESULT");
            Put(ui, taxi, "allpersonnum allmoney_taxi allexp_taxi onlinepernum onlinecash onlineexp offlinepernum offlinecash offlineexp taxiwarningflag taxiwarnlabel taxi_exitbtn");
            Transform free = Win(ui, cam, "gameoverUIfree", "FREE ROAM RESULT: distance and time");
            Put(ui, free, "dislabel gametimelabel freewarningflag freewarnreason freeexitbtn");

            Transform money = Panel(ui, cam, "popmoneyobj", null);
            ui.popmoneyani = money.gameObject.AddComponent<Animation>();
            Put(ui, money, "rewardlabel conlabel popmoney_okbtn");
            Panel(ui, cam, "npcitemobj", null);
            ui.npcitemalpha = (TweenAlpha)Add(ui.npcitemobj.gameObject, typeof(TweenAlpha));
            Put(ui, ui.npcitemobj, "npcitemtext");
            Panel(ui, cam, "caritemobj", null);
            ui.caritemalpha = (TweenAlpha)Add(ui.caritemobj.gameObject, typeof(TweenAlpha));
            Put(ui, ui.caritemobj, "caritemtext");
        }

        /// <summary>
        /// The big map's screen on its UI camera, and the map read-out: a touch on maparea lands on
        /// the map, which minimapCamera reads (a still touch sets a destination, a moving one pans).
        /// </summary>
        static void BigMap(Transform root, GameUIControllerNew ui)
        {
            Transform map = ui.minimapUIcam.transform;
            Label(map, "title", "MAP: drag maparea 0 0 sets a destination, drag maparea DX DY pans, minimapBackBtn");
            Put(ui, map, "minimapBackBtn");
            Add(Obj("maparea", map), typeof(UIEventListener));
            MapReadout readout = Obj("map", root).AddComponent<MapReadout>();
            readout.label = readout.gameObject.AddComponent<UILabel>();
        }

        /// <summary>The level tables (five levels each), filled by ReadTaskData's readers from "task".</summary>
        static void TaskTables(GameController game)
        {
            game.ExpressMode.exptaskleveldata = new expresstasklevel[5];
            game.UberMode.ubertaskleveldata = new Ubertasklevel[5];
            game.TaxiMode.taxitaskleveldata = new taxitasklevel[5];
            game.TaxiMode.ubertaskleveldata = new Ubertasklevel[5];
            game.TakeoutMode.takeouttaskleveldata = new takeouttasklevel[5];
            for (int i = 0; i < 5; i++)
            {
                game.ExpressMode.exptaskleveldata[i] = new expresstasklevel();
                game.UberMode.ubertaskleveldata[i] = new Ubertasklevel();
                game.TaxiMode.taxitaskleveldata[i] = new taxitasklevel();
                game.TaxiMode.ubertaskleveldata[i] = new Ubertasklevel();
                game.TakeoutMode.takeouttaskleveldata[i] = new takeouttasklevel();
            }
            ReadTaskData data = Obj("ReadTaskData", null).AddComponent<ReadTaskData>();
            data.fileName = "task";
            data.Expinstance = game.ExpressMode;
            data.Uberinstance = game.UberMode;
            data.Taxiinstance = game.TaxiMode;
            data.Takeinstance = game.TakeoutMode;
            data.ReadExpFile();
            data.ReadUberFile();
            data.ReadTaxiFile();
            data.ReadTakeoutFile();
        }

        /// <summary>
        /// Two parked cars on layer "AICar" stand in for the traffic, facing north: one in the lane of
        /// the start road 100 m north of the start, one on the road x = 300, off the first play's route.
        /// </summary>
        static void Traffic()
        {
            Vector3[] spots = { Prefabs.Start + new Vector3(0f, 0f, 100f), new Vector3(300f, 0f, 150f) };
            for (int i = 0; i < spots.Length; i++)
            {
                GameObject car = Obj("parkedcar" + i, null);
                car.layer = LayerMask.NameToLayer("AICar");
                car.transform.position = spots[i];
                BoxCollider box = car.AddComponent<BoxCollider>();
                box.size = new Vector3(2f, 1.5f, 4.5f);
                box.center = new Vector3(0f, 0.75f, 0f);
            }
        }
    }

    /// <summary>
    /// The host's own read-out (not a game script): the minimap marker's place (map units) and
    /// turn, whether the big map is open, the tapped destination flag and the route line's ends,
    /// in the city's metres.
    /// </summary>
    public class MapReadout : MonoBehaviour
    {
        public UILabel label;

        void LateUpdate()
        {
            GameUIControllerNew ui = GameUIControllerNew.instance;
            if (ui == null || PlayerCarController.instance == null) return;
            Minimap m = ui.minimap;
            Transform p = m.minimapPlayer.transform;
            string s = "marker at (" + p.localPosition.x.ToString("0.0") + ", " + p.localPosition.z.ToString("0.0") + ") turn "
                + Mathf.RoundToInt(p.localEulerAngles.y) + "; big map " + (ui.minimapUIcam.activeSelf ? "open" : "closed");
            if (m.clickflag.gameObject.activeSelf) s += "; flag at " + World(ui, m.clickflag.position);
            LineRenderer line = m.linerenderer;
            if (line.positionCount > 0)
                s += "; route " + line.positionCount + " points from " + World(ui, line.GetPosition(0)) + " to " + World(ui, line.GetPosition(line.positionCount - 1));
            label.text = s;
        }

        static string World(GameUIControllerNew ui, Vector3 mapPoint)
        {
            Vector3 w = ui.minicamera.ChangeToWorldPos(mapPoint);
            return "(" + Mathf.RoundToInt(w.x) + ", " + Mathf.RoundToInt(w.z) + ")";
        }
    }

    /// <summary>
    /// The host's own read-out (not a game script): writes into its label what the screen shows
    /// only as pictures, so that `show` can print it: the car's speed, place and heading, the
    /// distance and time driven, the camera, the controls, the crashes and the sounds playing; or
    /// the options' toggles.
    /// </summary>
    public class CityReadout : MonoBehaviour
    {
        public UILabel label;
        public bool settings;

        void LateUpdate()
        {
            if (settings)
            {
                label.text = Settings();
                return;
            }
            PlayerCarController car = PlayerCarController.instance;
            if (car == null) return;
            Vector3 p = car.m_transform.position;
            int t = FreeModeController.instance == null ? 0 : (int)FreeModeController.instance.gameruntime;
            GameModeController mode = GameController.instance == null ? null : GameController.instance.curMode;
            Color c = car.caroutmaterial.GetColor("_Color");
            label.text = car.name.Replace("(Clone)", "") + " (colour " + c.r.ToString("0.##") + "," + c.g.ToString("0.##") + "," + c.b.ToString("0.##")
                + ", top " + car.maxSpeed + ", acc " + car.maxTorque + ", steer " + car.maxSteerAngle + "/" + car.maxSpeedSteerAngle + ") " + Mathf.RoundToInt(car.currentSpeed) + " km/h at (" + p.x.ToString("0.0") + ", " + p.z.ToString("0.0")
                + ") heading " + Mathf.RoundToInt(car.m_transform.eulerAngles.y) + (car.isbrake ? " held" : "")
                + "; " + car.driveDistance + " M in " + t / 60 + ":" + (t % 60).ToString("00")
                + "; camera " + (CarCamera.instance != null && CarCamera.instance.enabled ? "chase" : "fixed") + " yaw " + (Camera.main == null ? 0 : Mathf.RoundToInt(Camera.main.transform.eulerAngles.y))
                + "; control " + (GlobalInf.carCtrlType == CARCTRLTYPE.SLIDE ? "slider" : "buttons")
                + "; crashes " + (mode == null ? 0 : mode.CrashCarNum) + " cars, " + (mode == null ? 0 : mode.CrashPersonNum) + " people"
                + (Time.timeScale == 0f ? "; time stopped" : "") + "; sound:" + Playing();
        }

        static string Playing()
        {
            AudioController a = AudioController.instance;
            if (a == null) return " none";
            string s = "";
            if (a.CityBg.isPlaying) s += " city music";
            if (a.CarEngine.isPlaying) s += " engine(pitch " + a.CarEngine.pitch.ToString("0.00") + ")";
            if (a.CarStart.isPlaying) s += " start";
            if (a.CarBrake.isPlaying) s += " brake";
            if (a.CarCrashCar.isPlaying) s += " crash";
            return s == "" ? " none" : s;
        }
    }
}
