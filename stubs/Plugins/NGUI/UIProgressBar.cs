// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1; Start and each change run
// onChange with UIProgressBar.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float m_Value = 1f;

    public float value
    {
        get { return m_Value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            Notify();
        }
    }

    void Start()
    {
        Notify();
    }

    void Notify()
    {
        if (current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
