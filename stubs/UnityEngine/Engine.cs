// Stand-in for the Unity engine (UnityEngine): the player loop. Scenes and prefabs registered by the
// start, scene loading, the serializer's filling of scene fields, messages found by reflection,
// Invoke on game time, end-of-frame Destroy, and one fixed step (1/30 s) per frame.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool buildingAsset;
        static int building;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        static readonly Dictionary<string, System.Func<GameObject>> prefabs = new Dictionary<string, System.Func<GameObject>>();
        static readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> frameDestroys = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class InvokeEntry { public MonoBehaviour target; public string method; public float due; public float repeat; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        static int pendingLevel = -1;
        public static int loadedLevel { get; private set; } = -1;
        public static bool quitRequested;
        public static int frameCount { get; private set; }
        /// <summary>Folder that holds Resources/ (the program's folder by default).</summary>
        public static string dataPath = System.AppContext.BaseDirectory;
        /// <summary>Where Debug.Log and print write; null keeps them quiet.</summary>
        public static System.IO.TextWriter log;

        public static void RegisterScene(int index, System.Action build) { scenes[index] = build; }
        public static void RegisterPrefab(string path, System.Func<GameObject> build) { prefabs[path] = build; loadedPrefabs.Remove(path); }

        /// <summary>Forgets every object, scene, prefab and pending call (a new run of the player).</summary>
        public static void Reset()
        {
            // The old run's objects are destroyed, so statics that point at them read as null.
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentRef == null)
                    try { DestroyObject(go, true); } catch (System.Exception) { }
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); scenes.Clear(); prefabs.Clear(); loadedPrefabs.Clear(); timedDestroys.Clear();
            frameDestroys.Clear(); invokes.Clear(); pendingLevel = -1; loadedLevel = -1; quitRequested = false;
            frameCount = 0; building = 0; buildingAsset = false;
            Time.ResetClock();
            Input.Clear();
            Physics.Clear();
            AsyncOperation.Clear();
            Random.InitState(0);
        }

        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        public static List<GameObject> SceneObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in objects) if (!go.destroyed) l.Add(go);
            return l;
        }

        // ---------------------------------------------------------------- messages
        static MethodInfo Find(System.Type t, string name, int argc)
        {
            string key = t.FullName + ":" + name + ":" + argc;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (System.Type c = t; c != null && c != typeof(MonoBehaviour); c = c.BaseType)
            {
                foreach (MethodInfo m in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int pc = m.GetParameters().Length;
                    if (pc == argc || (pc == 0 && argc > 0) || (argc == 0 && pc == 1 && m.GetParameters()[0].IsOptional)) { found = m; break; }
                }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name (private ones too); false when the script has none.</summary>
        public static bool Call(MonoBehaviour mb, string name, object[] args, bool anyArgs = false)
        {
            int argc = args == null ? 0 : args.Length;
            MethodInfo m = Find(mb.GetType(), name, argc);
            if (m == null) return false;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            if (m.GetParameters().Length == 1 && argc == 0) pass = new object[] { System.Type.Missing };
            try { m.Invoke(mb, pass); }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken) l.Add(mb);
            }
            return l;
        }

        static void Broadcast(string message, object[] args)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (!mb.destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                    Call(mb, message, args);
        }

        /// <summary>Sends OnApplicationFocus to every active script, as the phone does.</summary>
        public static void SetFocus(bool focus)
        {
            if (!focus) PlayerPrefs.Save();
            Broadcast("OnApplicationFocus", new object[] { focus });
            Broadcast("OnApplicationPause", new object[] { !focus });
        }

        // ---------------------------------------------------------------- life cycle
        static void AwakeAndEnable(List<GameObject> gos)
        {
            List<MonoBehaviour> woke = new List<MonoBehaviour>();
            foreach (GameObject go in gos)
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || mb.awoken) continue;
                    mb.awoken = true;
                    if (go.activeInHierarchy) { Call(mb, "Awake", null); woke.Add(mb); }
                }
            }
            foreach (GameObject go in gos)
            {
                if (go.destroyed || go.isAsset) continue;
                bool now = go.activeInHierarchy;
                go.wasActive = now;
                if (!now) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabled && !mb.enableSent && go.activeInHierarchy)
                    {
                        mb.enableSent = true;
                        Call(mb, "OnEnable", null);
                    }
            }
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.children.ToArray()) Subtree(t.gameObject, into);
        }

        internal static void ActivationChanged(GameObject root)
        {
            if (root.isAsset || building > 0) return;
            List<GameObject> all = new List<GameObject>();
            Subtree(root, all);
            List<GameObject> on = new List<GameObject>();
            foreach (GameObject go in all)
            {
                bool now = go.activeInHierarchy;
                if (now && !go.wasActive) on.Add(go);
                else if (!now && go.wasActive)
                {
                    go.wasActive = false;
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enableSent)
                        {
                            mb.enableSent = false;
                            Call(mb, "OnDisable", null);
                        }
                }
            }
            AwakeAndEnable(on);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.gameObject == null || b.gameObject.isAsset || building > 0 || !mb.awoken) return;
            if (!b.gameObject.activeInHierarchy) return;
            if (b.enabled && !mb.enableSent) { mb.enableSent = true; Call(mb, "OnEnable", null); }
            else if (!b.enabled && mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable", null); }
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.isAsset || building > 0 || !(c is MonoBehaviour mb)) return;
            if (!go.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && go.activeInHierarchy) { mb.enableSent = true; Call(mb, "OnEnable", null); }
        }

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t <= 0f) { if (!frameDestroys.Contains(o)) frameDestroys.Add(o); }
            else timedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            // This stub skips a Transform without a word, while Unity also refuses to destroy one
            // but logs an error saying to destroy the GameObject instead.
            if (o is GameObject go) DestroyObject(go, true);
            else if (o is Transform) { }
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable", null); }
                if (mb.awoken) Call(mb, "OnDestroy", null);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
            c.gameObject?.components.Remove(c);
        }

        static void DestroyObject(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            foreach (Transform t in go.transform.children.ToArray()) DestroyObject(t.gameObject, false);
            foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            go.destroyed = true;
            go.transform.destroyed = true;
            if (detach && go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
            objects.Remove(go);
        }

        // ---------------------------------------------------------------- invoke
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, due = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(e => e.target == (object)mb && (method == null || e.method == method));
        }
        static void RunInvokes()
        {
            for (int guard = 0; guard < 10000; guard++)
            {
                InvokeEntry next = null;
                foreach (InvokeEntry e in invokes) if (e.due <= Time.time && (next == null || e.due < next.due)) next = e;
                if (next == null) return;
                if (next.target.destroyed) { invokes.Remove(next); continue; }
                if (next.repeat > 0f) next.due += next.repeat; else invokes.Remove(next);
                if (!Call(next.target, next.method, null))
                    Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- scenes and prefabs
        internal static void RequestLoad(int level) { pendingLevel = level; }

        public static void LoadSceneNow(int level)
        {
            System.Action build;
            if (!scenes.TryGetValue(level, out build)) { Debug.LogError("Level " + level + " is not in the build"); return; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentRef == null && !go.keepOnLoad) DestroyObject(go, true);
            invokes.RemoveAll(e => e.target.destroyed);
            timedDestroys.RemoveAll(e => e.Key.destroyed);
            int before = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            List<GameObject> made = objects.GetRange(before, objects.Count - before);
            Fill(made, made);
            made = objects.GetRange(before, objects.Count - before);
            loadedLevel = level;
            Time.LevelLoaded();
            AwakeAndEnable(made);
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (loadedPrefabs.TryGetValue(path, out go)) return go;
            System.Func<GameObject> build;
            if (!prefabs.TryGetValue(path, out build)) return null;
            bool was = buildingAsset;
            buildingAsset = true;
            try
            {
                go = build();
                List<GameObject> all = new List<GameObject>();
                Subtree(go, all);
                Fill(all, all);
            }
            finally { buildingAsset = was; }
            loadedPrefabs[path] = go;
            return go;
        }

        // ---------------------------------------------------------------- the serializer's defaults
        static bool IsEngineType(System.Type t)
        {
            string a = t.Assembly.GetName().Name;
            return a == "UnityEngine" || a == "NGUI";
        }
        static bool IsSerializableClass(System.Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(System.Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                && System.Attribute.IsDefined(t, typeof(System.SerializableAttribute), false)
                && t.GetConstructor(System.Type.EmptyTypes) != null;
        }
        static bool IsList(System.Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static IEnumerable<FieldInfo> SerializedFields(System.Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) continue;
                if (!f.IsPublic && !System.Attribute.IsDefined(f, typeof(SerializeField))) continue;
                if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour)
                    || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(GameObject)) continue;
                yield return f;
            }
        }

        static void Fill(List<GameObject> gos, List<GameObject> scope)
        {
            foreach (GameObject go in gos.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) FillFields(c, go, scope, true, 0);
        }

        static void FillFields(object target, GameObject owner, List<GameObject> scope, bool objects, int depth)
        {
            // This stub stops nesting at a lower depth than Unity's serializer, which allows ten
            // levels and warns beyond that.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object v = f.GetValue(target);
                System.Type ft = f.FieldType;
                if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); }
                else if (ft.IsArray)
                {
                    System.Type et = ft.GetElementType();
                    System.Array arr = (System.Array)v;
                    if (arr == null) { f.SetValue(target, System.Array.CreateInstance(et, 0)); continue; }
                    bool sceneRef = typeof(Component).IsAssignableFrom(et) && !IsEngineType(et);
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) == null)
                        {
                            if (sceneRef) continue;
                            object e = MakeValue(et, owner, scope, objects, depth, f.Name + i);
                            if (e != null) arr.SetValue(e, i);
                        }
                        else if (IsSerializableClass(et)) FillFields(arr.GetValue(i), owner, scope, objects, depth + 1);
                }
                else if (IsList(ft))
                {
                    if (v == null) f.SetValue(target, System.Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft.GetGenericArguments()[0]))
                        foreach (object e in (System.Collections.IList)v) if (e != null) FillFields(e, owner, scope, objects, depth + 1);
                }
                else if (IsSerializableClass(ft))
                {
                    if (v == null) f.SetValue(target, MakeValue(ft, owner, scope, objects, depth, f.Name));
                    else FillFields(v, owner, scope, objects, depth + 1);
                }
                else if (objects && typeof(Object).IsAssignableFrom(ft) && ReferenceEquals(v, null))
                {
                    // Unity's serializer leaves an unassigned object reference null. This stub
                    // fills it instead: a GameObject field gets a new child object; an engine
                    // component gets a new child carrying that component, or that child's
                    // transform; a script component gets the first match in scope; any other
                    // object type gets a new instance.
                    object made = MakeValue(ft, owner, scope, true, depth, f.Name);
                    if (made != null) f.SetValue(target, made);
                }
            }
        }

        static object MakeValue(System.Type t, GameObject owner, List<GameObject> scope, bool objects, int depth, string name)
        {
            if (IsSerializableClass(t))
            {
                object o = System.Activator.CreateInstance(t);
                FillFields(o, owner, scope, objects, depth + 1);
                return o;
            }
            if (!objects || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract) return null;
            if (t == typeof(GameObject)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!IsEngineType(t))
                {
                    // Only a script's own fields are wired to the scene's component; inside a
                    // [Serializable] class such a reference stays null, as nothing set it.
                    if (depth > 0) return null;
                    foreach (GameObject go in scope) { Component c = go.GetComponent(t); if (c != null) return c; }
                    return null;
                }
                GameObject child = Child(owner, name);
                if (t == typeof(Transform)) return child.transform;
                Component made = child.AddComponent(t);
                if (made is MonoBehaviour) FillFields(made, child, scope, false, depth + 1);
                return made;
            }
            if (t.GetConstructor(System.Type.EmptyTypes) == null) return null;
            Object asset = (Object)System.Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }

        static GameObject Child(GameObject owner, string name)
        {
            bool was = buildingAsset;
            buildingAsset = owner.isAsset;
            GameObject go = new GameObject(name);
            buildingAsset = was;
            go.layer = owner.layer;
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        // ---------------------------------------------------------------- Instantiate
        internal static Object Clone(Object original)
        {
            if (original == null) throw new System.ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            // This stub hands back the original itself for an object that is neither a GameObject
            // nor a Component, while Unity's Instantiate makes a new copy of it, for example of a
            // ScriptableObject.
            if (srcRoot == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool wasAsset = buildingAsset;
            buildingAsset = false;
            building++;
            GameObject copy;
            try { copy = CloneTree(srcRoot, null, map); CopyFields(map); }
            finally { building--; buildingAsset = wasAsset; }
            copy.name = srcRoot.name + "(Clone)";
            List<GameObject> all = new List<GameObject>();
            Subtree(copy, all);
            AwakeAndEnable(all);
            object result;
            return map.TryGetValue(original, out result) ? (Object)result : copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag; go.isStatic = src.isStatic;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) { go.transform.parentRef = parent; parent.children.Add(go.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)System.Activator.CreateInstance(c.GetType());
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledQuiet(b.enabled);
                map[c] = n;
            }
            foreach (Transform t in src.transform.children) CloneTree(t.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Dictionary<object, object> map)
        {
            foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
            {
                if (!(p.Key is Component src) || p.Key is Transform) continue;
                bool all = IsEngineType(src.GetType());
                for (System.Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsLiteral || typeof(System.Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (!all && !f.IsPublic && !System.Attribute.IsDefined(f, typeof(SerializeField))) continue;
                        if (f.IsInitOnly && !all) continue;
                        f.SetValue(p.Value, CopyValue(f.GetValue(src), map, 0));
                    }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (depth > 7) return v;
            if (v is System.Array arr)
            {
                System.Array n = (System.Array)arr.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (IsList(v.GetType()))
            {
                System.Collections.IList n = (System.Collections.IList)System.Activator.CreateInstance(v.GetType());
                foreach (object e in (System.Collections.IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (IsSerializableClass(v.GetType()))
            {
                if (map.TryGetValue(v, out mapped)) return mapped;
                object n = System.Activator.CreateInstance(v.GetType());
                map[v] = n;
                foreach (FieldInfo f in SerializedFields(v.GetType())) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        // ---------------------------------------------------------------- the frame
        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, Invokes, LateUpdate,
        /// rendering callbacks, destroys, then a pending level load.</summary>
        public static void Step()
        {
            frameCount++;
            Time.Advance();
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start", null); }
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour mb in ActiveBehaviours())
                    if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "FixedUpdate", null);
                Physics.Simulate(Time.fixedDeltaTime * Time.timeScale);
            }
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update", null);
            RunInvokes();
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate", null);
            Camera.SendWillRender();
            foreach (KeyValuePair<Object, float> p in timedDestroys.ToArray())
                if (p.Value <= Time.time) { timedDestroys.Remove(p); if (!frameDestroys.Contains(p.Key)) frameDestroys.Add(p.Key); }
            while (frameDestroys.Count > 0)
            {
                Object o = frameDestroys[0];
                frameDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            AsyncOperation.StepAll();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadSceneNow(level);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given seconds of real time have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }
    }
}
