// Stand-in for NGUI's UIScrollView, SpringPanel and SpinWithMouse. A scroll view moves its panel's
// object and shifts the panel's clip offset the other way, so the content slides under a clip
// region that stays put; positions are given as drag amounts from 0 to 1 over the content's bounds.
// There is no dragging: a spring only moves the panel to its target over time.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    private const float WheelFactor = 0.25f;

    protected bool mCalculatedBounds;
    protected Bounds mBounds;
    protected UIPanel mPanel;

    private UIProgressBar m_HorizontalScrollBar;
    private UIProgressBar m_VerticalScrollBar;

    public UIProgressBar horizontalScrollBar
    {
        get { return m_HorizontalScrollBar; }
        set { m_HorizontalScrollBar = value; }
    }

    public UIProgressBar verticalScrollBar
    {
        get { return m_VerticalScrollBar; }
        set { m_VerticalScrollBar = value; }
    }

    /// <summary>
    /// The panel on this object, added when missing: a scroll view always has one.
    /// </summary>
    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                if (mPanel == null)
                {
                    mPanel = gameObject.AddComponent<UIPanel>();
                }
            }
            return mPanel;
        }
    }

    public virtual Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            }
            return mBounds;
        }
    }

    public bool shouldMoveVertically
    {
        get { return bounds.size.y > panel.finalClipRegion.w; }
    }

    /// <summary>
    /// Whether content lies above the top of the clip region.
    /// </summary>
    public bool canMoveUp()
    {
        Vector4 clip = panel.finalClipRegion;
        return bounds.max.y > clip.y + clip.w * 0.5f + 1f;
    }

    /// <summary>
    /// Whether content lies below the bottom of the clip region.
    /// </summary>
    public bool canMoveDown()
    {
        Vector4 clip = panel.finalClipRegion;
        return bounds.min.y < clip.y - clip.w * 0.5f - 1f;
    }

    public void ResetPosition()
    {
        mCalculatedBounds = false;
        Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(po.x, 1f - po.y);
    }

    public void SetPosition(UIWidget.Pivot pivot)
    {
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        SetDragAmount(po.x, 1f - po.y);
    }

    public void SetPosition(Vector2 pos)
    {
        SetDragAmount(pos.x, pos.y);
    }

    /// <summary>
    /// x from 0 (left edge of the content at the clip's left) to 1 (right edge at its right); y
    /// from 0 (top at the top) to 1 (bottom at the bottom). Only the axes that movement allows.
    /// </summary>
    private void SetDragAmount(float x, float y)
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
        float cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        Vector3 offset = new Vector3(clip.x - cx, clip.y - cy, 0f);
        if (movement == Movement.Horizontal)
        {
            offset.y = 0f;
        }
        else if (movement == Movement.Vertical)
        {
            offset.x = 0f;
        }
        MoveRelative(offset);
        UpdateScrollbars();
    }

    private void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    /// <summary>
    /// A wheel step: moves the content along its axis by the step times WheelFactor of the
    /// clip size, back towards its start for a positive delta.
    /// </summary>
    public void Scroll(float delta)
    {
        Vector4 clip = panel.finalClipRegion;
        if (movement == Movement.Horizontal)
        {
            MoveRelative(new Vector3(delta * WheelFactor * clip.z, 0f, 0f));
        }
        else
        {
            MoveRelative(new Vector3(0f, -delta * WheelFactor * clip.w, 0f));
        }
    }

    public void UpdatePosition()
    {
        UpdateScrollbars();
    }

    private void UpdateScrollbars()
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        if (horizontalScrollBar != null)
        {
            float range = b.size.x - clip.z;
            horizontalScrollBar.value = range > 0f ? (clip.x - clip.z * 0.5f - b.min.x) / range : 0f;
        }
        if (verticalScrollBar != null)
        {
            float range = b.size.y - clip.w;
            verticalScrollBar.value = range > 0f ? (b.max.y - clip.y - clip.w * 0.5f) / range : 0f;
        }
    }
}

/// <summary>
/// Springs its object, a panel, to the position given to Begin; one that Begin never started holds its place.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public float strength = 10f;

    private Vector3 m_Target;

    void Awake()
    {
        m_Target = transform.localPosition;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, m_Target, Mathf.Clamp01(strength * Time.deltaTime));
        if ((after - m_Target).sqrMagnitude < 0.0001f)
        {
            after = m_Target;
            enabled = false;
        }
        transform.localPosition = after;
        Vector3 moved = after - before;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - moved.x, p.clipOffset.y - moved.y);
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.m_Target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Turns its object about the vertical axis as it is dragged.
/// </summary>
public class SpinWithMouse : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        transform.localRotation = Quaternion.Euler(0f, -0.5f * delta.x, 0f) * transform.localRotation;
    }
}
