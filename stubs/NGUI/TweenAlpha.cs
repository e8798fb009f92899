// Stand-in for NGUI's TweenAlpha: fades the alpha of the object's widget or panel from its from value to its to value.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>
    /// The faded rect: the widget or panel on this object, else the first one under it.
    /// </summary>
    private UIRect target
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect == null)
            {
                rect = GetComponentInChildren<UIRect>();
            }
            return rect;
        }
    }

    public float value
    {
        get
        {
            UIRect rect = target;
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = target;
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float t)
    {
        value = from + (to - from) * t;
    }

    /// <summary>
    /// Fades go from its current alpha to alpha over duration (adding the tween if needed).
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return comp;
    }
}
