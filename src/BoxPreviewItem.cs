/*
 * Fills one preview cell from the item table with icon, name, quality colour, frame and icon
 * background, and makes clicking the cell open that item in the active left-hand info panel.
 * ShowRightList must run before clicks work, since it registers the handler.
 */
using UnityEngine;

public class BoxPreviewItem : MonoBehaviour 
{
    public UILabel Name;
    public UISprite m_Frame; 
    public UISprite m_IconBg; 
    public UITexture m_Icon; 
    public UISprite m_bg;


    public void ShowRightList(int itemID)
    {
        ItemData itemdata = DataTables.GetItemData(itemID);

        // An unknown ID returns early, leaving the cell's old contents and click handler as they
        // were.
        if (itemdata == null)
        {
            return;
        }
        ABLoader.setItemIcon(m_Icon, itemdata.m_Icon);
        Name.text = Global.GetString(itemdata.m_Name);
        Name.color = Global.colorOfQuality(itemdata.m_Quality);
        m_Frame.spriteName = MailCell.frameNameFromQuality(itemdata.m_Quality,itemdata.m_ClassValue1,itemdata.m_Type);
        m_IconBg.spriteName = UIGlobal.BGNameFromQuality(itemdata.m_Quality);
        UIEventListener.Get(this.gameObject).onClick = ShowLeftItemInfo; 
    }


    void ShowLeftItemInfo(GameObject obj)
    {
        // The item ID is read back from the clicked object's name, not from ShowRightList's
        // argument; int.Parse throws if that name is not an integer.
        int id = int.Parse(obj.name);

        if (LeftItemInfo.Active)
        {
            LeftItemInfo.Active.ShowLeftItemInfo(id);
        }

    }

}
