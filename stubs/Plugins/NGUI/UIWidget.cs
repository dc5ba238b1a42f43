// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel) and
// UIAtlas: they hold what is set on them (text, sprite name, texture, colour, size, depth, pivot);
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnRenderCallback(Material mat);

    public OnRenderCallback onRender;

    private Color m_Color = Color.white;
    private Pivot m_Pivot = Pivot.Center;
    private int m_Width = 100;
    private int m_Height = 100;
    private int m_Depth;
    // Kept in the prefab as NGUI keeps a widget's material.
    [SerializeField]
    private Material m_Material;
    private Vector4 m_DrawRegion = new Vector4(0f, 0f, 1f, 1f);

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public override float alpha
    {
        get { return m_Color.a; }
        set { m_Color.a = value; }
    }

    public Pivot pivot
    {
        get { return m_Pivot; }
        set { m_Pivot = value; }
    }

    public int width
    {
        get { return m_Width; }
        set { m_Width = Mathf.Max(value, 2); }
    }

    public int height
    {
        get { return m_Height; }
        set { m_Height = Mathf.Max(value, 2); }
    }

    public int depth
    {
        get { return m_Depth; }
        set { m_Depth = value; }
    }

    public virtual Material material
    {
        get { return m_Material; }
        set { m_Material = value; }
    }

    public bool isVisible
    {
        // NGUI's widget also weighs its parents' alpha and whether its panel shows it; this one
        // looks only at its own alpha and active state.
        get { return enabled && gameObject.activeInHierarchy && m_Color.a > 0.001f; }
    }

    public Vector4 drawRegion
    {
        get { return m_DrawRegion; }
        set { m_DrawRegion = value; }
    }

    public Vector4 drawingDimensions
    {
        get
        {
            Vector2 po = NGUIMath.GetPivotOffset(m_Pivot);
            float x0 = -po.x * m_Width;
            float y0 = -po.y * m_Height;
            return new Vector4(x0 + m_DrawRegion.x * m_Width, y0 + m_DrawRegion.y * m_Height,
                x0 + m_DrawRegion.z * m_Width, y0 + m_DrawRegion.w * m_Height);
        }
    }

    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = NGUIMath.GetPivotOffset(m_Pivot);
            float x0 = -po.x * m_Width;
            float y0 = -po.y * m_Height;
            float x1 = x0 + m_Width;
            float y1 = y0 + m_Height;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(m_Width, m_Height); }
    }

    public Bounds CalculateBounds()
    {
        Vector3[] c = localCorners;
        Bounds b = new Bounds(c[0], Vector3.zero);
        b.Encapsulate(c[2]);
        return b;
    }

    public virtual void MakePixelPerfect()
    {
        // NGUI's widget also rounds z and resets the local scale to a unit size per axis; here
        // only x and y are rounded and the scale stays as it is.
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            Bounds b = CalculateBounds();
            box.center = b.center;
            box.size = new Vector3(b.size.x, b.size.y, box.size.z);
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    private Type m_Type = Type.Simple;
    private float m_FillAmount = 1f;

    public Type type
    {
        get { return m_Type; }
        set { m_Type = value; }
    }

    public float fillAmount
    {
        get { return m_FillAmount; }
        set { m_FillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    private UIAtlas m_Atlas;
    private string m_SpriteName = string.Empty;

    public UIAtlas atlas
    {
        get { return m_Atlas; }
        set { m_Atlas = value; }
    }

    public string spriteName
    {
        get { return m_SpriteName; }
        set { m_SpriteName = value; }
    }
}

public class UITexture : UIBasicSprite
{
    private Texture m_Texture;
    private Shader m_Shader;

    public Texture mainTexture
    {
        get { return m_Texture; }
        set { m_Texture = value; }
    }

    public Shader shader
    {
        get { return m_Shader; }
        set { m_Shader = value; }
    }

    public void setMainTexDirect(Texture tex)
    {
        m_Texture = tex;
    }
}

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    // Serialized as NGUI's own text field is, so a prefab's label keeps its text in its copies.
    [SerializeField]
    private string m_Text = string.Empty;
    private int m_FontSize = 16;
    private Overflow m_Overflow = Overflow.ShrinkContent;
    private Effect m_Effect = Effect.None;
    private Color m_EffectColor = Color.black;
    private bool m_ApplyGradient;
    private Color m_GradientTop = Color.white;
    private Color m_GradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return m_Text; }
        // Setting text never changes width or height here, whatever overflowMethod says; NGUI's
        // label resizes itself for ResizeFreely and ResizeHeight.
        set { m_Text = value ?? string.Empty; }
    }

    public int fontSize
    {
        get { return m_FontSize; }
        set { m_FontSize = value; }
    }

    public Overflow overflowMethod
    {
        get { return m_Overflow; }
        set { m_Overflow = value; }
    }

    public Effect effectStyle
    {
        get { return m_Effect; }
        set { m_Effect = value; }
    }

    public Color effectColor
    {
        get { return m_EffectColor; }
        set { m_EffectColor = value; }
    }

    public bool applyGradient
    {
        get { return m_ApplyGradient; }
        set { m_ApplyGradient = value; }
    }

    public Color gradientTop
    {
        get { return m_GradientTop; }
        set { m_GradientTop = value; }
    }

    public Color gradientBottom
    {
        get { return m_GradientBottom; }
        set { m_GradientBottom = value; }
    }
}

public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}
