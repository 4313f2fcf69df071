// Stand-in for the Unity engine (UnityEngine): rendering, cameras, sound and animation without
// pictures or sound. Renderers hold materials; cameras project points to the screen and back and
// tell renderers in view (OnWillRenderObject); an AudioSource plays for its clip's length or loops;
// an Animation plays clips by name on game time. A missing clip is a blank clip of one second.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture { }
    public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { foreach (var p in source.colors) colors[p.Key] = p.Value; shader = source.shader; mainTexture = source.mainTexture; name = source.name; }
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        /// <summary>
        /// Only colors set on this material count here, while Unity asks the material's shader
        /// whether it has the property.
        /// </summary>
        public bool HasProperty(string property) { return colors.ContainsKey(property); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        public bool castShadows, receiveShadows;
        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        [System.NonSerialized] bool ownMaterial;
        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        /// <summary>
        /// The shared array itself is handed out and stored, while Unity's materials getter gives
        /// the renderer its own copies of its materials.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        /// <summary>
        /// This is a box at the object's position sized by its scale, while Unity gives the world
        /// bounds of the rendered geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public bool isVisible { get { return Camera.InAnyView(this); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true;
        public int positionCount { get { return positions.Length; } set { SetVertexCount(value); } }
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, Mathf.Max(0, count)); }
        public void SetPosition(int index, Vector3 p) { positions[index] = p; }
        public Vector3 GetPosition(int index) { return positions[index]; }
        /// <summary>
        /// Width and colors are ignored in this stub, unlike Unity, which applies them to the line.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material();
        public Vector2 pixelOffset;
        public int fontSize;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in All()) { if (c.CompareTag("MainCamera")) return c; if (first == null) first = c; }
                return first;
            }
        }
        static List<Camera> All()
        {
            List<Camera> l = new List<Camera>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy) foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) l.Add(c);
            return l;
        }
        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }
        public float aspect { get { return pixelWidth / pixelHeight; } }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = transform.InverseTransformDirection(world - transform.position);
            float halfH, halfW, sx, sy;
            if (orthographic) { halfH = orthographicSize; halfW = halfH * aspect; sx = v.x / halfW; sy = v.y / halfH; }
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
                sx = v.x / (z * t * aspect); sy = v.y / (z * t);
            }
            return new Vector3(Screen.width * rect.x + (sx + 1f) * 0.5f * pixelWidth, Screen.height * rect.y + (sy + 1f) * 0.5f * pixelHeight, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float sx = (screen.x - Screen.width * rect.x) / pixelWidth * 2f - 1f, sy = (screen.y - Screen.height * rect.y) / pixelHeight * 2f - 1f;
            Vector3 local;
            if (orthographic) local = new Vector3(sx * orthographicSize * aspect, sy * orthographicSize, screen.z);
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                local = new Vector3(sx * screen.z * t * aspect, sy * screen.z * t, screen.z);
            }
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 screen)
        {
            if (orthographic)
            {
                Vector3 o = ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            Vector3 p = ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 s = WorldToScreenPoint(world);
            return new Vector3((s.x - Screen.width * rect.x) / pixelWidth, (s.y - Screen.height * rect.y) / pixelHeight, s.z);
        }

        bool Sees(Renderer r)
        {
            // Only the renderer's position is tested against the viewport, with a margin of a
            // tenth on each side, while Unity culls by the renderer's bounds.
            if ((cullingMask & (1 << r.gameObject.layer)) == 0) return false;
            Vector3 v = WorldToViewportPoint(r.transform.position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= -0.1f && v.x <= 1.1f && v.y >= -0.1f && v.y <= 1.1f;
        }
        internal static bool InAnyView(Renderer r)
        {
            foreach (Camera c in All()) if (c.Sees(r)) return true;
            return false;
        }
        internal static void SendWillRender()
        {
            List<Camera> cams = All();
            if (cams.Count == 0) return;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Renderer r = go.GetComponent<Renderer>();
                if (r == null || !r.enabled) continue;
                foreach (Camera c in cams)
                    if (c.Sees(r)) { go.SendMessage("OnWillRenderObject", null, SendMessageOptions.DontRequireReceiver); break; }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioListener : Behaviour { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake;
        public float volume = 1f, pitch = 1f;
        [System.NonSerialized] float startedAt = -1f, pausedAt = -1f;

        float Length { get { return clip == null ? 1f : clip.length; } }
        float Elapsed { get { return startedAt < 0f ? 0f : (pausedAt >= 0f ? pausedAt : Time.time) - startedAt; } }
        public bool isPlaying
        {
            get
            {
                if (startedAt < 0f || pausedAt >= 0f || !enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
                return loop || Elapsed * Mathf.Abs(pitch) < Length;
            }
        }
        public float time
        {
            get { if (startedAt < 0f) return 0f; float e = Elapsed * Mathf.Abs(pitch); return loop ? e % Length : Mathf.Min(e, Length); }
            set { startedAt = (pausedAt >= 0f ? pausedAt : Time.time) - value / Mathf.Max(0.01f, Mathf.Abs(pitch)); }
        }
        public void Play() { startedAt = Time.time; pausedAt = -1f; }
        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity, which waits for the
        /// given number of samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { startedAt = -1f; pausedAt = -1f; }
        public void Pause() { if (startedAt >= 0f && pausedAt < 0f) pausedAt = Time.time; }
        public void UnPause() { if (pausedAt >= 0f) { startedAt += Time.time - pausedAt; pausedAt = -1f; } }
        /// <summary>
        /// One-shot sounds do nothing here and leave isPlaying and time untouched, while Unity
        /// plays the clip through the source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        public AnimationClip() { }
        public AnimationClip(string name) { this.name = name; }
    }

    public class AnimationState
    {
        internal Animation owner;
        internal float startedAt = -1f;
        public AnimationClip clip;
        public string name;
        public float speed = 1f, weight;
        public WrapMode wrapMode;
        public bool enabled;
        public float length { get { return clip == null ? 1f : clip.length; } }
        public float time
        {
            get { return startedAt < 0f ? 0f : (Time.time - startedAt) * speed; }
            set { startedAt = Time.time - value / (speed == 0f ? 1f : speed); }
        }
        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }
        internal bool Playing
        {
            get
            {
                if (!enabled) return false;
                WrapMode w = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
                return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || time < length;
            }
        }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [System.NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name)
        {
            AnimationState s;
            if (states.TryGetValue(name, out s)) return s;
            AnimationClip c = null;
            foreach (AnimationClip k in clips) if (k != null && k.name == name) c = k;
            if (c == null && clip != null && clip.name == name) c = clip;
            s = new AnimationState { owner = this, name = name, clip = c ?? new AnimationClip(name) };
            s.wrapMode = s.clip.wrapMode;   // as in Unity, a state starts with its clip's wrap mode
            states[name] = s;
            return s;
        }
        public void AddClip(AnimationClip c, string name)
        {
            System.Array.Resize(ref clips, clips.Length + 1);
            clips[clips.Length - 1] = c;
            c.name = name;
            states.Remove(name);
        }
        public int GetClipCount() { return clips.Length; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            // The mode is ignored and every state is disabled, while Unity with StopSameLayer
            // stops only the states on the same layer.
            foreach (AnimationState o in states.Values) o.enabled = false;
            AnimationState s = State(name);
            s.enabled = true;
            s.weight = 1f;
            s.startedAt = Time.time;
            return true;
        }
        /// <summary>
        /// Cross-fades switch at once here, with no blending or fade time, unlike Unity.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
        /// <summary>
        /// The queued clip starts at once here, while Unity starts it after the animations already
        /// playing finish.
        /// </summary>
        public AnimationState PlayQueued(string name) { Play(name); return State(name); }
        public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
        public void Stop(string name) { State(name).enabled = false; }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.Playing; }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.Playing) return true; return false; } }
        /// <summary>
        /// Sampling does nothing here, while Unity applies the current state of the enabled
        /// animations to the object.
        /// </summary>
        public void Sample() { }
        public System.Collections.IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
    }

    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f, range = 10f; }
}
