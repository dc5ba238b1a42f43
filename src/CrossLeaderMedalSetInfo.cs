/*
 * Sets a stage header for the leaderboard: a badge sprite plus two labels, each given a localized
 * string and a two-colour gradient read from CrossCompetitionPanel.Instance. SetInfos picks one of
 * five fixed combinations by stage number, from 1 with the King colours down to 5 with the Bronze
 * colours. CrossLeaderboard calls it with 1 for the top header and with the viewer's group type
 * for the second header.
 */
using UnityEngine;

public class CrossLeaderMedalSetInfo : MonoBehaviour {
    public UILabel m_medal1;
    public UILabel m_medal2;
    public UISprite m_medalSign;
    
    public void SetInfos(int _stage)
    {
        // Any stage outside 1–5 matches no case and leaves the header as instantiated. The sprite
        // changes only when m_medalSign is set, and the texts only when both labels are set. Each
        // case uses two consecutive string keys, the same pairs that
        // CrossLeaderboard.SetMyLeaderInfo joins into one label.
        switch (_stage)
        {
            case 5:
                if (m_medalSign != null)
                {
                    m_medalSign.spriteName = "Qingtong";
                    // MakePixelPerfect resizes the sprite widget to the new image's native size.
                    m_medalSign.MakePixelPerfect();
                }
                if (m_medal1 != null && m_medal2 != null)
                {
                    m_medal1.text = Global.GetErrorString("28690");
                    m_medal1.gradientTop = CrossCompetitionPanel.Instance.m_BronzeColor1;
                    m_medal1.gradientBottom = CrossCompetitionPanel.Instance.m_BronzeColor2;
                    m_medal2.text = Global.GetErrorString("28691");
                    m_medal2.gradientTop = CrossCompetitionPanel.Instance.m_BronzeColor1;
                    m_medal2.gradientBottom = CrossCompetitionPanel.Instance.m_BronzeColor2;
                }
                break;
            case 4:
                if (m_medalSign != null)
                {
                    m_medalSign.spriteName = "Baiyin";
                    m_medalSign.MakePixelPerfect();
                }
                if (m_medal1 != null && m_medal2 != null)
                {
                    m_medal1.text = Global.GetErrorString("28688");
                    m_medal1.gradientTop = CrossCompetitionPanel.Instance.m_SilverColor1;
                    m_medal1.gradientBottom = CrossCompetitionPanel.Instance.m_SilverColor2;
                    m_medal2.text = Global.GetErrorString("28689");
                    m_medal2.gradientTop = CrossCompetitionPanel.Instance.m_SilverColor1;
                    m_medal2.gradientBottom = CrossCompetitionPanel.Instance.m_SilverColor2;
                }
                break;
            case 3:
                if (m_medalSign != null)
                {
                    m_medalSign.spriteName = "Huangjin";
                    m_medalSign.MakePixelPerfect();
                }
                if (m_medal1 != null && m_medal2 != null)
                {
                    m_medal1.text = Global.GetErrorString("28686");
                    m_medal1.gradientTop = CrossCompetitionPanel.Instance.m_GoldColor1;
                    m_medal1.gradientBottom = CrossCompetitionPanel.Instance.m_GoldColor2;
                    m_medal2.text = Global.GetErrorString("28687");
                    m_medal2.gradientTop = CrossCompetitionPanel.Instance.m_GoldColor1;
                    m_medal2.gradientBottom = CrossCompetitionPanel.Instance.m_GoldColor2;
                }
                break;
            case 2:
                if (m_medalSign != null)
                {
                    m_medalSign.spriteName = "Zuanshi";
                    m_medalSign.MakePixelPerfect();
                }
                if (m_medal1 != null && m_medal2 != null)
                {
                    m_medal1.text = Global.GetErrorString("28684");
                    m_medal1.gradientTop = CrossCompetitionPanel.Instance.m_DiamondColor1;
                    m_medal1.gradientBottom = CrossCompetitionPanel.Instance.m_DiamondColor2;
                    m_medal2.text = Global.GetErrorString("28685");
                    m_medal2.gradientTop = CrossCompetitionPanel.Instance.m_DiamondColor1;
                    m_medal2.gradientBottom = CrossCompetitionPanel.Instance.m_DiamondColor2;
                }
                break;
            case 1:
                if (m_medalSign != null)
                {
                    m_medalSign.spriteName = "Wangzhe";
                    m_medalSign.MakePixelPerfect();
                }
                if (m_medal1 != null && m_medal2 != null)
                {
                    m_medal1.text = Global.GetErrorString("28682");
                    m_medal1.gradientTop = CrossCompetitionPanel.Instance.m_KingColor1;
                    m_medal1.gradientBottom = CrossCompetitionPanel.Instance.m_KingColor2;
                    m_medal2.text = Global.GetErrorString("28683");
                    m_medal2.gradientTop = CrossCompetitionPanel.Instance.m_KingColor1;
                    m_medal2.gradientBottom = CrossCompetitionPanel.Instance.m_KingColor2;
                }
                break;
        }
    }
}
