/*
 * Drives a role's talent screen in NGUI: four attribute talents (life, attack, physical defense,
 * magic defense) with their levels, the selected one's current and next-level values and upgrade
 * materials, a left list of talent groups, and a popup listing one group's three entries.
 * RefreshAll sets the order. GetLeftTalent fills ManZuID and myrole, then ShowLeftTalent builds
 * cells from ManZuID, then RefreshCurrentAttr reuses m_currentIndex to redraw the right side
 * through ShowRightTalent, which also sets m_AttributteType. LevelBtnOnClick sends m_AttributeType
 * and myrole to the server. ShowEffect shows the result with an icon effect and floating text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TalentPanel : MonoBehaviour
{
    public GameObject m_LeftTalentGrid;
    /// <summary>
    /// Loaded from Resources the first time ShowLeftTalent needs it, then reused for every later
    /// cell.
    /// </summary>
    private GameObject m_LeftTalentPrefab;

    //	天赋列表

    public GameObject m_TalentListGrid;
    /// <summary>
    /// Loaded from Resources the first time OpenShowTalentList needs it, then reused.
    /// </summary>
    private GameObject m_TalentListPrefab;

    //	文本
    //	标题
    public UILabel m_Title;
    //	文本（按钮上）
    public UILabel m_ButtonName;
    //	需要材料
    public UILabel m_NeedLabel;
    //	当前等级
    public UILabel m_CurrentLevel;
    //	当前属性
    public UILabel m_CurrentTxt;
    //	当前属性值
    public UILabel m_CurrentValue;
    //	下一级
    public UILabel m_NextLevel;
    //	下一级属性
    public UILabel m_NextTxt;
    //	下一级属性值
    public UILabel m_NextValue;
    //	需要材料（图标 背景框 边框 数量）
    public UITexture[] m_NeedItemIcon;
    /// <summary>
    /// Parallel to m_NeedItemIcon and m_NeedItemNum: ShowRightTalent reads slots 0 to 2 of each, so
    /// each array needs at least three entries.
    /// </summary>
    public UISprite[] m_NeedItemBg;
    public UISprite[] m_NeedItemFram;
    public UILabel[] m_NeedItemNum;
    //	界面上的成功率
    public UILabel m_SuccessRatetxt;
    //	当前成功率
    public UILabel m_SuccessRate;
    public UILabel m_SuccessRate1;

//  	当前选中的属性
    private int m_currentIndex;

//	字典
    public static Dictionary<int, AttributeLvUpData> m_AttributeLvUpTable;
	[HideInInspector] private int m_LifeRequired;
	[HideInInspector] private int m_PAttackRequired;
	[HideInInspector] private int m_MAttackRequired;
	[HideInInspector] private int m_PDefenseRequired;
	[HideInInspector] private int m_MDefenseRequired;

    //	基础攻击
    int Attack;

//	层
    public TweenScale m_TalentList;
    /// <summary>
    /// Darkening layer shown with the talent popup in OpenShowTalentList and hidden again in Close.
    /// </summary>
    public GameObject m_Blackbg;
    public GameObject m_CloseBtn;
    public GameObject m_LevelBtn;
    /// <summary>
    /// Indexed 0 to 3 in OnEnable, ShowEffect and ShowPromoteSuccessActive, in the same order as
    /// the attribute slots (life, attack, physical defense, magic defense). Only OnEnable checks
    /// for null entries.
    /// </summary>
    public GameObject[] m_effectIcon;

    //	下一级obj
    public GameObject m_NextObj;
    //	当前位置
    public GameObject m_CurrentObj;
    //	当前等级
    public UILabel[] m_currentLevel;

    //	替换材料
    public GameObject m_ChangeTheMaterialObj;
    //	替换材料 确定/取消 按钮
    public GameObject m_ChangeOkBtn;
    public GameObject m_ChangeCloseBtn;
    public UILabel m_ChangeDes;
    public UILabel m_ChangeOkLabel;
    public UILabel m_ChangeCloseLabel;
    public UISprite m_AttackCommon;
    public UISprite m_AttackSelected;
    /// <summary>
    /// The selected attribute's table enum (0, 2, 3, 4 or 5), set by ShowRightTalent and sent as
    /// m_AttrIndex by LevelBtnOnClick. It holds the value from the last redraw.
    /// </summary>
    private int m_AttributteType;
    /// <summary>
    /// Overwritten by both ShowRightTypeIcon and ShowRightTalent with the role being displayed.
    /// </summary>
    ClientDefine.S_Role role;
    /// <summary>
    /// Set only by GetLeftTalent and read by LevelBtnOnClick, so a level-up request needs
    /// GetLeftTalent to have run first, as RefreshAll does.
    /// </summary>
    ClientDefine.S_Role myrole;

    //  8个属性集合
    public List<GameObject> m_Attr = new List<GameObject>();

//  	已激活乘法公式数据
    public List<TalentGroupData> IsActivateData = new List<TalentGroupData>();
//  	未激活乘法公式数据
    public List<TalentGroupData> NoActivateData = new List<TalentGroupData>();
//  	满足条件id集合
    List<int> ManZuID1 = new List<int>();
    /// <summary>
    /// GetLeftTalent collects into ManZuID1 the groups that have an activated entry and into
    /// ManZuID2 the groups that have none. Their concatenation becomes ManZuID.
    /// </summary>
    List<int> ManZuID2 = new List<int>();
//  	满足条件id
    List<int> ManZuID = new List<int>();
//  	已激活id
    List<int> IsActivate = new List<int>();
//  	当前需要几个属性
    List<int> haveAttrCount = new List<int>();
    /// <summary>
    /// Static handle to the panel. Only the first instance to run Start stores itself here, and
    /// nothing shown clears it.
    /// </summary>
    public static TalentPanel Active = null;

    private void Start()
    {
        // A later instance leaves the existing handle in place instead of replacing it.
        if (Active == null)
        {
            Active = this;
        }
        m_ChangeDes.text = Global.GetErrorString("28750");
        m_ChangeOkLabel.text = Global.GetErrorString("28070");
        m_ChangeCloseLabel.text = Global.GetErrorString("28186");
        for (int i = 0; i < m_Attr.Count; i++)
        {
            // RefreshCurrentAttr reads the attribute index from the clicked object's name, so each
            // entry of m_Attr must be named "Type" followed by its index.
            UIEventListener.Get(m_Attr[i].gameObject).onClick = RefreshCurrentAttr;
        }
        UIEventListener.Get(m_LevelBtn).onClick = LevelBtnOnClick;
        UIEventListener.Get(m_ChangeOkBtn).onClick = ChangeOk;
        UIEventListener.Get(m_ChangeCloseBtn).onClick = ChangeClose;
        //init text
        if (m_Title != null && m_ButtonName != null)
        {
            // m_NeedLabel is used without its own null check, so it must be assigned whenever the
            // title and button labels are.
            m_Title.text = Global.GetErrorString("28331");
            m_ButtonName.text = Global.GetErrorString("28332");
            m_NeedLabel.text = Global.GetErrorString("28333");
        }
        //	hover
        for (int i = 0; i < m_NeedItemIcon.Length; i++)
        {
            // The press listener goes on the icon's parent because ShowRightTalent renames that
            // parent to the item ID, which Hover parses. It uses += and Start runs once, so the
            // handler is added once.
            UIEventListener uiel = UIEventListener.Get(m_NeedItemIcon[i].transform.parent.gameObject);
            uiel.onPress += Hover;
        }
    }

    /// <summary>
    /// Coroutines stop when the object is deactivated, so a ShowPromoteSuccessActive that never
    /// finished could leave an effect lit. Enabling the panel turns all four effects off again.
    /// </summary>
    void OnEnable()
    {
        //	刷新特效
        for (int i = 0; i < 4; i++)
        {
            if (m_effectIcon[i] != null)
            {
                m_effectIcon[i].SetActive(false);
            }
        }
    }

//  	从右边对应的类型拿到天赋等级
    public void ShowRightTypeIcon()
    {
        // Takes the role at RoleInfo.Active's current index, so RoleInfo.Active must exist by this
        // call.
        List<ClientDefine.S_Role> playerRoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        role = playerRoleList[RoleInfo.Active.m_currRoleIndex];
//      	数据库对应1左普通攻击 2左专属攻击 3右普通攻击 4右专属攻击
        if (role.m_data.m_WeaponType == 3)
        {
            // Weapon type 3 gets the magic-attack sprites. Any other type gets physical ones, the
            // same split ShowRightTalent uses when it chooses attribute enum 3 or 2.
            m_AttackCommon.spriteName = "MAttack_common";
            m_AttackSelected.spriteName = "MAttack_light";
        }
        else
        {
            m_AttackCommon.spriteName = "PAttack_common";
            m_AttackSelected.spriteName = "PAttack_light";
        }
        // Label order matches m_currentIndex: 0 life, 1 attack, 2 physical defense, 3 magic
        // defense.
        m_currentLevel[0].text = "Lv" + role.m_nTalentHPLevel;
        m_currentLevel[1].text = "Lv" + role.m_nTalentGJLevel;
        m_currentLevel[2].text = "Lv" + role.m_nTalentWLFYLevel;
        m_currentLevel[3].text = "Lv" + role.m_nTalentMFFYLevel;
    }

//  	选择当前属性（点击属性时显示右边内容）
    public void RefreshCurrentAttr(GameObject m_Click)
    {
        // A null click, as from RefreshAll, keeps the previously stored m_currentIndex, so the
        // same attribute stays selected after a refresh.
        int ID = 0;
        if (m_Click != null)
        {
            // "Type2" becomes 2. A name whose remainder is not an integer makes int.Parse throw.
            ID = int.Parse(m_Click.name.Replace("Type", string.Empty));
            m_currentIndex = ID;
        }

        for (int i = 0; i < m_Attr.Count; i++)
        {
            // Each m_Attr element must have children named Selected, common and Checkmark. The
            // selected one shows Selected and Checkmark, and all others show common.
            if (m_currentIndex == i)
            {
                m_Attr[i].transform.FindChild("Selected").GetComponent<UISprite>().gameObject.SetActive(true);
                m_Attr[i].transform.FindChild("common").GetComponent<UISprite>().gameObject.SetActive(false);
                m_Attr[i].transform.FindChild("Checkmark").GetComponent<UISprite>().gameObject.SetActive(true);
            }
            else
            {
                m_Attr[i].transform.FindChild("Selected").GetComponent<UISprite>().gameObject.SetActive(false);
                m_Attr[i].transform.FindChild("common").GetComponent<UISprite>().gameObject.SetActive(true);
                m_Attr[i].transform.FindChild("Checkmark").GetComponent<UISprite>().gameObject.SetActive(false);
            }
        }
        //	传入当前选中要查看的属性列表
        if (RoleInfo.Active != null)
        {
            // The right side is only redrawn when RoleInfo.Active exists, since its role index is
            // needed.
            ShowRightTalent(RoleInfo.Active.m_currRoleIndex);
        }
    }

//  	显示右边天赋（当前及下一级）
    public void ShowRightTalent(int RoleIndex)
    {
        // The static field is refreshed from DataTables on every redraw, so all panels share the
        // latest table.
        m_AttributeLvUpTable = DataTables.AttributeLvUpTable;
        // CurrentAttr keeps whatever a new AttributeLvUpData holds when no row matches the current
        // level. NextAttr starts non-null and only becomes null through the level-21 check below.
        AttributeLvUpData CurrentAttr = new AttributeLvUpData();
        AttributeLvUpData NextAttr = new AttributeLvUpData();
        role = ClientDataManager.CurrNewPlayerData.GetRole(RoleIndex);
        List<int> NeedItemID = new List<int>();
        List<int> NeedItemNum = new List<int>();
        int level = 0;
        short AttrNum = 0;
        // Makes the role key that rows are matched on. m_tableID 12345678 gives 12 * 1000 + 78 =
        // 12078, and a row with m_ID 12078005 matches because 12078005 / 1000 = 12078.
        int roleID = ((int)role.m_tableID / 1000000) * 1000 + (int)role.m_tableID % 100;
        // The dictionary is read by key i from 0 to Count - 1, so its keys must run contiguously
        // from 0 or the lookup throws.
        for (int i = 0; i < m_AttributeLvUpTable.Count; i++)
        {
            if ((m_AttributeLvUpTable[i].m_ID / 1000) == roleID)
            {
                // The selected index picks the table enum: 0 uses enum 0, 1 uses enum 3 for weapon
                // type 3 and enum 2 otherwise, 2 uses enum 4, and 3 uses enum 5.
                switch (m_currentIndex)
                {
                    case 0:
                        // On the row for the current level, the value labels briefly hold the
                        // attribute name string. The code after the loop moves it into
                        // m_CurrentTxt and m_NextTxt before writing the numbers.
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 0 && role.m_nTalentHPLevel == m_AttributeLvUpTable[i].m_Level)
                        {
                            level = role.m_nTalentHPLevel;
                            m_CurrentLevel.text = "LV" + level;
                            m_CurrentValue.text = Global.GetErrorString("3000123");
                            m_NextLevel.text = "LV" + (level + 1);
                            m_NextValue.text = Global.GetErrorString("3000123");
                            CurrentAttr = m_AttributeLvUpTable[i];
                        }
                        // At level 0 the labels are filled from any row of this enum, so the name
                        // strings are set without relying on a row whose m_Level is 0.
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 0 && role.m_nTalentHPLevel == 0)
                        {
                            m_CurrentLevel.text = "LV0";
                            m_CurrentValue.text = Global.GetErrorString("3000123");
                            m_NextLevel.text = "LV" + (role.m_nTalentHPLevel + 1);
                            m_NextValue.text = Global.GetErrorString("3000123");
                        }
                        // This break leaves only the switch, not the for loop. It skips the
                        // m_AttributteType and AttrNum assignments for this row, which the role's
                        // other rows still make.
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 0 && role.m_nTalentHPLevel + 1 == m_AttributeLvUpTable[i].m_Level)
                        {
                            NextAttr = m_AttributeLvUpTable[i];
                            break;
                        }
                        else if (role.m_nTalentHPLevel + 1 == 21)
                        {
                            NextAttr = null;
                        }
                        m_AttributteType = 0;
                        AttrNum = (short)role.m_nTalentHPNum;
                        break;
                    case 1:
                        // Same weapon-type split as ShowRightTypeIcon. Both branches share the
                        // attack level, but they read rows with different enums.
                        if (role.m_data.m_WeaponType == 3)
                        {
                            if (m_AttributeLvUpTable[i].m_AttributeEnum == 3 && role.m_nTalentGJLevel == m_AttributeLvUpTable[i].m_Level)
                            {
                                level = role.m_nTalentGJLevel;
                                m_CurrentLevel.text = "LV" + level;
                                m_CurrentValue.text = Global.GetErrorString("28327");
                                m_NextLevel.text = "LV" + (level + 1);
                                m_NextValue.text = Global.GetErrorString("28327");
                                CurrentAttr = m_AttributeLvUpTable[i];
                            }
                            if (m_AttributeLvUpTable[i].m_AttributeEnum == 3 && role.m_nTalentGJLevel == 0)
                            {
                                m_CurrentLevel.text = "LV0";
                                m_CurrentValue.text = Global.GetErrorString("28327");
                                m_NextLevel.text = "LV" + (role.m_nTalentGJLevel + 1);
                                m_NextValue.text = Global.GetErrorString("28327");
                            }
                            if (m_AttributeLvUpTable[i].m_AttributeEnum == 3 && role.m_nTalentGJLevel + 1 == m_AttributeLvUpTable[i].m_Level)
                            {
                                NextAttr = m_AttributeLvUpTable[i];
                                break;
                            }
                            else if (role.m_nTalentGJLevel + 1 == 21)
                            {
                                NextAttr = null;
                            }
                            m_AttributteType = 3;
                        }
                        else
                        {
                            if (m_AttributeLvUpTable[i].m_AttributeEnum == 2 && role.m_nTalentGJLevel == m_AttributeLvUpTable[i].m_Level)
                            {
                                level = role.m_nTalentGJLevel;
                                m_CurrentLevel.text = "LV" + level;
                                m_CurrentValue.text = Global.GetErrorString("28327");
                                m_NextLevel.text = "LV" + (level + 1);
                                m_NextValue.text = Global.GetErrorString("28327");
                                CurrentAttr = m_AttributeLvUpTable[i];
                            }
                            if (m_AttributeLvUpTable[i].m_AttributeEnum == 2 && role.m_nTalentGJLevel == 0)
                            {
                                m_CurrentLevel.text = "LV0";
                                m_CurrentValue.text = Global.GetErrorString("28327");
                                m_NextLevel.text = "LV" + (role.m_nTalentGJLevel + 1);
                                m_NextValue.text = Global.GetErrorString("28327");
                            }
                            if (m_AttributeLvUpTable[i].m_AttributeEnum == 2 && role.m_nTalentGJLevel + 1 == m_AttributeLvUpTable[i].m_Level)
                            {
                                NextAttr = m_AttributeLvUpTable[i];
                                break;
                            }
                            else if (role.m_nTalentGJLevel + 1 == 21)
                            {
                                NextAttr = null;
                            }
                            m_AttributteType = 2;
                        }

                        AttrNum = (short)role.m_nTalentGJNum;
                        break;
                    case 2:
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 4 && role.m_nTalentWLFYLevel == m_AttributeLvUpTable[i].m_Level)
                        {
                            level = role.m_nTalentWLFYLevel;
                            m_CurrentLevel.text = "LV" + level;
                            m_CurrentValue.text = Global.GetErrorString("3000124");
                            m_NextLevel.text = "LV" + (level + 1);
                            m_NextValue.text = Global.GetErrorString("3000124");
                            CurrentAttr = m_AttributeLvUpTable[i];
                        }
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 4 && role.m_nTalentWLFYLevel == 0)
                        {
                            m_CurrentLevel.text = "LV0";
                            m_CurrentValue.text = Global.GetErrorString("3000124");
                            m_NextLevel.text = "LV" + (role.m_nTalentWLFYLevel + 1);
                            m_NextValue.text = Global.GetErrorString("3000124");
                        }
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 4 && role.m_nTalentWLFYLevel + 1 == m_AttributeLvUpTable[i].m_Level)
                        {
                            NextAttr = m_AttributeLvUpTable[i];
                            break;
                        }
                        else if (role.m_nTalentWLFYLevel + 1 == 21)
                        {
                            NextAttr = null;
                        }
                        m_AttributteType = 4;
                        AttrNum = (short)role.m_nTalentWLFYNum;
                        break;
                    case 3:
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 5 && role.m_nTalentMFFYLevel == m_AttributeLvUpTable[i].m_Level)
                        {
                            level = role.m_nTalentMFFYLevel;
                            m_CurrentLevel.text = "LV" + level;
                            m_CurrentValue.text = Global.GetErrorString("3000125");
                            m_NextLevel.text = "LV" + (level + 1);
                            m_NextValue.text = Global.GetErrorString("3000125");
                            CurrentAttr = m_AttributeLvUpTable[i];
                        }
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 5 && role.m_nTalentMFFYLevel == 0)
                        {
                            m_CurrentLevel.text = "LV0";
                            m_CurrentValue.text = Global.GetErrorString("3000125");
                            m_NextLevel.text = "LV" + (role.m_nTalentMFFYLevel + 1);
                            m_NextValue.text = Global.GetErrorString("3000125");
                        }
                        if (m_AttributeLvUpTable[i].m_AttributeEnum == 5 && role.m_nTalentMFFYLevel + 1 == m_AttributeLvUpTable[i].m_Level)
                        {
                            NextAttr = m_AttributeLvUpTable[i];
                            break;
                        }
                        else if (role.m_nTalentMFFYLevel + 1 == 21)
                        {
                            NextAttr = null;
                        }
                        m_AttributteType = 5;
                        AttrNum = (short)role.m_nTalentMFFYNum;
                        break;
                }
            }
        }
        // Moves the attribute name into the text label, closing it with the NGUI "[-]" colour
        // terminator, then reuses the value label for the number. For example, a value of 50 reads
        // "+50".
        m_CurrentTxt.text = m_CurrentValue.text + "[-]";
        m_CurrentValue.text = "+" + CurrentAttr.m_Value;
        if (NextAttr != null)
        {
            m_NextTxt.text = m_NextValue.text + "[-]";
            m_NextValue.text = "+" + NextAttr.m_Value;
            m_NextObj.gameObject.SetActive(true);
            // With a next level, the current block sits at x 44 beside the next-level block. At
            // the cap, it moves to x 166 and the button is hidden.
            m_CurrentObj.transform.localPosition = new Vector3(44, m_CurrentObj.transform.localPosition.y);
            m_LevelBtn.SetActive(true);
			m_SuccessRatetxt.text = Global.GetErrorString("28330");

            // All three material slots are always added, so NeedItemID ends with either 0 or 3
            // entries. The loop below relies on this when it reads indices 0 to 2.
            NeedItemID.Add(NextAttr.m_NeedItemID1);
            NeedItemID.Add(NextAttr.m_NeedItemID2);
            NeedItemID.Add(NextAttr.m_NeedItemID3);
            NeedItemNum.Add(NextAttr.m_NeedItemNum1);
            NeedItemNum.Add(NextAttr.m_NeedItemNum2);
            NeedItemNum.Add(NextAttr.m_NeedItemNum3);
        }
        else
        {
            m_NextObj.gameObject.SetActive(false);
            m_CurrentObj.transform.localPosition = new Vector3(166, m_CurrentObj.transform.localPosition.y);
            m_LevelBtn.SetActive(false);
            m_SuccessRate.text = string.Empty;
        }
		// Runs only when a next level exists. At the cap, the material slots keep whatever the
		// previous redraw left in them.
		if (NeedItemID.Count != 0)
		{
			for (int i = 0; i < 3; i++)
			{
				ItemData item = DataTables.GetItemData(NeedItemID[i]);
				// A slot is hidden when its item ID has no item data or its required count is 0.
				if (item != null && NeedItemNum[i] != 0)
				{
					// Naming the slot after the item ID is what lets Hover look up the item to
					// show its tooltip.
					m_NeedItemIcon[i].transform.parent.gameObject.name = NeedItemID[i].ToString();
					ABLoader.setItemIcon(m_NeedItemIcon[i], item.m_Icon);
					m_NeedItemFram[i].spriteName = UIGlobal.FrameNameFromQuality(item.m_Quality, item.m_ClassValue1, item.m_Type);
					m_NeedItemBg[i].spriteName = UIGlobal.BGNameFromQuality(item.m_Quality);

					int count = 0;
					// An item the player does not own counts as 0.
					ClientDefine.S_Item knapsackItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)item.m_ID);
					if (knapsackItem == null)
					{
						count = 0;
					}
					else
					{
						count = knapsackItem.m_num;
					}
					m_NeedItemIcon[i].transform.parent.gameObject.SetActive(true);
					// The grid repositions after each show or hide, so the visible slots close up.
					m_NeedItemIcon[i].transform.parent.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;

					// A shortage shows the owned count in red. Owning 3 of 5 gives
					// "[ff1111]3[-]/[4DFECE]5", while owning 5 or more uses the light colour.
					if (count < NeedItemNum[i])
					{
						m_NeedItemNum[i].text = "[ff1111]" + count + "[-]/[4DFECE]" + NeedItemNum[i];
					}
					else
					{
						m_NeedItemNum[i].text = "[ECECEC]" + count + "[-]/[4DFECE]" + NeedItemNum[i];
					}
				}
				else
				{
					m_NeedItemIcon[i].transform.parent.gameObject.SetActive(false);
					m_NeedItemIcon[i].transform.parent.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
				}
			}
		}

    }

    //	获取激活的天赋属性
    public void GetLeftTalent()
    {
        // The two partial lists are cleared once before the loop. ManZuID is cleared inside the
        // loop and rebuilt only after it, from both lists.
        ManZuID1.Clear();
        ManZuID2.Clear();
        // The role's talent data must list at least six group IDs in m_TalentGroup.
        for (int i = 0; i < 6; i++)
        {
            // Cleared for each group, so the choice below sees only the three entries of the
            // current group.
            IsActivateData.Clear();
            NoActivateData.Clear();
            // Needs RoleInfo.Active. This is also the only place myrole is set for
            // LevelBtnOnClick.
            myrole = ClientDataManager.CurrNewPlayerData.GetRole(RoleInfo.Active.m_currRoleIndex);
            TalentData talentdata = DataTables.GetTalentData((int)myrole.m_tableID);
            //  满足天赋乘法公式的ID
            int gongshiID = talentdata.m_TalentGroup[i];
            // Entries 1 to 3 of the group are evaluated in order, which fixes the order of
            // IsActivateData and NoActivateData.
            for (int j = 1; j < 4; j++)
            {
                GetTalentList(gongshiID, j, talentdata.m_AttributeType);
            }
//          	已取满足的乘法公式中的最后一个添加到字典
            ManZuID.Clear();
            if (IsActivateData.Count != 0)
            {
                // Entries are appended in index order, so the last activated one is the highest
                // index met. If entries 1 and 2 are met but 3 is not, entry 2's talent ID is used.
                TalentGroupData data = IsActivateData[IsActivateData.Count - 1];
                ManZuID1.Add(data.m_TalentID);
            }
            else if (NoActivateData.Count != 0)
            {
                // A group with no met entry contributes its lowest-index unmet entry.
                TalentGroupData data = NoActivateData[0];
                ManZuID2.Add(data.m_TalentID);
            }
        }
        // Groups with an activated entry come first, then the others, and ShowLeftTalent builds
        // cells in this order.
        for (int i = 0; i < ManZuID1.Count; i++)
        {
            ManZuID.Add(ManZuID1[i]);
        }
        for (int i = 0; i < ManZuID2.Count; i++)
        {
            ManZuID.Add(ManZuID2[i]);
        }
    }

//  	TalentGroupID 乘法公式属性ID index 第几个天赋表
    public void GetTalentList(int TalentGroupID, int index, int type)
    {
        // Both lists are per call: haveAttrCount counts the requirements this entry sets, and
        // IsActivate counts those the role meets.
        IsActivate.Clear();
        haveAttrCount.Clear();
        ClientDefine.S_Role talent = ClientDataManager.CurrNewPlayerData.GetRole(RoleInfo.Active.m_currRoleIndex);
        // Group 57 with index 2 gives ID 572. An ID with no data adds nothing to either result
        // list.
        int id = TalentGroupID * 10 + index;
        TalentGroupData talentgroupdata = DataTables.GetTalentGroupData(id);
        if (talentgroupdata != null)
        {
            if (type == 1)
            {
                Attack = m_PAttackRequired;
            }
            else
            {
                Attack = m_MAttackRequired;
            }
//          生命天赋
            if (talentgroupdata.m_LifeRequired != -1)
            {
                // A value of -1 means the entry sets no requirement for that attribute. Any other
                // value counts as one requirement.
                haveAttrCount.Add(talentgroupdata.m_LifeRequired);
                // A requirement is met when the level is at least the value. For example, a life
                // level of 5 meets a requirement of 3.
                if (talent.m_nTalentHPLevel >= talentgroupdata.m_LifeRequired)
                {
                    IsActivate.Add(talentgroupdata.m_LifeRequired);
                }
            }
//          攻击天赋
            if (talentgroupdata.m_PAttackRequired != -1)
            {
                haveAttrCount.Add(talentgroupdata.m_PAttackRequired);
                // Physical and magic attack requirements are both checked against the same attack
                // level.
                if (talent.m_nTalentGJLevel >= talentgroupdata.m_PAttackRequired)
                {
                    IsActivate.Add(talentgroupdata.m_PAttackRequired);
                }
            }
            if (talentgroupdata.m_MAttackRequired != -1)
            {
                haveAttrCount.Add(talentgroupdata.m_MAttackRequired);
                if (talent.m_nTalentGJLevel >= talentgroupdata.m_MAttackRequired)
                {
                    IsActivate.Add(talentgroupdata.m_MAttackRequired);
                }
            }
//          防御天赋
            if (talentgroupdata.m_PDefenseRequired != -1)
            {
                haveAttrCount.Add(talentgroupdata.m_PDefenseRequired);
                if (talent.m_nTalentWLFYLevel >= talentgroupdata.m_PDefenseRequired)
                {
                    IsActivate.Add(talentgroupdata.m_PDefenseRequired);
                }
            }
//          魔法天赋
            if (talentgroupdata.m_MDefenseRequired != -1)
            {
                haveAttrCount.Add(talentgroupdata.m_MDefenseRequired);
                if (talent.m_nTalentMFFYLevel >= talentgroupdata.m_MDefenseRequired)
                {
                    IsActivate.Add(talentgroupdata.m_MDefenseRequired);
                }
            }
            // Activated only when every stated requirement is met. An entry with all -1
            // requirements compares 0 with 0 and counts as activated.
            if (IsActivate.Count == haveAttrCount.Count)
            {
                IsActivateData.Add(talentgroupdata);
            }
            else
            {
                NoActivateData.Add(talentgroupdata);
            }
        }
    }

    /// <summary>
    /// 	展示相应左手天赋
    /// </summary>
    public void ShowLeftTalent()
    {
        // Object.Destroy takes effect at the end of the frame, so the old cells are still children
        // at this point. This is why the grid repositions after a frame-end wait.
        UIGrid itemGrid = m_LeftTalentGrid.GetComponent<UIGrid>();
        for (int i = 0; i < itemGrid.transform.childCount; ++i)
        {
            GameObject child = itemGrid.transform.GetChild(i).gameObject;
            Object.Destroy(child);
        }
        for (int i = 0; i < ManZuID.Count; i++)
        {
            if (m_LeftTalentPrefab == null)
            {
                m_LeftTalentPrefab = Resources.Load("UI/Role/LeftTalentCell") as GameObject;
            }
            GameObject cell = NGUITools.AddChild(m_LeftTalentGrid, m_LeftTalentPrefab);
            // Each cell is named after its talent ID and shows that ID's group data.
            cell.name = ManZuID[i].ToString();
            LeftTalentCell item = cell.GetComponent<LeftTalentCell>();
            item.ShowTalentGroupData(ManZuID[i]);
        }
        repositionLeft();
    }

    /// <summary>
    ///  	打开并展示天赋列表
    /// </summary>
    /// <param name="TalentGroupID">Talent group I.</param>
    public void OpenShowTalentList(int TalentGroupID)
    {
        // Opens the popup with its scale tween and the dark background, then rebuilds the list.
        m_TalentList.gameObject.SetActive(true);
        m_TalentList.PlayForward();
        m_Blackbg.SetActive(true);
        UIGrid itemGrid = m_TalentListGrid.GetComponent<UIGrid>();
        for (int i = 0; i < itemGrid.transform.childCount; ++i)
        {
            GameObject child = itemGrid.transform.GetChild(i).gameObject;
            Object.Destroy(child);
        }

        // Builds the three entries of the group with the same ID rule as GetTalentList. Group 57
        // gives 571, 572 and 573.
        for (int i = 1; i < 4; i++)
        {
            int id = TalentGroupID * 10 + i;
            if (m_TalentListPrefab == null)
            {
                m_TalentListPrefab = Resources.Load("UI/Role/TalentCell") as GameObject;
            }
            GameObject cell = NGUITools.AddChild(m_TalentListGrid, m_TalentListPrefab);
            cell.name = id.ToString();
            TalentCell item = cell.GetComponent<TalentCell>();
            item.ShowTalentList(id);
        }
        repositionTalentList();
    }

    /// <summary>
    /// 	天赋升级按钮
    /// </summary>
    /// <param name="obj">Object.</param>
    public void LevelBtnOnClick(GameObject obj)
    {
        // Sends the attribute enum from the last ShowRightTalent and myrole's table ID. myrole is
        // null until GetLeftTalent has run.
        CXMjlmTalentAttrLevelUp req = new CXMjlmTalentAttrLevelUp();
        req.m_AttrIndex = m_AttributteType;
        req.m_HeroTabID = (int)myrole.m_tableID;
        req.SetHeaderData();
        ClientDataManager.SendGamePacket(req);
    }

    /// <summary>
    /// type takes the attribute enums used by ShowRightTalent. Enums 2 and 3 both light attack slot
    /// 1, and any other value leaves slot 0 and an empty name.
    /// </summary>
    public void ShowEffect(int type, int AttrNumOld, int AttrNumNew)
    {
        int num = 0;
        string attrname = string.Empty;
        switch (type)
        {
            case 0:
                num = 0;
                attrname = Global.GetErrorString("3000123");
                break;
            case 2:
                num = 1;
                attrname = Global.GetErrorString("28327");
                break;
            case 3:
                num = 1;
                attrname = Global.GetErrorString("28327");
                break;
            case 4:
                num = 2;
                attrname = Global.GetErrorString("3000124");
                break;
            case 5:
                num = 3;
                attrname = Global.GetErrorString("3000125");
                break;
        }
        //	显示飘字
        for (int i = 0; i < 4; i++)
        {
            if (i == num)
            {
                m_effectIcon[i].SetActive(true);
            }
        }
        // Floating text appears only for a gain. Old 100 and new 130 show the attribute name
        // followed by "+30".
        int attrnum = AttrNumNew - AttrNumOld;
        if (attrnum > 0)
        {
            TextLabel.Active.NewFastTextLabel(attrname + "+" + attrnum);
        }
        // All four effects are turned off 1.75 seconds later, unless the object is deactivated
        // first.
        StartCoroutine(ShowPromoteSuccessActive(1.75f));
    }

    //	延迟关闭成功特效
    IEnumerator ShowPromoteSuccessActive(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        for (int i = 0; i < 4; i++)
        {
            m_effectIcon[i].SetActive(false);
        }
    }

    /// <summary>
    /// The order matters: ManZuID and myrole must be filled before the left list is built and
    /// before a level-up can be sent.
    /// </summary>
    public void RefreshAll()
    {
        GetLeftTalent();
        ShowLeftTalent();
        RefreshCurrentAttr(null);
        ShowRightTypeIcon();
    }

    /// <summary>
    /// This is an onPress handler, so a press shows the tooltip and a release closes it. The
    /// button's name must already be an item ID set by ShowRightTalent, or int.Parse throws.
    /// </summary>
    void Hover(GameObject Button, bool IsOver)
    {
        int ItemID = int.Parse(Button.name);
        if (IsOver)
        {
            ItemData data = DataTables.GetItemData(ItemID);
            if (Button.gameObject != null)
            {
                ItemToolTips.Active.ShowTips(Button, data);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
    /// <summary>
    /// Plays the opening tween in reverse and hides the dark background. The list cells are left in
    /// place until the next OpenShowTalentList.
    /// </summary>
    public void Close()
    {
        m_Blackbg.SetActive(false);
        m_TalentList.PlayReverse();
    }
    /// <summary>
    /// The reposition starts only when the panel is active, since a coroutine cannot start on an
    /// inactive GameObject.
    /// </summary>
    private void repositionLeft()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionLeft());
        }
    }

    IEnumerator delayedRepositionLeft()
    {
        // Waiting for the end of the frame lets the cells destroyed this frame disappear before
        // the grid is laid out.
        yield return new WaitForEndOfFrame();
        m_LeftTalentGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    private void repositionTalentList()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionTalentList());
        }
    }

    IEnumerator delayedRepositionTalentList()
    {
        yield return new WaitForEndOfFrame();
        m_TalentListGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    //  更换材料
    /// <summary>
    /// 	替换材料按钮
    /// </summary>
    public void ChangeTheMaterial()
    {
        // Shows the replace-material dialog. ChangeClose hides it again.
        IsChangeActive(true);
    }

    /// <summary>
    /// 	替换材料确定按钮
    /// 	（跳转到活动页面）
    /// </summary>
    /// <param name="obj"></param>
    private void ChangeOk(GameObject obj)
    {
        // Leaves this panel for the index panel, requests chart data, opens panel 11, then selects
        // which activity to show.
        if (UIPanelManager.Active)
        {
            UIPanelManager.Active.CloseCurrPanel();
            UIPanelManager.Active.SetIndexPanel();

            CXGetAllCharts req = new CXGetAllCharts();
            req.SetHeaderData();
            ClientDataManager.SendGamePacket(req);

            UIPanelManager.Active.OpenPanel(11, true, false);
            if (UIMainCity.Active)
            {
                UIMainCity.Active.CheckActivitiesNewIcon();
                UIMainCity.Active.HideButtonList();
            }

            List<ClientDefine.S_ActivityData> activityData = new List<ClientDefine.S_ActivityData>();
            if (Activities.Active)
            {
                activityData.Clear();
                XCMjlmAllActivity.SortActivities();
                // Activities with status 4 are left out, so the stored index refers to positions
                // in the filtered list.
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; i++)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nStatus != 4)
                    {
                        activityData.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
                    }
                }
                for (int i = 0; i < activityData.Count; i++)
                {
                    // The first activity with tab 702 is selected and the method returns.
                    // Otherwise the index is reset to 0 on each pass, so it ends at 0, and an
                    // empty list leaves it unchanged.
                    if (activityData[i].m_nTabID == 702)
                    {
                        Activities.Active.m_CurrentActivitiesIndex = i;
                        return;
                    }
                    Activities.Active.m_CurrentActivitiesIndex = 0;
                }

            }
        }
    }

    /// <summary>
    /// 	替换材料取消按钮
    /// </summary>
    /// <param name="obj"></param>
    private void ChangeClose(GameObject obj)
    {
        IsChangeActive(false);
    }

    /// <summary>
    /// Shared by ChangeTheMaterial and ChangeClose to show or hide the dialog.
    /// </summary>
    private void IsChangeActive(bool state)
    {
        m_ChangeTheMaterialObj.gameObject.SetActive(state);
    }
}
