// Stand-in for NGUI's UIPanel: depth, alpha and the clip region (base region plus clip offset) that
// scroll views move; nothing is drawn. A panel that never had a clip region set has a zero one.
using UnityEngine;

public class UIPanel : UIRect
{
    private float m_Alpha = 1f;
    private int m_Depth;
    [SerializeField]
    private Vector4 m_ClipRegion = Vector4.zero;
    [SerializeField]
    private Vector2 m_ClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return m_Alpha; }
        set { m_Alpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return m_Depth; }
        set { m_Depth = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return m_ClipRegion; }
        set { m_ClipRegion = value; }
    }

    public Vector2 clipOffset
    {
        get { return m_ClipOffset; }
        set { m_ClipOffset = value; }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(m_ClipRegion.x + m_ClipOffset.x, m_ClipRegion.y + m_ClipOffset.y, m_ClipRegion.z, m_ClipRegion.w); }
    }

    public void SetRect(float x, float y, float width, float height)
    {
        m_ClipRegion = new Vector4(x, y, width, height);
    }

    /// <summary>
    /// The shift, in this panel's space, that brings content with these bounds inside the clip
    /// region; content larger than the region is brought to cover it from its top or left edge.
    /// </summary>
    internal Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 clip = finalClipRegion;
        float cx = 0f;
        float cy = 0f;
        if (clip.z > 0f)
        {
            float left = clip.x - clip.z * 0.5f;
            float right = clip.x + clip.z * 0.5f;
            if (max.x - min.x > clip.z)
            {
                cx = min.x > left ? left - min.x : (max.x < right ? right - max.x : 0f);
            }
            else
            {
                cx = min.x < left ? left - min.x : (max.x > right ? right - max.x : 0f);
            }
        }
        if (clip.w > 0f)
        {
            float bottom = clip.y - clip.w * 0.5f;
            float top = clip.y + clip.w * 0.5f;
            if (max.y - min.y > clip.w)
            {
                cy = max.y < top ? top - max.y : (min.y > bottom ? bottom - min.y : 0f);
            }
            else
            {
                cy = max.y > top ? top - max.y : (min.y < bottom ? bottom - min.y : 0f);
            }
        }
        return new Vector3(cx, cy, 0f);
    }

    public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
    {
        Vector3 offset = CalculateConstrainOffset(targetBounds.min, targetBounds.max);
        if (offset.sqrMagnitude <= 0f)
        {
            return false;
        }
        target.position += transform.TransformPoint(offset) - transform.TransformPoint(Vector3.zero);
        targetBounds.center += offset;
        return true;
    }
}
