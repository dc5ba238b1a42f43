/*
 * Drives one opponent slot in the cross-server match list. SetMatchInfo fills the slot's labels,
 * medal sprite and portrait from a role record, or switches to the empty layout when the record is
 * null. SetTrigger, OpenTrigger and CloseTrigger turn the slot's click collider and buy button on
 * or off according to the stored rank. A click checks the remaining fight count and the rank
 * before it sends a fight-start packet. MoveTo and TweenMoveTo place the slot vertically in steps
 * of the spacing held by the CrossCompetitionPanel singleton, and CrossMatchLine uses them to
 * scroll the slots.
 */
using UnityEngine;
using System.Text.RegularExpressions;
public class CrossMatchItem : MonoBehaviour
{
    public BoxCollider m_MatchTrigger;
    public int m_PosIndex = 0;
    /// <summary>
    /// Holds the role last given to SetMatchInfo. It may be null, and SetTrigger, OnClick and
    /// BeginBattle all read it.
    /// </summary>
    ClientDefine.S_CrossMatchRoleData m_RoleData;

    public GameObject m_ShowInfoObj;
    public GameObject m_HideInfoObj;

    public UILabel m_WaitMatchDesc;
    public UILabel m_BattleDesc;

    public UILabel m_GroupContent;
    public UILabel m_LvContent;
    public UILabel m_RankContent;
    public UILabel m_NameContent;
    public UILabel m_BattleContent;

    public UITexture m_HeadIcon;
    public UISprite m_MedalKind;

    /// <summary>
    /// TweenMoveTo sets this to the direction of the last move.
    /// </summary>
    private bool m_isUp = false;

    public GameObject m_BuyBtnObj;
    public UILabel m_BuyDesc;

    /// <summary>
    /// Vertical distance between slots, read from the panel singleton on every access, so the panel
    /// must exist before any move.
    /// </summary>
    float m_yPos
    {
        get { return CrossCompetitionPanel.Instance.m_yPos; }
    }
    /// <summary>
    /// Fills the fixed captions from the string table and clears the waiting text.
    /// </summary>
    void Start()
    {
        if (m_BattleDesc != null)
        {
            m_BattleDesc.text = Global.GetErrorString("28100");
        }
        if (m_WaitMatchDesc != null)
        {
            m_WaitMatchDesc.text = string.Empty;
        }
        if (m_BuyDesc != null)
        {
            m_BuyDesc.text = Global.GetErrorString("28537");
        }
    }

    public void OpenTrigger()
    {
        if (m_MatchTrigger != null)
        {
            m_MatchTrigger.enabled = true;
        }
        if (m_BuyBtnObj != null)
        {
            m_BuyBtnObj.SetActive(true);
        }
    }
    /// <summary>
    /// Only a role with a rank above zero makes the slot clickable. A null role, or a rank of zero
    /// or less, closes it.
    /// </summary>
    public void SetTrigger()
    {
        if (m_RoleData != null && m_RoleData.m_nRanking > 0)
        {
            OpenTrigger();
        }
        else
        {
            CloseTrigger();
        }
    }
    public void CloseTrigger()
    {
        if (m_MatchTrigger != null)
        {
            m_MatchTrigger.enabled = false;
        }
        if (m_BuyBtnObj != null)
        {
            m_BuyBtnObj.SetActive(false);
        }
    }


    /// <summary>
    /// 设置交战角色数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetMatchInfo(ClientDefine.S_CrossMatchRoleData _data)
    {
        // Stored before the null test, so passing null also clears the role that SetTrigger and
        // OnClick read later.
        m_RoleData = _data;
        if (_data != null)
        {
            if (m_ShowInfoObj != null)
            {
                m_ShowInfoObj.SetActive(true);
            }
            if (m_HideInfoObj != null)
            {
                m_HideInfoObj.SetActive(false);
            }
            if (m_GroupContent != null)
            {
                // Groups 1 to 5 each pick their own tier string followed by a shared suffix
                // string. Any other value leaves the label's previous text.
                switch (_data.m_nGroup)
                {
                    case 5:   //铜牌
                        m_GroupContent.text = Global.GetErrorString("28691") + Global.GetErrorString("28701");
                        break;
                    case 4:
                        m_GroupContent.text = Global.GetErrorString("28689") + Global.GetErrorString("28701");
                        break;
                    case 3:
                        m_GroupContent.text = Global.GetErrorString("28687") + Global.GetErrorString("28701");
                        break;
                    case 2:
                        m_GroupContent.text = Global.GetErrorString("28685") + Global.GetErrorString("28701");
                        break;
                    case 1:
                        m_GroupContent.text = Global.GetErrorString("28683") + Global.GetErrorString("28701");       //王者
                        break;
                }
            }
            if (m_MedalKind != null)
            {
                // The same group numbers choose the medal sprite. MakePixelPerfect then resizes
                // the widget to the sprite's native size.
                switch (_data.m_nGroup)
                {
                    case 5:
                        m_MedalKind.spriteName = "Qingtong";
                        break;
                    case 4:
                        m_MedalKind.spriteName = "Baiyin";
                        break;
                    case 3:
                        m_MedalKind.spriteName = "Huangjin";
                        break;
                    case 2:
                        m_MedalKind.spriteName = "Zuanshi";
                        break;
                    case 1:
                        m_MedalKind.spriteName = "Wangzhe";
                        break;
                }
                m_MedalKind.MakePixelPerfect();
            }
            if (m_LvContent != null)
            {
                m_LvContent.text = "LV." + _data.m_nPlayerLv;
            }
            if (m_RankContent != null)
            {
                // The rank is formatted into a template and split around its digits, so the
                // surrounding words and the number can get different colors. For rank 12 and a
                // formatted text of the form A12B, the split yields A and B. The label becomes A
                // in the brown tag, then 12 in the white tag with a space on each side, then B in
                // brown. Digits carry no regex meaning, so Split matches them literally.
                string rankNum = _data.m_nRanking.ToString();                 //N
                string format = string.Format(Global.GetErrorString("28695"), rankNum);               //第N名
                string[] pattern = Regex.Split(format, rankNum);              //第,名

                // An empty leading part, as when the number opens the text, produces no colored
                // prefix.
                if (!string.IsNullOrEmpty(pattern[0]))
                {
                    m_RankContent.text = "[9F5D3FFF]" + pattern[0] + "[-]";
                }
                else
                {
                    m_RankContent.text = string.Empty;
                }
                m_RankContent.text += " [FFFFFFFF]" + rankNum + "[-] ";
                if (!string.IsNullOrEmpty(pattern[1]))
                {
                    m_RankContent.text += "[9F5D3FFF]" + pattern[1] + "[-]";
                }
            }
            if (m_NameContent != null)
            {
                m_NameContent.text = _data.m_PlayerName;
            }
            if (m_BattleContent != null)
            {
                m_BattleContent.text = _data.m_nPower.ToString();
            }
            if (m_HeadIcon != null)
            {
                // Builds a role from the table id and level only to read its head icon name. When
                // creation returns null, the portrait keeps its previous texture.
                ClientDefine.S_Role mr = ClientDataManager.CurrNewPlayerData.CreateNewRole(_data.m_nTabId, (short)_data.m_nPlayerLv, false);
                if (mr != null)
                {
                    ABLoader.setPortrait(m_HeadIcon, mr.m_data.m_HeadIcon);
                }
            }
        }

        else
        {
            if (m_ShowInfoObj != null)
            {
                m_ShowInfoObj.SetActive(false);
            }
            if (m_HideInfoObj != null)
            {
                m_HideInfoObj.SetActive(true);
            }
        }
    }

    public void OnClick()                                                                               //点击交战玩家
    {
        // The used-up fights check comes first, so its message wins even for a rank-zero slot.
        if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes >= ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes)
        {
            TextLabel.Active.getTextLabel("arena_fight_count_used");
            return;
        }
        // A null role passes this check and still starts a fight, with player id 0.
        if (m_RoleData != null && m_RoleData.m_nRanking == 0)
        {
            TextLabel.Active.getTextLabel("28751");
            return;
        }
        BeginBattle();
    }

    void BeginBattle()                                                                                  //战斗开始
    {
        // The slot index and the opponent id are also saved on the player data, so they stay known
        // after the packet is sent.
        CXMjlmCrossFightStart packet = new CXMjlmCrossFightStart();
        packet.m_FightIndex = (short)m_PosIndex;
        ClientDataManager.CurrNewPlayerData.m_CrossFightIndex = (short)m_PosIndex;
        packet.m_PlayerID = m_RoleData != null ? m_RoleData.m_nPlayerId : 0;
        long temp = packet.m_PlayerID;
        ClientDataManager.CurrNewPlayerData.m_CrossFightPlayerId = temp;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }
    public int GetIndex()
    {
        return m_PosIndex;
    }

    public void MoveTo( int _index)                                     //移动*固定
    {
        // y = (1 - index) * spacing. With spacing 100, index 0 sits at 100, index 1 at 0 and index
        // 2 at -100.
        transform.localPosition = new Vector3(0, m_yPos - _index * m_yPos, 0);
    }
    /// <summary>
    /// Moves the slot one spacing up or down from its current position, so repeated calls add up.
    /// </summary>
    public void TweenMoveTo(bool isUp)                                 //移动*动作
    {
        if (isUp)
        {
            m_isUp = true;
            float tempYPos = transform.localPosition.y + m_yPos;
            TweenMove(transform, transform.localPosition, new Vector3(0, tempYPos, 0));
        }


        else
        {
            m_isUp = false;
            float tempYPos = transform.localPosition.y - m_yPos;
            TweenMove(transform, transform.localPosition, new Vector3(0, tempYPos, 0));
        }
    }

    /// <summary>
    /// Snaps to the start position, then begins a 0.06 second tween to the target. ignoreTimeScale
    /// set to false makes the tween follow Time.timeScale.
    /// </summary>
    private void TweenMove(Transform tf, Vector3 pos1, Vector3 pos2)                                            //移动*Tween
    {
        tf.localPosition = pos1;
        TweenPosition tek = TweenPosition.Begin(tf.gameObject, 0.06f, pos2);  
        tek.ignoreTimeScale = false;
    }
}
