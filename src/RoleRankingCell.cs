/*
 * Fills one row of the role ranking list, showing both the player and that player's ranked hero.
 * Start sets the hero caption once, and ShowRoleRank writes every widget from a chart entry and a
 * rank. The player's portrait uses the attribute row for m_nHeaderTabID and the hero's uses the
 * row for m_nTabid, both read through DataTables.GetBaseAttributeData.
 */
using UnityEngine;
using static ClientDefine;

public class RoleRankingCell : MonoBehaviour
{
    public UILabel m_Playername;                 //玩家名字
    public UILabel m_rank;                       //排名
    public UILabel m_Playerlvl;                  //玩家等级
    public UISprite medal;                       //奖牌品质
    public UITexture m_PlayerheadIcon;           //玩家头像
    public UISprite m_PlayerQuality;             //玩家头像品质
    public UISprite m_PlayerLeftQuality;         //玩家头像进化
    public UITexture m_HeroheadIcon;             //英雄头像
    public UISprite m_HeroQuality;               //英雄头像品质
    public UISprite m_HeroLeftQuality;           //英雄头像进化
    public UILabel m_Herolvl;                    //英雄等级
    public UILabel m_StrFighting;                //英雄战斗力
    public UILabel m_HeroName;                   //英雄名字
    public UILabel m_VipLvl;                     //VIP等级
    public UILabel m_m_StrHeroLabel;              //英雄标签
    // Use this for initialization
    void Start()
    {
        m_m_StrHeroLabel.text = Global.GetErrorString("28352");
    }

    /// <summary>
    /// roleData is dereferenced at once with no null check, so callers must pass a filled entry.
    /// </summary>
    public void ShowRoleRank(SMjlmRoleChartsInfoData roleData, int myRank)
    {
        BaseAttributeData D = DataTables.GetBaseAttributeData(roleData.m_nHeaderTabID);
        m_rank.text = myRank.ToString();
        medal.spriteName = UIGlobal.GetMedalSoriteName(myRank);
        ABLoader.setPortrait(m_PlayerheadIcon, D.m_HeadIcon);
        m_PlayerQuality.spriteName = UIGlobal.RoleQuality(D.m_Quality);
        m_PlayerLeftQuality.spriteName = UIGlobal.RoleQualityLeft(roleData.m_nHeaderAdvanceLevel);
        m_Playername.text = roleData.m_PlayerName.ToString();
        m_Playerlvl.text = "LV" + roleData.m_nTeamLevel.ToString();
        BaseAttributeData C = DataTables.GetBaseAttributeData(roleData.m_nTabid);
        ABLoader.setPortrait(m_HeroheadIcon, C.m_HeadIcon);
        m_HeroQuality.spriteName = UIGlobal.RoleQuality(C.m_Quality);
        m_HeroLeftQuality.spriteName = UIGlobal.RoleQualityLeft(roleData.m_nAdvanceLevel);
        // The hero name carries its advance level, e.g. advance 3 gives the localized name
        // followed by "+3".
        m_HeroName.text = Global.GetString(C.m_Name) + "+" + roleData.m_nAdvanceLevel;
        // The square-bracket codes are NGUI color markup, so the caption and the power value are
        // tinted separately.
        m_StrFighting.text = "[EEDC8F]" + Global.GetErrorString("27985") + ":[97FD37]" + roleData.m_nPower.ToString() ;
        m_Herolvl.text = "LV" + roleData.m_nLevel.ToString();
        //设置VIP
        if (roleData.m_VipLvl > 0)
        {
            m_VipLvl.gameObject.SetActive(true);
            m_VipLvl.text = "VIP" + roleData.m_VipLvl.ToString();
        }
        else
        {
            m_VipLvl.gameObject.SetActive(false);
        }
    }
}
