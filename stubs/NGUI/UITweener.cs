// Stand-in for NGUI's UITweener: the base of the tweens, running from 0 to 1 over duration in the frame loop and calling back at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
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
    /// Called when a play ends, after the tween has disabled itself.
    /// </summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>
    /// Older form of onFinished: eventReceiver is sent the message callWhenFinished.
    /// </summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    private float mFactor = 0f;
    private bool mForward = true;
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
    /// Replaces the finish callbacks with del.
    /// </summary>
    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(del));
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void Play()
    {
        Play(true);
    }

    /// <summary>
    /// Runs from the current progress towards the end (forward) or the start, after delay.
    /// </summary>
    public void Play(bool forward)
    {
        mForward = forward;
        mStarted = false;
        enabled = true;
    }

    /// <summary>
    /// Goes back to the start of the current direction and applies that value.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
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
        float factor = mFactor + (mForward ? step : -step);
        bool finished = factor >= 1f || factor <= 0f;
        mFactor = Mathf.Clamp01(factor);
        Sample(mFactor);

        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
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
        float t = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                break;
            case Method.EaseOut:
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                break;
            case Method.EaseInOut:
                t = t * t * (3f - 2f * t);
                break;
        }
        OnUpdate(t);
    }

    /// <summary>
    /// Applies the value at shaped progress t (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float t);

    /// <summary>
    /// The tween T of go (added if missing), started afresh: playing once forward from the start over
    /// duration, straight, with no delay and no finish callbacks until the caller sets them.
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
        tween.onFinished.Clear();
        tween.eventReceiver = null;
        tween.callWhenFinished = null;
        tween.mFactor = 0f;
        tween.Play(true);
        return comp;
    }
}
