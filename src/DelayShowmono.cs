/*
 * Each time this component is enabled, it hides obj and reactivates it after WaitTime seconds.
 */
using UnityEngine;

public class DelayShowmono: MonoBehaviour {
    public float WaitTime = 1f;
    public GameObject obj;
    void OnEnable()
    {
        obj.SetActive(false);
        Invoke("Show", WaitTime);
    }

    void Show()
    {
        obj.SetActive(true);
    }
}
