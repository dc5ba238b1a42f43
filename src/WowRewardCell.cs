/*
 * Fills one reward row from a RewardCellInfo, setting the rank text and up to two item counts and
 * icons, hiding any count or icon whose value is zero or less and skipping any widget left
 * unassigned.
 */
using UnityEngine;

public class WowRewardCell : MonoBehaviour
{
    public UILabel m_Rank;
    public UILabel m_ItemNum1;
    public UILabel m_ItemNum2;
    public UITexture m_Item1;
    public UITexture m_Item2;

    public UISprite m_Bk;

    public void Show(RewardCellInfo _rci)
    {
        if (m_Rank != null)
        {
            m_Rank.text = _rci.rcRank;
        }

        if (m_ItemNum1 != null)
        {
            // A count of zero or less hides the label, but its text is still set, so it shows the
            // number again once re-enabled.
            m_ItemNum1.enabled = _rci.rcItemNum1 > 0 ? true : false;
            m_ItemNum1.text = _rci.rcItemNum1.ToString();
        }

        if (m_ItemNum2 != null)
        {
            m_ItemNum2.text = _rci.rcItemNum2.ToString();
            m_ItemNum2.enabled = _rci.rcItemNum2 > 0 ? true : false;
        }

        // Stays false when m_Item2 is unassigned, so item 1 is then placed as if it were the only
        // item.
        bool iFlag = false;
        if (m_Item2 != null)
        {
            iFlag = (_rci.rcItemID2 > 0);
            if (iFlag)
            {
                m_Item2.enabled = true;
                ItemData itemData2 = DataTables.GetItemData(_rci.rcItemID2);
                ABLoader.setItemIcon(m_Item2, itemData2.m_Icon);
            }
            else
            {
                m_Item2.enabled = false;
            }
        }
        
        if (m_Item1 != null)
        {
            bool hasItem = (_rci.rcItemID1 > 0);
            if (hasItem)
            {
                m_Item1.enabled = true;
                // With a second item, item 1 sits at x = -20; alone, it sits at x = 30.
                if (iFlag) //如果有第二种道具
                {
                    m_Item1.transform.localPosition = new Vector3(-20, 0, 0);
                }
                else
                {
                    m_Item1.transform.localPosition = new Vector3(30, 0, 0);
                }
                ItemData itemData1 = DataTables.GetItemData(_rci.rcItemID1);
                ABLoader.setItemIcon(m_Item1, itemData1.m_Icon);
            }
            else
            {
                m_Item1.enabled = false;
            }
        }
        
    }
}
