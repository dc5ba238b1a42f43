// Stand-in for NGUI's NGUIMath: widget bounds from the widgets' rectangles, pivot offsets, and the
// dampening of a scroll momentum.
using UnityEngine;

public static class NGUIMath
{
    internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
        {
            v.x = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
        {
            v.x = 1f;
        }
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
        {
            v.y = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
        {
            v.y = 1f;
        }
        return v;
    }

    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        return CalculateBounds(null, trans, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateBounds(trans, trans, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateBounds(relativeTo, content, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        return CalculateBounds(relativeTo, content, considerInactive);
    }

    /// <summary>
    /// The bounds of every widget under content, in relativeTo's space (world space when relativeTo
    /// is null); zero-sized at the origin when there is none.
    /// </summary>
    private static Bounds CalculateBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        bool found = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        if (content == null)
        {
            return b;
        }
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        foreach (UIWidget w in widgets)
        {
            if (!considerInactive && !w.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = w.transform.TransformPoint(corner);
                if (relativeTo != null)
                {
                    p = relativeTo.InverseTransformPoint(p);
                }
                if (found)
                {
                    b.Encapsulate(p);
                }
                else
                {
                    b = new Bounds(p, Vector3.zero);
                    found = true;
                }
            }
        }
        return b;
    }

    /// <summary>
    /// Lets the velocity decay exponentially at the given strength over deltaTime and returns the
    /// distance covered meanwhile.
    /// </summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (strength <= 0f)
        {
            return velocity * deltaTime;
        }
        float decay = (float)System.Math.Exp(-strength * deltaTime);
        Vector3 offset = velocity * ((1f - decay) / strength);
        velocity *= decay;
        return offset;
    }
}
