/*
 * MonoBehaviour whose only method, Awake, is empty; it holds no state.
 */
using UnityEngine;

public class LoopMapMono : MonoBehaviour {

   void Awake()
    {
    }

}
