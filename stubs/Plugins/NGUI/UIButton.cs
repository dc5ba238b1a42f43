// Stand-in for NGUI's UIButtonColor, UIButton, UIButtonScale and UIPlayTween. A button takes the
// OnPress/OnClick messages of a tap: its state sets the colour and sprite of the widget on its own
// object, and a click runs its onClick list with UIButton.current set. UIPlayTween plays the
// tweens of its object on a click.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    private bool m_ColorInit;
    private Color m_StartingColor = Color.white;
    private Color m_DefaultColor = Color.white;

    public Color defaultColor
    {
        get
        {
            InitColor();
            return m_DefaultColor;
        }
        set
        {
            InitColor();
            m_DefaultColor = value;
            if (mState != State.Disabled)
            {
                ApplyColor();
            }
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    private void InitColor()
    {
        if (!m_ColorInit)
        {
            m_ColorInit = true;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                m_StartingColor = w.color;
                m_DefaultColor = w.color;
            }
        }
    }

    private void ApplyColor()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            // Sets the colour at once, and the hover and pressed states keep the default colour.
            // NGUI's UIButtonColor instead tweens over its duration to separate hover and pressed
            // colours on its tween target.
            w.color = mState == State.Disabled ? disabledColor : m_DefaultColor;
        }
    }

    public void ResetDefaultColor()
    {
        InitColor();
        defaultColor = m_StartingColor;
    }

    public virtual void SetState(State state, bool instant)
    {
        InitColor();
        mState = state;
        ApplyColor();
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool shouldShowHoverAnimation = true;

    private bool m_SpriteInit;
    private string m_NormalSprite;
    private string m_HoverSprite;
    private string m_PressedSprite;
    private string m_DisabledSprite;

    /// <summary>
    /// Off when the component is disabled or its collider is off; turning it off turns the
    /// collider off, so taps miss the button.
    /// </summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            // With no collider the button counts as enabled here, whereas NGUI's UIButton then
            // reports it disabled, since it needs an enabled Collider or Collider2D.
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                enabled = value;
            }
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get
        {
            InitSprite();
            return m_NormalSprite;
        }
        set
        {
            InitSprite();
            m_NormalSprite = value;
            if (mState == State.Normal)
            {
                SetSprite(value);
            }
        }
    }

    public string hoverSprite
    {
        get { return m_HoverSprite; }
        set { m_HoverSprite = value; }
    }

    public string pressedSprite
    {
        get { return m_PressedSprite; }
        set { m_PressedSprite = value; }
    }

    public string disabledSprite
    {
        get { return m_DisabledSprite; }
        set { m_DisabledSprite = value; }
    }

    private void InitSprite()
    {
        if (!m_SpriteInit)
        {
            m_SpriteInit = true;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                m_NormalSprite = sprite.spriteName;
            }
        }
    }

    private void SetSprite(string spriteName)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(spriteName))
        {
            sprite.spriteName = spriteName;
        }
    }

    public override void SetState(State state, bool instant)
    {
        InitSprite();
        base.SetState(state, instant);
        if (state == State.Hover)
        {
            SetSprite(string.IsNullOrEmpty(m_HoverSprite) ? m_NormalSprite : m_HoverSprite);
        }
        else if (state == State.Pressed)
        {
            SetSprite(string.IsNullOrEmpty(m_PressedSprite) ? m_NormalSprite : m_PressedSprite);
        }
        else if (state == State.Disabled)
        {
            SetSprite(string.IsNullOrEmpty(m_DisabledSprite) ? m_NormalSprite : m_DisabledSprite);
        }
        else
        {
            SetSprite(m_NormalSprite);
        }
    }

    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

/// <summary>
/// The body is empty, so a button with this component does not scale, whereas NGUI's UIButtonScale
/// scales its tween target on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

public class UIPlayTween : MonoBehaviour
{
    public int tweenGroup;
    public bool includeChildren;

    void OnClick()
    {
        if (enabled)
        {
            Play(true);
        }
    }

    public void Play(bool forward)
    {
        UITweener[] tweens = includeChildren ? GetComponentsInChildren<UITweener>(true) : GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup == tweenGroup)
            {
                tw.Play(forward);
            }
        }
    }
}
