// Stand-in for NGUI's UIBasicSprite: what sprites and textures share (the fill amount of a filled sprite).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;

    /// <summary>
    /// Share of the sprite that is drawn, 0 to 1 (a bar's fill).
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
