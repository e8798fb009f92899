using UnityEngine;

/// <summary>
/// Keeps this object on Target (a skill effect on the caster's shoot point).
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public Transform Target;

    void LateUpdate()
    {
        if (Target != null)
        {
            transform.position = Target.position;
        }
    }
}
