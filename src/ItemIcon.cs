/*
 * Fills an item slot's icon, quality frame and background from the item table by ID, and hides the
 * whole slot when the ID has no data.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour {

	public UISprite frame;
	public UISprite bg;
	public UITexture icon;
	public UILabel countLabel;

	public void showItemOfID(int id, int count = -1)
	{
		ItemData data = DataTables.GetItemData(id);
		if(data != null)
		{
			ABLoader.setItemIcon(icon, data.m_Icon);
			frame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
			bg.spriteName = UIGlobal.BGNameFromQuality (data.m_Quality);
			// The default -1 means no count label; any other value, including 0, is shown.
			if(count != -1)
			{
				countLabel.gameObject.SetActive(true);
				countLabel.text = count.ToString();
			}else
			{
				countLabel.gameObject.SetActive(false);
			}
		}else
		{
			gameObject.SetActive(false);
		}
	}
}
