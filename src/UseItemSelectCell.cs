/*
 * One selectable entry in the item choice list. It fills its name, colours, icon, frame and count
 * from the item table. A click on the cell, or a press or release on its icon, tells UseItemChoose
 * to select it, using the cell's object name as the list index. Pressing the icon also shows a
 * tooltip for the item, and releasing hides it.
 */
using System.Text;
using UnityEngine;

public class UseItemSelectCell : MonoBehaviour
{
    public UISprite m_BackColor;
    public UITexture m_Icon;
    public UISprite m_ColorFrame;
    public UILabel m_Num;
    public UILabel m_ItemName;
    public GameObject m_IconObj;
    private ItemData data;
    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = ChooseItem;
        UIEventListener.Get(m_IconObj).onPress += Hover;
    }
    /// <summary>
    /// If the table has no row for itemid, the labels and sprites keep whatever they held before.
    /// </summary>
    public void ShowItemInfo(int itemid, int itemNum)
    {
        data = DataTables.GetItemData(itemid);
        if (data != null)
        {
            if (data != null)
            {
                m_ItemName.text = Global.GetString(data.m_Name);
                m_ItemName.color = UIGlobal.colorOfQuality(data.m_Quality);
                m_BackColor.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
                ABLoader.setItemIcon(m_Icon, data.m_Icon);
                m_ColorFrame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
                m_Num.text = Global.GetErrorString("28014") + itemNum.ToString();
            }
        }
    }
    private void ChooseItem(GameObject obj)
    {
        // The object name must be the integer index set by UseItemChoose.ShowGetItem; any other
        // text makes int.Parse throw.
        int itemIdx = int.Parse(obj.name);
        if (UseItemChoose.Active != null)
        {
            UseItemChoose.Active.m_currentIndex = itemIdx;
            UseItemChoose.Active.SelectEffect();
            UseItemChoose.Active.m_ChooseItemID = XCMjlmUseItemChoose.m_ItemID;
        }
    }
    /// <summary>
    /// Wired to onPress, so IsOver is the pressed state: the cell is selected on both press and
    /// release, the tooltip shows while the icon is held, and it closes on release.
    /// </summary>
    void Hover(GameObject Button, bool IsOver)
    {
        ChooseItem(this.gameObject);
        if (IsOver)
        {
            if (data != null)
            {
                ItemToolTips.Active.ShowTips(Button, data);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
}
