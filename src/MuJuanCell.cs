/*
 * Shows one item the player can donate. RefreshData loads a donate-change row by tab ID and shows
 * the item's name with the required number, its quality colour, icon, background and frame, and
 * how many the player owns. Pressing the cell shows the item tooltip, and releasing closes it.
 * Clicking opens a donate message box with the row and a tab ID parsed from the object's name.
 */
using UnityEngine;

/// <summary>
/// 物品捐赠Cell
/// </summary>
public class MuJuanCell : MonoBehaviour
{

	public UITexture m_Icon;
    public UISprite m_IconBg;
    public UISprite m_Frame;
    public UILabel m_IconName;
    public UILabel m_HaveNum;

    DonateChangeData m_DonateChangeData;
	
	/// <summary>
	/// Only the first cell to start is stored.
	/// </summary>
	public static MuJuanCell Active = null;

    [HideInInspector]
    public int m_TabID;

    void Start()
    {
        if (Active == null)
        {
            Active = this;
        }
        UIEventListener addTip = UIEventListener.Get(this.gameObject);
        addTip.onPress += Hover;
        UIEventListener.Get(this.gameObject).onClick = ButtonOnclick;
    }
    /// <summary>
    /// 物品显示的信息
    /// </summary>
    public void RefreshData(int id)
    {
        m_TabID = id;
        m_DonateChangeData = DataTables.GetDonateChangeData(id);
        ItemData ItemItem = DataTables.GetItemData(m_DonateChangeData.m_ItemID);
        // Example: an item needing 5 shows its localized name followed by "*5".
        m_IconName.text = Global.GetString(ItemItem.m_Name) + "*" + m_DonateChangeData.m_Number;
        m_IconName.color = Global.colorOfQuality(ItemItem.m_Quality);
        ABLoader.setItemIcon(m_Icon, ItemItem.m_Icon);
        m_IconBg.spriteName = UIGlobal.BGNameFromQuality(ItemItem.m_Quality);
        m_Frame.spriteName = MailCell.frameNameFromQuality(ItemItem.m_Quality, ItemItem.m_ClassValue1, ItemItem.m_Type);
        // Item 802 is read from m_Diamond; above 999999 it is shown as whole ten-thousands with a
        // W, so 2500000 becomes 250W.
        if (m_DonateChangeData.m_ItemID == 802)
        {
            int my_num;
			ClientDefine.S_Player playerInofo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            my_num = playerInofo.m_Diamond;
			if (playerInofo.m_Diamond > 999999) 
			{
				my_num = my_num / 10000;
				m_HaveNum.text = Global.GetErrorString("28270") + ":" +  my_num + "W";
			} 
			else 
			{
				m_HaveNum.text = Global.GetErrorString("28270") + ":" +  my_num;
			} 
        }
        else
        {
            // Other items come from the inventory, and a missing entry counts as 0.
            ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)ItemItem.m_ID);
            int my_num;
            if (item == null)
            {//没有道具
                my_num = 0;
            }
            else
            {
                my_num = item.m_num;
            }
            m_HaveNum.text = Global.GetErrorString("28270") + ":" + my_num.ToString();
        }
    }

    /// <summary>
    /// cell上的浮动
    /// </summary>
    void Hover(GameObject Button, bool IsOver)
    {
        if ( IsOver )
        {
            ItemData item = DataTables.GetItemData(m_DonateChangeData.m_ItemID);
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

    /// <summary>
    /// cell上的按钮消息
    /// </summary>
    public void ButtonOnclick(GameObject obj)
    {
        // The tab ID comes from the GameObject's name, not from m_TabID; int.Parse throws if the
        // name is not an integer.
        int TabID = int.Parse(obj.gameObject.name);
        //发送捐赠消息给服务器
        MsgBox.Active.SetMsgBoxDonate(Global.GetErrorString("28273"), MsgBox.MsgBoxType.Donate, m_DonateChangeData, TabID);
    }
}
