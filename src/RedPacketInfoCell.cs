/*
 * Fills one player row of the red-packet detail panel from a receiving player's record: name, team
 * level, diamonds taken, portrait and quality frames, plus a placing number and a badge for the
 * top three.
 */
using UnityEngine;

public class RedPacketInfoCell : MonoBehaviour
{

    public UILabel m_PlayerName = null;
    public UILabel m_No = null;
    public UILabel m_DiamondNum = null;
    public UILabel m_Rank = null;
    public UITexture m_HeadIcon;
    public UISprite m_HeadFrame;
    public UISprite m_LeftQuality;
    public UILabel m_TeamLvl = null;

    /// <summary>
    /// 面板初始化
    /// </summary>
    private void Awake()
    {
    }

    public void ShowPlayerInfo(ClientDefine.SMjlmRedPacketPlayer redPacketPlayer, int rank)
    {
        m_PlayerName.text = redPacketPlayer.m_PlayerName;
        m_TeamLvl.text = "Lv" + redPacketPlayer.m_nTeamLevel.ToString();
        // For rank 0 or below the "No." label is left as the prefab had it.
        if (rank > 0)
        {        
            m_No.text = "No." + rank.ToString();        
        }

        m_DiamondNum.text = redPacketPlayer.m_nDiamondNum.ToString();
        BaseAttributeData pBase = DataTables.GetBaseAttributeData(redPacketPlayer.m_nTabID);
        // Portrait and frame come from the base attribute table; an unknown table ID leaves them
        // unchanged.
        if (pBase != null)
        {
            ABLoader.setPortrait(m_HeadIcon, pBase.m_HeadIcon);
            m_HeadFrame.spriteName = UIGlobal.RoleQuality(pBase.m_Quality);
        }
        m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)redPacketPlayer.m_nAdvanceLevel);

        // The badge's parent is shown only for ranks 1 to 3.
        m_Rank.transform.parent.gameObject.SetActive(rank > 0 && rank < 4);
        if (rank > 0 && rank < 4)
        {
            m_Rank.text = rank.ToString();
        }
    }
}
