// Stand-in for NGUI's UITweener and its tweens (TweenPosition, TweenScale, TweenRotation,
// TweenAlpha, TweenColor): each frame an enabled tween moves its factor by the time passed (real
// time when ignoreTimeScale) over duration, after delay, and applies from..to at that factor to the
// transform or widget; a Once tween that reaches its end disables itself and runs onFinished with
// UITweener.current set. A new tween starts with from and to at its object's current value, as
// the editor sets a tween that is added to an object.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool m_Started;
    private float m_Wait;
    private float m_Factor;
    private float m_AmountPerDelta = 1000f;

    private float amountPerDelta
    {
        get
        {
            float amount = duration > 0f ? 1f / duration : 1000f;
            if (Mathf.Abs(m_AmountPerDelta) != amount)
            {
                m_AmountPerDelta = m_AmountPerDelta < 0f ? -amount : amount;
            }
            return m_AmountPerDelta;
        }
    }

    public AnimationOrTween.Direction direction
    {
        get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    void Start()
    {
        Update();
    }

    void OnDisable()
    {
        m_Started = false;
    }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!m_Started)
        {
            m_Started = true;
            m_Wait = delay;
            // As in NGUI, the first frame already advances a tween that has no delay.
            if (delay > 0f)
            {
                delta = 0f;
            }
        }
        if (m_Wait > 0f)
        {
            m_Wait -= delta;
            if (m_Wait > 0f)
            {
                return;
            }
            delta = -m_Wait;
        }

        float apd = amountPerDelta;
        m_Factor += duration == 0f ? (apd < 0f ? -1f : 1f) : apd * delta;
        if (style == Style.Loop)
        {
            if (m_Factor > 1f)
            {
                m_Factor -= Mathf.Floor(m_Factor);
            }
            else if (m_Factor < 0f)
            {
                m_Factor -= Mathf.Floor(m_Factor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (m_Factor > 1f)
            {
                m_Factor = 2f - m_Factor;
                m_AmountPerDelta = -m_AmountPerDelta;
            }
            else if (m_Factor < 0f)
            {
                m_Factor = -m_Factor;
                m_AmountPerDelta = -m_AmountPerDelta;
            }
            m_Factor = Mathf.Clamp01(m_Factor);
        }

        if (style == Style.Once && (m_Factor >= 1f || m_Factor <= 0f))
        {
            m_Factor = Mathf.Clamp01(m_Factor);
            Sample(m_Factor);
            if ((m_Factor == 1f && apd > 0f) || (m_Factor == 0f && apd < 0f))
            {
                enabled = false;
                if (current == null)
                {
                    current = this;
                    try
                    {
                        EventDelegate.Execute(onFinished);
                    }
                    finally
                    {
                        current = null;
                    }
                }
            }
        }
        else
        {
            Sample(m_Factor);
        }
    }

    private void Sample(float factor)
    {
        OnUpdate(Ease(Mathf.Clamp01(factor)));
    }

    private float Ease(float f)
    {
        // EaseIn, EaseOut and EaseInOut are polynomial curves here; NGUI's use sine curves and
        // then pass the value through the tween's animation curve, which this stub does not have.
        switch (method)
        {
            case Method.EaseIn:
                return f * f;
            case Method.EaseOut:
                return 1f - (1f - f) * (1f - f);
            case Method.EaseInOut:
                return f * f * (3f - 2f * f);
            case Method.BounceIn:
                return 1f - Bounce(1f - f);
            case Method.BounceOut:
                return Bounce(f);
        }
        return f;
    }

    /// <summary>
    /// Rises to 1 and bounces three times, each bounce a quarter as high as the last.
    /// </summary>
    private static float Bounce(float f)
    {
        if (f < 4f / 11f)
        {
            return 7.5625f * f * f;
        }
        if (f < 8f / 11f)
        {
            f -= 6f / 11f;
            return 7.5625f * f * f + 0.75f;
        }
        if (f < 10f / 11f)
        {
            f -= 9f / 11f;
            return 7.5625f * f * f + 0.9375f;
        }
        f -= 21f / 22f;
        return 7.5625f * f * f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor);

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void Play(bool forward = true)
    {
        m_AmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            m_AmountPerDelta = -m_AmountPerDelta;
        }
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        m_Started = false;
        m_Factor = amountPerDelta < 0f ? 1f : 0f;
        Sample(m_Factor);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        // NGUI's Begin passes over a component whose tweenGroup is not 0 and clears onFinished on
        // the tween it reuses; this stub takes the first component of the type whatever its group
        // and keeps the delegates already added.
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.m_Started = false;
        comp.duration = duration;
        comp.m_Factor = 0f;
        comp.m_AmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    /// <summary>
    /// What Begin does with a zero duration: the tween ends at once.
    /// </summary>
    protected void Finish()
    {
        Sample(1f);
        enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    void Awake()
    {
        from = to = value;
    }

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin(go, duration, pos, false);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Finish();
        }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    void Awake()
    {
        from = to = transform.localScale;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    void Awake()
    {
        from = to = transform.localEulerAngles;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

/// <summary>
/// Applies to the widget or panel on its object; without one it only keeps the value.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float m_Value = 1f;

    void Awake()
    {
        from = to = value;
    }

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : m_Value;
        }
        set
        {
            m_Value = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Finish();
        }
        return comp;
    }
}

/// <summary>
/// Applies to the widget on its object; without one it only keeps the value.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private Color m_Value = Color.white;

    void Awake()
    {
        from = to = value;
    }

    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.color : m_Value;
        }
        set
        {
            m_Value = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Finish();
        }
        return comp;
    }
}
