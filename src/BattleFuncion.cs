/*
 * Static helpers for battle code: one shared seeded random source, Transform resets and component
 * searches, XZ-plane hit tests for sectors, rectangles and circles, and a pool of effect
 * GameObjects keyed by name. The rectangle tests build corner lists and pass them to
 * checkPointInRect. The sector and circle tests compare distances on x and z. Effects are made
 * through ResourceManager and kept in EffectObjList under their GameObject name. When their
 * TimerManager timer fires they are hidden rather than destroyed: HideObj deactivates them, and
 * GetEffectObj hands an inactive one back to the next ShowEffect with the same name.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleFuncion
{
    public static MersenneTwister seedRandom = new MersenneTwister();
    /// <summary>
    /// Replaces the shared generator with one built from Seed, cast to uint; every later GetRandom
    /// and GetRandomPCT call draws from it.
    /// </summary>
    public static void SetRandomSeed(int Seed)
    {
        seedRandom = new MersenneTwister((uint)Seed);
    }
    /// <summary>
    /// Equal bounds return min without consuming a draw; a negative max is clamped to 0 and logged
    /// before drawing.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        if (max < 0)
        {
            max = 0;
            Debug.LogError("GetRandom max <0 " + max);
        }
        // The generator takes uint bounds, so a negative min is shifted: the draw spans 0 to max -
        // min and min is added back. Example: min -3, max 2 gives delta 5, a draw r from rand(0,
        // 5) and a result of r - 3.
        if (min < 0)
        {
            int delta = max - min;
            return (int)seedRandom.rand(0, (uint)delta) + min;
        }
        else
        {
            return (int)seedRandom.rand((uint)min, (uint)max);
        }
    }

    public static int GetRandomPCT()
    {
        return (int)seedRandom.rand(uint.MinValue, 100);
    }
    public static void InitializeTransform(Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.Euler(Vector3.zero);
        trans.localScale = Vector3.one;
    }
    /// <summary>
    /// Depth-first search: the Transform itself is checked first, then each child subtree in index
    /// order, stopping at the first hit; a null Transform yields false.
    /// </summary>
    public static bool ChildsIsHaveComponent<T>(Transform tans)
    {
        if (tans == null)
        {
            return false;
        }
        //判断自己是不拥有
        if (tans.GetComponent<T>() != null)
        {
            return true;
        }
        //判断孩子是否拥有
        for (int i = 0; i < tans.childCount; i++)
        {
            if (ChildsIsHaveComponent<T>(tans.transform.GetChild(i)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the Transform itself when it has T, else the first direct child whose subtree
    /// contains T, which need not be the object holding it, else null.
    /// </summary>
    public static Transform GetTransChildsIsHaveComponent<T>(Transform tans)
    {
        if (tans == null)
        {
            return null;
        }
        //判断自己是不拥有
        if (tans.GetComponent<T>() != null)
        {
            return tans;
        }
        //判断孩子是否拥有
        for (int i = 0; i < tans.childCount; i++)
        {
            if (ChildsIsHaveComponent<T>(tans.transform.GetChild(i)))
            {
                return tans.transform.GetChild(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Range is checked on x and z only, while the angle between startPos-to-dirPos and
    /// startPos-to-checkpos uses the full 3D vectors and must be strictly below angel / 2 degrees.
    /// Example: angel 90 accepts a point 44 degrees off the facing but rejects one at exactly 45.
    /// </summary>
    public static bool chenkInSector(Vector3 startPos, Vector3 dirPos, float angel, float r, Vector3 checkpos)
    {

        if (GlobalFunction.XZDistance(startPos, checkpos) > r)
        {
            return false;
        }
        Vector3 dirNorPos = (dirPos - startPos).normalized;
        Vector3 checkNorPos = (checkpos - startPos).normalized;
        float dirAngle = Vector3.Angle(checkpos - startPos, dirNorPos);
        if (angel * 0.5f > dirAngle)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rectangle starting at rcStartPos, width wide and centred on it, extending along dir. Turning
    /// dir by -90 and +90 degrees about Y gives the left and right sides. Those side directions are
    /// normalized, but the far edge uses dir * rcLength as given, so the length scales with dir's
    /// magnitude.
    /// </summary>
    public static bool checkInRectange(Vector3 check, Vector3 rcStartPos, Vector3 dir, float rcLength, float width)
    {
        Vector3 pointA = Vector3.zero;
        Vector3 pointB = Vector3.zero;
        Vector3 pointC = Vector3.zero;
        Vector3 pointD = Vector3.zero;
        Vector3 DirL = Vector3.zero;
        Vector3 DirR = Vector3.zero;
        //左
        DirL = (Quaternion.Euler(new Vector3(0, -90f, 0)) * dir).normalized;
        pointA = rcStartPos + DirL * width / 2f;
        DirR = (Quaternion.Euler(new Vector3(0, 90f, 0)) * dir).normalized;
        pointB = rcStartPos + DirR * width / 2f;
        pointC = pointA + dir * rcLength;
        pointD = pointB + dir * rcLength;
        // Corners go in perimeter order A, C, D, B (near-left, far-left, far-right, near-right),
        // because checkPointInRect treats consecutive entries as edges.
        List<Vector3> rectList = new List<Vector3>();
        rectList.Add(pointA);
        rectList.Add(pointC);
        rectList.Add(pointD);
        rectList.Add(pointB);
        return checkPointInRect(rectList, check);
    }


    /// <summary>
    /// Even-odd test on x and z, ignoring y. j trails i, starting at the last vertex, so the
    /// polygon closes. Each edge spanning the point's x flips c when the point lies below the
    /// edge's z at that x. Edges with equal x fail the first test, so the division never meets
    /// zero. Example: square (0,0),(0,2),(2,2),(2,0) and point (1,1): only the top edge, at z 2,
    /// lies above it, so there is one flip and the point is inside.
    /// </summary>
    public static bool checkPointInRect(List<Vector3> points, Vector3 Checkpoint)
    {
        int i, j;
        bool c = false;
        for (i = 0, j = points.Count - 1; i < points.Count; j = i++)
        {
            if (((points[i].x > Checkpoint.x) != (points[j].x > Checkpoint.x)) &&
             (Checkpoint.z < (points[j].z - points[i].z) * (Checkpoint.x - points[i].x) / (points[j].x - points[i].x) + points[i].z))
                c = !c;
        }
        return c;
    }

    //pos 为矩形中心，dir为旋转欧拉角
    public static bool checkInRectange_Center(Vector3 check, Vector3 rcStartPos, Vector3 dir, float rcLength, float width)
    {
        Quaternion angle = Quaternion.Euler(dir);//获取当前对象的Y欧拉
        // The corners are first laid out unrotated around the centre, with rcLength along x, width
        // along z, and all at the centre's y.
        Vector3 pointA = new Vector3(rcStartPos.x - rcLength * 0.5f, rcStartPos.y, rcStartPos.z + width * 0.5f);//1为对象中心点为原点的坐标，所以矩形的坐标一半正数，一半负数
        Vector3 pointB = new Vector3(rcStartPos.x - rcLength * 0.5f, rcStartPos.y, rcStartPos.z - width * 0.5f);
        Vector3 pointC = new Vector3(rcStartPos.x + rcLength * 0.5f, rcStartPos.y, rcStartPos.z + width * 0.5f);
        Vector3 pointD = new Vector3(rcStartPos.x + rcLength * 0.5f, rcStartPos.y, rcStartPos.z - width * 0.5f);//定义4个点

        Vector3 A = pointA;
        Vector3 B = pointB;
        Vector3 C = pointC;
        Vector3 D = pointD;

        if (angle != Quaternion.identity)
        {
            //2、利用四元数，相乘，矩形个顶点绕着中心进行欧拉角旋转。
            A = angle * (pointA - rcStartPos) + rcStartPos;//pointA是矩形坐标的顶点A， dir为矩形坐标的旋转欧拉角。
            B = angle * (pointB - rcStartPos) + rcStartPos;
            C = angle * (pointC - rcStartPos) + rcStartPos;
            D = angle * (pointD - rcStartPos) + rcStartPos;
        }
        // B, A, C, D walks the perimeter as checkPointInRect needs; A, B, C, D would make two
        // edges cross.
        List<Vector3> rectList = new List<Vector3>();
        rectList.Add(B);
        rectList.Add(A);
        rectList.Add(C);
        rectList.Add(D);

        return checkPointInRect(rectList, check);
    }


    /// <summary>
    /// Compares squared XZ distance with squared range, so no square root is taken and the boundary
    /// counts as inside. Example: (0,0,0) to (3,9,4) with range 5 gives 9 + 16 = 25 &lt;= 25, which
    /// is true; y is ignored.
    /// </summary>
    public static bool CheckInRange(Vector3 vSrcPos, Vector3 vTargetPos, float fRange)
    {
        return (((vSrcPos.x - vTargetPos.x) * (vSrcPos.x - vTargetPos.x) + (vSrcPos.z - vTargetPos.z) * (vSrcPos.z - vTargetPos.z)) <= (fRange * fRange));
    }
    /// <summary>
    /// Every effect instance made here is listed and looked up by GameObject name. Entries
    /// destroyed elsewhere become Unity-null and are pruned only by GetEffectObj.
    /// </summary>
    public static List<GameObject> EffectObjList = new List<GameObject>();

    /// <summary>
    /// Loads effectRes through ResourceManager. In the load callback it instantiates the effect at
    /// pos and ros, names it key and pools it. With active false it is hidden at once, ready for
    /// GetEffectObj(key). An empty name returns before any load.
    /// </summary>
    public static void CreateEffectObj(string effectRes, Vector3 pos, Quaternion ros, string key, bool active = true)
    {
        if (string.IsNullOrEmpty(effectRes))
            return;


        Singleton<ResourceManager>.Instance.CreateResource(effectRes, (int resid, object param) =>
        {
            Object DeffTemplate = Singleton<ResourceManager>.Instance.GetResource(effectRes);
            if (DeffTemplate == null)
            {
                Debug.LogError("CreateEffectObj  null  effectname=" + effectRes);
                return;
            }
            GameObject deffObj = Object.Instantiate(DeffTemplate) as GameObject;
            deffObj.transform.position = pos;
            deffObj.transform.rotation = ros;
            deffObj.name = key;
            if (!active)
                HideObj(deffObj);
            EffectObjList.Add(deffObj);
        });
    }

    public static Transform EffectParent = null;
    /// <summary>
    /// Deactivation is what marks an effect free for GetEffectObj. The object is then parked under
    /// EffectParent, which is created once as an inactive GameObject. A null object is ignored.
    /// </summary>
    public static void HideObj(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
            if (EffectParent == null)
            {
                GameObject go = new GameObject();
                go.name = "EffectParent";
                go.SetActive(false);
                EffectParent = go.transform;
            }
            obj.transform.parent = EffectParent;
        }
    }

    /// <summary>
    /// Only the first pooled object named key is destroyed and removed; others with that name stay.
    /// </summary>
    public static void DestroyEffect(string key)
    {
        for (int i = 0; i < EffectObjList.Count; i++)
        {
            if (EffectObjList[i] != null && EffectObjList[i].name.Equals(key))
            {
                GameObject.Destroy(EffectObjList[i]);
                EffectObjList.RemoveAt(i);
                return;
            }
        }
    }


    /// <summary>
    /// Returns the first pooled object named key whose activeSelf is false, meaning it is free for
    /// reuse, or null. Destroyed entries met on the way are removed, and i steps back so the entry
    /// shifted into their slot is still checked.
    /// </summary>
    public static GameObject GetEffectObj(string key)
    {
        for (int i = 0; i < EffectObjList.Count; i++)
        {
            if (EffectObjList[i] == null)
            {             
                EffectObjList.RemoveAt(i);
                i--;
            }
            else
            {
                if (EffectObjList[i].name.Equals(key) && !EffectObjList[i].activeSelf)
                    return EffectObjList[i];
            }

        }
        return null;
    }
    /// <summary>
    /// Each live object's resource is released under that object's name before the object is
    /// destroyed; the list is then emptied, dead entries included.
    /// </summary>
    public static void RemoveAllEffect()
    {
        for (int i = 0; i < EffectObjList.Count; i++)
        {
            if (EffectObjList[i] != null)
            {
                Singleton<ResourceManager>.Instance.ReleaseResource(EffectObjList[i].name);
                GameObject.Destroy(EffectObjList[i]);
            }
        }
        EffectObjList.Clear();
    }

    //在parrent底下加载带定时消除的特效
    public static void ShowEffect(string effectname, Transform parent, Vector3 position, float time = 2)
    {
        // A hidden pooled instance named effectname is reused first. Otherwise one is instantiated
        // from the already loaded resource, or in the callback of a fresh load.
        if (parent == null || string.IsNullOrEmpty(effectname))
            return;
        GameObject cacheobj = GetEffectObj(effectname);
        if (cacheobj != null)
        {
            // Reparenting comes before InitializeTransform so the reset is relative to parent, and
            // position is then applied as a local offset.
            cacheobj.transform.parent = parent;
            InitializeTransform(cacheobj.transform);
            cacheobj.transform.localPosition = position;
            cacheobj.SetActive(true);
            // With time above 0, a timer hides the effect after time seconds, returning it to the
            // pool; its callback disposes its own timer first. With 0 or less the effect stays
            // shown.
            if (time > 0)
            {
                Singleton<TimerManager>.Instance.Schedule(time, (Timer timer) =>
                {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    if (cacheobj != null)
                        HideObj(cacheobj);
                });
            }
            return;
        }
        Object go = Singleton<ResourceManager>.Instance.GetResource(effectname);
        if (go == null)
        {
            // The resource is not loaded yet, so the instance is made in the load callback; a
            // failed load is only logged and nothing is shown.
            Singleton<ResourceManager>.Instance.CreateResource(effectname, (int resid, object param) =>
            {
                Object deffEffect = Singleton<ResourceManager>.Instance.GetResource(effectname);
                if (deffEffect == null)
                {
                    Debug.LogError("ShowAddackedEffect  null  effectname=" + effectname);
                    return;
                }
                GameObject instace = Object.Instantiate(deffEffect) as GameObject;
                instace.transform.parent = parent;
                instace.name = effectname;
                InitializeTransform(instace.transform);
                instace.transform.localPosition = position;
                EffectObjList.Add(instace);
                if (time > 0)
                {
                    Singleton<TimerManager>.Instance.Schedule(time, (Timer timer) =>
                    {
                        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                        HideObj(instace);
                    });
                }
            });
        }
        else
        {
            GameObject instace = Object.Instantiate(go) as GameObject;
            instace.transform.parent = parent;
            instace.name = effectname;
            InitializeTransform(instace.transform);
            instace.transform.localPosition = position;
            EffectObjList.Add(instace);
            if (time > 0)
            {
                Singleton<TimerManager>.Instance.Schedule(time, (Timer timer) =>
                {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    HideObj(instace);
                });
            }
        }

    }

    /// <summary>
    /// World-space variant with the same reuse, loading and timed hiding, but the effect is
    /// unparented and placed at pos. isSpecial moves only a newly created instance and its children
    /// to the SpecialEffect layer; a reused one keeps the layer it was created with.
    /// </summary>
    public static void ShowEffect(string effectname, Vector3 pos, bool isSpecial = false, float time = 2)
    {
        if (string.IsNullOrEmpty(effectname))
            return;
        GameObject cacheobj = GetEffectObj(effectname);
        if (cacheobj != null)
        {
            cacheobj.transform.parent = null;
            InitializeTransform(cacheobj.transform);
            cacheobj.transform.position = pos;
            cacheobj.SetActive(true);
            if (time > 0)
            {
                Singleton<TimerManager>.Instance.Schedule(time, (Timer timer) =>
                {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    HideObj(cacheobj);
                });
            }
            return;
        }
        Object go = Singleton<ResourceManager>.Instance.GetResource(effectname);
        if (go == null)
        {
            Singleton<ResourceManager>.Instance.CreateResource(effectname, (int resid, object param) =>
            {
                Object deffEffect = Singleton<ResourceManager>.Instance.GetResource(effectname);
                if (deffEffect == null)
                {
                    Debug.LogError("ShowAddackedEffect  null  effectname=" + effectname);
                    return;
                }
                GameObject instace = Object.Instantiate(deffEffect) as GameObject;
                if (isSpecial)
                {
                    GlobalFunction.SetLayerRecurrence(instace, LayerMask.NameToLayer("SpecialEffect"));
                }
                instace.name = effectname;
                InitializeTransform(instace.transform);
                instace.transform.position = pos;
                EffectObjList.Add(instace);
                if (time > 0)
                {
                    Singleton<TimerManager>.Instance.Schedule(time, (Timer timer) =>
                    {
                        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                        HideObj(instace);
                    });
                }
            });
        }
        else
        {
            GameObject instace = Object.Instantiate(go) as GameObject;
            if (isSpecial)
            {
                GlobalFunction.SetLayerRecurrence(instace, LayerMask.NameToLayer("SpecialEffect"));
            }
            InitializeTransform(instace.transform);
            instace.transform.position = pos;
            instace.name = effectname;
            EffectObjList.Add(instace);
            if (time > 0)
            {
                Singleton<TimerManager>.Instance.Schedule(time, (Timer timer) =>
                {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    HideObj(instace);
                });
            }
        }
    }

}
