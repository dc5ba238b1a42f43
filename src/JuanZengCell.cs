/*
 * Displays one guild donation request and lets the player contribute to it. RefreshData looks up
 * the request by donate ID and then its donate-change row. From these it fills the requester's
 * name, the required item's icon and progress, and the reward icons and amounts. HaveNum then
 * shows how many of the required item the player owns and sets the button state against
 * m_TimeLimit. The button is hidden when the request is the player's own. Clicking sends a donate
 * packet with the request's donate and tab IDs, and pressing the icon shows the item tooltip,
 * which closes on release.
 */
using UnityEngine;

/// <summary>
/// 公会捐赠Cell
/// </summary>
public class JuanZengCell : MonoBehaviour {
	
    [HideInInspector]
    public ulong m_Donateid;

    /// <summary>
    /// Set by RefreshData and overwritten again by HaveNum with the same lookup; BtnOnClick reads
    /// its IDs.
    /// </summary>
    ClientDefine.S_MjlmGuildDonateListData myDonateData;

    DonateChangeData m_donateChangeData;

    /// <summary>
    /// Only the first cell to start is stored; the other cells leave it unchanged.
    /// </summary>
    public static JuanZengCell Active;

    public UILabel m_PlayerName;

	public UITexture m_Icon;
    public UISprite m_IconBg;
    public UISprite m_Frame;
    public UILabel m_IconName;
    public UILabel m_HaveNum;
    public UILabel m_NeedItem;

	public UITexture m_RewardMedalIcon;
    public UILabel m_RewardMedalNum;

    public UILabel m_RewardActivityNum;

    public GameObject m_Btn;

    public UILabel m_DonatedCount;

    public UILabel m_reward;

	[HideInInspector]
	public int my_num;

	void Start()
    {
        if ( Active == null )
        {
			Active = this;
        }
        UIEventListener.Get(m_Btn).onClick = BtnOnClick;
        UIEventListener addHover = UIEventListener.Get(m_Icon.gameObject);
        // NGUI's onPress passes true on press and false on release, which Hover uses to open and
        // close the tooltip.
        addHover.onPress += Hover;
		if (m_reward != null )
		{
			m_reward.text = Global.GetErrorString("3000040") + ":";
		}
	}

    //ID，次数
    /// <summary>
    /// 读捐赠数据
    /// </summary>
    public void RefreshData(ulong Donateid, int m_DonateNumber, int m_BuyTimes)
    {
        m_Donateid = Donateid;
        myDonateData = DataTables.GetDonateDataListData(Donateid);
        // The request's m_nTabID selects the donate-change row that supplies every item, count and
        // reward shown below.
        m_donateChangeData = DataTables.GetDonateChangeData(myDonateData.m_nTabID);
        m_PlayerName.text = myDonateData.m_PlayerName;
        ItemData msg = DataTables.GetItemData(m_donateChangeData.m_ItemID);
        DoanteCount(m_DonateNumber, m_donateChangeData.m_Number, m_BuyTimes);
        ABLoader.setItemIcon(m_Icon, msg.m_Icon);
        m_IconBg.spriteName = UIGlobal.BGNameFromQuality(msg.m_Quality);
        m_Frame.spriteName = MailCell.frameNameFromQuality(msg.m_Quality, msg.m_ClassValue1, msg.m_Type);
        ItemData iMsg = DataTables.GetItemData(m_donateChangeData.m_RewardItem2ID);
        ABLoader.setItemIcon(m_RewardMedalIcon, iMsg.m_Icon);
        m_RewardMedalNum.text = m_donateChangeData.m_RewardItem2Num.ToString();
        m_RewardActivityNum.text = Global.GetErrorString("28309") + ":" + m_donateChangeData.m_RewardItem1Num.ToString();
        // HaveNum sets the owned count and the button look; the limit check below repeats that
        // check and also sets the collider and the donated-count label.
        HaveNum(Donateid, m_BuyTimes);
        if (m_BuyTimes >= m_donateChangeData.m_TimeLimit)
        {
            m_HaveNum.text = string.Format(Global.GetErrorString("28271"), m_donateChangeData.m_TimeLimit);
            m_Btn.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28311");
            m_Btn.GetComponent<UISprite>().spriteName = "Button-Gray";
            m_Btn.GetComponent<BoxCollider>().enabled = false;
            m_DonatedCount.gameObject.SetActive(false);
        }
        else
        {
            // This keeps the owned-count text that HaveNum just wrote.
            m_HaveNum.text = m_HaveNum.text;
            m_Btn.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28272");
            m_Btn.GetComponent<UISprite>().spriteName = "Button-Blue";
            m_Btn.GetComponent<BoxCollider>().enabled = true;
            m_DonatedCount.gameObject.SetActive(true);
        }

        ClientDefine.S_Player playerinfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // On the player's own request, both the button and the donated count are hidden, which
        // overrides the state set above.
        if (playerinfo.m_guid == myDonateData.m_PlayerGuid)
        {
            m_DonatedCount.gameObject.SetActive(false);
            m_Btn.gameObject.SetActive(false);
        }
        else
        {
            m_Btn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 捐赠次数
    /// </summary>
    public void DoanteCount(int m_DonateNumber,int m_Number,int BuyTime)
    {
        // Example: 3 donated out of 10 gives the 28310 text, then ":[-]3/10", where [-] is NGUI's
        // colour-reset tag.
        m_IconName.text = Global.GetErrorString("28310") + ":[-]" + m_DonateNumber + "/" + m_Number;
        m_DonatedCount.text = Global.GetErrorString("28312") + ":" + BuyTime;
    }

    /// <summary>
    /// 我目前拥有的数目
    /// </summary>
    public void HaveNum(ulong Donateid,int m_BuyTimes)
    {
        myDonateData = DataTables.GetDonateDataListData(Donateid);
        // The check on 0 comes after the lookup, so ID 0 is still looked up but nothing else runs.
        if(Donateid == 0)
        {
            return;
        }
        DonateChangeData msg = DataTables.GetDonateChangeData(myDonateData.m_nTabID);
        // Item 802 is counted from the player's m_Diamond field rather than from the inventory.
        if (msg.m_ItemID == 802)
        {
			ClientDefine.S_Player playerInofo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		    my_num = playerInofo.m_Diamond;
			if (playerInofo.m_Diamond > 999999) 
			{
				// Integer division shows whole ten-thousands with a W, so 1234567 becomes 123W.
				my_num = my_num / 10000;
				m_HaveNum.text = Global.GetErrorString("28270") + my_num + "W";
			} 
			else 
			{
				m_HaveNum.text = Global.GetErrorString("28270") + my_num;
			}
		}
		else 
			{
			ItemData Imsg = DataTables.GetItemData(msg.m_ItemID);
			ClientDefine.S_Item sim = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint) Imsg.m_ID);
			if (sim == null)
			{
				my_num = 0;
			}
			else
			{
				my_num = sim.m_num;
			}
			m_HaveNum.text = Global.GetErrorString("28270") + my_num.ToString();
			}
        // At or over the limit this matches RefreshData; under the limit it changes only the label
        // and sprite, not the collider or the donated-count label.
        if( m_BuyTimes >= msg.m_TimeLimit )
        {
            m_HaveNum.text = string.Format(Global.GetErrorString("28271"), msg.m_TimeLimit);
            m_Btn.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28311");
            m_Btn.GetComponent<UISprite>().spriteName = "Button-Gray";
            m_Btn.GetComponent<BoxCollider>().enabled = false;
            m_DonatedCount.gameObject.SetActive(false);
        }
        else
        {
            m_HaveNum.text = m_HaveNum.text;
            m_Btn.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28272");
            m_Btn.GetComponent<UISprite>().spriteName = "Button-Blue";
        }
    }

    void Hover(GameObject Button, bool IsOver)
    {
        if (IsOver)
        {
            // The tooltip item comes from the row loaded by RefreshData.
            ItemData item = DataTables.GetItemData(m_donateChangeData.m_ItemID);
            if ( item != null )
            {
                ItemToolTips.Active.ShowTips(Button, item);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    private void BtnOnClick(GameObject obj)
    {
        CXMjlmGuildDonatedGoods gmsg = new CXMjlmGuildDonatedGoods();
        // The packet takes its IDs from myDonateData as it was at the last refresh.
        gmsg.m_DonateID = myDonateData.m_nDonateID;
        gmsg.m_TabID = myDonateData.m_nTabID;
        gmsg.SetHeaderData();
        ClientDataManager.SendGamePacket(gmsg);
    }
}
