/*
 * Calls DontDestroyOnLoad on itself in Start, so it survives later scene loads.
 */
using UnityEngine;


public class DoNotDestory : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }
}
