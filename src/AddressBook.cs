/*
 * Holds a tab button that restyles itself from its toggle, and two view holders for address book
 * rows. valueChanged uses the normal or grey tab sprite for the sprite and the button, and an
 * object named "Add" also hides the friend search panel when one is active. The two cells only
 * expose UI references and player fields.
 */
using UnityEngine;


public class SetAchievementButton : MonoBehaviour
{
	public UISprite buttonSprite;

	public void valueChanged()
	{
		bool isSelected = GetComponent<UIToggle>().value;

		buttonSprite.spriteName = isSelected ? "button_tag" : "button_tag_grey";
		GetComponent<UIButton>().normalSprite = isSelected ? "button_tag" : "button_tag_grey";

		if (gameObject.name == "Add" && SearchFriend.Active)
		{
			SearchFriend.Active.m_FindFriendObj.SetActive(false);
		}
	}
}

public class AddressBookCell : MonoBehaviour
{
	public UILabel m_HeroName;
	public UILabel m_LoginTime;
	public UILabel m_Level;
	public UITexture m_HeadIcon;
	public UISprite m_Quality;
	public UISprite m_LeftQuality;
	public UISprite m_SelectBg;
	public UISprite m_RedPoint;
	public bool m_IsRed;
	[HideInInspector]
	public ulong m_PlayerID;
}

public class AddressBookChatCell : MonoBehaviour
{
	public UILabel m_HeroName;
	public UILabel m_SendTime;
	public UILabel m_Level;
	public UITexture m_HeadIcon;
	public UISprite m_Quality;
	public UISprite m_LeftQuality;
	public UILabel m_VipLvl;
	public UILabel m_Des;
	public UILabel m_TimeInterval;
}
