/*
 * Draws a closed yellow ring of pointNum points at radius around the object with a LineRenderer.
 * Start sets up the renderer and the angle step. Update recomputes the points only after the
 * object has moved. Each point is Vector3.forward turned by the object's Euler angles with the yaw
 * reduced by i steps, then scaled by radius and added to the position.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineRender_Circle : MonoBehaviour {


    public int pointNum = 50;

    private List<Vector3> pointList = new List<Vector3>();

    private Vector3 lastcpoint =  Vector3.one;

    LineRenderer line;

    public float radius = 2;

    private float angle;
    

	// Use this for initialization
	void Start () {
        line = gameObject.GetComponent<LineRenderer>();

        if (line == null)
        {
            line = gameObject.AddComponent<LineRenderer>();
        }

        // World space is needed because the points are stored as world positions.
        line.useWorldSpace = true;
        line.material = new Material(Shader.Find("Particles/Additive"));;
        line.SetColors(Color.yellow,Color.yellow);
        line.SetWidth(0.03f, 0.03f);
        line.SetVertexCount(pointNum);
        line.loop = true;
        line.receiveShadows = false;
        line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        // Angle between points, e.g. 50 points gives 7.2 degrees, and loop joins the last point to
        // the first.
        angle = 360f/pointNum;
	}

    void CalculationPoints()
    {
        // Only position is compared, so a rotation alone does not redraw. The Count check forces
        // the first pass even when the object starts at Vector3.one, the initial lastcpoint.
        if (this.transform.position == lastcpoint && pointList.Count > 0)
        {
            return;
        }

        lastcpoint = this.transform.position;
        pointList.Clear();

        Vector3 temppoint = this.transform.position + this.transform.forward * radius;

        Quaternion rotation = this.transform.rotation;
        for (int i = 0; i < pointNum; i++)
        {
            Quaternion tempquat = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y - angle * i, rotation.eulerAngles.z);
            temppoint = this.transform.position + tempquat * Vector3.forward * radius;
            pointList.Add(temppoint); 
        }

        for (int i = 0; i < pointList.Count; i++)
        {
            line.SetPosition(i, pointList[i]);
        }
    }

	// Update is called once per frame
	void Update () {
        CalculationPoints();
	}
}
