// Stand-in for NGUI's TweenRotation: turns the object locally from its from Euler angles to its to angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float t)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - t) + to * t);
    }
}
