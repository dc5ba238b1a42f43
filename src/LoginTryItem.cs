/*
 * One login button: it stores its LoginKind, uses the kind's numeric value as its sprite name, and
 * forwards clicks to EventClickBtn.
 */
using UnityEngine;

public class LoginTryItem : MonoBehaviour
{
    public delegate void DelegateClickBtn(LoginTryItem _item);
    public DelegateClickBtn EventClickBtn;

    private LoginKind m_ItemKind;

    public UISprite m_BtnBk;

	// Use this for initialization
	void Start ()
    {
	
	}
	
    /// <summary>
    /// Called through NGUI's click message; nothing happens while no handler is set.
    /// </summary>
    private void OnClick()
    {
        if(EventClickBtn != null)
        {
            EventClickBtn(this);
        }
    }

    public void SetItemKind(LoginKind _kind)
    {
        m_ItemKind = _kind;

        int _num = (int)(_kind);
        if(m_BtnBk != null)
        {
            // The sprite name is the enum's integer value; for example, a kind with value 2 uses
            // sprite "2" for both the sprite and the button's normal state.
            m_BtnBk.spriteName = _num.ToString();
            m_BtnBk.GetComponent<UIButton>().normalSprite = _num.ToString();
            m_BtnBk.MakePixelPerfect();
        }
    }

    public LoginKind GetItemKind()
    {
        return m_ItemKind;
    }
}
