/*
 * Fills one leaderboard row from values passed positionally to SetInfo. Each value goes to a
 * write-only property that updates its label, sprite or portraits and skips any widget left
 * unassigned. ItemInfo holds the ranking record for the row, and clicking the row raises
 * onClickItem with that record. CrossLeaderboard.CreateItem sets ItemInfo, subscribes to
 * onClickItem and then calls SetInfo.
 */
using UnityEngine;
using System.Collections.Generic;
public class CrossLeaderItemSetInfo : MonoBehaviour
{
    public delegate void OnClickItem(ClientDefine.S_CrossRankingData _data);
    public event OnClickItem onClickItem;
    
    public UISprite m_Medal;
    public UISprite m_ItemBk;
    public UITexture[] m_HeadTexs;
    public GameObject[] m_Objs;
    public UILabel m_RoleName;
    public UILabel m_RoleLv;
    public UILabel m_BattleDesc;
    public UILabel m_Battle;
    public UILabel m_FormationDesc;
    public UILabel m_iRank;
    public UILabel m_ServerDesc;
    public UILabel m_VipInfo;
    /// <summary>
    /// Record handed to onClickItem subscribers; it stays null until ItemInfo is set.
    /// </summary>
    private ClientDefine.S_CrossRankingData m_ItemInfo;
    void Start()
    {
        if (m_FormationDesc != null)
        {
            m_FormationDesc.text = Global.GetErrorString("28676");
        }
        if (m_BattleDesc != null)
        {
            m_BattleDesc.text = Global.GetErrorString("28536");
        }
    }

    public ClientDefine.S_CrossRankingData ItemInfo
    {
        set
        {
            m_ItemInfo = value;
        }
        get
        {
            return m_ItemInfo;
        }
    }
    int Stage
    {
        set
        {
            int stage = value;
            if (m_ItemBk != null)
            {
                // Only the TK_CrossLevel_Level_1 value gets the golden border; every other stage
                // gets the ordinary background.
                if (stage == (int)ClientDataManager.eCrossLevel.TK_CrossLevel_Level_1)
                {
                    m_ItemBk.spriteName = "GoldenBorder_bg";
                }
                else
                {
                    m_ItemBk.spriteName = "Ordinary_bg";
                }
            }
        }
    }
    int Rank
    {
        set
        {
            int iRank = value;
            if (m_iRank != null)
            {
                m_iRank.text = iRank.ToString();
            }
            if (m_Medal != null)
            {
                // Ranks 1 to 3 each get their own medal sprite, and every rank above 3 shares one.
                // A rank of 0 or below keeps the previous sprite but is still resized.
                if (iRank == 1)
                {
                    m_Medal.spriteName = "Gold";
                }
                else if (iRank == 2)
                {
                    m_Medal.spriteName = "Silver";
                }
                else if (iRank == 3)
                {
                    m_Medal.spriteName = "Bronze";
                }
                else if (iRank > 3)
                {
                    m_Medal.spriteName = "Iron";
                }
                m_Medal.MakePixelPerfect();
            }
        }
    }
    string Name
    {
        set
        {
            if (m_RoleName != null)
            {
                m_RoleName.text = value;
            }
        }
    }
    int RoleLv
    {
        set
        {
            if (m_RoleLv != null)
            {
                m_RoleLv.text = "LV." + value.ToString();
            }
        }
    }

    int RoleBattle
    {
        set
        {
            if (m_Battle != null)
            {
                m_Battle.text = value.ToString();
            }
        }
    }

    int ServerId
    {
        set
        {
            if (m_ServerDesc != null)
            {
                // A server ID of 0 leaves the label empty instead of looking up a name.
                m_ServerDesc.text = value == 0 ? string.Empty : Global.GetServerName(value);
            }
        }
    }

    int VIPLv
    {
        set
        {
            if (m_VipInfo != null)
            {
                // A VIP level of 0 or below clears the text, so rows without VIP show nothing.
                if (value > 0)
                {
                    m_VipInfo.text = "VIP" + value.ToString();
                }
                else
                {
                    m_VipInfo.text = string.Empty;
                }
            }
        }
    }

    List<int> RoleHeadIcon
    {
        set
        {
            List<int> _list = value;
            int _length = _list.Count;
            // Always walks five slots. Slots past the end of the list, and tab IDs for which
            // CreateNewRole returns null, get their slot hidden. m_Objs is read for every slot and
            // m_HeadTexs for each listed one, so both arrays need at least five entries.
            for (int i = 0; i < 5; i++ )
            {
                if (i < _length)
                {
                    ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(_list[i], 1, false);
                    if (role != null && m_HeadTexs[i] != null)
                    {
                        if (m_Objs[i] != null)
                        {
                            m_Objs[i].SetActive(true);
                        }
                        ABLoader.setPortrait(m_HeadTexs[i], role.m_data.m_HeadIcon);
                    }
                    else
                    {
                        if (m_Objs[i] != null)
                        {
                            m_Objs[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    if (m_Objs[i] != null)
                    {
                        m_Objs[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The argument order is stage, rank, name, level, battle value, VIP level, server ID, then the
    /// head icon list. Missing trailing arguments leave those fields unchanged. Each cast unboxes
    /// its value, so a value of another type throws InvalidCastException.
    /// </summary>
    public void SetInfo(params object[] _params)
    {
        int _index = 0;
        if (_params.Length > _index)
        {
            Stage = (int)_params[_index++];
        }
        if (_params.Length > _index)
        {
            Rank = (int)_params[_index++];
        }
        if (_params.Length > _index)
        {
            Name = (string)_params[_index++];
        }
        if (_params.Length > _index)
        {
            RoleLv = (int)_params[_index++];
        }
        if (_params.Length > _index)
        {
            RoleBattle = (int)_params[_index++];
        }
        if (_params.Length > _index)
        {
            VIPLv = (int)_params[_index++];
        }
        if (_params.Length > _index)
        {
            ServerId = (int)_params[_index++];
        }
        if (_params.Length > _index)
        {
            RoleHeadIcon = (List<int>)_params[_index++];
        }
    }

    void OnClick()
    {
        // Forwards the click to subscribers with the stored record; nothing happens if there are
        // no subscribers.
        if (onClickItem != null)
        {
            onClickItem(m_ItemInfo);
        }
    }
}
