// The start's side of Unity: registers the scenes and prefabs, loads scene 0, runs frames and
// carries out the typed commands that stand in for the touch screen and the phone's keys.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Game
    {
        /// <summary>A new run of the program: empty engine, the save file at prefsPath, scene 0 loaded.</summary>
        public static void Boot(string prefsPath)
        {
            Engine.Reset();
            PlayerPrefs.filePath = prefsPath;
            Engine.RegisterScene(0, LoadingScene.Build);
            Engine.RegisterScene(1, () => { MenuScene.Build(); Extras.Menu(); });
            Engine.RegisterScene(2, () => { CityScene.Build(); RoadGrid.Build(); People.Build(); ModeProps.Build(); Extras.City(); });
            Prefabs.Register();
            RoadGrid.RegisterPrefabs();
            People.RegisterPrefabs();
            Engine.LoadSceneNow(0);
        }

        /// <summary>The active object called name (the most recently made, as the screen shows it on top).</summary>
        public static GameObject Find(string name)
        {
            List<GameObject> all = Engine.SceneObjects();
            for (int i = all.Count - 1; i >= 0; i--)
                if (all[i].activeInHierarchy && all[i].name == name && !Parked(all[i].transform)) return all[i];
            return null;
        }

        /// <summary>The active object called name if a touch reaches it: NGUI gives none to an object whose own widget is not drawn.</summary>
        static GameObject Touchable(string name)
        {
            GameObject go = Find(name);
            return go != null && Drawn(go) ? go : null;
        }

        static bool Drawn(GameObject go)
        {
            foreach (UIWidget w in go.GetComponents<UIWidget>())
                if (!w.enabled) return false;
            return true;
        }

        /// <summary>The game hides a screen by moving it to (2000, 2000, 0): such an object is off the screen.</summary>
        static bool Parked(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.localPosition.x == 2000f && t.localPosition.y == 2000f) return true;
            return false;
        }

        /// <summary>Carries out one command line and returns what it prints.</summary>
        public static string Do(string line)
        {
            string[] p = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return "";
            string arg = p.Length > 1 ? p[1] : "";
            GameObject go;
            switch (p[0])
            {
                case "tap":
                    if ((go = Touchable(arg)) == null) return "no active object " + arg + "\n";
                    UIEventListener.SendPress(go, true);
                    Engine.Step();
                    UIEventListener.SendPress(go, false);
                    UIEventListener.SendClick(go);
                    Engine.Step();
                    return "";
                case "hold":
                case "release":
                    if ((go = Touchable(arg)) == null) return "no active object " + arg + "\n";
                    UIEventListener.SendPress(go, p[0] == "hold");
                    Engine.Step();
                    return "";
                case "drag":
                    if ((go = Touchable(arg)) == null || p.Length < 4) return "no active object " + arg + "\n";
                    // The finger goes down mid-screen, moves by DX, DY over five frames and lifts:
                    // the object's listener and the touch screen both see it.
                    Vector2 d = new Vector2(Num(p[2]), Num(p[3])), at = new Vector2(Screen.width / 2, Screen.height / 2);
                    UIEventListener.SendPress(go, true);
                    Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
                    Engine.Step();
                    for (int i = 0; i < 5; i++)
                    {
                        at += d / 5f;
                        UIEventListener.SendDrag(go, d / 5f);
                        Input.SetTouches(new Touch { position = at, deltaPosition = d / 5f, phase = TouchPhase.Moved });
                        Engine.Step();
                    }
                    UIEventListener.SendPress(go, false);
                    Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
                    Engine.Step();
                    return "";
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    Engine.Step();
                    Input.ReleaseKey(KeyCode.Escape);
                    Engine.Step();
                    return "";
                case "focus":
                    Engine.SetFocus(arg != "off");
                    Engine.Step();
                    return "";
                case "wait":
                    Engine.Run(Num(arg));
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return "unknown command " + p[0] + "\n";
            }
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>The scene number, then each visible label as name: text.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene ").Append(Application.loadedLevel).Append('\n');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || Parked(go.transform)) continue;
                UILabel label = go.GetComponent<UILabel>();
                if (label != null && label.enabled && !string.IsNullOrEmpty(label.text) && (label.text != "[tap]" || Drawn(go)))
                    sb.Append(go.name).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
                GUIText gt = go.GetComponent<GUIText>();
                if (gt != null && gt.enabled && !string.IsNullOrEmpty(gt.text))
                    sb.Append(go.name).Append(": ").Append(gt.text.Replace("\n", " ")).Append('\n');
            }
            return sb.ToString();
        }
    }
}
