/*
 * Shows one member row of the guild competition point ranking: rank, level, name, battle value,
 * points, personal rank, portrait and promote frame. Start fills the fixed captions from localized
 * strings. SetRankTokenInfo writes positional parameters into the labels through write-only
 * property setters that skip unassigned widgets.
 */
using UnityEngine;
public class GuildRank_POINT : GuildPVPBaseRank
{
    public UILabel m_rank;
    public UILabel m_roleLv;
    public UILabel m_roleName;
    public UILabel m_battle;
    public UILabel m_point;
    public UILabel m_personRank;
    public UILabel m_serverName;
    public UITexture m_roleHeadIcon;
    public UISprite m_roleHeadIconBk;
    public UISprite m_rolePromoteIcon;
    public UILabel m_PersonPointDesc;
    public UILabel m_PointDesc;
    public UILabel m_BattleDesc;
    void Start()
    {
        if (m_PersonPointDesc != null)
        {
            m_PersonPointDesc.text = Global.GetErrorString("28620");
        }
        if (m_PointDesc != null)
        {
            m_PointDesc.text = Global.GetErrorString("28629");
        }
        if (m_BattleDesc != null)
        {
            m_BattleDesc.text = Global.GetErrorString("28100");
        }

    }
    int Rank
    {
        set
        {
            int toShow = value;
            if (m_rank != null)
            {
                m_rank.text = toShow.ToString();
            }
        }
    }

    int m_RoleLevel = 0;
    /// <summary>
    /// Kept in a field because RoleHeadIcon reads it to build the portrait role.
    /// </summary>
    int RoleLv
    {
        get { return m_RoleLevel; }
        set { m_RoleLevel = value;
              if (m_roleLv != null)
            {
                // Shows the level with a Lv prefix, so 20 becomes Lv20.
                m_roleLv.text = "Lv" + m_RoleLevel.ToString(); 
            }
        }
    }

    string RoleName
    {
        set
        {
            string toShow = value;
            if (m_roleName != null)
            {
                m_roleName.text = toShow;
            }
        }
    }

    int Battle
    {
        set
        {
            int toShow = value;
            if (m_battle != null)
            {
                m_battle.text = toShow.ToString();
            }
        }
    }

    int Point
    {
        set
        {
            int toShow = value;
            if (m_point != null)
            {
                m_point.text = toShow.ToString();
            }
        }
    }

    int PersonRank
    {
        set
        {
            int toShow = value;
            if (m_personRank != null)
            {
                // Ranks above 100 are capped at 100 plus a localized suffix, so 150 shows 100 with
                // the suffix while 100 itself shows a plain 100.
                if (toShow > 100)
                    m_personRank.text = "100"+Global.GetErrorString("28650");
                else
                    m_personRank.text = toShow.ToString();
            }
        }
    }

    int _RoleId = 0;
    int RoleHeadIcon
    {
        get { return _RoleId; }
        set
        {
            _RoleId = value;
            // Builds a role from the id and the stored level, then reads its head icon and
            // quality; a null role leaves the portrait and frame unchanged.
            ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(_RoleId, (short)RoleLv, false);
            if (roleData != null && m_roleHeadIcon != null)
            {
                ABLoader.setPortrait(m_roleHeadIcon, roleData.m_data.m_HeadIcon);
            }
            if (roleData != null && m_roleHeadIconBk != null)
            {
                m_roleHeadIconBk.spriteName = UIGlobal.RoleQuality(roleData.m_data.m_Quality);
            }
        }
    }

    int PromoteLv
    {
        set
        {
            int toShow = value;
            if (m_rolePromoteIcon != null)
            {
                m_rolePromoteIcon.spriteName = UIGlobal.RoleQualityLeft(toShow);
            }
        }
    }

    /// <summary>
    /// Parameter order: rank, level, name, battle value, point, personal rank, role id, promote
    /// level; all are int except the string name. Level comes before role id so the portrait role
    /// is built with the right level, and fields past the array's end are left as they were. Unlike
    /// the other rows, no server id is read.
    /// </summary>
    public override void SetRankTokenInfo(params object[] _params)
    {
        int i = 0;
        if (_params.Length > i)
        {
            this.Rank = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.RoleLv = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.RoleName = (string)_params[i++];
        }
        if (_params.Length > i)
        {
            this.Battle = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.Point = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.PersonRank = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.RoleHeadIcon = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.PromoteLv = (int)_params[i++];
        }
    }
}
