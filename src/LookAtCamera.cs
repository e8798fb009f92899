using UnityEngine;

/// <summary>
/// Turns this object (a name or title label) to face the game camera.
/// </summary>
public class LookAtCamera : MonoBehaviour
{
    void LateUpdate()
    {
        if (GameCamera.Instance != null)
        {
            transform.rotation = GameCamera.Instance.GetCamera().transform.rotation;
        }
    }
}
