/*
 * Every 2 seconds, the object faces forward when BattleFuncion.GetRandomPCT returns below 50, and
 * is otherwise turned 180 degrees about Y.
 */
using UnityEngine;

public class RandomFaceMono : MonoBehaviour
{
    private float ctime = 2;
    void Update()
    {
        ctime -= Time.deltaTime;
        if (ctime < 0)
        {
            ctime = 2;
            if (BattleFuncion.GetRandomPCT() < 50)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }
    }
}
