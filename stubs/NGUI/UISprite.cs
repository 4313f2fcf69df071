// Part of the stand-in for the NGUI UI library, written for this project.
using UnityEngine;

/// <summary>
/// A widget showing one picture of an atlas, named by spriteName. fillAmount (0..1) is the
/// shown part of a filled sprite.
/// </summary>
public class UISprite : UIWidget
{
    private string mSpriteName = "";
    private float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
