/*
 * Shake starts a countdown and enables the component. Update then moves the transform to random
 * local offsets that shrink as the time runs out, and finally returns it to zero and disables
 * itself.
 */
using UnityEngine;

public class UIShakeMono : MonoBehaviour {
    public int shakex = 3;   //随机范围x轴.
    public int shakey = 3;   //随机范围y轴.
    private float maxtime = 1.0f;//震动最大时间..
    private float ShakeTime;   //震动持续时间.  

    void Awake() {
        ShakeTime = 0;
    }
    public void Shake(float time) {
        ShakeTime = time;
        maxtime = time;
        enabled = true;
    }

    void Update() {
        ShakeTime = ShakeTime - Time.deltaTime;
        if (ShakeTime > 0)
        {
            float x = BattleFuncion.GetRandom(-shakex, shakex);
            float y = BattleFuncion.GetRandom(-shakey, shakey);
            // The offset scales by remaining time over total time; with 0.5 of 1.0 seconds left, a
            // random 3 becomes 1.5.
            transform.localPosition = new Vector3(x * ShakeTime / maxtime, y * ShakeTime / maxtime, 0);
        }
        else {
            transform.localPosition = Vector3.zero;
            this.enabled = false;
        }
    }
}
