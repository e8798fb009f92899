/*
 * Declares a component whose Start and Update do nothing.
 */
using UnityEngine;


public class PEDestoryTimed : MonoBehaviour
{


    private void Start()
    {
    }

    private void Update()
    {
       
    }
}
