// Stand-in for the HUD Text add-on's UIFollowTarget (with the game's m_ChildTxtObj): keeps this UI object over a target in the scene.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    /// <summary>
    /// The game's addition: the head text object this holder carries.
    /// </summary>
    public GameObject m_ChildTxtObj;

    /// <summary>
    /// The stand-in draws the UI and the scene in one space, so following is taking the target's position.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
