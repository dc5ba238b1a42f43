// Stand-in for NGUI's UIGrid and UITable. Reposition lays the children out: the grid in cells of
// cellWidth by cellHeight, maxPerLine to a row (Horizontal) or column (Vertical), the whole placed
// by its pivot; the table one under the other by their widgets' heights. repositionNow asks for it
// on the next Update, after which the component disables itself.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;

    protected bool mInitDone;
    protected bool mReposition;
    protected UIPanel mPanel;

    public bool repositionNow
    {
        get { return mReposition; }
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    protected virtual void Init()
    {
        mInitDone = true;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
    }

    protected virtual void Start()
    {
        if (!mInitDone)
        {
            Init();
        }
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public virtual void Reposition()
    {
        if (!mInitDone)
        {
            Init();
        }
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        int maxX = 0;
        int maxY = 0;
        // Children are placed in plain transform order here; NGUI's grid can sort them first,
        // which this stub never does.
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ?
                new Vector3(cellWidth * x, -cellHeight * y, z) :
                new Vector3(cellWidth * y, -cellHeight * x, z);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        // Cell origins span from (0, 0) to the last cell's; the pivot picks the point of that span
        // that sits at the grid's own origin.
        if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float spanX = arrangement == Arrangement.Horizontal ? maxX * cellWidth : maxY * cellWidth;
            float spanY = arrangement == Arrangement.Horizontal ? maxY * cellHeight : maxX * cellHeight;
            float fx = po.x * spanX;
            float fy = (po.y - 1f) * spanY;
            foreach (Transform t in list)
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
            }
        }
    }
}

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;

    protected bool mReposition;

    public bool repositionNow
    {
        get { return mReposition; }
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }

    public void Reposition()
    {
        mReposition = false;
        float y = 0f;
        Transform root = transform;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform t = root.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf)
            {
                continue;
            }
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive);
            t.localPosition = new Vector3(padding.x - b.min.x, y - padding.y - b.max.y, t.localPosition.z);
            y -= b.size.y + padding.y * 2f;
        }
    }
}
