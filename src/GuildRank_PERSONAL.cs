/*
 * Shows one player row of the guild competition personal ranking and lets the user start a battle
 * against that player. SetRankTokenInfo applies positional parameters through property setters,
 * starting with the player uid, whose setter decides whether the battle button is shown. Start
 * localizes the captions and routes the button click to the OnClickToBattle event, passing this
 * row so a listener can read its public PlayerUid and Money.
 */
using UnityEngine;
public class GuildRank_PERSONAL : GuildPVPBaseRank
{
    public UILabel m_rank;
    public UILabel m_roleLv;
    public UILabel m_roleName;
    public UILabel m_battle;
    public UILabel m_point;
    public UILabel m_winDesc;
    public UILabel m_loseDesc;
    public UILabel m_money;
    public UILabel m_serverName;
    public UITexture m_roleHeadIcon;
    public UISprite m_roleHeadIconBk;
    public UISprite m_rolePromoteIcon;
    public UILabel m_ChallengeDesc;
    public UILabel m_PointDesc;
    public UILabel m_BattleDesc;
    public GameObject m_ClickObj;
    long m_playerUid;
    /// <summary>
    /// Setting the uid also sets the button's visibility: hidden on the local player's own row,
    /// shown for other players only when the ranking array's status equals 2, and hidden otherwise.
    /// The long is converted with Convert.ToUInt64 to compare with the player's guid, so a negative
    /// value throws OverflowException.
    /// </summary>
    public long PlayerUid
    {
        get { return m_playerUid; }
        set { m_playerUid = value;
        ulong temp = System.Convert.ToUInt64(m_playerUid);
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid == temp)
        {
            if (m_ClickObj != null)
            {
                m_ClickObj.SetActive(false);
            }
        }
        else if (ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nStatus == 2)
        {
            if (m_ClickObj != null)
            {
                m_ClickObj.SetActive(true);
            }
        }
        else
        {
            if (m_ClickObj != null)
            {
                m_ClickObj.SetActive(false);
            }

        }
        }
    }

    public delegate void OnClickBattle(GuildRank_PERSONAL _person);
    /// <summary>
    /// Raised with this row when the battle button is clicked; with no subscriber, the click does
    /// nothing.
    /// </summary>
    public event OnClickBattle OnClickToBattle;
    void Start()
    {
        if (m_ClickObj != null)
        {
            // Assigning onClick replaces any previous handler on the button object.
            UIEventListener.Get(m_ClickObj).onClick = SendBattle;
        }
        if (m_BattleDesc != null)
        {
            m_BattleDesc.text = Global.GetErrorString("28100");
        }
        if (m_PointDesc != null)
        {
            m_PointDesc.text = Global.GetErrorString("28629");
        }
        if (m_ChallengeDesc != null)
        {
            m_ChallengeDesc.text = Global.GetErrorString("28081");
        }

    }
    void SendBattle(GameObject btn)
    {
        if (OnClickToBattle != null)
        {
            OnClickToBattle(this);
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

    int m_RoleLevel;
    int RoleLv
    {
        get { return m_RoleLevel; }
        set { m_RoleLevel = value;
                  if (m_roleLv != null)
        {
            // Prefixes the level with Lv, so 35 shows as Lv35.
            m_roleLv.text = "Lv" + m_RoleLevel.ToString(); ;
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

    int WinDesc
    {
        set
        {
            int toShow = value;
            if (m_winDesc != null)
            {
                // Caption followed by a plus sign and the number, so 12 renders as the caption
                // then +12.
                m_winDesc.text = Global.GetErrorString("3000096") +"+" + toShow.ToString();
            }
        }
    }

    int LoseDesc
    {
        set
        {
            int toShow = value;
            if (m_loseDesc != null)
            {
                // Caption, minus sign and number, so 4 becomes the caption then -4.
                m_loseDesc.text = Global.GetErrorString("3000097") +"-" + toShow.ToString();
            }
        }
    }
    int iMoney;
    /// <summary>
    /// Public so battle listeners can read the value stored from the ninth parameter.
    /// </summary>
    public int Money
    {
        get { return iMoney; }
        set { iMoney = value;
        if (m_money != null)
        {
            m_money.text = iMoney.ToString();
        }
        }
    }
    int m_roleId = 0;
    int RoleHeadIcon
    {
        get { return m_roleId; }
        set
        {
            m_roleId = value;
            // Uses the level stored by RoleLv, which SetRankTokenInfo applies earlier, to build
            // the role whose icon and quality frame are shown; a null role leaves both as they
            // were.
            ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_roleId, (short)RoleLv, false);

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

    int RolePromoteIcon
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

    int ServerId
    {
        set
        {
            int toShow = value;
            if (m_serverName != null)
            {
                // A value of 0 empties the label; other ids are looked up as server names.
                m_serverName.text = (toShow == 0) ? string.Empty : Global.GetServerName(toShow);
            }
        }
    }

    /// <summary>
    /// Parameter order: player uid (long), rank, level, name, battle value, point, win points, lose
    /// points, money, role id, promote level, server id; every number except the uid is boxed as
    /// int. Only indices inside the array are applied, so a shorter array updates just the leading
    /// part of the row.
    /// </summary>
    public override void SetRankTokenInfo(params object[] _params)
    {
        int i = 0;
        if (_params.Length > i)
        {
            this.PlayerUid = (long)_params[i++];
        }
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
            this.WinDesc = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.LoseDesc = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.Money = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.RoleHeadIcon = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.RolePromoteIcon = (int)_params[i++];
        }

        if (_params.Length > i)
        {
            this.ServerId = (int)_params[i++];
        }
    }
}
