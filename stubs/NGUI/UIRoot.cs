// Stand-in for NGUI's UIRoot: the top of the UI tree.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Units per screen pixel under go's root. The stand-in lays the UI out at one unit per pixel.
    /// </summary>
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        return 1f;
    }
}
