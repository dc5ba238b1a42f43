/*
 * One milestone reward cell. ShowRewardsCellData looks up the tower row and its reward item to
 * fill the icon, background, frame, name and floor number. Pressing the icon opens that item's
 * tooltip, and releasing it closes the tooltip.
 */
using UnityEngine;

public class MineRewardsCell : MonoBehaviour
{
    public UITexture    icon;
	public UISprite     glow;
    public UISprite m_IconBg;
    public UISprite m_Frame;
    public UILabel      iconName;
    public UILabel      floors;
    private TowerData towerdata;
   
    private void Awake()
    {
        UIEventListener listener = UIEventListener.Get(icon.gameObject);
      
        // onPress fires with true on press and false on release, which Hover uses to open or close
        // the tooltip.
        listener.onPress += Hover;
    }

    public void ShowRewardsCellData( int id)
    {
        towerdata = DataTables.GetTowerdata(id);
        ItemData itdata = DataTables.GetItemData(towerdata.m_Reward);
        ABLoader.setItemIcon(icon, itdata.m_Icon);
        m_IconBg.spriteName =UIGlobal.BGNameFromQuality(itdata.m_Quality);
        m_Frame.spriteName = MailCell.frameNameFromQuality(itdata.m_Quality, itdata.m_ClassValue1, itdata.m_Type);
        // Shows the item name and count, such as "Name x 3", colored by item quality.
        iconName.text = string.Format("{0} x {1}" , Global.GetString(itdata.m_Name)   ,towerdata.m_RewardNumber);
        iconName.color = Global.colorOfQuality(itdata.m_Quality);
        floors.text = id.ToString();
    

    }

    /// <summary>
    /// Reads towerdata stored by ShowRewardsCellData, so that call must come first.
    /// </summary>
    private void Hover(GameObject Button, bool IsOver)
    {
        if (IsOver)
        {
            int ID =int.Parse(Button.transform.parent.name);

            ItemData towerItem = DataTables.GetItemData(towerdata.m_Reward);
            if (towerItem != null)
            {
                ItemToolTips.Active.ShowTips(Button, towerItem);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
}
