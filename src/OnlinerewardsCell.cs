/*
 * Displays one countdown reward package: the item's name with count, quality colors, icon, and a
 * remaining-time label, with a claim button that is enabled only when that time is zero.
 * RefreshData loads the package and item rows, then calls RefreshTime. For the package matching
 * the player's current countdown package, RefreshTime reads the shared remaining time and sets
 * isCountdown, so Update repeats it every frame; other packages show their full table time.
 * Clicking the button sends a claim request, and pressing the icon shows the item tooltip until
 * release.
 */
using static ClientDefine;
using ProtoBuf;
using UnityEngine;
public class OnlinerewardsCell : MonoBehaviour
{
	[HideInInspector]
	public int myPackageid;
	public UILabel m_RewardsName;
	public UILabel m_RewardsDes;
	public UILabel m_Time;
	public UITexture m_Icon;
	public UISprite m_IconBg;
	public UISprite m_Frame;
	public GameObject m_Button;
	public UILabel m_Des;
	public UILabel m_BtnLabel;
	private bool isCountdown = false;
	void Awake()
	{
		UIEventListener.Get(m_Button).onClick = GetButton ;
		UIEventListener.Get(m_Icon.gameObject).onPress += Hover;
	
	
	}

	void Start()
	{
		if (m_Des != null && m_BtnLabel != null)
		{
			m_Des.text = Global.GetErrorString("28253");
			m_BtnLabel.text = Global.GetErrorString("28041");
		}
	}

	void Update()
	{
		if (isCountdown)
		{
			RefreshTime();
		}
	}

	public void RefreshData(int id)
	{
		myPackageid = id;

		m_CountdownpackageData = DataTables.GetCountdownpackageData(id);
		ItemData item = DataTables.GetItemData(m_CountdownpackageData.m_ItemId);
		if (item != null)
		{
			m_RewardsName.text = string.Format("{0}*{1}", Global.GetString(item.m_Name), m_CountdownpackageData.m_Number);
			m_RewardsName.color = Global.colorOfQuality(item.m_Quality);
			ABLoader.setItemIcon(m_Icon, item.m_Icon);
			m_IconBg.spriteName = UIGlobal.BGNameFromQuality(item.m_Quality);
			m_Frame.spriteName = MailCell.frameNameFromQuality(item.m_Quality, item.m_ClassValue1, item.m_Type);
		}
		RefreshTime();

	}

	private void RefreshTime()
	{
		if (myPackageid == ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Packageid)
		{
			isCountdown = true;
			// Re-read from shared player data on each refresh rather than counted down here, so
			// the label moves only as that data changes.
			m_Countdown = ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime;
			m_Time.color = new Color(55f / 255f, 245f / 255f, 149f / 255f);
		}
		else
		{
			m_Time.color = new Color(119f / 255f, 108f / 255f, 75f / 255f);
			m_Countdown = m_CountdownpackageData.m_Time;
		}

		if (m_Countdown > 0)
		{
			m_Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Button-Gray";
			m_Button.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			m_Time.color = new Color(253f / 255f, 117f / 255f, 80f / 255f);
		}
		if (m_Countdown > 0)
		{


			// Example: 3725 seconds gives 1 hour, 2 minutes, 5 seconds, shown as "01:02:05"; hours
			// of 100 or more print with three digits.
			int hour = (int)m_Countdown / 3600;
			int min = (int)m_Countdown % 3600 / 60;
			int sec = (int)m_Countdown % 60;
			string minStr = min.ToString();
			string hourStr = hour.ToString();
			string secStr = sec.ToString();
			if (hour < 10)
			{
				hourStr = "0" + hourStr;
			}
			if (min < 10)
			{
				minStr = "0" + minStr;
			}
			if (sec < 10)
			{
				secStr = "0" + secStr;

			}
			m_Time.text = hourStr + ":" + minStr + ":" + secStr;
		}
		else
		{
			m_Time.text = "00:00:00";
			m_Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Button-HL";
			m_Button.GetComponent<BoxCollider>().enabled = true;

		}
	}
	private void Hover(GameObject Button, bool IsOver)
	{
		if (IsOver)
		{
			ItemData item = DataTables.GetItemData(m_CountdownpackageData.m_ItemId);
			if (item != null)
			{
				ItemToolTips.Active.ShowTips(Button, item);
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}
	CountdownpackageData m_CountdownpackageData;
	private void GetButton(GameObject btn)
	{
		getCDPackage();
	}
	protected float m_Countdown = 0;
	public static void getCDPackage()
	{
		// Nothing from this cell is set on the request, so claiming does not depend on which cell
		// was clicked.
		CXMjlmCDPackageGet packet = new CXMjlmCDPackageGet();
		packet.SetHeaderData();
		ClientDataManager.SendGamePacket(packet);
	}
}
