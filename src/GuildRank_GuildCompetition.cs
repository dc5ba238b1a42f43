/*
 * Drives one opponent row of the guild competition view: fight result, level, name, battle value,
 * portrait, win and lose point texts, and the diamond cost sent with a change-opponent request.
 * SetRankTokenInfo applies positional parameters through property setters. Their order matters
 * because later setters read earlier state: WinDesc and LoseDesc check Res, and RoleHeadIcon
 * builds its role with the RoleLv already stored. Start localizes the fixed captions and wires the
 * change button, whose click sends a packet built from InfoIndex, PlayerUID and NeedDiamond.
 */
using UnityEngine;
public class GuildRank_GuildCompetition : GuildPVPBaseRank
{
    public UILabel m_roleLv;
    public UILabel m_roleName;
    public UILabel m_battle;
    public UILabel m_resDesc;
    public UILabel m_resDesc2;
    public UILabel m_pointDesc;
    public UITexture m_roleHeadIcon;
    public UISprite m_roleHeadIconBk;
    public UISprite m_rolePromoteIcon;
    public UISprite m_ResSign;
    public UISprite m_DiamondUI;
    public UILabel m_btnDesc;
    public UILabel m_diamondNum;
    public UILabel m_battleDesc;
    public UILabel m_serverName;
    public GameObject m_SignObj;
    public GameObject m_AbleBatObj;
    public GameObject m_ChangeObj;

    /// <summary>
    /// Fight result for this row: 0 means not yet fought, 1 shows the win sign, and any other value
    /// shows the lose sign.
    /// </summary>
    int m_Res = 0;
    int Res
    {
        get { return m_Res; }
        set { m_Res = value;
        // The row's own background sprite, switched to a highlighted bar while unfought and a
        // plain bar once there is a result.
        UISprite bgSprite = base.gameObject.GetComponent<UISprite>();
        if (m_Res == 0)//没打过
        {
            if (m_SignObj != null)
            {
                m_SignObj.SetActive(false);
            }
            if (m_AbleBatObj != null)
            {
                m_AbleBatObj.SetActive(true);
            }
            if (m_pointDesc != null)
            { 
                    m_pointDesc.enabled = true;
                   // Caption plus the challenge-enemy point value from the current player's
                   // competition data, shown only while unfought.
                   m_pointDesc.text = Global.GetErrorString("28629") + ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nChallengeEnemyPoint.ToString();
            }
            if (m_resDesc != null)
            {
                // Unfought rows place the two result texts at y 27 and y 0; the fought branch
                // leaves their positions untouched.
                Vector3 temp = m_resDesc.transform.localPosition;
                temp.y = 27;
                m_resDesc.transform.localPosition = temp;
            }
            if (m_resDesc2 != null)
            {
                Vector3 temp = m_resDesc2.transform.localPosition;
                temp.y = 0;
                m_resDesc2.transform.localPosition = temp;
            }
            if (bgSprite != null)
            {
                bgSprite.spriteName = "InformationBar_light";
            }
        }
        else
        {
            if (m_SignObj != null)
            {
                m_SignObj.SetActive(true);
            }
            if (m_AbleBatObj != null)
            {
                m_AbleBatObj.SetActive(false);
            }
            if (m_pointDesc != null)
            {
                m_pointDesc.enabled = false;
            }

            if (m_ResSign != null)
            {
                 // Only 1 counts as a win; a result of 2 or -1 both show the lose sprite.
                 m_ResSign.spriteName = (m_Res == 1) ? "Win" : "Lose";
            }

            if (bgSprite != null)
            {
                bgSprite.spriteName = "InformationBar";
            }
        }
        }
    }

    int m_RoleLevel = 0;
    int RoleLv
    {
        get { return m_RoleLevel; }
        set { m_RoleLevel = value;
              if (m_roleLv != null)
            {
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

    int _RoleId = 0;
    int RoleHeadIcon
    {
        get { return _RoleId; }
        set
        {
            _RoleId = value;

            // Builds a role from the id and the level already stored in RoleLv, then reads its
            // head icon and quality; this is why RoleLv comes before the icon in the parameter
            // order. If no role comes back, both the portrait and its frame keep their previous
            // look.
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
                 // The promote level is mapped to a frame sprite name through
                 // UIGlobal.RoleQualityLeft.
                 m_rolePromoteIcon.spriteName = UIGlobal.RoleQualityLeft(toShow);
            }
        }
    }
    int _winpoint;
    int WinDesc
    {
        get { return _winpoint; }
        set {
            _winpoint = value;
              if (m_resDesc != null)
            {
                // Reads Res, so the result must be set first; an unfought row hides the win text
                // whatever value arrives.
                if(Res == 0)
                    {
                        m_resDesc.enabled = false;
                    }
                else
                    {
                        m_resDesc.enabled = true;
                        // Wrapped in an NGUI colour tag that is closed by [-]; a value of 15
                        // renders the caption followed by +15.
                        m_resDesc.text = "[A5FF44FF]" + Global.GetErrorString("3000096") + "+" + _winpoint.ToString() + "[-]";
                    }
            }
        }
    }
    int _losepoint;
    int LoseDesc
    {
        get { return _losepoint; }
        set {
            _losepoint = value;
               if (m_resDesc2 != null)
            {
                if(Res == 0)
                    {
                        m_resDesc2.enabled = false;
                    }
                else
                    {
                        m_resDesc2.enabled = true;
                        // Same layout as the win text but with a minus sign, so 8 lost points
                        // reads as the caption followed by -8.
                        m_resDesc2.text = "[FB4343FF]" + Global.GetErrorString("3000097") + "-" + _losepoint.ToString() + "[-]";
                    }
            }
        }
    }

    /// <summary>
    /// Position of this opponent in the fight list; it is sent as the fight index, truncated to
    /// short, when changing opponent.
    /// </summary>
    int m_InfoIndex;
    int InfoIndex
    {
        get { return m_InfoIndex; }
        set { m_InfoIndex = value; }
    }

    int ServerId
    {
        set
        {
            int toShow = value;
            if (m_serverName != null)
            {
                m_serverName.text = (toShow == 0) ? string.Empty : Global.GetServerName(toShow);
            }
        }
    }

    long m_PlayerUId;
    long PlayerUID
    {
        get { return m_PlayerUId; }
        set { m_PlayerUId = value; }
    }

    int _diamondNum = 0;
    int NeedDiamond
    {
        get { return _diamondNum; }
        set { _diamondNum = value;
            // A positive cost shows the diamond count and icon and lifts the change button to y 5.
            // Zero or a negative cost hides both and puts the button at y 17, so a cost of 0 hides
            // the diamond UI.
            if(_diamondNum > 0)
            {
                if (m_diamondNum != null)
                {
                    m_diamondNum.enabled = true;
                    m_diamondNum.text = _diamondNum.ToString();
                }
                if (m_DiamondUI != null)
                {
                    m_DiamondUI.enabled = true;
                }
                if (m_ChangeObj != null)
                {
                    m_ChangeObj.transform.localPosition = new Vector3(0f, 5f, 0f);
                }
            }
            else
            {
                if (m_diamondNum != null)
                {
                    m_diamondNum.enabled = false;
                }
                if (m_DiamondUI != null)
                {
                    m_DiamondUI.enabled = false;
                }
                if (m_ChangeObj != null)
                {
                    m_ChangeObj.transform.localPosition = new Vector3(0f, 17f, 0f);
                }
            }
        }
    }

    void Start()
    {
        if (m_btnDesc != null)
        {
            m_btnDesc.text = Global.GetErrorString("28640");
        }
        if (m_battleDesc != null)
        {
            m_battleDesc.text = Global.GetErrorString("28100");
        }
        
        if (m_ChangeObj != null)
        {
            // Assigning onClick replaces any earlier click handler on the change button rather
            // than adding to it.
            UIEventListener.Get(m_ChangeObj).onClick = ChangeEnemy;
        }
    }

    /// <summary>
    /// Sends the change-opponent request with the index, player id and diamond cost last stored by
    /// SetRankTokenInfo; the row itself is not altered here.
    /// </summary>
    void ChangeEnemy(GameObject btn)
    {
        CXMJLMCOMPETCHANGEOPPO sendpacket = new CXMJLMCOMPETCHANGEOPPO();
        sendpacket.m_FightIndex = (short)InfoIndex;
        sendpacket.m_FightGuid = PlayerUID;                //玩家Guid
        sendpacket.m_ChangeTimes = 0;                               //玩家换敌次数
        sendpacket.m_CostDiamond = NeedDiamond;
        sendpacket.SetHeaderData();
        ClientDataManager.SendGamePacket(sendpacket);
    }

    /// <summary>
    /// Parameter order: result, level, name, battle value, role id, promote level, win points, lose
    /// points, diamond cost, fight index, player uid, server id. Reading stops at the array's end
    /// and leaves later fields unchanged. The uid must be boxed as long and every other number as
    /// int, or the cast throws.
    /// </summary>
    public override void SetRankTokenInfo(params object[] _params)
    {
        int i = 0;
        if (_params.Length > i)
        {
            this.Res = (int)_params[i++];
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
            this.RoleHeadIcon = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.PromoteLv = (int)_params[i++];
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
            this.NeedDiamond = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.InfoIndex = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.PlayerUID = (long)_params[i++];
        }
        if (_params.Length > i)
        {
            this.ServerId = (int)_params[i++];
        }
    }
}
