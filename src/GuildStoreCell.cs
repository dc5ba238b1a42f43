/*
 * Shows one guild shop row: item name with quantity, quality-based colors and frame, price, a
 * remaining-of-limit counter, and a button. The button checks the guild level and the bag count of
 * the cost item before sending a purchase packet. RefreshData must run before the button or the
 * second ResidueCount overload is used, because both read the stored shop data. Pressing the icon
 * shows the item tooltip, and releasing it closes the tooltip.
 */
using UnityEngine;
using static ClientDefine;

public class GuildStoreCell : MonoBehaviour
{
    /// <summary>
    /// Set by the first cell to wake; with many rows on screen it points only at that first one.
    /// </summary>
    public static GuildStoreCell Active = null;

    /// <summary>
    /// 物品ID
    /// </summary>
    [HideInInspector]
    public int ItemID = 0;
    /// <summary>
    /// 名称
    /// </summary>
    public UILabel m_ItemName;
    /// <summary>
    /// 数量
    /// </summary>
    public UILabel m_ItemNum;
    /// <summary>
    /// 图标
    /// </summary>
    public UITexture m_Icon;
    /// <summary>
    /// 特权币数量
    /// </summary>
    public UILabel m_MeritNum;
    /// <summary>
    /// 剩余数量
    /// </summary>
    public UILabel m_ResidueCount;
    /// <summary>
    /// 兑换按钮
    /// </summary>
    public GameObject MeritBtn;
    public UISprite m_IconBg;
    public UISprite m_IconFrame;
    public UILabel m_pricetext;
    public UILabel m_Residue;
    public UILabel m_ButtonLabel;
    public UILabel m_CurrentNum;
    public UILabel m_ItemNeed;
    public GameObject m_ItemObj;
    public GameObject m_IconObj;
    /// <summary>
    /// Shop row loaded by RefreshData; the click handler reads its cost, level limit and ID.
    /// </summary>
    private S_GuildShopData data;
    /// <summary>
    /// Item definition used for the name, icon, tooltip and drop-count display; the second
    /// ResidueCount overload replaces it.
    /// </summary>
    private ItemData itemdata;

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        UIEventListener.Get(MeritBtn).onClick = BuyBtnOnclick;
        // Uses onPress with +=, so Hover runs on both press and release alongside any other
        // handlers already attached.
        UIEventListener.Get(m_IconObj).onPress += Hover;
        if (m_pricetext != null && m_Residue != null && m_ButtonLabel != null)
        {
            m_pricetext.text = Global.GetErrorString("28303");
            m_Residue.text = Global.GetErrorString("28304");
            m_ButtonLabel.text = Global.GetErrorString("3000093");
        }
    }

    public void RefreshData(int id, int residueCount)
    {
        data = DataTables.GetShopDonateData(id);
        ItemID = id;
        // When the shop data is missing, only ItemID changes and the labels keep their previous
        // contents.
        if (data != null)
        {
            itemdata = DataTables.GetItemData(data.m_nItemID);
            // Shows the localized item name followed by the quantity, for example a name with a
            // quantity of 10 reads as the name, an asterisk, then 10.
            m_ItemName.text = string.Format("{0}*{1}", Global.GetString(itemdata.m_Name), data.m_nNumber);
            m_ItemName.color = UIGlobal.colorOfQuality(itemdata.m_Quality);
            ABLoader.setItemIcon(m_Icon, itemdata.m_Icon);
            m_IconBg.spriteName = UIGlobal.BGNameFromQuality(itemdata.m_Quality);
            m_IconFrame.spriteName = MailCell.frameNameFromQuality(itemdata.m_Quality, itemdata.m_ClassValue1, itemdata.m_Type);

            m_MeritNum.text = data.m_nCostItemNum.ToString();
            // Limit minus the given count: a limit of 5 and a count of 2 give 3, shown as 3/5,
            // while a count of 5 gives 0 and hides the button.
            int without = data.m_nTimesLimit - residueCount;
            ResidueCount(without, data.m_nTimesLimit);
            int PlayerLevel = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel;

            UILabel btnLabel = MeritBtn.transform.FindChild("Label").GetComponent<UILabel>();
            if (without == 0)
            {
                MeritBtn.gameObject.SetActive(false);
            }
            // When the row needs a higher guild level than the guild has, the button text changes
            // but the button stays clickable; the click handler then shows the level message.
            if (data.m_nLevelLimit > PlayerLevel)
            {
                btnLabel.text = Global.GetErrorString("3000092");
                MeritBtn.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    /// <summary>
    /// 设置剩余数量
    /// </summary>
    public void ResidueCount(int num, int times)
    {
        m_ResidueCount.text = string.Format("{0}/{1}", num, times);
        // Uses whichever item definition itemdata holds at that moment, so it depends on
        // RefreshData having set it.
        UIGlobal.DropItemNum(itemdata, m_ItemObj, m_CurrentNum, m_ItemNeed);
    }
    /// <summary>
    /// 设置剩余数量
    /// </summary>
    public void ResidueCount(S_GuildShopData _data, int num)
    {
        // The denominator comes from the stored data field, not from _data, while itemdata is
        // reloaded from _data's item ID.
        m_ResidueCount.text = string.Format("{0}/{1}", num, data.m_nTimesLimit);
        itemdata = DataTables.GetItemData(_data.m_nItemID);
        // The drop-count display is only updated when the item definition and all three UI targets
        // exist.
        if (itemdata != null && m_ItemObj != null && m_CurrentNum != null && m_ItemNeed != null)
        {
            UIGlobal.DropItemNum(itemdata, m_ItemObj, m_CurrentNum, m_ItemNeed);
        }
    }

    /// <summary>
    /// 兑换按钮点击事件
    /// </summary>
    /// <param name="obj"></param>
    public void BuyBtnOnclick(GameObject obj)
    {
        ClientDefine.S_Item _item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)data.m_nCostItemID);
        int itemnum;
        // An item not in the bag counts as zero.
        if (_item == null)
        {
            itemnum = 0;
        }
        else
        {
            itemnum = _item.m_num;
        }
        // The guild level is checked first, so a row above the guild's level shows the level
        // message even when the player has enough of the cost item.
        if (data.m_nLevelLimit > ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel)
        {
            string lesslevel = string.Format(Global.GetErrorString("GuildNeedLevel"), data.m_nLevelLimit);
            if (TextLabel.Active)
            {
                TextLabel.Active.SetTextLabel(lesslevel);
            }
            return;
        }
        // A count below the price stops the purchase with a message; an equal count is enough.
        if (itemnum < data.m_nCostItemNum)
        {
            TextLabel.Active.getTextLabel("27325");
            return;
        }
        else
        {
            // Sends the shop row's own ID, not the item ID.
            getBuyGuildShopItem(data.m_nID);
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static void getBuyGuildShopItem(int itemid)
    {
        CXBuyGuildShopItem _item = new CXBuyGuildShopItem();
        // The packet carries only the shop table ID; the header is filled in before sending.
        _item.m_TabID = itemid;
        _item.SetHeaderData();
        ClientDataManager.SendGamePacket(_item);
    }
    void Hover(GameObject Button, bool IsOver)
    {
        // True on press, false on release; the tooltip is only shown when an item definition is
        // loaded, but closing always happens.
        if (IsOver)
        {
            if (itemdata!=null)
            {
                ItemToolTips.Active.ShowTips(Button, itemdata);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
}
