// The shapes the host's scene definitions are built from: objects, a script's fields filled with
// child objects, hidden screens and labels.
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class SceneKit
    {
        /// <summary>Where the game parks a hidden screen.</summary>
        public static readonly Vector3 Parked = new Vector3(2000, 2000, 0);

        public static GameObject Obj(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static Component Add(GameObject go, System.Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Transform)) return go.transform;
            Component c = go.AddComponent(t);
            if (c is UIEventListener) go.AddComponent<UILabel>().text = "[tap]";
            if (c is UITweener tw) { tw.enabled = false; tw.duration = 0.5f; }
            return c;
        }

        /// <summary>For each field named in spec (space-separated), a child of parent named after it with the field's component; returns the last.</summary>
        public static Transform Put(object owner, Transform parent, string spec)
        {
            Transform last = null;
            foreach (string name in spec.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                FieldInfo f = owner.GetType().GetField(name);
                GameObject go = Obj(name, parent);
                Component c = Add(go, f.FieldType);
                f.SetValue(owner, f.FieldType == typeof(GameObject) ? (object)go : c);
                last = go.transform;
            }
            return last;
        }

        public static Transform At(Component c) { return c.transform; }

        /// <summary>A hidden screen or popup: the field's object, inactive and parked.</summary>
        public static Transform Win(object owner, Transform parent, string field, string caption)
        {
            Transform t = Put(owner, parent, field);
            t.localPosition = Parked;
            t.gameObject.SetActive(false);
            if (caption != null) Label(t, "title", caption);
            return t;
        }

        /// <summary>A panel the game only moves on and off screen: active and parked.</summary>
        public static Transform Panel(object owner, Transform parent, string field, string caption)
        {
            Transform t = Put(owner, parent, field);
            t.localPosition = Parked;
            if (caption != null) Label(t, "title", caption);
            return t;
        }

        public static T El<T>(T[] arr, int i, Transform parent, string name) where T : Component
        {
            T c = (T)Add(Obj(name, parent), typeof(T));
            arr[i] = c;
            return c;
        }

        /// <summary>The options' toggles as the menu's and the city's options read-outs print them.</summary>
        public static string Settings()
        {
            return "music " + (GlobalInf.ismusic ? "on" : "off") + ", sound " + (GlobalInf.issfx ? "on" : "off")
                + ", control " + (GlobalInf.carCtrlType == CARCTRLTYPE.SLIDE ? "slider" : "buttons");
        }

        public static UILabel Label(Transform parent, string name, string text)
        {
            UILabel l = Obj(name, parent).AddComponent<UILabel>();
            l.text = text;
            return l;
        }
    }
}
