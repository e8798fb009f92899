// Stand-in for NGUI's UIButtonColor: the base of UIButton, whether the button takes input.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    /// <summary>
    /// A disabled button ignores taps (its UIEventListener does not fire).
    /// </summary>
    public bool isEnabled { get; set; } = true;
}
