// Stand-in for NGUI's UIPanel: groups the widgets below it with a draw depth, sorting order, clip area and alpha.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth = 0;
    public int sortingOrder = 0;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    /// <summary>
    /// The clip area: centre x, y and size z (width), w (height).
    /// </summary>
    public Vector4 clipRange;

    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
