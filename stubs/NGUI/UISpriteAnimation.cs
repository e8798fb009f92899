// Stand-in for NGUI's UISpriteAnimation: plays the atlas sprites whose names start with namePrefix on this object's UISprite.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    private string mPrefix = "";

    /// <summary>
    /// The frames' common name start. The stand-in has no atlas to list frames from, so the sprite
    /// shows the prefix itself.
    /// </summary>
    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            mPrefix = value ?? "";
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = mPrefix;
            }
        }
    }
}
