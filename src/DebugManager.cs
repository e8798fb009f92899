/*
 * Draws debug markers in the scene. GetInstace attaches one DebugManager to the AppMain object on
 * first request. The show methods do nothing unless isDebug is set. Position cubes are tracked in
 * m_posObjList so the clear methods can remove them, while spheres and planes destroy themselves
 * after two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    public bool isDebug = false;

    private static DebugManager Instance;

    /// <summary>
    /// Adds the component to the scene object named AppMain on the first call and caches it in the
    /// static field.
    /// </summary>
    public static DebugManager GetInstace()
    {
        if (Instance == null)
        {
            Instance = GameObject.Find("AppMain").AddComponent<DebugManager>();
        }
        return Instance;
    }

    List<GameObject> m_posObjList = new List<GameObject>();
    GameObject m_posObj = null;
    public void ShowPostionList(List<Vector3> posList)
    {
        if (!isDebug)
            return;

        clearPostionList();
        // One hidden cube is kept as a template and cloned for every marker.
        if (m_posObj == null)
        {
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.SetActive(false);
            m_posObj = go;
        }

        // Each marker is an active clone of the template, scaled to a thin 0.1 x 0.8 x 0.1 post at
        // pos.
        foreach (var pos in posList)
        {
            GameObject go = Instantiate(m_posObj);
            go.SetActive(true);
            go.transform.localPosition = pos;
            go.transform.localScale = new Vector3(0.1f, 0.8f, 0.1f);
            m_posObjList.Add(go);
        }
    }

    /// <summary>
    /// For each position, removes the first marker whose localPosition matches under Unity's
    /// approximate Vector3 ==; break leaves the inner loop, so other markers at that position stay.
    /// </summary>
    public void clearPostion(List<Vector3> posList)
    {
        if (!isDebug)
            return;
        for (int i = 0; i < posList.Count; i++)
        {
            Vector3 pos = posList[i];
            for (int j = 0; j < m_posObjList.Count; j++)
            {
                GameObject go = m_posObjList[j];
                if (go != null && go.transform.localPosition == pos)
                {
                    Destroy(go);
                    m_posObjList.RemoveAt(j);

                    break;
                }
            }
        }
    }


    public void clearPostion(Vector3 pos)
    {
        if (!isDebug)
            return;
        for (int j = 0; j < m_posObjList.Count; j++)
        {
            GameObject go = m_posObjList[j];
            if (go != null && go.transform.localPosition == pos)
            {
                Destroy(go);
                m_posObjList.RemoveAt(j);
                break;
            }
        }
    }

    /// <summary>
    /// Runs even with isDebug off; the hidden template cube is not in the list and survives.
    /// </summary>
    public void clearPostionList()
    {
        for (int j = 0; j < m_posObjList.Count; j++)
        {
            GameObject go = m_posObjList[j];
            if (go != null)
            {
                Destroy(go);
            }
        }
        m_posObjList.Clear();
    }

    public void ShowSphere(Vector3 pos, float scale)
    {
        if (!isDebug)
            return;

        Transform trans = GameObject.CreatePrimitive(PrimitiveType.Sphere).transform;
        trans.position = pos;
        // The sphere primitive has diameter 1, so x and z of scale * 2 give a flat disc of radius
        // scale.
        trans.localScale = new Vector3(scale * 2, 0.3f, scale * 2);
        Destroy(trans.gameObject, 2);
    }

    public void ShowSkillRangeRect(Vector3 pos, Quaternion rotation, float h, float w)
    {
        if (!isDebug)
            return;

        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Plane);
        go.transform.localPosition = pos;
        go.transform.localRotation = rotation;
        // The plane primitive spans 10 units, so 0.1 * w and 0.1 * h make it w wide and h deep.
        go.transform.localScale = new Vector3(0.1f * w, 1, 0.1f * h);
        Destroy(go, 2);
    }

    public void ShowSector(Vector3 startPos, Vector3 dirPos, float angel, float r)
    {
    }

}
