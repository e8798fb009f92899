/*
 * Flies a projectile along a parabola from the shooter's GetPointShoot position to the target's
 * GetPointTou position. Shoot creates two helper objects under the Battlelogic transform to hold
 * the end points. Init then sets the flight time from the horizontal distance and solves the
 * launch velocity so the arc reaches the target after that time. FixedUpdate integrates the motion
 * and turns the projectile along its path. End calls the HitUnitBack callback once and destroys
 * the projectile and both helpers.
 */
using UnityEngine;

public class ParabolaMono : MonoBehaviour
{
    private float ShotSpeed = 580;
    private float g = -10;
    private float time = 0;

    private Transform pointA;
    private Transform pointB;
    private Vector3 speed;
    private Vector3 Gravity;
    private Vector3 currentAngle = Vector3.zero;

    private HitUnitBack Back;

    private BUnitbase Target;

    public void Shoot(BUnitbase player, BUnitbase target, HitUnitBack back)
    {
        Back = back;
        Target = target;
        GameObject goA = new GameObject();
        goA.transform.parent = Singleton<Battlelogic>.Instance.transform;
        goA.transform.localScale = Vector3.one;
        goA.transform.position = player.GetPointShoot().position;
        pointA = goA.transform;
        GameObject goB = new GameObject();
        goB.transform.parent = Singleton<Battlelogic>.Instance.transform;
        goB.transform.localScale = Vector3.one;
        goB.transform.position = target.GetPointTou().position;
        pointB = goB.transform;

        Init();
    }
    private void Init()
    {
        // Example: 580 units across gives a time of 1 s. With no height gap, height stays 150 and
        // g is -300. The vertical speed is then dy/time + height = 150, so the arc peaks about
        // 37.5 above the start at 0.5 s and is back at target height at 1 s.
        time = Mathf.Abs(pointA.localPosition.x - pointB.localPosition.x) / ShotSpeed;
        transform.localPosition = pointA.localPosition;
		float height = 150f;
		// The height used is at least 150, or the vertical gap when that is larger.
		if (Mathf.Abs (pointB.localPosition.y - pointA.localPosition.y) > 150f) {
			height = Mathf.Abs (pointB.localPosition.y - pointA.localPosition.y);
		}
		g = -2 *height / time;
        speed = new Vector3((pointB.localPosition.x - pointA.localPosition.x) / time, (pointB.localPosition.y - pointA.localPosition.y) / time - 0.5f * g * time, 0);
        Gravity = Vector3.zero;
    }
    bool bend = false;
    float dTime = 0;
    void FixedUpdate()
    {
        if (bend)
        {
            return;
        }
        dTime += Time.fixedDeltaTime;
        // Gravity accumulates g as velocity, so the vertical speed changes by g each second.
        Gravity.y += g * Time.fixedDeltaTime;
        transform.localPosition += (speed + Gravity) * Time.fixedDeltaTime;
        // Tilts the projectile to the direction of its current velocity.
        currentAngle.z = Mathf.Atan((speed.y + Gravity.y) / speed.x) * Mathf.Rad2Deg;
        transform.localEulerAngles = currentAngle;
        float distance = Vector3.Distance(transform.localPosition, pointB.localPosition);
        // Coming within 28 units of the end point counts as a hit.
        if (distance < 28f)
        {
            this.End();
            return;
        }
        // Beyond 1000 units the flight is dropped without calling back.
        if( distance>1000)
        {
            bend = true;
            Destroy(this.gameObject);
            Destroy(pointA.gameObject);
            Destroy(pointB.gameObject);
        }
   
    }
    /// <summary>
    /// bend guards against a second hit. The projectile is destroyed after 0.1 s and the helpers at
    /// once, then Back receives the target.
    /// </summary>
    void End()
    {
        if (bend)
        {
            return;
        }
        bend = true;
        Destroy(this.gameObject, 0.1f);
        Destroy(pointA.gameObject);
        Destroy(pointB.gameObject);

        if (Back != null)
        {
            Back(Target);
        }
    }
}
