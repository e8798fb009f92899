// Stand-in for NGUI's UICamera (with the game's isUISelected): where the pointer is over the UI.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The UI object under the pointer; whoever delivers the input (the Player) sets it.
    /// </summary>
    public static GameObject hoveredObject;

    /// <summary>
    /// The game's addition: true while the pointer is on a UI object, so the map leaves the input to the UI.
    /// </summary>
    public static bool isUISelected
    {
        get { return hoveredObject != null && hoveredObject.activeInHierarchy; }
    }
}
