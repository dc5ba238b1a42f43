/*
 * Fills one row of the guild ranking list from a guild's chart entry and its rank. Start sets a
 * fixed header label once. ShowGuildRank then writes the flag, shield, medal, name, level, power,
 * member count and leader portrait into the serialized widgets. Icon and portrait data come from
 * DataTables lookups by the ids in the entry, and the images are applied through ABLoader.
 */
using UnityEngine;
using static ClientDefine;

public class GuildRankingCell : MonoBehaviour
{
    public  UITexture m_Shade;              //军团的盾
    public UITexture  m_Pic;                //军团的旗帜
    public UISprite m_medal;                //排名
    public UILabel m_rank;                  //排名
    public UILabel m_GuildName;             //军团名字
    public UILabel m_Lvl;                   //军团等级
    public UILabel m_AllFighting;           //军团战斗力
    public UILabel m_GuildMember;           //军团人数
    public UITexture m_HeaderheadIcon;      //军团长头像
    public UISprite m_HeaderQuality;        //军团长品质
    public UISprite m_HeaderLeftQuality;    //军团长进阶
    public UILabel m_HeaderName;            //军团长名字
    private GuildIconData m_GuildPic;       //军团的旗帜
    private GuildIconData m_GuildShade;       //军团的盾

    public UILabel m_HeaderLable;
    // Use this for initialization
    void Start()
    {
        m_HeaderLable.text = Global.GetErrorString("28355");
    }


    /// <summary>
    /// A null guildData returns without touching any widget, so the row keeps whatever it showed
    /// before. myRank drives both the rank text and the medal sprite.
    /// </summary>
    public void ShowGuildRank(SMjlmGuildChartsInfoData guildData, int myRank)
    {
        if (guildData != null)
        {
            m_rank.text = myRank.ToString();
            m_GuildPic = DataTables.GetGuildIconData(guildData.m_nPicID);
            m_GuildShade = DataTables.GetGuildIconData(guildData.m_nShadeID);

            ABLoader.setGuildIcon(m_Shade, m_GuildShade.m_Icon);
            ABLoader.setGuildIcon(m_Pic, m_GuildPic.m_Icon);
            m_medal.spriteName = UIGlobal.GetMedalSoriteName(myRank);
            m_GuildName.text = guildData.m_GuildName.ToString();
            m_Lvl.text = "LV" + guildData.m_nGuildLevel.ToString();
            // The square-bracket codes are NGUI color markup and [-] ends a color, so the
            // localized caption and the power value are tinted separately.
            m_AllFighting.text = "[EEDC8F]" + Global.GetErrorString("28353") + "[-][97FD37]" + guildData.m_nGuildPower.ToString();
            // The member count reads as current/max, e.g. 12 of 30 members gives "12/30" after the
            // caption.
            m_GuildMember.text = "[D0E4F4]" + Global.GetErrorString("28354") + "[-]" + guildData.m_nCurMember.ToString() + "/" + guildData.m_nMaxMember.ToString();
            BaseAttributeData D = DataTables.GetBaseAttributeData(guildData.m_nHeaderTabID);
            ABLoader.setPortrait(m_HeaderheadIcon, D.m_HeadIcon);
            m_HeaderQuality.spriteName = UIGlobal.RoleQuality(D.m_Quality);
            m_HeaderLeftQuality.spriteName = UIGlobal.RoleQualityLeft(guildData.m_nAdvanceLevel);
            m_HeaderName.text = guildData.m_PlayerName;
        }
    }
}
