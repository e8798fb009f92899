using System;
using UnityEngine;

/// <summary>
/// Flies a dropped coin, bone or potion to End2pos (a local position under the same parent), then
/// calls FlyBack(this) once and goes.
/// </summary>
public class GlodFlyMono : MonoBehaviour
{
    public Vector3 End2pos;
    public int num;
    public Action<GlodFlyMono> FlyBack;
    private float FlyTime = 0.6f;
    private Vector3 startPos;
    private float passed = 0;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        passed += Time.deltaTime;
        transform.localPosition = Vector3.Lerp(startPos, End2pos, passed / FlyTime);
        if (passed >= FlyTime)
        {
            enabled = false;
            if (FlyBack != null)
            {
                FlyBack(this);
            }
            Destroy(gameObject);
        }
    }
}
