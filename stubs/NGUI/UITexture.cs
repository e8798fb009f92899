// Stand-in for NGUI's UITexture: a widget showing one texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;

    /// <summary>
    /// Sizes the widget to its texture's pixels.
    /// </summary>
    public override void MakePixelPerfect()
    {
        if (mainTexture != null && mainTexture.width > 0 && mainTexture.height > 0)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}
