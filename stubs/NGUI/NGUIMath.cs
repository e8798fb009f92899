// Stand-in for NGUI's NGUIMath: the bounds of the widgets under an object.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// The rectangle covering every widget under content (content included), in relativeTo's space.
    /// No widget gives empty bounds at the origin.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        for (int i = 0; i < widgets.Length; i++)
        {
            Bounds wb = widgets[i].CalculateBounds(relativeTo);
            if (!any)
            {
                b = wb;
                any = true;
            }
            else
            {
                b.Encapsulate(wb.min);
                b.Encapsulate(wb.max);
            }
        }
        return b;
    }
}
