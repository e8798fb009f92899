// Stand-in for NGUI's UIEventListener: turns the input messages an object gets into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public VoidDelegate onDragStart;
    public VoidDelegate onDragOut;
    public VoidDelegate onDragEnd;

    /// <summary>
    /// The listener of go, added on first use: one per object.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>
    /// A disabled listener, or one on a disabled button, takes no input.
    /// </summary>
    private bool takesInput
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            UIButton button = GetComponent<UIButton>();
            return button == null || button.isEnabled;
        }
    }

    private void OnClick()
    {
        if (takesInput && onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (takesInput && onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnDragStart()
    {
        if (takesInput && onDragStart != null)
        {
            onDragStart(gameObject);
        }
    }

    private void OnDragEnd()
    {
        if (takesInput && onDragEnd != null)
        {
            onDragEnd(gameObject);
        }
    }
}
