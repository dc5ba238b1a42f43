/*
 * Drives a social-group management window whose five top buttons open panels for join requests,
 * members, the notice, group settings, and dissolving the group. Start binds every button to a
 * handler and fills static labels from Global.GetErrorString keys. Panels read the group state in
 * ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo and the apply list in
 * XCMJlmApplyJoinList. User actions are turned into request packets sent through
 * ClientDataManager.SendGamePacket. Selection indices, the pending icon choice, JoinType and
 * several label texts are fields shared between a panel's refresh method and its confirm handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SocialManger: MonoBehaviour {
    public UILabel m_BtnLabel1;
    public UILabel m_BtnLabel2;
    public UILabel m_BtnLabel3;
    public UILabel m_BtnLabel4;
    public UILabel m_BtnLabel5;

    //审核页面的标签
    public UILabel m_JoinSocialTitle;
    public UILabel m_NumDes;
    public UILabel m_CancelLabel;
    public UILabel m_OKLabel;

    public UILabel m_MemberSocialTitle;
    public UILabel m_Button0;
    public UILabel m_Button1;
    public UILabel m_Button2;

    public UILabel m_ChangeNoticeTitle;
    public UILabel m_InputLabel;
    public UILabel m_OK;

    public UILabel m_SocialSetTitle;
    public UILabel m_SocialIconLabel;
    public UILabel m_ChangeIconLabel;
    public UILabel m_SocialNameLable;
    public UILabel m_ChangeNameLabel;
    public UILabel m_SocialPositionLabel;
    public UILabel m_m_ChangePositionLabel;
    public UILabel m_SocialTypeLabel;
    public UILabel m_SocialLevelLabel;
    public UILabel m_changeBtn;

    public UILabel m_ChangeSocialNameTitle;
    public UILabel m_InputLabel1;
    public UILabel m_CacelLabel1;
    public UILabel m_OKLabel1;

    public UILabel m_ChangePositioNameTitle;
    public UILabel m_HuiZhangLabel;
    public UILabel m_InputHuizhang;
    public UILabel m_JingYingLabel;
    public UILabel m_InputJingYing;
    public UILabel m_HuiYuanLabel;
    public UILabel m_InputHuiYuan;
    public UILabel m_CacelLabel2;
    public UILabel m_OKLabel2;

    /// <summary>
    /// Top-level panel buttons; BtnClick parses each one's GameObject name as an integer, so they
    /// must be named "0" to "4" to match SociaMageType.
    /// </summary>
    public List<GameObject> m_Btnlist = new List<GameObject>();

    /// <summary>
    /// Values are the parsed button names from m_Btnlist, so each value must match the name of the
    /// button that opens that panel.
    /// </summary>
    enum SociaMageType
    {
        Join = 0,
        Member = 1,
        ChangeNotice = 2,
        Set = 3,//写死的，不能改 
        DisSocial = 4,
    }

    /// <summary>
    /// Set to true when the join list is requested; nothing in this class clears it.
    /// </summary>
    public bool IsClickJoinBtn = false;

    /// <summary>
    /// Instance handle used by other code; only the first instance to run Awake is stored, and
    /// later instances leave it unchanged.
    /// </summary>
    public static SocialManger Active = null;

    void Awake()
    {
        if(Active == null)
        {
            Active = this;
        }
    }

    /// <summary>
    /// Every handler is bound once here, so the Inspector must assign all the referenced button
    /// objects before the scene starts.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < m_Btnlist.Count;++i )
        {
            UIEventListener.Get(m_Btnlist[i]).onClick = BtnClick;
            
        }
        UIEventListener.Get(m_CloseJoinSocialBtn).onClick = CloseJoinSocial;
        UIEventListener.Get(m_CloseMemberSocialBtn).onClick = CloseMemberSocial;
        UIEventListener.Get(m_CloseChangeNotice).onClick = CloseChangeNotice;
        UIEventListener.Get(m_OkBtn).onClick = OKClick;
        UIEventListener.Get(m_ChangeSocialIconBtn).onClick = ChangeSocialIconClick;
        UIEventListener.Get(m_ChangeSocialSetNameBtn).onClick = ChangeSocialSetNameClick;
        UIEventListener.Get(m_ChangeSocialTypeRightBtn).onClick = ChangeSocialTypeRightClick;
        UIEventListener.Get(m_ChangeSocialTypeLeftBtn).onClick = ChangeSocialTypeLeftClick;
        UIEventListener.Get(m_CloseChangeSocialLimit).onClick = CloseChangeSocialLimit;
        //设置 
        UIEventListener.Get(m_ChangeOKBtn).onClick = ChangeSetOK;
        UIEventListener.Get(m_ChangeNameObjOK).onClick = ChangeNameOK;
        UIEventListener.Get(m_ChangeNameObjCancel).onClick = ChangeNameCancel;
        UIEventListener.Get(m_ChangePositionCancel).onClick = ChangePositionCancel;
        UIEventListener.Get(m_ChangePositionOK).onClick = ChangePositionOK;
        UIEventListener.Get(m_ChangeSocialPostionBtn).onClick = ChangeSocialPostionClick;
        UIEventListener.Get(m_CloseSocialSetBtn).onClick = CloseSocialSetClick;
        //成员管理
        UIEventListener.Get(m_ChangeHuiZhangBtn).onClick = ChangeHuiZhangClick;
        UIEventListener.Get(m_SetJingYingBtn).onClick = SetJingYingClick;
        UIEventListener.Get(m_OutMemberBtn).onClick = OutMemberClick;
        //改变权限等级
        UIEventListener.Get(m_ChangeSocialLimitRight).onClick = ChangeSocialLimitRightClick;
        UIEventListener.Get(m_ChangeSocialLimitLeft).onClick = ChangeSocialLimitLeftClick;

        UIEventListener.Get(m_CanJoinOK).onClick = CanJoinOKClick;
        UIEventListener.Get(m_Refruse).onClick = RefruseClick;

        

        m_BtnLabel1.text = Global.GetErrorString("28361");
        m_BtnLabel2.text = Global.GetErrorString("28362");
        m_BtnLabel3.text = Global.GetErrorString("28363");
        m_BtnLabel4.text = Global.GetErrorString("28364");
        m_BtnLabel5.text = Global.GetErrorString("28365");
        //审核页面
        m_JoinSocialTitle.text = Global.GetErrorString("28361");
        m_NumDes.text = Global.GetErrorString("28366");
        m_CancelLabel.text = Global.GetErrorString("28367");
        m_OKLabel.text = Global.GetErrorString("28368");

        m_MemberSocialTitle.text = Global.GetErrorString("28362");
        m_Button0.text = Global.GetErrorString("28369");
        m_Button1.text = Global.GetErrorString("28370");
        m_Button2.text = Global.GetErrorString("28371");

        m_ChangeNoticeTitle.text = Global.GetErrorString("28363");
        m_InputLabel.text = Global.GetErrorString("28372");
        m_OK.text = Global.GetErrorString("28070");

        m_SocialSetTitle.text = Global.GetErrorString("28364");
        m_SocialIconLabel.text = Global.GetErrorString("28373");
        m_ChangeIconLabel.text = Global.GetErrorString("28374");

        m_SocialNameLable.text = Global.GetErrorString("28379");
        m_ChangeNameLabel.text = Global.GetErrorString("28380");

        m_SocialPositionLabel.text = Global.GetErrorString("28375");
        m_m_ChangePositionLabel.text = Global.GetErrorString("28376");

        m_SocialTypeLabel.text = Global.GetErrorString("28377");
        m_SocialLevelLabel.text = Global.GetErrorString("28378");
        m_changeBtn.text = Global.GetErrorString("28381");

        m_ChangeSocialNameTitle.text = Global.GetErrorString("28387");
        m_InputLabel1.text = Global.GetErrorString("28388");
        m_CacelLabel1.text = Global.GetErrorString("28186");
        m_OKLabel1.text = Global.GetErrorString("28017");


        m_ChangePositioNameTitle.text = Global.GetErrorString("28389");
        m_HuiZhangLabel.text = Global.GetErrorString("28392");
        m_InputHuizhang.text = Global.GetErrorString("28390");
        m_JingYingLabel.text = Global.GetErrorString("28137") + ":";
        m_InputJingYing.text = Global.GetErrorString("28390");
        m_HuiYuanLabel.text = Global.GetErrorString("28391");
        m_InputHuiYuan.text = Global.GetErrorString("28390");
        m_CacelLabel2.text = Global.GetErrorString("28186");
        m_OKLabel2.text = Global.GetErrorString("28017");
    }

    


	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// Maps the clicked button to a panel by parsing its name: "1" opens member management and "3"
    /// opens settings. A name outside 0 to 4 matches no case and does nothing, and a non-numeric
    /// name makes int.Parse throw.
    /// </summary>
    void BtnClick(GameObject btn)
    {
        int btnIndex = int.Parse(btn.name);
        switch((SociaMageType)btnIndex)
        {
            case SociaMageType.Join:
                IsClickJoinBtn = true;
                // The Join case only sends the request for the apply list; the join panel is
                // opened by RefreshJoinSocialUI, which reads XCMJlmApplyJoinList.
                CXMJlmApplyJoinList packet = new CXMJlmApplyJoinList();
                packet.SetHeaderData();
                ClientDataManager.SendGamePacket(packet);
                break;
            case SociaMageType.Member:
                m_MemberMangerObj.SetActive(true);
                RefreshMemberSocialUI();
                break;
            case SociaMageType.ChangeNotice:
                m_ChangeNoticeObj.SetActive(true);
                break;
            case SociaMageType.Set:
                m_SocialSetObj.SetActive(true);
                RefreshSocialSet();
                break;
            case SociaMageType.DisSocial:
                {
                    // Dissolving only opens a message box of type ScoialDissolve; nothing is sent
                    // from this class for it.
                    MsgBox.Active.SetMsgBox(Global.GetErrorString("3000021"), MsgBox.MsgBoxType.ScoialDissolve);
                }
                break;
        }
    }

    //加入战队管理
    public GameObject m_JoinObj;

    public UILabel m_JoinCurrentNum;
    public UILabel m_JoinTotalNum;

    public GameObject m_CloseJoinSocialBtn;
    public TGScrollView m_JoinSocialScrollView;
    public TGGrid m_JoinSocialGrid;

    /// <summary>
    /// Loaded from Resources on first use and cached, so later refreshes reuse it.
    /// </summary>
    GameObject m_JoinPrefab;
    /// <summary>
    /// Index into XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle of the selected applicant; the
    /// accept and refuse handlers act on it.
    /// </summary>
    int m_JoinSocialCurrentIndex;

    public GameObject m_CanJoinOK;
    public GameObject m_Refruse;

    /// <summary>
    /// Resets the selection to 0 before InitGrid, so the first cell created is the one marked
    /// startsActive. The grid size comes from m_nCount, while each cell indexes m_ApplySingle.
    /// </summary>
    public void RefreshJoinSocialUI()
    {
        m_JoinObj.SetActive(true);
        m_JoinSocialCurrentIndex = 0;
        m_JoinCurrentNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum.ToString();
        m_JoinTotalNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_TotalPeopleNum.ToString();
        if (m_JoinPrefab == null)
        {
            m_JoinPrefab = (GameObject)Resources.Load("UI/Social/JoinSingleDataCell");  
        }
        m_JoinSocialGrid.InitGrid((int)XCMJlmApplyJoinList.m_ApplyList.m_nCount, CreateJoinSocialCell);    
    }

    /// <summary>
    /// The cell's name is set to its index so JoinCellClick can parse it back into
    /// m_JoinSocialCurrentIndex.
    /// </summary>
    Transform CreateJoinSocialCell(int index)
    {
        GameObject cell = Instantiate(m_JoinPrefab)as GameObject;
        cell.name = index.ToString();
        JoinSingleDataCell t_CellScript = cell.GetComponent<JoinSingleDataCell>();
        t_CellScript.m_Level.text = XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_nLevel.ToString();
        t_CellScript.m_FightValue.text = XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_nPower.ToString();
        t_CellScript.m_PlayerName.text = XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_PlayerName;
        t_CellScript.m_LoginTime.text = UIGlobal.CaculateTimeDelay(XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_nLoginTime);
        t_CellScript.m_JoinTime.text = UIGlobal.CaculateTimeDelay(XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_nApplyTime);
        // The applicant's head id selects a BaseAttributeData row, which supplies both the
        // portrait and the quality used for the frame sprite.
        BaseAttributeData temp = DataTables.GetBaseAttributeData(XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_nHeadId);
        ABLoader.setPortrait(t_CellScript.m_Icon, temp.m_HeadIcon);
        t_CellScript.m_Frame.spriteName = UIGlobal.RoleQuality((int)temp.m_Quality);
        t_CellScript.m_Left.spriteName = UIGlobal.RoleQualityLeft(XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[index].m_nAdvanceLevel);
        UIEventListener.Get(cell).onClick = JoinCellClick;  
        if(index == m_JoinSocialCurrentIndex)
        {
            t_CellScript.toggle.startsActive = true;
        }
        return cell.transform;
    }

    void CloseJoinSocial(GameObject btn)
    {
        m_JoinObj.SetActive(false);
    }

    /// <summary>
    /// Only records the selection; no packet is sent until accept or refuse is pressed.
    /// </summary>
    void JoinCellClick(GameObject btn)
    {
        int btnIndex = int.Parse(btn.name);
        m_JoinSocialCurrentIndex = btnIndex;
    }

    /// <summary>
    /// Accepts the selected applicant with m_ApplyType 1; RefruseClick sends the same packet with
    /// type 2. An empty apply list shows message "2000026" and sends nothing.
    /// </summary>
    void CanJoinOKClick(GameObject btn)
    {
        if (XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle.Count <= 0)
        {
            TextLabel.Active.getTextLabel("2000026");
            return;
        }
        CXMjlmJoinGuildHandle packet = new CXMjlmJoinGuildHandle();
        packet.m_ApplyType = 1;
        packet.m_ApplyJoinID = XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[m_JoinSocialCurrentIndex].m_nApplyID;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
        return;
    }

    void RefruseClick(GameObject btn)
    {
        if (XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle.Count <= 0)
        {
            TextLabel.Active.getTextLabel("2000026");
            return;
        }
        CXMjlmJoinGuildHandle packet = new CXMjlmJoinGuildHandle();
        packet.m_ApplyType = 2;
        packet.m_ApplyJoinID = XCMJlmApplyJoinList.m_ApplyList.m_ApplySingle[m_JoinSocialCurrentIndex].m_nApplyID;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    //成员管理
    public GameObject m_MemberMangerObj;

    public UILabel m_MemberCurrentNum;
    public UILabel m_MemberTotalNum;

    /// <summary>
    /// Compared against the cell index in CreateMemberCell to pick the cell that starts toggled;
    /// this class never assigns it, so it stays at its default of 0.
    /// </summary>
    int m_MemberCheckMarkIndex;

    public GameObject m_CloseMemberSocialBtn;
    public TGScrollView m_MemberScrollView;
    public TGGrid m_MemberGrid;

    GameObject m_MemberPrefab;

    //成员管理里的按钮
    public GameObject m_ChangeHuiZhangBtn;
    public GameObject m_SetJingYingBtn;
    public GameObject m_OutMemberBtn;

    //保存管理的成员
    List<ClientDefine.S_MemberData> m_MemberData;
    int m_MemberCurrentIndex;



    /// <summary>
    /// ClearHuiZhang must run before InitGrid, because the grid count and CreateMemberCell both
    /// read m_MemberData. The selection is then reset to 0, and m_Button1's label is set from the
    /// first entry's rank.
    /// </summary>
    public void RefreshMemberSocialUI()
    {
        if (m_MemberPrefab == null)
        {
            m_MemberPrefab = (GameObject)Resources.Load("UI/Social/MemberMangerCell");
        }
        ClearHuiZhang();       
        m_MemberGrid.InitGrid(m_MemberData.Count, CreateMemberCell);
        m_MemberCurrentIndex = 0;
        m_MemberCurrentNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum.ToString();
        m_MemberTotalNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_TotalPeopleNum.ToString();
        // Skipped when the filtered list is empty, since there is then no entry 0 to read.
        if (m_MemberData.Count > m_MemberCurrentIndex)
        {
            ClientDefine.S_MemberData t_Data = m_MemberData[m_MemberCurrentIndex];
            // Example: if the first listed member has rank type 2, m_Button1 shows key "28781";
            // with rank 3 it shows "28370", the same key Start gave it.
            if (t_Data.m_RankType == 2)
            {
                m_Button1.text = Global.GetErrorString("28781");
            }
            else
            {
                m_Button1.text = Global.GetErrorString("28370");
            }

         
        }
    }

    
    /// <summary>
    /// Allocates a fresh list on each call, so members removed on the server disappear after the
    /// next refresh. Example: ranks {1,2,3,3} give a three-entry list.
    /// </summary>
    void ClearHuiZhang()
    {
        m_MemberData = new List<ClientDefine.S_MemberData>();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count;++i )
        {
            if(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_RankType != 1)
            {
                m_MemberData.Add(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i]);
            }
        }
    }

    /// <summary>
    /// Index is a position in m_MemberData, and the cell is named with it so MemberCellClick can
    /// recover the entry.
    /// </summary>
    Transform CreateMemberCell(int Index)
    {
        ClientDefine.S_MemberData t_Data = m_MemberData[Index];

        GameObject cell = Instantiate(m_MemberPrefab)as GameObject;
        cell.name = Index.ToString();
        MemberMangerCell t_CellScript = cell.GetComponent<MemberMangerCell>();
        t_CellScript.m_Left.spriteName = UIGlobal.RoleQualityLeft(t_Data.m_nAdvanceLevel);
        BaseAttributeData temp = DataTables.GetBaseAttributeData(t_Data.m_HeroTableID);
        ABLoader.setPortrait(t_CellScript.m_Icon,temp.m_HeadIcon);
        t_CellScript.m_Frame.spriteName = UIGlobal.RoleQuality((int)temp.m_Quality);
        t_CellScript.m_PlayerName.text = t_Data.m_TeamName;
        t_CellScript.m_GuildPosition.text = t_Data.m_Position;
        t_CellScript.m_ActivityNum.text = t_Data.m_nTodayEnliven.ToString();
        t_CellScript.m_LoginTime.text = UIGlobal.CaculateTimeDelay(t_Data.m_nLoginTime);
        UIEventListener.Get(cell).onClick = MemberCellClick;
        t_CellScript.m_Level.text = t_Data.m_HeroLevel.ToString();
        if(Index== m_MemberCheckMarkIndex)
        {
            t_CellScript.toggle.startsActive = true;
        }
        return cell.transform;
    }

    /// <summary>
    /// Keeps m_Button1's label in step with the selected member's rank, using the same rule as
    /// RefreshMemberSocialUI, so the button always reflects the current selection.
    /// </summary>
    void MemberCellClick(GameObject btn)
    {
        int btnIndex = int.Parse(btn.name);
        m_MemberCurrentIndex = btnIndex;
        ClientDefine.S_MemberData t_Data = m_MemberData[m_MemberCurrentIndex];
        if(t_Data.m_RankType == 2)
        {
            m_Button1.text = Global.GetErrorString("28781");
        }
        else
        {
            m_Button1.text = Global.GetErrorString("28370");
        }
    }

    public void CloseMemberSocial(GameObject btn)
    {
        m_MemberMangerObj.SetActive(false);
    }

    /// <summary>
    /// The guard returns when nothing can be selected, e.g. an empty list gives index 0 &gt;= Count
    /// 0. Choosing the local player (same guid) shows message "2000016" instead of sending the
    /// transfer.
    /// </summary>
    void ChangeHuiZhangClick(GameObject btn)
    {
        if(m_MemberCurrentIndex>= m_MemberData.Count)
        {
            return;
        }
        ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        ClientDefine.S_MemberData temp = m_MemberData[m_MemberCurrentIndex];
        if(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid != temp.m_nPlayerID)
        {
            CXMjlmGivePresident packet = new CXMjlmGivePresident();
            packet.m_PlayerID = temp.m_nPlayerID;
            packet.SetHeaderData();
            ClientDataManager.SendGamePacket(packet);
        }
        else
        {
            TextLabel.Active.getTextLabel("2000016");
        }
       
    }

    /// <summary>
    /// Toggles the selected member between rank types 3 and 2 by requesting the other one. Example:
    /// a rank-3 member is sent with m_RankType 2. Any other rank shows message "2000017".
    /// </summary>
    void SetJingYingClick(GameObject btn)
    {
        if (m_MemberCurrentIndex >= m_MemberData.Count)
        {
            return;
        }
        ClientDefine.S_MemberData selectData = m_MemberData[m_MemberCurrentIndex];
        if (selectData.m_RankType == 3)
        {
            CXMjlmGuildAppointPos packet = new CXMjlmGuildAppointPos();
            packet.m_PlayerID = selectData.m_nPlayerID;
            packet.m_RankType = 2;
            packet.SetHeaderData();
            ClientDataManager.SendGamePacket(packet);
        }
        else if(selectData.m_RankType == 2)
        {
            CXMjlmGuildAppointPos packet = new CXMjlmGuildAppointPos();
            packet.m_PlayerID = selectData.m_nPlayerID;
            packet.m_RankType = 3;
            packet.SetHeaderData();
            ClientDataManager.SendGamePacket(packet);
        }
        else
        {
            TextLabel.Active.getTextLabel("2000017");
        }
    }

    /// <summary>
    /// Expels the selected member unless it is the local player, who gets message "2000018"; the
    /// guard at the top covers an empty list.
    /// </summary>
    void OutMemberClick(GameObject btn)
    {
        if (m_MemberCurrentIndex >= m_MemberData.Count)
        {
            return;
        }
        ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        ClientDefine.S_MemberData temp = m_MemberData[m_MemberCurrentIndex];
        if (playerInfo.m_guid != temp.m_nPlayerID)
        {
            CXMjlmExpelMember packet = new CXMjlmExpelMember();
            packet.m_PlayerID = temp.m_nPlayerID;
            packet.SetHeaderData();
            ClientDataManager.SendGamePacket(packet);
        }
        else
        {
            TextLabel.Active.getTextLabel("2000018");
        }
    }

    //修改公告
    public GameObject m_ChangeNoticeObj;
    public UIInput m_ChangeNotice;
    public GameObject m_OkBtn;
    public GameObject m_CloseChangeNotice;

    void RefreshChangeNoticeUI()
    {
    }

    /// <summary>
    /// The notice is sent as UTF-8 bytes with a trailing NUL, and the size field counts that NUL
    /// too. Example: "abc" gives 4 bytes; one CJK character takes 3 bytes, so "队" gives 4 as well.
    /// </summary>
    void OKClick(GameObject btn)
    {
        CXMjlmGUildDesc packet = new CXMjlmGUildDesc();
        packet.m_Des = UTF8Encoding.UTF8.GetBytes(m_ChangeNotice.value + "\0");
        packet.m_DesSize = (byte)packet.m_Des.Length;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet); 
    }

    void CloseChangeNotice(GameObject btn)
    {
        m_ChangeNoticeObj.SetActive(false);
    }

    //战队设定
    public GameObject m_SocialSetObj;
    public GameObject m_CloseSocialSetBtn;
    public UITexture m_SocialSetShade;
    public UITexture m_SocialSetPic;
    public GameObject m_ChangeSocialIconBtn;
    public UILabel m_ChangeSocialSetName;
    public GameObject m_ChangeSocialSetNameBtn;
    public UILabel m_HuiZhang;
    public UILabel m_JingYing;
    public UILabel m_HuiYuan;
    public GameObject m_ChangeSocialPostionBtn;
    public UILabel m_ChangeSocialType;
    public GameObject m_ChangeSocialTypeRightBtn;
    public GameObject m_ChangeSocialTypeLeftBtn;
    public UILabel m_ChangeLevelLimit;
    public GameObject m_ChangeSocialLimitRight;
    public GameObject m_ChangeSocialLimitLeft;
    public GameObject m_CloseChangeSocialLimit;

    [HideInInspector]
    public int JoinType = 0;

    /// <summary>
    /// Indices into ChangeSocialIcon.Active.m_ChangePic and m_ChangeShade, set by SetSocialManger
    /// and used by ChangeSetOK only while m_IsChangeSocialIcon is true.
    /// </summary>
    int m_PicCurrentIndex;
    int m_ShadeCurrentIndex;

    /// <summary>
    /// Icon names currently previewed; RefreshSocialSet sets them from the saved IDs and
    /// SetSocialManger from a new selection.
    /// </summary>
    public string m_SocialShade = string.Empty;
    public string m_SocialPic = string.Empty;
    //战队修改设定
    //修改战队ICON
    public GameObject m_ChangeIconObj;
    /// <summary>
    /// Marks that SetSocialManger has chosen new icons; ChangeSetOK sends those icons and then
    /// clears the flag, and otherwise sends the saved IDs.
    /// </summary>
    public bool m_IsChangeSocialIcon;
    public GameObject m_ChangeOKBtn;
    //修改名称
    public GameObject m_ChangeNameObj;
    public GameObject m_ChangeNameObjOK;
    public GameObject m_ChangeNameObjCancel;
    public UIInput m_InputChangeName;
    public UILabel m_Cost;

    //修改职位
    public GameObject m_ChangePositionObj;
    public UIInput m_ChangeHuizhangInput;
    public UIInput m_ChangeJingYingInput;
    public UIInput m_ChangeHuiYuanInput;
    public GameObject m_ChangePositionOK;
    public GameObject m_ChangePositionCancel;
    public UILabel m_PositionCost;

    /// <summary>
    /// Copies the saved settings into the panel. The name, rank-name and level labels set here are
    /// what ChangeSetOK later reads back and sends.
    /// </summary>
    public void RefreshSocialSet()
    {
        GuildIconData PicData = DataTables.GetGuildIconData(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_PicID);
        GuildIconData ShaderData = DataTables.GetGuildIconData(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_ShadeID);
        ABLoader.setGuildIcon(m_SocialSetShade, ShaderData.m_Icon);
        ABLoader.setGuildIcon(m_SocialSetPic, PicData.m_Icon);
        m_SocialPic = PicData.m_Icon;
        m_SocialShade = ShaderData.m_Icon;
        m_ChangeSocialSetName.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildName;
        m_HuiZhang.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhang;
        m_JingYing.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildJingYing;
        m_HuiYuan.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuan;
        // Only join types 1 to 3 are mapped; any other value leaves both the label and JoinType as
        // they were before this call.
        if(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_JoinType == 1)
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000015");
            JoinType = 1;
        }
        else if(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_JoinType == 2)
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000016");
            JoinType = 2;
        }
        else if(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_JoinType == 3)
        {   
            m_ChangeSocialType.text = Global.GetErrorString("3000017");
            JoinType = 3;
        }
        // The level limit is kept only as label text; the plus, minus and confirm handlers all
        // parse it back from here.
        m_ChangeLevelLimit.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_LimitLevel.ToString(); 
    }

    void CloseSocialSetClick(GameObject btn)
    {
        m_SocialSetObj.SetActive(false);
    }

    void RefreshSocialLimitLevelUI()
    {
    }

    void CloseChangeSocialLimit(GameObject btn)
    {
    }

    // 修改战队ICon
    void ChangeSocialIconClick(GameObject btn)
    {
        m_ChangeIconObj.SetActive(true);
        // ChangeSocialIcon is reached through its static Active instance, so it must already exist
        // when the icon panel is opened.
        ChangeSocialIcon.Active.RefreshUI();
    }

    //修改战队名称
    void ChangeSocialSetNameClick(GameObject btn)
    { 
        m_ChangeNameObj.SetActive(true);
        // Only shows the rename cost; the request is sent from ChangeNameOK.
        m_Cost.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildChangeNameCost.ToString();

    }

    /// <summary>
    /// Cycles forward 1 → 2 → 3 → 1. Any value outside 1 to 2, including 0 or 3, goes to 1.
    /// </summary>
    void ChangeSocialTypeRightClick(GameObject btn)
    {
        
        if(JoinType == 1)
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000016");
            JoinType = 2;
        }
        else if(JoinType == 2)
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000017");
            JoinType = 3;
        }
        else
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000015");
            JoinType = 1;
        }
    }

    /// <summary>
    /// Cycles backward 1 → 3 → 2 → 1. Here the final else covers 3 and any other value, which go to
    /// 2.
    /// </summary>
    void ChangeSocialTypeLeftClick(GameObject btn)
    {
        if (JoinType == 1)
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000017");
            JoinType = 3;
        }
        else if (JoinType == 2)
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000015");
            JoinType = 1;
        }
        else
        {
            m_ChangeSocialType.text = Global.GetErrorString("3000016");
            JoinType = 2;
        }
    }
    //加level
    void ChangeSocialLimitRightClick(GameObject btn)
    {
        // Capped at 90: 45 becomes 46, while 90 or more is written back unchanged.
        int temp = int.Parse(m_ChangeLevelLimit.text);
        if(temp >= 90)
        {

        }
        else
        {
            temp ++;
        }
        m_ChangeLevelLimit.text = temp.ToString();
    }
    //减level
    void ChangeSocialLimitLeftClick(GameObject btn)
    {
        // Floor of 1: at 1 or below it returns without touching the label, and 5 becomes 4.
        int temp = int.Parse(m_ChangeLevelLimit.text);
        if (temp <= 1)
        {
            return ;
        }
        else
        {
            temp--;
        }
        m_ChangeLevelLimit.text = temp.ToString();
    }

    void CloseSocialSet(GameObject btn)
    {
        m_SocialSetObj.SetActive(false);
    }

    void ChangeSocialPostionClick(GameObject btn)
    {
        m_ChangePositionObj.SetActive(true);
        // Only shows the rank-rename cost; the request is sent from ChangePositionOK.
        m_PositionCost.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildChangeRankNameCost.ToString();
    }

    /// <summary>
    /// Called with indices into ChangeSocialIcon.Active's shade and picture lists. It previews the
    /// chosen icons and sets m_IsChangeSocialIcon, so the next ChangeSetOK sends these choices
    /// instead of the saved IDs.
    /// </summary>
    public void SetSocialManger(int ShadeCurrentIndex,int PicCurrentIndex)
    {
        m_IsChangeSocialIcon = true;
        m_PicCurrentIndex = PicCurrentIndex;
        m_ShadeCurrentIndex = ShadeCurrentIndex;
        m_SocialShade = ChangeSocialIcon.Active.m_ChangeShade[ShadeCurrentIndex].m_IconName;
        m_SocialPic = ChangeSocialIcon.Active.m_ChangePic[PicCurrentIndex].m_IconName;
        ABLoader.setGuildIcon(m_SocialSetShade, ChangeSocialIcon.Active.m_ChangeShade[ShadeCurrentIndex].m_IconName);
        ABLoader.setGuildIcon(m_SocialSetPic, ChangeSocialIcon.Active.m_ChangePic[PicCurrentIndex].m_IconName);
    }

    /// <summary>
    /// Sends the full settings change (modify type 3) only when the level label parses to 1 to 90.
    /// Above 90 shows message "2000028", and 0 or below shows "2000029".
    /// </summary>
    void ChangeSetOK(GameObject btn)
    {
        string temp = m_ChangeLevelLimit.text;
       
        if(int.Parse(temp) > 90)
        {
            TextLabel.Active.getTextLabel("2000028");
            return;
        }
        if (int.Parse(temp) <= 0)
        {
            TextLabel.Active.getTextLabel("2000029");
            return;
        }
        CXMjlmChangeGuildInfo packet = new CXMjlmChangeGuildInfo();
        packet.m_ModifyType = (byte)3;
        // The flag is cleared after use, so a later confirm without a new icon choice sends the
        // saved IDs again.
        if(m_IsChangeSocialIcon)
        {
            packet.m_PicID = (short)ChangeSocialIcon.Active.m_ChangePic[m_PicCurrentIndex].m_ID;
            packet.m_ShadeID = (short)ChangeSocialIcon.Active.m_ChangeShade[m_ShadeCurrentIndex].m_ID;
            m_IsChangeSocialIcon = false;
        }
        else
        {
            packet.m_PicID = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_PicID;
            packet.m_ShadeID = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_ShadeID;
        }
        //加入方式
        if(JoinType == 1)
        {
            packet.JoinType = 1;
        }
        else if(JoinType == 2)
        {
            packet.JoinType = 2;
        }
        else if(JoinType == 3)
        {
            packet.JoinType = 3;
        }
        packet.LimitLevel = (short)int.Parse(m_ChangeLevelLimit.text);
        // Name and rank names come from the panel's labels, which in this class only
        // RefreshSocialSet writes, so they resend the saved values. Each field is NUL-terminated,
        // and its size includes the NUL.
        packet.m_GuildName = UTF8Encoding.UTF8.GetBytes(m_ChangeSocialSetName.text + "\0");
        packet.m_GuildNameSize = (byte)packet.m_GuildName.Length;
        packet.m_ChangeHuiZhang = UTF8Encoding.UTF8.GetBytes(m_HuiZhang.text + "\0");
        packet.m_ChangeHuiZhangSize = (byte)packet.m_ChangeHuiZhang.Length;
        packet.m_ChangeJingYing = UTF8Encoding.UTF8.GetBytes(m_JingYing.text + "\0");
        packet.m_ChangJingYingSize = (byte)packet.m_ChangeJingYing.Length;
        packet.m_ChangeHuiYuan = UTF8Encoding.UTF8.GetBytes(m_HuiYuan.text + "\0");
        packet.m_ChangeHuiYuanSize = (byte)packet.m_ChangeHuiYuan.Length;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
        // The settings panel is closed right after sending, without waiting for any reply.
        m_SocialSetObj.SetActive(false);
    }

    /// <summary>
    /// Modify type 1 renames the group. The other numeric fields are zeroed and each unused string
    /// is a single NUL byte, so its size is 1. The rename panel stays open after sending.
    /// </summary>
    void ChangeNameOK(GameObject btn)
    {
        CXMjlmChangeGuildInfo packet = new CXMjlmChangeGuildInfo();
        packet.m_ModifyType = (byte)1;
        packet.m_PicID = 0;
        packet.m_ShadeID = 0;
        packet.JoinType = 0;
        packet.LimitLevel = 0;
        packet.m_GuildName = UTF8Encoding.UTF8.GetBytes(m_InputChangeName.value + "\0");
        packet.m_GuildNameSize = (byte)packet.m_GuildName.Length;
        packet.m_ChangeHuiZhang = UTF8Encoding.UTF8.GetBytes("\0");
        packet.m_ChangeHuiZhangSize = (byte)packet.m_ChangeHuiZhang.Length;
        packet.m_ChangeJingYing = UTF8Encoding.UTF8.GetBytes("\0");
        packet.m_ChangJingYingSize = (byte)packet.m_ChangeJingYing.Length;
        packet.m_ChangeHuiYuan = UTF8Encoding.UTF8.GetBytes("\0");
        packet.m_ChangeHuiYuanSize = (byte)packet.m_ChangeHuiYuan.Length;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    void ChangeNameCancel(GameObject btn)
    {
        m_ChangeNameObj.SetActive(false);
    }

    /// <summary>
    /// Modify type 2 renames the three ranks, and all three inputs must be non-empty or message
    /// "28247" is shown. The unused guild name is sent as a lone NUL with size 1.
    /// </summary>
    void ChangePositionOK(GameObject btn)
    {
        if (m_ChangeHuizhangInput.value == string.Empty || m_ChangeJingYingInput.value == string.Empty || m_ChangeHuiYuanInput.value == string.Empty)
        {
            TextLabel.Active.getTextLabel("28247");
            return;
        }
        CXMjlmChangeGuildInfo packet = new CXMjlmChangeGuildInfo();
        packet.m_ModifyType = (byte)2;
        packet.m_PicID = 0;
        packet.m_ShadeID = 0;
        packet.JoinType = 0;
        packet.LimitLevel = 0;
        packet.m_GuildName = UTF8Encoding.UTF8.GetBytes("\0");
        packet.m_GuildNameSize = (byte)packet.m_GuildName.Length;
        packet.m_ChangeHuiZhang = UTF8Encoding.UTF8.GetBytes(m_ChangeHuizhangInput.value + "\0");
        packet.m_ChangeHuiZhangSize = (byte)packet.m_ChangeHuiZhang.Length;
        packet.m_ChangeJingYing = UTF8Encoding.UTF8.GetBytes(m_ChangeJingYingInput.value + "\0");
        packet.m_ChangJingYingSize = (byte)packet.m_ChangeJingYing.Length;
        packet.m_ChangeHuiYuan = UTF8Encoding.UTF8.GetBytes(m_ChangeHuiYuanInput.value + "\0");
        packet.m_ChangeHuiYuanSize = (byte)packet.m_ChangeHuiYuan.Length;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    void ChangePositionCancel(GameObject btn)
    {
        m_ChangePositionObj.SetActive(false);
    }
}
