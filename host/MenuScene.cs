// Scene 1, the menu: main screen, free-play and quest screens, garage with upgrades and paint,
// achievements, the sale, the exit dialog, the popups (confirm, shops, energy, daily bonus,
// options, credits), the two tutorials and the loading cover. Screens start hidden as the game
// hides them: inactive at (2000,2000,0). Every button carries a label "[tap]" so that `show` lists
// the buttons one can tap. ReadMainData's readers fill the tables, as the editor did.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class MenuScene
    {
        static readonly string[] SlotNames = { "one", "two", "three", "four", "five", "six", "seven", "eight" };
        static readonly Color[] Paints = { Color.white, Color.red, Color.blue, Color.yellow, Color.green, Color.black };

        /// <summary>The garage set and the eight show cars (Resources paths).</summary>
        public static void RegisterPrefabs()
        {
            // Registers the garage set under the same Resources path that Build later loads as the
            // show-car set, so both must match character for character.
            Engine.RegisterPrefab("garage/cheku", () => new GameObject("cheku"));
            // Each lambda captures its own copy of the name, so the prefab registered as garage/X
            // makes an object called show_X rather than every one sharing the last name.
            foreach (string n in Prefabs.CarNames) { string name = n; Engine.RegisterPrefab("garage/" + name, () => new GameObject("show_" + name)); }
        }

        // ---------------------------------------------------------------- the scene
        public static void Build()
        {
            // Root of every menu screen: the loading cover, the fade, the top bar and each window
            // hang from it, while the controllers below stay at the top level.
            Transform root = Obj("UI Root", null).transform;
            ModeUIcontroller m = Obj("ModeUIcontroller", null).AddComponent<ModeUIcontroller>();
            popupUIController pop = Obj("popupUIController", null).AddComponent<popupUIController>();
            GuideUIController guide = Obj("GuideUIController", null).AddComponent<GuideUIController>();
            AchievementController ach = Obj("AchievementController", null).AddComponent<AchievementController>();
            PlayerPrefsController ppc = Obj("PlayerPrefsController", null).AddComponent<PlayerPrefsController>();
            taskdatacontroller tasks = Obj("taskdatacontroller", null).AddComponent<taskdatacontroller>();
            Obj("UIinitController", null).AddComponent<UIinitController>();
            AudioController audio = Obj("AudioController", null).AddComponent<AudioController>();
            Curvemove curve = Obj("Curvemove", null).AddComponent<Curvemove>();
            ReadMainData data = Obj("ReadMainData", null).AddComponent<ReadMainData>();

            // The camera component and its transform both go to the mode controller, one as
            // mainCamera and one as Cam.
            TouchCamera cam = Obj("Main Camera", null).AddComponent<TouchCamera>();
            m.mainCamera = cam;
            m.Cam = cam.transform;
            // Puts the uimenu source on the AudioController's own object; looping it keeps the
            // menu music going until something stops it.
            Put(audio, audio.transform, "uimenu");
            audio.uimenu.loop = true;
            curve.jinbimoveobjs = new Transform[3]; curve.zuanshimoveobjs = new Transform[3];
            curve.jinbiflagobjs = new UISprite[3]; curve.zuanshiflagobjs = new UISprite[3];

            // Loading cover (Loaddummy finishes the launch) and the fade.
            Put(m, root, "loadingUI");
            // Besides Loaddummy, the cover gets a plain label, so `show` prints "Loading..." for
            // as long as the cover is active.
            m.loadingUI.AddComponent<Loaddummy>();
            m.loadingUI.AddComponent<UILabel>().text = "Loading...";
            Put(m, root, "BlackScreen");
            // The fade runs from fully clear (0) to fully opaque (1).
            m.BlackScreen.from = 0f; m.BlackScreen.to = 1f;

            // Top bar: energy, coins, diamonds, level, and the three shop buttons.
            Transform top = Obj("topbar", root).transform;
            Put(m, top, "EnergyLabel MoneyLabel DiamondLabel ExprienceLabel ExprienceProgressbar BuyenergyBtn BuymoneyBtn BuydiamondBtn");

            // Main screen.
            Transform main = Win(m, root, "mainUI", null);
            Put(m, main, "classicmodeBtn dailytaskBtn GaregeBtn AchievementBtn MoregameBtn mainSaleBtn");
            Put(pop, main, "DailyBonusBtn settingBtn");
            // These flags hang under buttons made just above, so this order must hold: if they
            // came before the buttons were set, the fields they read would still be empty.
            Put(m, At(m.dailytaskBtn), "tasknumFlag havetaskflag");
            Put(m, At(m.MoregameBtn), "tanhaoflag_moregame");
            Put(m, At(m.AchievementBtn), "AchiTanhanFlag");
            Put(m, At(m.mainSaleBtn), "mainsalelabel miansalesprite");
            Put(pop, At(pop.DailyBonusBtn), "dailyTanhaoFlag");

            // Free play: taxi or free roam.
            Transform free = Win(m, root, "freeUI", "FREE PLAY: taxibtn (3 energy, 300 s), uberbtn (free roam)");
            // Two entries by index: 0 is taxibtn and 1 is uberbtn, the order the free-play label
            // lists them in.
            m.somemodeBtn = new UIEventListener[2];
            El(m.somemodeBtn, 0, free, "taxibtn");
            El(m.somemodeBtn, 1, free, "uberbtn");
            Put(m, free, "freebackchoiceBtn");

            // Quest board: 8 slot rows (tap the row to play, deleteN to give it up).
            Transform board = Win(m, root, "taskUI", "QUESTS: tap a slot (one..eight) to play, refresh or unlock; deleteN gives it up");
            // Nine parallel arrays of eight, where index i always means the same quest slot in
            // each one; the loop below fills all of them together.
            m.DayTask = new UIEventListener[8]; m.DelDayTask = new UIEventListener[8]; m.daytaskTween = new TweenPosition[8];
            m.touxiangflag = new UISprite[8]; m.DayTasklabel = new UILabel[8]; m.energyflag = new UISprite[8];
            m.DayTaskenergylabel = new UILabel[8]; m.clickflag = new UISprite[8]; m.closeflag = new UISprite[8];
            // One value per slot, in slot order; slot one's value is 0, and the rest rise to 60
            // for slot eight.
            m.unlockspend = new[] { 0, 10, 15, 20, 30, 40, 50, 60 };
            for (int i = 0; i < 8; i++)
            {
                // The row is named after the slot, for example i = 2 gives "three", and its parts
                // take the number i + 1, so that row holds icon3, slot3 … delete3, which are the
                // names one taps.
                Transform row = El(m.DayTask, i, board, SlotNames[i]).transform;
                // Rows are 40 apart, from y = 140 for slot one down to 140 − 7·40 = −140 for slot
                // eight, centred on the board.
                row.localPosition = new Vector3(0, 140 - 40 * i, 0);
                // Each row gets its own TweenPosition, stored at the same index as its slot.
                m.daytaskTween[i] = (TweenPosition)Add(row.gameObject, typeof(TweenPosition));
                El(m.touxiangflag, i, row, "icon" + (i + 1));
                El(m.DayTasklabel, i, row, "slot" + (i + 1));
                El(m.energyflag, i, row, "costflag" + (i + 1));
                El(m.DayTaskenergylabel, i, row, "cost" + (i + 1));
                El(m.clickflag, i, row, "action" + (i + 1));
                El(m.closeflag, i, row, "closeflag" + (i + 1));
                El(m.DelDayTask, i, row, "delete" + (i + 1));
            }
            Put(m, board, "daybackchoiceBtn");

            // Garage: browse, buy, upgrade, paint, go.
            Transform garage = Win(m, root, "carUI", "GARAGE: LastBtn/NextBtn browse, MoneyBuyBtn/DiamondBuyBtn buy, topspeedUpBtn/accUpBtn/steerUpBtn upgrade, ColorBtn paint");
            // Every name here becomes a field of the mode controller; the lines below read
            // MoneyBuyBtn, DiamondBuyBtn, saleflag and uilockflag, so this call must come first.
            Put(m, garage, "carbackchoiceBtn LastBtn NextBtn CarClickArea ContinueBtn MoneyBuyBtn DiamondBuyBtn SaleBuyBtn saleflag uilockflag ColorBtn");
            Put(m, garage, "topspeedUpBtn accUpBtn steerUpBtn uimaxspeed uiacc uisteer uimaxspeedlimit uiacclimit uisteerlimit");
            Put(m, garage, "uplinetween downlinetween attributetween carareatween circleselect");
            Put(m, At(m.MoneyBuyBtn), "uimoneyprice moneysuoflag");
            Put(m, At(m.DiamondBuyBtn), "uidiamondprice");
            Put(m, At(m.saleflag), "garagesalelabel");
            Put(m, m.uilockflag.transform, "uilocklabel");
            // The stat buttons' own sprites: a locked car's are switched off, and take no touch.
            m.ui_speed_btn = m.topspeedUpBtn.gameObject.AddComponent<UISprite>();
            m.ui_acc_btn = m.accUpBtn.gameObject.AddComponent<UISprite>();
            m.ui_steer_btn = m.steerUpBtn.gameObject.AddComponent<UISprite>();
            // One circle per car, eight in all, matching the eight show cars.
            m.circles = new Transform[8];
            for (int i = 0; i < 8; i++) m.circles[i] = Obj("circle" + i, garage).transform;
            // A readout named "car" under the garage, which prints the current car's stats every
            // frame.
            Readout(garage, m, false);
            Put(m, root, "showcarui");
            // The full-screen car view starts switched off; its backdrop is made as a child so it
            // shows and hides with it.
            m.showcarui.SetActive(false);
            Put(m, m.showcarui.transform, "allscreenback");

            // Upgrade windows: speed, acceleration, steering.
            foreach (string s in new[] { "speed", "acc", "steer" })
            {
                // Three windows: up_speedwin, up_accwin and up_steerwin.
                Transform w = Win(m, root, "up_" + s + "win", null);
                // Finds the controller's public field speedminiwin, accminiwin or steerminiwin by
                // name; if the controller had no such field, GetField would return null and
                // SetValue would throw.
                typeof(ModeUIcontroller).GetField(s + "miniwin").SetValue(m, w.gameObject.AddComponent<Animation>());
                Put(m, w, "content_" + s + " fore_" + s + " limit_" + s + " close_" + s + "btn buy_" + s + "btn");
                // Transform.Find looks only among direct children, so it depends on the buy button
                // having been made under this window on the line above.
                Put(m, w.Find("buy_" + s + "btn"), "buyflag_" + s + " buynum_" + s);
            }

            // Paint shop: six colours.
            Transform paint = Win(m, root, "colorUI", "PAINT: color1..color6 apply or buy");
            // Five parallel arrays of six, one entry per paint colour.
            m.colorsBtn = new UIEventListener[6]; m.colorSprite = new UISprite[6]; m.duihaoFlag = new UISprite[6];
            m.priceFlag = new UISprite[6]; m.priceLabel = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                // For i = 0, this makes color1 with swatch1, owned1, priceflag1 and price1 as its
                // parts.
                Transform b = El(m.colorsBtn, i, paint, "color" + (i + 1)).transform;
                El(m.colorSprite, i, b, "swatch" + (i + 1));
                El(m.duihaoFlag, i, b, "owned" + (i + 1));
                El(m.priceFlag, i, b, "priceflag" + (i + 1));
                El(m.priceLabel, i, b, "price" + (i + 1));
            }
            Put(m, paint, "colorSelectObj ColorBackBtn ColorNextBtn colorclickarea colordownline colorban colormidarea");
            Put(m, root, "colorshowcarUI");
            m.colorshowcarUI.SetActive(false);
            Put(m, m.colorshowcarUI.transform, "allscreenbackcolor");

            // Achievements: 8 goals of 3 stars.
            Transform achUI = Win(m, root, "achievementUI", "ACHIEVEMENTS: claimbtn0..claimbtn7 claim a star");
            // Eight goals; each AchievementItem gets three star levels and three star sprites, one
            // per star.
            ach.achievementoneitem = new AchievementItem[8];
            ach.brieflabel = new UILabel[8]; ach.progressslider = new UISprite[8]; ach.progresslabel = new UILabel[8];
            ach.rewardflag = new UISprite[8]; ach.rewardnum = new UILabel[8]; ach.claimbtn = new UIEventListener[8];
            ach.rewardobj = new GameObject[8]; ach.completeobj = new GameObject[8]; ach.progressobj = new GameObject[8]; ach.claimobj = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                Transform row = Obj("goal" + i, achUI).transform;
                AchievementItem item = new AchievementItem { levelstar = new starlevel[3], stars = new UISprite[3] };
                // Star sprites are named "star" + goal + star; for example goal 2, star 1 gives
                // "star21". The names stay distinct because the goal index is a single digit (0–7)
                // and so is the star index (0–2).
                for (int k = 0; k < 3; k++) { item.levelstar[k] = new starlevel(); El(item.stars, k, row, "star" + i + k); }
                ach.achievementoneitem[i] = item;
                El(ach.brieflabel, i, row, "goal" + i + "text");
                // Each goal row holds four groups (progress, reward, complete, claim), and the
                // arrays keep the group objects themselves as well as the widgets inside them.
                ach.progressobj[i] = Obj("progressobj" + i, row);
                El(ach.progressslider, i, ach.progressobj[i].transform, "bar" + i);
                El(ach.progresslabel, i, ach.progressobj[i].transform, "progress" + i);
                ach.rewardobj[i] = Obj("rewardobj" + i, row);
                El(ach.rewardflag, i, ach.rewardobj[i].transform, "rewardflag" + i);
                El(ach.rewardnum, i, ach.rewardobj[i].transform, "reward" + i);
                ach.completeobj[i] = Obj("complete" + i, row);
                // The completed group carries a fixed "complete" label instead of a field.
                Label(ach.completeobj[i].transform, "done" + i, "complete");
                ach.claimobj[i] = Obj("claimobj" + i, row);
                El(ach.claimbtn, i, ach.claimobj[i].transform, "claimbtn" + i);
            }
            Put(m, achUI, "achievementbackBtn");

            // 48-hour sale of car 3, and the exit dialog.
            Transform sale = Win(m, root, "OnSaleUI", "SALE: " + Prefabs.CarNames[3] + " for 50 diamonds (onsalearea to see it)");
            m.saleanima = sale.gameObject.AddComponent<Animation>();
            Put(m, sale, "saleuilabel onsalearea salecloseBtn");
            Transform exit = Win(m, root, "ExitUI", "Quit the game?");
            Put(m, exit, "exityesbtn exitnobtn exitmoregamebtn exitupline exitdownline");

            // Popups.
            m.popupUI = Obj("popupUI", root).transform;
            Transform pw = m.popupUI;
            Transform choice = Win(pop, pw, "popchoicewin", null);
            Put(pop, choice, "contentText1 midflag midnum contentText2 okbtn cancelbtn");
            Transform coins = Win(pop, pw, "popbuymoneywin", "COIN SHOP: buysprite0..buysprite5");
            pop.moneyItems = new UIEventListener[6];
            // The coin shop and the diamond shop both use the names buysprite0–5. Game.Find takes
            // the most recently made active object that is not parked at (2000,2000), so a tap
            // reaches the open shop; if both were open, the diamond shop's would win.
            for (int i = 0; i < 6; i++) El(pop.moneyItems, i, coins, "buysprite" + i);
            Put(pop, coins, "buymoneybackbtn");
            Transform gems = Win(pop, pw, "popbuydiamondwin", "DIAMOND SHOP: buysprite0..buysprite5");
            pop.diamondItems = new UIEventListener[6];
            for (int i = 0; i < 6; i++) El(pop.diamondItems, i, gems, "buysprite" + i);
            Put(pop, gems, "buydiamondbackbtn");
            Transform energy = Win(pop, pw, "popenergywin", "ENERGY");
            Put(pop, energy, "energyContentText energyslider energyprogresslabel energycancelbtn buyenergybtn");
            Put(pop, At(pop.buyenergybtn), "energyBtnText");
            Transform point = Win(pop, pw, "poppointoutwin", "Not enough! Open the shop?");
            Put(pop, point, "pointoutyesbtn pointoutcancelbtn");
            // Three daily rows; the window also gets an Animation kept as daytaskAnima.
            Transform daily = Win(pop, pw, "dailytaskwin", "DAILY: dailyclaim0 (login), dailyclaim1, dailyclaim2");
            pop.daytaskAnima = daily.gameObject.AddComponent<Animation>();
            pop.dailytaskSlider = new UISlider[3]; pop.dailynumlabel = new UILabel[3]; pop.dailyjieshaolebal = new UILabel[3];
            pop.dailyClaim = new UIEventListener[3]; pop.progressLabel = new UILabel[3]; pop.claimsprit = new UISprite[3]; pop.claimGousprite = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                Transform row = Obj("daily" + i, daily).transform;
                El(pop.dailyjieshaolebal, i, row, "dailytask" + i);
                El(pop.dailytaskSlider, i, row, "dailyslider" + i);
                El(pop.progressLabel, i, row, "dailyprogress" + i);
                El(pop.dailynumlabel, i, row, "dailyreward" + i);
                // The claim button's two sprites, claimsprite and claimed, are children of that
                // button, not of the row.
                Transform claim = El(pop.dailyClaim, i, row, "dailyclaim" + i).transform;
                El(pop.claimsprit, i, claim, "claimsprite" + i);
                El(pop.claimGousprite, i, claim, "claimed" + i);
            }
            Put(pop, daily, "dayclosebtn dayoutclosebtn");
            Transform opts = Win(pop, pw, "optionsUI", "OPTIONS: MusicBtn, SfxBtn, controllBtn, CreditsBtn");
            Put(pop, opts, "MusicBtn SfxBtn controllBtn CreditsBtn optionsCloseBtn");
            Put(pop, At(pop.MusicBtn), "musicselect");
            Put(pop, At(pop.SfxBtn), "sfxselect");
            Put(pop, At(pop.controllBtn), "selectsprite");
            // The options readout is attached to the mode controller but shows only the toggles;
            // its options flag makes it skip the car lines entirely.
            Readout(opts, m, true);
            Transform credits = Win(pop, pw, "CreditsUI", "CREDITS: made by the game's team; run on .NET stand-ins");
            Put(pop, credits, "creditsclosebtn");

            // Tutorials: the first-run menu tutorial and the quest tutorial.
            Put(guide, root, "guideBG hintUIpanel transUI");
            Put(guide, guide.guideBG.transform, "contentObj");
            // All four tutorial objects start switched off. contentObj was placed under guideBG
            // first, so it must exist before it is switched off here.
            foreach (GameObject g in new[] { guide.guideBG, guide.hintUIpanel, guide.contentObj, guide.transUI }) g.SetActive(false);
            Obj("finger", guide.hintUIpanel.transform);
            Put(guide, guide.contentObj.transform, "TextLabel");
            // The tutorial's saved parent is the UI root.
            guide.oldParent = root;
            // The four-step menu tutorial is a set of parallel lists: entry k of highlightBtns,
            // stepnum, HintContents, showfinger, showfocus and fingerRot all describe step k. They
            // must keep the same length, and the buttons must already be set above or null enters
            // the list.
            guide.highlightBtns = new List<UIEventListener> { m.dailytaskBtn, m.DayTask[0], m.CarClickArea, m.ContinueBtn };
            guide.stepnum = new List<int> { 0, 1, 2, 3 };
            guide.HintContents = new[] { "Welcome, driver! Tap dailytaskBtn to open the quest board.", "Tap slot one to take your first task.",
                "This is your car; upgrade and paint it here. Tap it (CarClickArea).", "Tap ContinueBtn to start driving!" };
            // Only step 2, where CarClickArea is the target, shows no finger. The showfocus and
            // fingerRot arrays are left at false and 0.
            guide.showfinger = new[] { true, true, false, true };
            guide.showfocus = new bool[4];
            guide.fingerRot = new int[4];
            // The quest tutorial has two steps, with lists lined up in the same way as the menu
            // tutorial's.
            guide.questhighlightBtns = new List<UIEventListener> { m.dailytaskBtn, m.daybackchoiceBtn };
            guide.queststepnum = new List<int> { 0, 1 };
            guide.questHintContents = new[] { "Quests pay coins and experience. Tap dailytaskBtn.",
                "Give a quest up with its delete button; a new one comes 300 s later. Tap daybackchoiceBtn." };
            guide.questshowfinger = new[] { true, true };
            guide.questshowfocus = new bool[2];
            guide.questfingerRot = new int[2];

            // Cars: show models, materials, colours; the arrays the readers fill.
            m.Cars = new GameObject[8]; m.CarsMaterials = new Material[8];
            m.cardata = new CarAttributeData[8]; m.carprice = new CarPrice[8]; m.carcolorsdata = new ColorsofCar[8];
            for (int i = 0; i < 8; i++)
            {
                // Uses the path that RegisterPrefabs registers for car i, so the order of CarNames
                // decides which model sits at which index.
                m.Cars[i] = (GameObject)Resources.Load("garage/" + Prefabs.CarNames[i]);
                m.CarsMaterials[i] = new Material { name = Prefabs.CarNames[i] };
                CarAttributeData d = new CarAttributeData();
                // Fills the first three entries of each of the new data object's two arrays, one
                // per stat (speed, acc, steer), so the readers have an object to write into.
                for (int k = 0; k < 3; k++) { d.attaingeldata[k] = new singledata(); d.uppricedata[k] = new pricelvdata(); }
                m.cardata[i] = d;
                m.carprice[i] = new CarPrice();
                // Each car gets its own copy of the six paints; Color is a struct, so the clone
                // shares nothing with Paints or with another car.
                ColorsofCar c = new ColorsofCar { carcolors = (Color[])Paints.Clone(), colorprice = new ColorPrice[6] };
                for (int k = 0; k < 6; k++) c.colorprice[k] = new ColorPrice();
                m.carcolorsdata[i] = c;
            }
            m.LevelExp = new int[24];
            // ShowCarObj is left empty in the scene: a destroyed object keeps the serializer's fill
            // from making one (as a missing reference), so Beginshow loads garage/cheku.
            GameObject none = new GameObject("none");
            Object.DestroyImmediate(none);
            m.ShowCarObj = none;
            // Three arrays of eight starting values, one per car.
            ppc.initialspeed = new int[8]; ppc.initialacc = new int[8]; ppc.initialsteerangle = new int[8];
            // Fifteen task entries, each made as an object before the readers run.
            tasks.unlocklevel = new int[15];
            tasks.tasktextdata = new taskdata[15];
            for (int i = 0; i < 15; i++) tasks.tasktextdata[i] = new taskdata();

            // The readers open these names: achievement, carinfo, price, task and levelexp.
            data.achifilename = "achievement"; data.carinfoname = "carinfo"; data.pricename = "price";
            data.taskname = "task"; data.levelexpname = "levelexp";
            // The mode controller serves as both the car-upgrade target and the garage-price
            // target.
            data.achicon = ach; data.Carupdata = m; data.ppfc = ppc; data.taskdatacon = tasks; data.garagepricedata = m;
            // The reads come last because they write into the arrays and objects made above; run
            // any earlier, they would find those still empty.
            data.readachi();
            data.readcarinfo();
            data.readtaskdata();
            data.readGaragePricedata();
            data.readlevel_exp();
        }

        static void Readout(Transform parent, ModeUIcontroller m, bool options)
        {
            // The readout object is called "settings" for the options and "car" for the garage,
            // which is the name `show` prints in front of its text.
            MenuReadout r = Obj(options ? "settings" : "car", parent).AddComponent<MenuReadout>();
            r.label = r.gameObject.AddComponent<UILabel>();
            r.menu = m;
            r.options = options;
        }
    }

    /// <summary>
    /// The host's own read-out (not a game script): writes into its label what the screen shows
    /// only as pictures, so that `show` can print it: the garage's car, stats and bars, or the
    /// options' toggles.
    /// </summary>
    public class MenuReadout : MonoBehaviour
    {
        /// <summary>
        /// The label this readout rewrites every frame.
        /// </summary>
        public UILabel label;
        /// <summary>
        /// The mode controller whose current car, stats, bars and colour are read.
        /// </summary>
        public ModeUIcontroller menu;
        /// <summary>
        /// When set, only the toggles are written and the car is ignored.
        /// </summary>
        public bool options;

        /// <summary>
        /// Runs in LateUpdate, after every Update of the frame, so the text shows the state that
        /// frame's taps left behind.
        /// </summary>
        void LateUpdate()
        {
            if (options)
            {
                label.text = Settings();
                return;
            }
            // The current car indexes carinfo, CarNames and colorinfo alike, so all three must
            // line up car by car.
            int i = menu.currentCar;
            CarAttribute a = menu.carinfo[i];
            // Car and colour are shown counting from one: index 2 prints "car 3/8", and
            // currentColor 0 prints "colour 1". Locked means isLock == 1, and any other value
            // prints "owned". The bar fills are shown to two decimals.
            label.text = "car " + (i + 1) + "/8 " + Prefabs.CarNames[i] + (a.isLock == 1 ? " (locked)" : " (owned)")
                + ": speed " + a.maxspeed + " lv" + a.speedlv + ", acc " + a.acc + " lv" + a.acclv + ", steer " + a.steerangle + " lv" + a.steeranglelv
                + "; bars " + menu.uimaxspeed.fillAmount.ToString("0.00") + " " + menu.uiacc.fillAmount.ToString("0.00") + " " + menu.uisteer.fillAmount.ToString("0.00")
                + "; colour " + (menu.colorinfo[i].currentColor + 1);
        }
    }
}
