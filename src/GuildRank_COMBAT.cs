/*
 * Displays one combat log row: the result corner and captions, score change, elapsed time,
 * attacker or defender side, both sides' level, portrait, quality frame and promote frame, and the
 * enemy's name, power and server. GuildRankInfos fills it through SetRankTokenInfo, which passes a
 * positional object array into properties whose setters update their widgets. Several setters read
 * values stored by earlier ones, so the order of assignment matters.
 */
using UnityEngine;
using static ClientDefine;

public class GuildRank_COMBAT : GuildPVPBaseRank
{
    // win or lose
    int m_winOrLose;
    // up or down value
    public UILabel m_upDownVal;
    // up or down describe
    public UILabel m_changeDesc;
    // change time
    public UILabel m_changeTime;
    // my role lv
    public UILabel m_roleLvL;
    /// <summary>
    /// Stored so RoleHeadIconL can build the player's role at this level.
    /// </summary>
    int m_RoleLevelL;
    // my head icon
    public UITexture m_roleHeadIconL;
    // my home
    public UILabel m_homeDesc;
    /// <summary>
    /// 1 for the attacking side, 0 for the defending side; other values change nothing.
    /// </summary>
    int iHome;
    // enemy role lv
    public UILabel m_roleLvR;
    int m_RoleLevelR;
    // enemy role head icon
    public UITexture m_roleHeadIconR;
    // enemy name
    public UILabel m_enemyName;
    // battle
    public UILabel m_battle;
    // result sign
    public UISprite m_resultSign;
    // up or down arrow
    public UISprite m_arrowSign;
    // home sign
    public UISprite m_homeSign;
    // left head background
    public UISprite m_HeadIconBkL;
    // right head background
    public UISprite m_HeadIconBkR;
    // left promote fram number
    public UISprite m_PromoteIconL;
    // right promote fram number
    public UISprite m_PromoteIconR;
    // battle description
    public UILabel m_BattleDesc;
    // success result
    public UILabel m_SuccessRes;
    // fail result
    public UILabel m_FailRes;
    // server name
    public UILabel m_serverName;
    /// <summary>
    /// Fills the static captions; both result captions get text here, and WinOrLose later enables
    /// only one of them.
    /// </summary>
    void Start()
    {
        if (null != m_BattleDesc)
        {
          m_BattleDesc.text = Global.GetErrorString("28100");
        }
        if (null != m_SuccessRes)
        {
          m_SuccessRes.text = Global.GetErrorString("3000096");
        }
        if (null != m_FailRes)
        {
          m_FailRes.text = Global.GetErrorString("3000097");
        }
    }

    // setters
    int WinOrLose
    {
        get { return m_winOrLose; }
        // 1 means win and 2 means loss; any other value is stored but leaves the sprite and
        // captions as they were.
        set
        {
            m_winOrLose = value;
            if (m_winOrLose == 1) // win
            {
                if (null != m_resultSign)
                {
                    m_resultSign.spriteName = "WinCorner";
                }
                if (null != m_SuccessRes)
                {
                    m_SuccessRes.enabled = true;
                }
                if (null != m_FailRes)
                {
                    m_FailRes.enabled = false;
                }
            }
            else if (m_winOrLose == 2) // lose
            {
                if (null != m_resultSign)
                {
                    m_resultSign.spriteName = "FailCorner";
                }

                if (null != m_FailRes)
                {
                    m_FailRes.enabled = true;
                }
                if (null != m_SuccessRes)
                {
                    m_SuccessRes.enabled = false;
                }
            }
        }
    }
    int ChangeTime
    {
        set
        {
            // Converts the elapsed time value to display text through UIGlobal.CaculateTimeDelay.
            int time = value;
            if (null != m_changeTime)
            {
              m_changeTime.text = UIGlobal.CaculateTimeDelay(time);
            }
        }
    }

    int UpDownVal
    {
        set
        {
            // Reads WinOrLose, so it must be set first: a value of 15 shows "+15" in one color tag
            // on a win and "-15" in another color tag otherwise.
            int val = value;
            if (null != m_upDownVal)
            {
                if (WinOrLose == 1)
                {
                    m_upDownVal.text = "[A5FF44FF]+" + val.ToString()+"[-]";
                }
                else
                {
                    m_upDownVal.text = "[FB4343FF]-" + val.ToString() + "[-]";
                }
            }
        }
    }

    int RoleLvL
    {
        get{return m_RoleLevelL;}
        set
        {
            m_RoleLevelL = value;
            if (null != m_roleLvL)
            {
                m_roleLvL.text = "Lv" + m_RoleLevelL.ToString();
            }
        }
    }
    int RoleHeadIconL
    {
        set
        {
            int curRoledId = value;
            // Builds a role from the table ID at RoleLvL only to read its head icon and quality,
            // so RoleLvL must be set first.
            S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(curRoledId, (short)RoleLvL, false);
            if (null != role && null != m_roleHeadIconL)
            {
                ABLoader.setPortrait(m_roleHeadIconL, role.m_data.m_HeadIcon);
            }
            if (null != role && null != m_HeadIconBkL)
            {
                m_HeadIconBkL.spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);
            }
        }
    }
    int RolePromoteLv
    {
        set
        {
            int lv = value;
            if (null != m_PromoteIconL)
            {
                m_PromoteIconL.spriteName = UIGlobal.RoleQualityLeft(lv);
            }
        }
    }

    int ServerId
    {
      set
      {
        // Server 0 shows an empty name instead of a lookup.
        if (null != m_serverName)
              m_serverName.text = value == 0 ? string.Empty : Global.GetServerName(value);
      }
    }

    int Home
    {
        set
        {
            // Attacker rows show the score arrow and change caption, chosen by WinOrLose; defender
            // rows hide the arrow and the score value even though UpDownVal has already set its
            // text.
            iHome = value;
            if (iHome == 1)
            {
                if (null != m_homeSign)
                {
                    m_homeSign.spriteName = "AttackIcon";
                }
                if (null != m_homeDesc)
                {
                  m_homeDesc.text = Global.GetErrorString("28621");
                }
                if (null != m_upDownVal)
                {
                    m_upDownVal.enabled = true;
                }
                if (WinOrLose == 1)
                {
                    if (null != m_arrowSign)
                    {
                        m_arrowSign.enabled = true;
                        m_arrowSign.spriteName = "up";
                    }
                    if (null != m_changeDesc)
                    {
                      m_changeDesc.text = Global.GetErrorString("28617");
                    }
                }
                else if (WinOrLose == 2)
                {
                    if (null != m_arrowSign)
                    {
                        m_arrowSign.enabled = true;
                        m_arrowSign.spriteName = "down";
                    }
                    if (null != m_changeDesc)
                    {
                      m_changeDesc.text = Global.GetErrorString("28618");
                    }
                }
            }
            else if(iHome == 0)
            {
                if (null != m_homeSign)
                {
                    m_homeSign.spriteName = "DefenseIcon";
                }
                if (null != m_homeDesc)
                {
                  m_homeDesc.text = Global.GetErrorString("28642");
                }
                if (null != m_arrowSign)
                {
                    m_arrowSign.enabled = false;
                }
                if (null != m_upDownVal)
                {
                    m_upDownVal.enabled = false;
                }
                if (null != m_changeDesc)
                {
                  m_changeDesc.text = Global.GetErrorString("28666");
                }
            }
            
        }
    }
    int RoleLvR
    {
        get {return m_RoleLevelR;}
        set
        {
            m_RoleLevelR = value;
            if (null != m_roleLvR)
            {
                m_roleLvR.text = "Lv" + m_RoleLevelR.ToString();
            }
        }
    }

    int RoleHeadIconR
    {
        set
        {
            int curRoledId = value;
            // Same lookup as RoleHeadIconL, for the enemy side and at RoleLvR.
            S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(curRoledId, (short)RoleLvR, false);
            if (null != role &&  null != m_roleHeadIconR)
            {
                ABLoader.setPortrait(m_roleHeadIconR, role.m_data.m_HeadIcon);
            }
            if (null != role && null != m_HeadIconBkR)
            {
                m_HeadIconBkR.spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);
            }
        }
    }

    string EnemyName
    {
        set
        {
            if (null != m_enemyName)
            {
                m_enemyName.text = value;
            }
        }
    }

    int Battle
    {
        set
        {
            int battle = value;
            if (null != m_battle)
            {
                m_battle.text = battle.ToString();
            }
        }
    }

    int EnemyPromoteLv
    {
        set
        {
            int lv = value;
            if (null != m_PromoteIconR)
            {
                // The enemy frame uses the same sprite mapping as the player's promote frame.
                m_PromoteIconR.spriteName = UIGlobal.RoleQualityLeft(lv);
            }
        }
    }

    public override void SetRankTokenInfo(params object[] _params)
    {
        // Values are read in a fixed order: result, time, score change, own level, own role, own
        // promote level, side, enemy level, enemy role, enemy name, enemy power, enemy promote
        // level, server.
        int idx = 0;
        // Each read is guarded by the array length, so a shorter array leaves the later fields
        // untouched; an unboxing cast like (int) needs a boxed int exactly and throws on any other
        // type.
        if (_params.Length > idx) WinOrLose = (int)_params[idx++];
        if (_params.Length > idx) ChangeTime = (int)_params[idx++];
        if (_params.Length > idx) UpDownVal = (int)_params[idx++];
        if (_params.Length > idx) RoleLvL = (int)_params[idx++];
        if (_params.Length > idx) RoleHeadIconL = (int)_params[idx++];
        if (_params.Length > idx) RolePromoteLv = (int)_params[idx++];
        if (_params.Length > idx) Home = (int)_params[idx++];
        if (_params.Length > idx) RoleLvR = (int)_params[idx++];
        if (_params.Length > idx) RoleHeadIconR = (int)_params[idx++];
        if (_params.Length > idx) EnemyName = (string)_params[idx++];
        if (_params.Length > idx) Battle = (int)_params[idx++];
        if (_params.Length > idx) EnemyPromoteLv = (int)_params[idx++];
        if (_params.Length > idx) ServerId = (int)_params[idx++];
    }
}
