// Stand-in for NGUI's UIInput: a text field that holds its value and shows it on its label (stars
// for a password, the label's first text when empty). The host types by setting value, which runs
// onChange, and enters it by Submit(), which runs onSubmit; both with UIInput.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public static UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string m_Value = string.Empty;
    private bool m_LabelInit;
    private string m_DefaultText = string.Empty;

    public string value
    {
        get { return m_Value; }
        set
        {
            string v = value ?? string.Empty;
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            UpdateLabel();
            Run(onChange);
        }
    }

    public void Submit()
    {
        Run(onSubmit);
    }

    private void Run(List<EventDelegate> list)
    {
        if (current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(list);
            }
            finally
            {
                current = null;
            }
        }
    }

    public void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        if (!m_LabelInit)
        {
            m_LabelInit = true;
            m_DefaultText = label.text;
        }
        if (m_Value.Length == 0)
        {
            label.text = m_DefaultText;
        }
        else
        {
            label.text = inputType == InputType.Password ? new string('*', m_Value.Length) : m_Value;
        }
    }
}
