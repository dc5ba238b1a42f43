/*
 * Shows one talent group for the current role. For each of the five attribute requirements that is
 * not -1 (life, physical attack, magic attack, physical defense, magic defense), ShowTalentList
 * compares the role's talent level with the requirement. It records the requirement, its icon and
 * a met (0) or unmet (1) state in parallel lists. If every requirement is met the cell uses its
 * active styling, otherwise a dimmed one, and then the recorded values are written into the label
 * and icon slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentCell : MonoBehaviour
{
    public UILabel m_TName;
    public UILabel m_TDesc;
    public UILabel m_TNextLevel;

    /// <summary>
    /// Slots are filled by index in parallel with haveAttr, so there must be at least as many slots
    /// as requirements, up to five.
    /// </summary>
    public  UILabel[] m_label;
    List<int> m_Attr = new List<int>();
    [HideInInspector]
    public List<int> haveAttr = new List<int>();
    [HideInInspector]
    public List<string> haveAttrIcon = new List<string>();
    public UISprite[] attrIcon;
    public GameObject m_Need;
    public GameObject m_Active;
    public UILabel label;
    public UILabel m_activate;
    /// <summary>
    /// State of the requirement checked last: 0 means met and 1 means unmet.
    /// </summary>
    int state;
    /// <summary>
    /// Holds the met requirements; only its count is used, compared against haveAttrCount.
    /// </summary>
    List<int> IsActivate = new List<int>();
    /// <summary>
    /// Met or unmet state per entry, parallel to haveAttr; it selects each label's colour.
    /// </summary>
    List<int> stateActivate = new List<int>();
    List<int> haveAttrCount = new List<int>();
    public static TalentCell Active = null;

    void Start()
    {
        // Active is set in Start, so other components reading it in their Awake find it null.
        if (Active == null)
        {
            Active = this;
        }

        // The two labels are optional; text is set only when both are assigned.
        if (label != null && m_activate != null)
        {
            label.text = Global.GetErrorString("28335");
            m_activate.text = Global.GetErrorString("28336");
        }
    }

    public void AddAttr()
    {

    }
    public void test(int RoleIndex)
    {
       
    }

    public void ShowTalentList(int TalentID)
    {
        // Clearing every list keeps repeated calls from adding to the previous group's entries.
        haveAttr.Clear();
        haveAttrIcon.Clear();
        stateActivate.Clear();
        haveAttrCount.Clear();
        IsActivate.Clear();

        // The role is the one currently selected in RoleInfo.
        ClientDefine.S_Role getData = ClientDataManager.CurrNewPlayerData.GetRole(RoleInfo.Active.m_currRoleIndex);

        TalentGroupData data = DataTables.GetTalentGroupData(TalentID);
       
        // For an unknown TalentID nothing on screen is changed, although the lists were already
        // cleared.
        if (data != null)
        {
            // When TalentPanel.Active is null no requirements are collected, so the slot loop
            // below does nothing.
            if (TalentPanel.Active != null)
            {
                // A value of -1 means no requirement. For example, a requirement of 5 with an HP
                // talent level of 6 is met and records state 0.
                if (data.m_LifeRequired != -1)
                {
                    haveAttrCount.Add(data.m_LifeRequired);
                    if (getData.m_nTalentHPLevel >= data.m_LifeRequired)
                    {
                        IsActivate.Add(data.m_LifeRequired);
                        state = 0;
                        stateActivate.Add(state);
                    }
                    else
                    {
                        state = 1;
                        stateActivate.Add(state);
                    }
                    haveAttr.Add(data.m_LifeRequired);
                    haveAttrIcon.Add(data.m_LifeIcon);
                }
                if (data.m_PAttackRequired != -1)
                {
                    haveAttrCount.Add(data.m_PAttackRequired);
                    if (getData.m_nTalentGJLevel >= data.m_PAttackRequired)
                    {
                        IsActivate.Add(data.m_PAttackRequired);
                        state = 0;
                        stateActivate.Add(state);
                    }
                    else
                    {
                        state = 1;
                        stateActivate.Add(state);
                    }
                    haveAttr.Add(data.m_PAttackRequired);
                    haveAttrIcon.Add(data.m_PAttackIcon);
                }
                if (data.m_MAttackRequired != -1)
                {
                    haveAttrCount.Add(data.m_MAttackRequired);
                    if (getData.m_nTalentGJLevel >= data.m_MAttackRequired)
                    {
                        IsActivate.Add(data.m_MAttackRequired);
                        state = 0;
                        stateActivate.Add(state);
                    }
                    else
                    {
                        state = 1;
                        stateActivate.Add(state);
                    }
                    haveAttr.Add(data.m_MAttackRequired);
                    haveAttrIcon.Add(data.m_MAttackIcon);
                }
                if (data.m_PDefenseRequired != -1)
                {
                    haveAttrCount.Add(data.m_PDefenseRequired);
                    if (getData.m_nTalentWLFYLevel >= data.m_PDefenseRequired)
                    {
                        IsActivate.Add(data.m_PDefenseRequired);
                        state = 0;
                        stateActivate.Add(state);
                    }
                    else
                    {
                        state = 1;
                        stateActivate.Add(state);
                    }
                    haveAttr.Add(data.m_PDefenseRequired);
                    haveAttrIcon.Add(data.m_PDefenseIcon);
                }
                if (data.m_MDefenseRequired != -1)
                {
                    haveAttrCount.Add(data.m_MDefenseRequired);
                    if (getData.m_nTalentMFFYLevel >= data.m_MDefenseRequired)
                    {
                        IsActivate.Add(data.m_MDefenseRequired);
                        state = 0;
                        stateActivate.Add(state);
                    }
                    else
                    {
                        state = 1;
                        stateActivate.Add(state);
                    }
                    haveAttr.Add(data.m_MDefenseRequired);
                    haveAttrIcon.Add(data.m_MDefenseIcon);
                }
                // The group counts as active only when every requirement is met; with 3
                // requirements and 2 met it is dimmed, and a group with no requirements counts as
                // active.
                if (IsActivate.Count == haveAttrCount.Count)
                {
                    m_TName.text = Global.GetString(data.m_Name);
                    m_TDesc.text = Global.GetString(data.m_Desc);
                    m_TDesc.color = new Color(0.34117648f, 0.22352941f, 0.06666667f);
                    m_Active.gameObject.SetActive(true);
                    m_Need.gameObject.SetActive(false);
                }
                else
                {
                    m_TName.text = Global.GetString(data.m_Name);
                    m_TDesc.text = Global.GetString(data.m_Desc);
                    // The unmet branch lowers the alpha of both labels and shows m_Need instead of
                    // m_Active.
                    m_TDesc.alpha = 0.29803923f;
                    m_Need.gameObject.SetActive(true);
                    m_Active.gameObject.SetActive(false);
                    m_TName.alpha = 0.7058824f;
                    m_TName.effectColor = new Color(0.35686275f, 0.21176471f, 0.003921569f, 0.7058824f);
                }
            }

            // Each requirement activates its slot's parent and writes the value, icon and state
            // colour. Slots past haveAttr.Count are not changed here.
            for (int i = 0; i < haveAttr.Count; i++)
            {
                m_label[i].transform.parent.gameObject.SetActive(true);
                m_label[i].text = haveAttr[i].ToString();
                attrIcon[i].spriteName = haveAttrIcon[i];
                m_label[i].color = UIGlobal.Statecolor(stateActivate[i]);
            }
        }
    }
}
