// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>
/// A horizontal slider with a value from 0 to 1. Dragging it (or its thumb, a child object)
/// moves the value by the drag's x over the slider's length: the width of the UIWidget on the
/// slider's own object, or 100 units when there is none.
/// </summary>
public class UISlider : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    /// <summary>Applies a drag of delta UI units to the value.</summary>
    public void Drag(Vector2 delta)
    {
        UIWidget w = GetComponent<UIWidget>();
        float length = (w != null && w.width > 0) ? w.width : 100f;
        value = mValue + delta.x / length;
    }
}
