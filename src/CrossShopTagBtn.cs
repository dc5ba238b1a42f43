/*
 * Switches a tab button's normal sprite to the selected sprite on ClickDownBtn and to the grey
 * sprite on ClickUpBtn, and does nothing when no button is assigned.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CrossShopTagBtn : MonoBehaviour
{
    public UIButton m_Btn;
    public UILabel m_Desc;
    public void ClickDownBtn(Color _BtnSelectedColor, Color _DescSelectedColor)
    {
        if (m_Btn != null)
        {
            m_Btn.normalSprite = "button_tag";
        }
    }
    public void ClickUpBtn(Color _DescDefaultColor)
    {
        if (m_Btn != null)
        {
            m_Btn.normalSprite = "button_tag_grey";
        }
    }
}
