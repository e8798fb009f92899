// Stand-in for NGUI's UIRect: the common base of widgets and panels, with the alpha a tween fades.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// Opacity of the widget or panel, 0 to 1.
    /// </summary>
    public abstract float alpha { get; set; }
}
