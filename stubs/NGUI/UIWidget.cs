// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>
/// A drawn rectangle of the UI: size in UI units, tint, and draw order. Nothing is drawn here;
/// the values are kept for the game and the start to read. alpha is color.a.
/// </summary>
public class UIWidget : MonoBehaviour
{
    private int mWidth = 100;
    private int mHeight = 100;
    private Color mColor = new Color(1f, 1f, 1f, 1f);
    private int mDepth = 0;

    public int width
    {
        get { return mWidth; }
        set { mWidth = value < 0 ? 0 : value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value < 0 ? 0 : value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}
