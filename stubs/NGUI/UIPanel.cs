// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>
/// A group of widgets drawn together. depth orders panels (higher on top); alpha fades the whole
/// group. width/height are the panel's view in UI units: clipSize when the panel clips, otherwise
/// the whole screen in a UI that is uiHeight (480) units high, as the game's own layout code
/// assumes.
/// </summary>
public class UIPanel : MonoBehaviour
{
    /// <summary>The height of the screen in UI units.</summary>
    public const int uiHeight = 480;

    /// <summary>Size of the clipping rectangle in UI units; zero means the panel does not clip.</summary>
    public Vector2 clipSize;

    private int mDepth = 0;
    private float mAlpha = 1f;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public float width
    {
        get
        {
            if (clipSize.x > 0f) return clipSize.x;
            return Screen.height > 0 ? (float)uiHeight * Screen.width / Screen.height : uiHeight;
        }
    }

    public float height
    {
        get { return clipSize.y > 0f ? clipSize.y : uiHeight; }
    }
}
