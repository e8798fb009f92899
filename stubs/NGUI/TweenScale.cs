// Stand-in for NGUI's TweenScale: scales the object locally from its from value to its to value.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float t)
    {
        transform.localScale = from * (1f - t) + to * t;
    }

    /// <summary>
    /// Scales go from its current scale to scale over duration (adding the tween if needed).
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}
