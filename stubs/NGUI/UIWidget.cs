// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot, with colour and depth.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        Left = 3,
        Center = 4,
    }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth = 0;
    public Pivot pivot = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Where the pivot sits in the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
    /// </summary>
    private Vector2 pivotOffset
    {
        get
        {
            int p = (int)pivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    /// <summary>
    /// The four corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    private Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * width;
            float y0 = -po.y * height;
            float x1 = x0 + width;
            float y1 = y0 + height;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    /// <summary>
    /// The widget's rectangle in relativeParent's space (its own space when null).
    /// </summary>
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] corners = localCorners;
        if (relativeParent != null)
        {
            for (int i = 0; i < 4; i++)
            {
                corners[i] = relativeParent.InverseTransformPoint(transform.TransformPoint(corners[i]));
            }
        }
        Bounds b = new Bounds(corners[0], Vector3.zero);
        for (int i = 1; i < 4; i++)
        {
            b.Encapsulate(corners[i]);
        }
        return b;
    }

    /// <summary>
    /// Sizes the widget to its art. The stand-in has no art sizes here, so the size stays.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}
