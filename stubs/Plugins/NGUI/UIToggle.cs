// Stand-in for NGUI's UIToggle: a checkbox or radio button. A click flips its value; turning one of
// a group on turns the others of that group off; each change runs onChange with UIToggle.current
// set. Until Start the value is startsActive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static List<UIToggle> s_List = new List<UIToggle>();

    public static UIToggle current;

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool m_IsActive;
    private bool m_Started;

    public bool value
    {
        get { return m_Started ? m_IsActive : startsActive; }
        set
        {
            if (!m_Started)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    void OnEnable()
    {
        s_List.Add(this);
    }

    void OnDisable()
    {
        s_List.Remove(this);
    }

    void Start()
    {
        if (!m_Started)
        {
            m_IsActive = !startsActive;
            m_Started = true;
            Set(startsActive);
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    private void Set(bool state)
    {
        if (m_IsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle other in s_List.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        m_IsActive = state;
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
