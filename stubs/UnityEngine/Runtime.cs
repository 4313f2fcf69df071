// Stand-in for the Unity engine (UnityEngine): time, application, resources, saved preferences,
// screen and device settings, input and the debug log.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's runtime statics for a test host: a clock, scene-load operations, resources
    /// read from the data folder, preferences saved to a text file, fixed device values, input set
    /// from outside, and a log. Its internal methods move time, loads and input on by one frame at
    /// a time.
    /// </summary>
    public static class Time
    {
        static float scale = 1f;
        public static float fixedDeltaTime = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
        public static int frameCount { get { return Engine.frameCount; } }
        static float levelStart;
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

        /// <summary>
        /// Each call adds one fixedDeltaTime step, multiplied by timeScale for time and deltaTime.
        /// realtimeSinceStartup also grows by this step rather than by the wall clock that Unity
        /// reads. So a frame always lasts 1/30 s of game time unless fixedDeltaTime is changed.
        /// </summary>
        internal static void Advance()
        {
            unscaledDeltaTime = fixedDeltaTime;
            deltaTime = fixedDeltaTime * scale;
            time += deltaTime;
            unscaledTime += fixedDeltaTime;
            realtimeSinceStartup += fixedDeltaTime;
        }
        internal static void LevelLoaded() { levelStart = time; }
        internal static void ResetClock() { time = 0f; deltaTime = 0f; unscaledDeltaTime = 0f; unscaledTime = 0f; realtimeSinceStartup = 0f; scale = 1f; levelStart = 0f; }
    }

    public class AsyncOperation
    {
        static readonly List<AsyncOperation> running = new List<AsyncOperation>();
        internal int level = -1;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation = true;
        public int priority;

        internal AsyncOperation(int level, bool done)
        {
            this.level = level;
            isDone = done;
            progress = done ? 1f : 0f;
            if (!done) running.Add(this);
        }
        // The load runs over frames: progress rises by a tenth a frame up to 0.9, then the scene
        // is swapped in at the end of a frame and the operation is done.
        internal static void StepAll()
        {
            foreach (AsyncOperation op in running.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.1f); continue; }
                if (!op.allowSceneActivation) continue;
                running.Remove(op);
                op.progress = 1f;
                op.isDone = true;
                Engine.LoadSceneNow(op.level);
            }
        }
        internal static void Clear() { running.Clear(); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed in this stub: it always reports Android and never the editor, while Unity reports
        /// the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static bool isLoadingLevel { get; internal set; }
        public static string persistentDataPath { get { return Engine.dataPath; } }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return new AsyncOperation(index, false); }
        public static void Quit() { PlayerPrefs.Save(); Engine.quitRequested = true; }
        /// <summary>
        /// Empty body: Unity opens the address, but this stub does nothing.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    public class TextAsset : Object
    {
        string content = "";
        public TextAsset() { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null) return prefab;
            string file = System.IO.Path.Combine(Engine.dataPath, "Resources", path + ".txt");
            if (System.IO.File.Exists(file))
            {
                TextAsset t = new TextAsset(System.IO.File.ReadAllText(file));
                t.name = System.IO.Path.GetFileName(path);
                return t;
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path, System.Type type)
        {
            Object o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// Finished at once in this stub, while Unity's unload runs as an asynchronous operation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(-1, true); }
    }

    /// <summary>Saved preferences, kept in the file that <see cref="filePath"/> names (set by the start or a test).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path;
        public static string filePath
        {
            get { return path ?? System.IO.Path.Combine(Engine.dataPath, "playerprefs.txt"); }
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!System.IO.File.Exists(filePath)) return values;
                foreach (string line in System.IO.File.ReadAllLines(filePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string key = System.Uri.UnescapeDataString(p[0]), val = System.Uri.UnescapeDataString(p[2]);
                    System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
                    if (p[1] == "i") values[key] = int.Parse(val, inv);
                    else if (p[1] == "f") values[key] = float.Parse(val, inv);
                    else values[key] = val;
                }
                return values;
            }
        }

        public static void Save()
        {
            if (values == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in values)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string val = System.Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture);
                lines.Add(System.Uri.EscapeDataString(p.Key) + "\t" + type + "\t" + System.Uri.EscapeDataString(val));
            }
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllLines(filePath, lines);
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool fullScreen = true;
        public static int sleepTimeout;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize = 2048;
        public static int graphicsMemorySize = 512;
        public static string deviceModel = "stand-in phone";
        public static string deviceUniqueIdentifier = "stand-in";
    }

    public static class QualitySettings
    {
        public static int antiAliasing = 2;
    }

    public class Shader : Object
    {
        public static int globalMaximumLOD = int.MaxValue;
        /// <summary>
        /// Always gives a new shader carrying the name, whereas Unity gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.log?.WriteLine(message); }
        public static void LogWarning(object message) { Engine.log?.WriteLine("warning: " + message); }
        public static void LogError(object message) { Engine.log?.WriteLine("error: " + message); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    /// <summary>Input as the start feeds it: keys (Escape is the phone's back key), touches and the mouse.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetMouseButton(int b) { return mouse[b]; }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int i) { return touchList[i]; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

        // What the start calls to feed this frame's input.
        public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
        public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
        public static void SetMouse(int button, bool pressed, Vector3 position)
        {
            if (pressed && !mouse[button]) mouseDown[button] = true;
            if (!pressed && mouse[button]) mouseUp[button] = true;
            mouse[button] = pressed;
            mousePosition = position;
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] t) { touchList = t ?? new Touch[0]; }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            axes.Clear();
            touchList = new Touch[0];
        }
        internal static void Clear()
        {
            held.Clear(); EndFrame();
            for (int i = 0; i < 3; i++) mouse[i] = false;
        }
    }
}
