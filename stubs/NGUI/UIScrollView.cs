// Stand-in for NGUI's UIScrollView: content that scrolls by moving this object; ResetPosition scrolls back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private bool mHasStart = false;
    private Vector3 mStartPosition;

    protected virtual void Awake()
    {
        mStartPosition = transform.localPosition;
        mHasStart = true;
    }

    /// <summary>
    /// Puts the content back where it was when the view was opened.
    /// </summary>
    public void ResetPosition()
    {
        if (mHasStart)
        {
            transform.localPosition = mStartPosition;
        }
    }
}
