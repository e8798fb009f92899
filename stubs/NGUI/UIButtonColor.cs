// Stand-in for NGUI's UIButtonColor: the base of UIButton, whether the button takes input.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    private bool mEnabled = true;

    /// <summary>
    /// A disabled button ignores taps (its UIEventListener does not fire).
    /// </summary>
    public virtual bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; }
    }
}
