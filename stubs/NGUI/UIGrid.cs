// Stand-in for NGUI's UIGrid: lays its active children out in sibling order on a grid of cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>
    /// Cells per row; 0 puts everything on one line.
    /// </summary>
    public int maxPerLine = 0;

    /// <summary>
    /// Setting true lays the grid out again on its next Update.
    /// </summary>
    public bool repositionNow = false;

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    /// <summary>
    /// Places child n at column n % maxPerLine, row n / maxPerLine: x grows right, y grows down
    /// (negative), z is kept.
    /// </summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            int cell = maxPerLine > 0 ? index % maxPerLine : index;
            float z = t.localPosition.z;
            t.localPosition = new Vector3(cell * cellWidth, -line * cellHeight, z);
            index++;
        }
    }
}
