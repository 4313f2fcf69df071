// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>
/// Forwards the touches on its object to the delegates the game attaches. The start delivers
/// touches through the static Send* methods, in NGUI's order: a tap is press, release, click.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    /// <summary>The listener on go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    /// <summary>A click on go. Returns true if a handler ran.</summary>
    public static bool SendClick(GameObject go)
    {
        if (go == null) return false;
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null || listener.onClick == null) return false;
        listener.onClick(go);
        return true;
    }

    /// <summary>The finger going down on go (true) or up from it (false). Returns true if a handler ran.</summary>
    public static bool SendPress(GameObject go, bool pressed)
    {
        if (go == null) return false;
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null || listener.onPress == null) return false;
        listener.onPress(go, pressed);
        return true;
    }

    /// <summary>
    /// A drag of delta over go. The listener's onDrag gets it; a UISlider on go or on one of its
    /// parents moves by it. Returns true if a handler ran.
    /// </summary>
    public static bool SendDrag(GameObject go, Vector2 delta)
    {
        if (go == null) return false;
        bool handled = false;
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onDrag != null)
        {
            listener.onDrag(go, delta);
            handled = true;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UISlider slider = t.gameObject.GetComponent<UISlider>();
            if (slider != null)
            {
                slider.Drag(delta);
                handled = true;
                break;
            }
        }
        return handled;
    }

    /// <summary>A tap on go: press, release, then click. Returns true if any handler ran.</summary>
    public static bool SendTap(GameObject go)
    {
        bool a = SendPress(go, true);
        bool b = SendPress(go, false);
        bool c = SendClick(go);
        return a || b || c;
    }
}
