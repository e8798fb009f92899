// Stand-in for NGUI's UIDragDropItem (with the game's OnDragDropMove(GameObject)): an item that follows a drag and is told where it was dropped.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    private bool mDragging = false;

    protected virtual void OnDragStart()
    {
        if (!enabled)
        {
            return;
        }
        mDragging = true;
        OnDragDropStart();
    }

    /// <summary>
    /// Moves the item by the drag's delta, then reports the object now under the pointer.
    /// </summary>
    protected virtual void OnDrag(Vector2 delta)
    {
        if (!mDragging)
        {
            return;
        }
        transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
        OnDragDropMove(UICamera.hoveredObject);
    }

    protected virtual void OnDragEnd()
    {
        if (!mDragging)
        {
            return;
        }
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart()
    {
    }

    /// <summary>
    /// The game's form: called while dragging with the object under the pointer (null over nothing).
    /// </summary>
    protected virtual void OnDragDropMove(GameObject surface)
    {
    }

    /// <summary>
    /// Called on release with the object under the pointer (null over nothing).
    /// </summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }
}
