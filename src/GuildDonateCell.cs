/*
 * One row of a guild donation list. RefreshData fills the row from the donation table and the
 * player's holdings, and removes the row when no donations remain. DonateOnclick checks that the
 * player holds enough of the required item before sending CXBuyGuildDonateItem. For item ID 802
 * the holding is read from PlayerInfo.m_Diamond, and for every other item it is read from the
 * inventory. Both the check and the request take the table ID from the button's parent name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildDonateCell :MonoBehaviour
{
    /// <summary>
    /// Set by RefreshData to the donation table ID that the row shows.
    /// </summary>
    [HideInInspector]
    public int ItemID;
    public UILabel m_ItemName;
    public UILabel m_itemNum;
    public UITexture m_Icon;
    public UILabel m_HaveNum;
    public UILabel m_RewardMeritNum;
    public UILabel m_RewardActivity;
    public UILabel m_RemainCount;
    public GameObject m_button;
    public UISprite m_IconBg;
    public UISprite m_Frame;
    public UIScrollView myScrollview;
    private List<ClientDefine.S_GuildDonateData> m_guildDonateData = new List<ClientDefine.S_GuildDonateData>();
    
    void Awake()
    {
        UIEventListener.Get(m_button).onClick = DonateOnclick;
    }


    /// <summary>
    /// An id of 0 leaves the row untouched. mycount is the number of donations already used, so
    /// with a limit of 5 and mycount 2 the row shows "3/5". A remainder of exactly 0 destroys the
    /// row's GameObject.
    /// </summary>
    public void RefreshData(int id, int mycount)
    {
        if (id != 0)
        {
            ItemID = id;
            ClientDefine.S_GuildDonateData donatedata = DataTables.GetGuildDonateData(id);
            ItemData itemData = DataTables.GetItemData(donatedata.m_nItemID);
            ClientDefine.S_Item playerItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemData.m_ID);

            // Shows the item name followed by "*" and the number required per donation.
            m_ItemName.text = string.Format("{0}*{1}", Global.GetString(itemData.m_Name), donatedata.m_nNumber);
            m_ItemName.color = Global.colorOfQuality(itemData.m_Quality);
            ABLoader.setItemIcon(m_Icon, itemData.m_Icon);
            m_IconBg.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
            m_Frame.spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);

            //显示
            HaveNum(id);
            m_RewardMeritNum.text = donatedata.m_nRewardItem2Num.ToString();
            m_RewardActivity.text = donatedata.m_nRewardItem1Num.ToString();
            int Remain = donatedata.m_nTimesLimit - mycount;
            ResidueCount(Remain, donatedata.m_nTimesLimit);
            // The button must have a child named "Label" holding a UILabel, or Find returns null.
            UILabel label = m_button.transform.Find("Label").GetComponent<UILabel>();
            if (Remain == 0)
            {
                Destroy(gameObject);
            }
            else
            {
                label.text = Global.GetErrorString("3000090");
                m_button.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// For item 802, amounts above 999999 are shown in units of ten thousand with a "W" suffix.
    /// Integer division turns 1,234,567 into "123W". Other items show the inventory count, or 0
    /// when the player has none.
    /// </summary>
    public void HaveNum(int id)
    {
        if (id == 0)
        {
            return;
        }
        int PlayerItemNum;
        ClientDefine.S_GuildDonateData GuildDonateData = DataTables.GetGuildDonateData(id);
        if (GuildDonateData.m_nItemID == 802)
        {
            ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            PlayerItemNum = playerInfo.m_Diamond;
            if (playerInfo.m_Diamond > 999999)
            {
                PlayerItemNum = PlayerItemNum / 10000;
                m_HaveNum.text = String.Format(Global.GetErrorString("3000091")+"{0}/{1}", PlayerItemNum + "W", GuildDonateData.m_nNumber);
            }
            else
            {
                m_HaveNum.text = String.Format(Global.GetErrorString("3000091") + "{0}/{1}", PlayerItemNum, GuildDonateData.m_nNumber);
            }
        }
        else
        {
            ItemData itemdata = DataTables.GetItemData(GuildDonateData.m_nItemID);
            ClientDefine.S_Item playeritem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemdata.m_ID);
            if (playeritem == null)
            {
                PlayerItemNum = 0;
            }
            else
            {
                PlayerItemNum = playeritem.m_num;
            }
            m_HaveNum.text = String.Format(Global.GetErrorString("3000091") + "{0}/{1}", PlayerItemNum, GuildDonateData.m_nNumber);
        }
    }

    public void ResidueCount(int num, int times)
    {
        m_RemainCount.text = String.Format("{0}/{1}", num, times);
    }

    
    /// <summary>
    /// The button's parent must be named with the donation table ID, because int.Parse reads it
    /// both here and before sending.
    /// </summary>
    public void DonateOnclick(GameObject clickObj)
    {
        int id = int.Parse(clickObj.transform.parent.name);
        ClientDefine.S_GuildDonateData _GuildDonateData = DataTables.GetGuildDonateData(id);
        if ( _GuildDonateData.m_nItemID == 802)
        {
            ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            int Diamond = playerInfo.m_Diamond;
            //提示材料不足
            if (Diamond < _GuildDonateData.m_nNumber)
            {
                // The same shortage message appears whether the amount is too low or the item is
                // missing.
                TextLabel.Active.getTextLabel("27320");
                return;
            }
        }
        else
        {
            ItemData itemdata = DataTables.GetItemData(_GuildDonateData.m_nItemID);
            ClientDefine.S_Item playeritem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemdata.m_ID);
            //没有物品 提示缺少
            if (playeritem == null)
            {
                TextLabel.Active.getTextLabel("27320");
                return;
            }
            //有物品但不足 也提示缺少
            if (playeritem != null && playeritem.m_num < _GuildDonateData.m_nNumber)
            {
                TextLabel.Active.getTextLabel("27320");
                return;
            }
        }
        int tabID = int.Parse(clickObj.transform.parent.name);
        getBuyGuildDonateItem(tabID);
    }

    /// <summary>
    /// Sends only the table ID. The client does not deduct any amount or update the row here.
    /// </summary>
    public static void getBuyGuildDonateItem(int itemid)
    {
        CXBuyGuildDonateItem msg = new CXBuyGuildDonateItem();
        msg.m_TabID = itemid;
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
