// Stand-in for NGUI's UIPopupList: a list of items and the chosen one (the first added when none
// is chosen); a change runs onChange with UIPopupList.current set. The host chooses by setting value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string m_Selected;

    public string value
    {
        get { return m_Selected; }
        set
        {
            if (m_Selected == value)
            {
                return;
            }
            m_Selected = value;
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

    public void AddItem(string text)
    {
        items.Add(text);
        if (string.IsNullOrEmpty(m_Selected))
        {
            value = text;
        }
    }

    public void Clear()
    {
        items.Clear();
    }
}
