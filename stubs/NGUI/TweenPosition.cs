// Stand-in for NGUI's TweenPosition: moves the object's local position from its from value to its to value.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float t)
    {
        transform.localPosition = from * (1f - t) + to * t;
    }
}
