/*
 * Fills one item-acquired cell from the item table with the icon, the quality frame and
 * background, and a "name x count" label coloured by quality.
 */
using UnityEngine;

public class GetItemCell : MonoBehaviour
{
    public UITexture itemIcon;
    public UISprite itemFrame;
    public UISprite itemBG;
    public UILabel nameAndCount;

    public void show (int itemID, int count)
    {
        ItemData id = DataTables.GetItemData(itemID);
        ABLoader.setItemIcon(itemIcon, id.m_Icon);
        itemFrame.spriteName = UIGlobal.FrameNameFromQuality(id.m_Quality , id.m_ClassValue1 , id.m_Type);
        itemBG.spriteName = UIGlobal.BGNameFromQuality(id.m_Quality);
        // For a count of 3 the label reads "<item name> x 3".
        nameAndCount.text = string.Format("{0} x {1}", Global.GetString(id.m_Name),count);
        nameAndCount.color = Global.colorOfQuality(id.m_Quality);
    }
}
