// Stand-in for NGUI's UITweener: the base of the tweens, running from 0 to 1 over duration in the frame loop and calling back at the end.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseOut,
    }

    public Method method = Method.Linear;
    /// <summary>
    /// Held for the game, which borrows one tween's curve for another; the progress is shaped by method alone.
    /// </summary>
    public AnimationCurve animationCurve;
    /// <summary>
    /// Seconds to wait after each Play before moving.
    /// </summary>
    public float delay = 0f;
    public float duration = 1f;
    /// <summary>
    /// Older form of SetOnFinished: eventReceiver is sent the message callWhenFinished.
    /// </summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    // Called when a play ends, after the tween has disabled itself.
    private Action mOnFinished;
    private float mFactor = 0f;
    private bool mStarted = false;
    private float mDelayLeft = 0f;

    /// <summary>
    /// A tween is still until it is played (a view can list it with enabled=true to play at once).
    /// </summary>
    protected UITweener()
    {
        enabled = false;
    }

    /// <summary>
    /// Replaces the finish callback with del.
    /// </summary>
    public void SetOnFinished(Action del)
    {
        mOnFinished = del;
    }

    public void PlayForward()
    {
        Play();
    }

    /// <summary>
    /// Runs from the current progress towards the end, after delay.
    /// </summary>
    public void Play()
    {
        mStarted = false;
        enabled = true;
    }

    /// <summary>
    /// Goes back to the start and applies that value.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0f;
        Sample(mFactor);
    }

    protected virtual void Update()
    {
        // Runs in real time, so a UI tween still plays while the game is paused (Time.timeScale 0).
        float delta = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        float step = duration > 0f ? delta / duration : 1f;
        float factor = mFactor + step;
        bool finished = factor >= 1f;
        mFactor = Mathf.Clamp01(factor);
        Sample(mFactor);

        if (finished)
        {
            enabled = false;
            if (mOnFinished != null)
            {
                mOnFinished();
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Applies the value at progress factor, shaped by method.
    /// </summary>
    private void Sample(float factor)
    {
        OnUpdate(method == Method.EaseOut ? Mathf.Sin(factor * Mathf.PI * 0.5f) : factor);
    }

    /// <summary>
    /// Applies the value at shaped progress t (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float t);

    /// <summary>
    /// The tween T of go (added if missing), started afresh: playing once forward from the start over
    /// duration, straight, with no delay and no finish callback until the caller sets them.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        UITweener tween = comp;
        tween.duration = duration;
        tween.delay = 0f;
        tween.method = Method.Linear;
        tween.animationCurve = null;
        tween.mOnFinished = null;
        tween.eventReceiver = null;
        tween.callWhenFinished = null;
        tween.mFactor = 0f;
        tween.Play();
        return comp;
    }
}
