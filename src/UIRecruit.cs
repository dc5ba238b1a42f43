/*
 * Drives the hero recruit and training screen. Heroes available at the player's team level are
 * filtered by the selected weapon tab, sorted into four groups and shown as a grid of icons. The
 * selected hero's 3D model, stats and recruit or training cost fill a detail panel. Start and tab
 * clicks go through ChooseWeaponType, which rebuilds the data list in UpdateRoleList, creates the
 * icons in InstanceRoleList, selects a highlighted hero and refreshes the panel through
 * updateRoleDataCoroutine. The data list m_recruitRoleList and the icon list m_recruitRole are
 * both read with the same m_currRoleIndex. The button sends a recruit or train packet, and the
 * public On, Fail and Limited methods update the screen for a given table id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataTable;

#region 列表中的某个角色
/// <summary>
/// Screen component. The first instance to wake becomes UIRecruit.Active, which
/// checkShouldShowNewWeaponTypePrompt uses to set the tab red points.
/// </summary>
public class UIRecruit : MonoBehaviour {

    /// <summary>
    /// Per-hero entry holding the table rows (bData, heroData), the player's role or one built by
    /// CreateNewRole when the hero is not owned, and the recruited flag. Entries made in
    /// InstanceRoleList also hold the grid item and its child widgets.
    /// </summary>
    public class RoleIcon
    {
        public GameObject panel;
        public UITexture headIcon;
        public UISprite professionIcon;
        /// <summary>
        /// Child label of the grid item that shows the recruited or not-recruited text; it is
        /// hidden when an unowned hero's requirement is met.
        /// </summary>
        public GameObject recruited;
        /// <summary>
        /// Red-point marker on the grid item, shown when the hero can be trained or recruited with
        /// the items held.
        /// </summary>
        public GameObject newPrompt;
        public BaseAttributeData bData;
        /// <summary>
        /// For unowned heroes this holds the object from CreateNewRole, so stats and fight value
        /// can still be computed.
        /// </summary>
        public ClientDefine.S_Role roleData;
        public HeroData heroData;
        /// <summary>
        /// True only when GetRoleByTableID found the hero among the player's roles.
        /// </summary>
        public bool IsRecruited;
        public UISprite m_qualityBox;
    }
    #endregion
    #region 变量
    public UISprite m_ProfessionIcon;
    public UILabel m_RoleName;
    public UILabel m_FightValue;
    public UILabel m_RoleExplain;
    public GameObject m_AttackIcon;
    public GameObject m_AttackValueList;
    public GameObject m_PhyDefValueList;
    public GameObject m_MagicDefValueList;
    /// <summary>
    /// Cost area with the item icon and the held/needed count; it is swapped for m_LimitedPanel
    /// when no next training row exists.
    /// </summary>
    public GameObject m_NeedPanel;
    /// <summary>
    /// Heading of the requirement area: bonus text for owned heroes, limit text for unowned ones.
    /// </summary>
    public UILabel m_RequireDesc;
    /// <summary>
    /// Shows the training bonus for owned heroes and the level or instance requirement for unowned
    /// ones.
    /// </summary>
    public UILabel m_NeedTeamLevel;
    public UITexture m_NeedPointIcon;
    /// <summary>
    /// Held / needed count of the activation item, in green markup when enough is held and red
    /// otherwise.
    /// </summary>
    public UILabel m_NeedPoint;
    public GameObject m_LimitedPanel;
    public UILabel m_LimitedDes;

    /// <summary>
    /// Spawn parent for the 3D model. Awake overwrites the inspector value with the scene object it
    /// finds by name.
    /// </summary>
    public Transform m_RolePos;
    /// <summary>
    /// Hero model currently shown. UIRecruitLoadRole creates it, and it is destroyed before each
    /// reload.
    /// </summary>
    GameObject m_role;
    public GameObject m_Recruit;
    public UILabel m_RecruitLabel;
    public GameObject m_BackButton;
    public UIScrollView m_ScrollView;
    public UIGrid m_RoleGrid;
    public GameObject m_WarriorNewContent;
    public GameObject m_RangerNewContent;
    public GameObject m_SwordmanNewContent;
    public GameObject m_MageNewContent;
    public GameObject m_TrainSuccess;
    /// <summary>
    /// Tab buttons. Each object name must be WeaponType followed by the tab number, because
    /// ChooseWeaponType, ClickWeaponType and RefreshWeaponTypeNewMark parse that number with
    /// int.Parse.
    /// </summary>
    public List<GameObject> m_WeaponTypeList = new List<GameObject>();

    /// <summary>
    /// Formatted stat strings that OnTrainRole fills before a training request is sent.
    /// </summary>
    public List<string> m_OldValueNum = new List<string>();
    /// <summary>
    /// Growth strings at the current and the next training level, filled by RefreshAttrGrowth for
    /// the preview.
    /// </summary>
    public List<string> m_OldAttrGrowth = new List<string>();
    public List<string> m_NextAttrGrowth = new List<string>();

    /// <summary>
    /// Passed to UITrainSuccess; updateRoleDataCoroutine sets it to a hero table id or to
    /// m_myTabID.
    /// </summary>
    public int m_CurrentIndex = 0;
    /// <summary>
    /// Scratch flag shared across loops. It is set per hero while sorting heroes into groups, then
    /// read by the red-point toggle in InstanceRoleList and by MyRefresh, so after a loop it holds
    /// the last hero's value.
    /// </summary>
    public bool IsRedPrompt = false;
    /// <summary>
    /// Set to true whenever a hero lands in a highlighted group; this class never sets it back to
    /// false.
    /// </summary>
    public bool IsMyRedPrompt = false;
    /// <summary>
    /// Data list for the current tab in display order: trainable owned heroes, recruitable unowned
    /// heroes, other owned heroes, other unowned heroes, each group sorted by fight value, highest
    /// first.
    /// </summary>
    public List<RoleIcon> m_recruitRoleList = new List<RoleIcon>();
    /// <summary>
    /// Owned heroes holding enough activation items for the next training row.
    /// </summary>
    public List<RoleIcon> m_RecruitedBringUpRole = new List<RoleIcon>();
    /// <summary>
    /// Owned heroes without enough items, or with no next training row.
    /// </summary>
    public List<RoleIcon> m_RecruitNoBringUpRole = new List<RoleIcon>();
    /// <summary>
    /// Unowned heroes whose team level limit is met and whose activation items are held.
    /// </summary>
    public List<RoleIcon> m_NoRecruitedBringUpRole = new List<RoleIcon>();
    /// <summary>
    /// All other unowned heroes, including every hero without a team level limit.
    /// </summary>
    public List<RoleIcon> m_NoRecruitNoBringUpRole = new List<RoleIcon>();
    /// <summary>
    /// Highlighted heroes from UpdateRoleList, owned ones first; MyRefresh selects the first of
    /// them.
    /// </summary>
    List<RoleIcon> MyheroDataList = new List<RoleIcon>();
    /// <summary>
    /// Icon list built by InstanceRoleList together with the grid items; it is indexed with
    /// m_currRoleIndex alongside m_recruitRoleList.
    /// </summary>
    public List<RoleIcon> m_recruitRole = new List<RoleIcon>();
    /// <summary>
    /// Index into both lists. It can equal the list count when the tab has no heroes, a case that
    /// updateRoleDataCoroutine and RecruitRole check for.
    /// </summary>
    public int m_currRoleIndex = 0;
    public int m_currWeaponType = 0;
    /// <summary>
    /// Seconds since the last idle pose; Update plays a pose when this reaches ShowTime.
    /// </summary>
    protected float m_timer = 0.0f;
    protected float ShowTime = 5f;
    /// <summary>
    /// Table id of the model being loaded or shown; -1 lets UIRecruitLoadRole load any hero.
    /// </summary>
    int currentRoleID = -1;

    // Mark
    public UILabel m_Require;
    public UILabel m_RoleListName;
    public UILabel m_RecruitLabel1;
    public UILabel m_RecruitLabel2;
    public UILabel m_RecruitLabel3;
    public UILabel m_RecruitLabel4;
    public UILabel m_BackLabel;
    public UILabel m_FightLabel;
    public GameObject m_ZheDang;

    /// <summary>
    /// Table id of the selected hero. It is also set when a recruit or train packet is sent.
    /// </summary>
    public int m_myTabID;
    public GameObject m_PreviewObj;
    public GameObject m_previewBtn;
    /// <summary>
    /// True when no growth row exists for the next training level. The button then opens the item
    /// source instead of sending a packet.
    /// </summary>
    public bool m_IsTrainMaxLevel;

    /// <summary>
    /// Scratch flag that checkShouldShowNewWeaponTypePrompt reuses for each hero.
    /// </summary>
    bool IsRecruited = false;
    bool myResult = false;
    /// <summary>
    /// Load coroutine that is running, kept so a new selection can stop it before starting another.
    /// </summary>
    System.Collections.IEnumerator _currentloadRoleCoroutine = null;

    #endregion
    #region 加载对象
    /// <summary>
    /// Static handle, set only by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static UIRecruit Active = null;
    /// <summary>
    /// Wires the button handlers and delays the tutorial step by 0.1 seconds through Invoke. The
    /// actor position is looked up by scene object name, so a scene without that object fails here.
    /// </summary>
    void Awake()
    {
        if (Active == null) Active = this;
        m_RolePos = GameObject.Find("ShowScene_ActorPos").transform;
        UIEventListener.Get(m_Recruit).onClick = RecruitRole;
        foreach (GameObject item in m_WeaponTypeList)
        {
            UIEventListener.Get(item).onClick = ClickWeaponType;
        }
        UIEventListener.Get(m_BackButton).onClick = BackMainCity;
        this.Invoke("tutorial", 0.1f);
        LoadScene.disableLoadingListener();
    }
    /// <summary>
    /// Called once, through Invoke from Awake.
    /// </summary>
    void tutorial()
    {
        TutorialManager.showStep(213);
    }
    /// <summary>
    /// Chooses the first tab and hero that carry a new mark. Tab 1 and index 0 are passed by ref to
    /// GetFirstNewMark, which may replace them.
    /// </summary>
    void Start()
    {
        ClientDataManager.CurrNewPlayerData.ReadNewMarkRecruit();
        int weaponType = 1;
        int roleIndex = 0;
        this.RefreshWeaponTypeNewMark();
        ClientDataManager.CurrNewPlayerData.GetFirstNewMark(ref weaponType, ref roleIndex);
        this.ChooseWeaponType(weaponType, roleIndex);
        // Fades out the background music over one second.
        GlobalFunction.GetSoundManager().StopBGM(1f);
        // Reopens the item-drop panel after a return from a battle that was started from this
        // screen.
        StartCoroutine(RecoverItemDropPanel());

        // Sets the red points on the four tabs; the return value is not used here.
        checkShouldShowNewWeaponTypePrompt();

        // Label texts are localized strings looked up by id.
        m_Require.text = Global.GetErrorString("28058");
        m_RoleListName.text = Global.GetErrorString("28059");
        m_RecruitLabel1.text = Global.GetErrorString("28060");
        m_RecruitLabel2.text = Global.GetErrorString("28061");
        m_RecruitLabel3.text = Global.GetErrorString("28063");
        m_RecruitLabel4.text = Global.GetErrorString("28062");
        m_BackLabel.text = Global.GetErrorString("28064");
        m_FightLabel.text = Global.GetErrorString("27985") + ":";
    }
    #endregion
    #region 10S时角色待机
    /// <summary>
    /// Idle animation timer. After ShowTime seconds the shown model plays StayShow and the next
    /// interval is drawn between 10 and 20 seconds. The first interval is 5 seconds, and
    /// UIRecruitLoadRole resets it to 5 to 10 seconds after each load.
    /// </summary>
    void Update()
    {
        m_timer += Time.deltaTime;
        if( m_timer >= ShowTime )
        {
            if (m_role != null)
            {
                m_role.GetComponent<Actor>().StayShow();
            }
            m_timer = 0.0f;
            ShowTime = Random.Range(10f, 20f);
        }
    }
    #endregion
     #region 加载列表
    /// <summary>
    /// Selects a tab: the chosen tab is scaled up and the others are greyed. It stores the tab and
    /// hero index, rebuilds the lists, selects the first highlighted hero and refreshes the panel.
    /// UpdateRoleList and MyRefresh also start panel refreshes, so several refresh coroutines may
    /// run, and each load stops the previous one through initRoleLoadingParameters.
    /// </summary>
    void ChooseWeaponType( int weaponType, int roleIndex)
    {
        // Tab 2 completes tutorial step 213, the step that Awake shows through tutorial().
        if (weaponType == 2) { TutorialManager.finishStep(213, true); }

        foreach (GameObject weaponTypeObj in m_WeaponTypeList)
        {
            // Tab number taken from the object name, e.g. WeaponType3 gives 3.
            int tempWeaponType = int.Parse(weaponTypeObj.name.Replace("WeaponType",string.Empty));
            if (tempWeaponType == weaponType)
            {
                weaponTypeObj.GetComponent<TweenScale>().PlayForward();
                weaponTypeObj.GetComponent<UIButton>().defaultColor = Color.white;
                weaponTypeObj.transform.FindChild("NewContent").GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                weaponTypeObj.GetComponent<TweenScale>().PlayReverse();
                weaponTypeObj.GetComponent<UIButton>().defaultColor = Color.grey;
                weaponTypeObj.transform.FindChild("NewContent").GetComponent<UISprite>().color = Color.grey;
            }
        }
        // Must be set before UpdateRoleList, which filters heroes by m_currWeaponType.
        m_currWeaponType = weaponType;
        m_currRoleIndex = roleIndex;
        UpdateRoleList();
        MyRefresh();
        UpdateRoleData(true);
    }
    /// <summary>
    /// Fills m_OldAttrGrowth and m_NextAttrGrowth for the selected hero; m_currRoleIndex must lie
    /// within m_recruitRoleList.
    /// </summary>
    public void RefreshAttrGrowth()
    {
        GetOldAttrGrowthValue(m_recruitRoleList[m_currRoleIndex].bData.m_ID);
        GetNextAttrGrowthValue(m_recruitRoleList[m_currRoleIndex].bData.m_ID);
    }
    //加载角色列表
    public void UpdateRoleList()
    {
        // Rebuilds m_recruitRoleList for the current tab. It clears the grid and the groups, then
        // takes every hero available at the team level whose weapon type matches. It sorts each
        // group by fight value, joins the groups in order, creates the icons and refreshes the
        // panel. The RoleIcon objects made here are data only; the visible items come from
        // InstanceRoleList.
        List<Transform> childList = m_RoleGrid.GetChildList();
        foreach (Transform tran in childList)
        {
            Destroy(tran.gameObject);
        }
        m_recruitRoleList.Clear();
        m_RecruitedBringUpRole.Clear();
        m_RecruitNoBringUpRole.Clear();
        m_NoRecruitedBringUpRole.Clear();
        m_NoRecruitNoBringUpRole.Clear();

        List<HeroData> availableHeroDataList = new List<HeroData>();
        int currTeamLevel = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        // Fills the list by ref with the heroes available at the current team level.
        DataTables.GetAvailableHeroDataList(currTeamLevel, ref availableHeroDataList);
        MyheroDataList.Clear();
        foreach (HeroData heroData in availableHeroDataList)
        {
            IsRedPrompt = false;
            RoleIcon roleIcon = new RoleIcon();
            roleIcon.heroData = heroData;
            roleIcon.bData = DataTables.GetBaseAttributeData(heroData.m_ID);
            // Heroes of other weapon types are skipped before any item lookup.
            if (roleIcon.bData.m_WeaponType != m_currWeaponType) continue;

            // Here panel is the loaded prefab asset itself, not an instance; InstanceRoleList
            // creates the grid items later.
            roleIcon.panel = (GameObject)Resources.Load("UI/Recruit/RecruitItem");

            UIEventListener.Get(roleIcon.panel).onClick = ClickRoleIcon;
            // Null means the player does not own this hero.
            roleIcon.roleData = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(heroData.m_ID);

            if (roleIcon.roleData == null)
            {
                // Unowned heroes get a role object so their fight value can be computed for
                // sorting.
                roleIcon.roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(heroData.m_ID, 1);
                roleIcon.IsRecruited = false;
            }
            else
            {
                roleIcon.IsRecruited = true;
            }
            ClientDefine.S_Role role = null;
            if (roleIcon.IsRecruited)
            {
                //已经招募
                role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(roleIcon.bData.m_ID);
                // Growth row key for the next training level: table id times 100, plus training
                // level, plus 1. For example, hero 12 at training level 2 gives 1203. The code
                // treats a null row as maximum training level.
                int growthLevel =(int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
                if (growthData != null)
                {
                    int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                    // The hero is highlighted when the held count of the row's activation item
                    // reaches the needed count.
                    if (haveItemNum >= growthData.m_ActiveItemNum)
                    {
                        IsRedPrompt = true;
                        IsMyRedPrompt = true;
                        this.m_RecruitedBringUpRole.Add(roleIcon);
                    }
                    else
                    {
                        IsRedPrompt = false;

                        m_RecruitNoBringUpRole.Add(roleIcon);
                    }
                }
                else
                {
                    IsRedPrompt = false;
                    m_RecruitNoBringUpRole.Add(roleIcon);
                }
            }
            else
            {
                // A hero that is not owned and has no team level limit (an instance limit or none)
                // goes with the other heroes that are not owned and not highlighted.
                if (roleIcon.heroData.m_TeamLvLimited > 0)
                {
                    //未开启
                    int needItemHaveNum = ClientDataManager.CurrNewPlayerData.GetItemNum(heroData.m_ActiveItem);
                    // Highlighted only when the team level limit is met and enough activation
                    // items are held. For example, limit 20 at team level 19 stays in the plain
                    // group whatever the items.
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= roleIcon.heroData.m_TeamLvLimited &&
                        needItemHaveNum >= heroData.m_ActiveItemNum)
                    {
                        IsRedPrompt = true;
                        IsMyRedPrompt = true;
                        this.m_NoRecruitedBringUpRole.Add(roleIcon);
                    }
                    else
                    {
                        IsRedPrompt = false;
                        this.m_NoRecruitNoBringUpRole.Add(roleIcon);
                    }
                }
                else
                {
                    this.m_NoRecruitNoBringUpRole.Add(roleIcon);
                }
            }
        }
        // Both highlighted groups are sorted before being copied into MyheroDataList, so its first
        // entry is the strongest trainable owned hero, or else the strongest recruitable one.
        SortByIsRecruitedRoleFightValue(m_RecruitedBringUpRole);
        SortByNoRecruitedRoleFightValue(m_NoRecruitedBringUpRole);
        MyheroDataList.AddRange(m_RecruitedBringUpRole);
        MyheroDataList.AddRange(m_NoRecruitedBringUpRole);
        SortByIsRecruitedRoleFightValue(m_RecruitedBringUpRole);
        SortByNoRecruitedRoleFightValue(m_NoRecruitedBringUpRole);
        SortByIsRecruitedRoleFightValue(this.m_RecruitNoBringUpRole);
        SortByNoRecruitedRoleFightValue(this.m_NoRecruitNoBringUpRole);
        // The order of joining sets the display order and the index each grid item gets.
        m_recruitRoleList.AddRange(m_RecruitedBringUpRole);
        m_recruitRoleList.AddRange(m_NoRecruitedBringUpRole);
        m_recruitRoleList.AddRange(m_RecruitNoBringUpRole);
        m_recruitRoleList.AddRange(m_NoRecruitNoBringUpRole);
        // InstanceRoleList sorts the entries of m_recruitRoleList into groups again and fills
        // m_recruitRole, so both lists are built from the same heroes.
        InstanceRoleList();
        UpdateRoleData(true);
        // Requests a grid relayout; MoveScrollBar scrolls after a 0.1 second wait.
        this.m_RoleGrid.repositionNow = true;
        this.m_ScrollView.ResetPosition();
        StartCoroutine(MoveScrollBar());
    }
    /// <summary>
    /// Creates a grid item for each entry of m_recruitRoleList, named RecruitItem plus its index so
    /// ClickRoleIcon can map a click back to m_currRoleIndex. It loads head icons asynchronously
    /// and sets the quality, profession, recruited label and red point. It then sorts the new
    /// entries into the same four groups and joins them into m_recruitRole in the same group order
    /// as UpdateRoleList.
    /// </summary>
    void InstanceRoleList()
    {

        //实例化
        List<Transform> childList = m_RoleGrid.GetChildList();
        // Destroy takes effect at the end of the frame, so the old items stay in the grid's child
        // list until then.
        foreach (Transform tran in childList)
        {
            Destroy(tran.gameObject);
        }
        int currTeamLevel = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        m_recruitRole.Clear();
        m_RecruitedBringUpRole.Clear();
        m_RecruitNoBringUpRole.Clear();
        m_NoRecruitedBringUpRole.Clear();
        m_NoRecruitNoBringUpRole.Clear();

        //实例化
        for (int i = 0; i < m_recruitRoleList.Count; i++)
        {
            RoleIcon roleIcon = new RoleIcon();
            HeroData heroData = m_recruitRoleList[i].heroData;
            roleIcon.bData = m_recruitRoleList[i].bData;
            roleIcon.heroData = heroData;
            roleIcon.panel = NGUITools.AddChild(m_RoleGrid.gameObject, (GameObject)Resources.Load("UI/Recruit/RecruitItem"));
            roleIcon.panel.name = "RecruitItem" + i;
            UIEventListener.Get(roleIcon.panel).onClick = ClickRoleIcon;
            roleIcon.headIcon = roleIcon.panel.transform.FindChild("HeadIcon").GetComponent<UITexture>();
            roleIcon.professionIcon = roleIcon.panel.transform.FindChild("WeaponIcon").GetComponent<UISprite>();
            roleIcon.m_qualityBox = roleIcon.panel.transform.FindChild("qualityBox").GetComponent<UISprite>();

            ABLoader loader = new ABLoader();
            // The head icon arrives later; the callback sets the texture on the UITexture passed
            // as the last argument.
            StartCoroutine(loader.loadRecruitHeadIcon(heroData.m_ID.ToString(), (ABLoader l, UITexture tex) => { tex.mainTexture = l.loadedTexture; }, roleIcon.headIcon));
            roleIcon.m_qualityBox.spriteName = UIGlobal.GetRecruitRoleQuality(roleIcon.bData.m_Quality);
            roleIcon.professionIcon.spriteName = UIGlobal.GetProfessionIcon(roleIcon.bData.m_WeaponType);

            roleIcon.recruited = roleIcon.panel.transform.FindChild("Recruited").gameObject;
            this.myResult = false;
            roleIcon.newPrompt = roleIcon.panel.transform.FindChild("NewContent").gameObject;
            // Owned heroes show the recruited label. Unowned heroes hide it when the team level
            // limit is met, the instance limit has been cleared, or neither limit is set;
            // otherwise the label shows the not-recruited text.
            roleIcon.roleData = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(heroData.m_ID);
            //判断是否在开启列表
            if (roleIcon.roleData == null)
            {
                //如果在开启列表且没有显示
                if ((roleIcon.heroData.m_TeamLvLimited > 0 && currTeamLevel >= roleIcon.heroData.m_TeamLvLimited) ||
                    (roleIcon.heroData.m_InstanceIDLimited > 0 && ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited)) ||
                    (roleIcon.heroData.m_TeamLvLimited == 0 && roleIcon.heroData.m_InstanceIDLimited == 0))
                {
                    NGUITools.SetActive(roleIcon.recruited, false);
                }
                else
                {
                    roleIcon.recruited.GetComponent<UILabel>().text = Global.GetErrorString("NotRecruited");
                }
                // The role object for the unowned hero is made after the label is chosen.
                roleIcon.roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(heroData.m_ID, 1);
                roleIcon.IsRecruited = false;
            }
            else
            {
                roleIcon.recruited.GetComponent<UILabel>().text = Global.GetErrorString("Recruited");
                roleIcon.IsRecruited = true;
            }
            ClientDefine.S_Role role = null;
            if (roleIcon.IsRecruited)
            {
                //已经招募
                role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(roleIcon.bData.m_ID);

                // Same next-row key as in UpdateRoleList: table id times 100, plus training level,
                // plus 1.
                int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
                if (growthData != null)
                {
                    int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                    if (haveItemNum >= growthData.m_ActiveItemNum)
                    {
                        IsRedPrompt = true;
                        IsMyRedPrompt = true;
                        m_RecruitedBringUpRole.Add(roleIcon);
                    }
                    else
                    {
                        IsRedPrompt = false;
                        m_RecruitNoBringUpRole.Add(roleIcon);
                    }
                }
                else
                {
                    IsRedPrompt = false;
                    m_RecruitNoBringUpRole.Add(roleIcon);
                }
            }
            else
            {
                // An unowned hero with only an instance limit, or with no limit, always goes to
                // the plain group, even when it is recruitable.
                if (roleIcon.heroData.m_TeamLvLimited > 0)
                {
                    //未开启
                    int needItemHaveNum = ClientDataManager.CurrNewPlayerData.GetItemNum(heroData.m_ActiveItem);
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= roleIcon.heroData.m_TeamLvLimited &&
                        needItemHaveNum >= heroData.m_ActiveItemNum)
                    {
                        IsRedPrompt = true;
                        IsMyRedPrompt = true;
                        m_NoRecruitedBringUpRole.Add(roleIcon);
                    }
                    else
                    {
                        IsRedPrompt = false;
                        m_NoRecruitNoBringUpRole.Add(roleIcon);
                    }
                }
                else
                {
                    IsRedPrompt = false;
                    m_NoRecruitNoBringUpRole.Add(roleIcon);
                }
            }

            // IsRedPrompt was just set by this hero's branch above, so the marker follows this
            // hero's group.
            if (IsRedPrompt)
            {
                NGUITools.SetActive(roleIcon.newPrompt, true);
            }
            else
            {
                NGUITools.SetActive(roleIcon.newPrompt, false);
            }
        }

        // While sorting unowned heroes, fight values are recomputed and written into their role
        // objects.
        SortByIsRecruitedRoleFightValue(m_RecruitedBringUpRole);
        SortByNoRecruitedRoleFightValue(m_NoRecruitedBringUpRole);
        SortByIsRecruitedRoleFightValue(m_RecruitNoBringUpRole);
        SortByNoRecruitedRoleFightValue(m_NoRecruitNoBringUpRole);
        m_recruitRole.AddRange(m_RecruitedBringUpRole);
        m_recruitRole.AddRange(m_NoRecruitedBringUpRole);
        m_recruitRole.AddRange(m_RecruitNoBringUpRole);
        m_recruitRole.AddRange(m_NoRecruitNoBringUpRole);
    }
    /// <summary>
    /// Sorts in place by roleData.m_fightValue, highest first, by repeated adjacent swaps from the
    /// end of the list. Only strictly greater values swap, so equal values keep their order. The
    /// nested i and j loops repeat the pass n*n times for n entries; for example, 4 entries give 16
    /// passes of 3 comparisons. Lists with 0 or 1 entry are left unchanged.
    /// </summary>
    public void SortByIsRecruitedRoleFightValue(List<RoleIcon> role)
    {
        for (int i = 0; i < role.Count; i++)
        {
            if (role.Count >= 2)
            {
                for (int j = 0; j < role.Count; j++)
                {
                    RoleIcon vkey;
                    for (int x = role.Count - 1; x > 0; x--)
                    {
                        if (role[x].roleData.m_fightValue > role[x - 1].roleData.m_fightValue)
                        {
                            vkey = role[x];
                            role[x] = role[x - 1];
                            role[x - 1] = vkey;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same descending order as SortByIsRecruitedRoleFightValue. Before each comparison it replaces
    /// both roles' m_fightValue with CountActorFightValue_ShowScene, so it also overwrites stored
    /// fight values. A list with one entry runs no comparison and keeps its stored value.
    /// </summary>
    public void SortByNoRecruitedRoleFightValue(List<RoleIcon> role)
    {
        for (int i = 0; i < role.Count; i++)
        {
            for (int j = 0; j < role.Count; j++)
            {
                RoleIcon vkey;
                for (int x = role.Count - 1; x > 0; x--)
                {
                    role[x].roleData.m_fightValue = UIGlobal.CountActorFightValue_ShowScene(role[x].roleData);
                    role[x - 1].roleData.m_fightValue = UIGlobal.CountActorFightValue_ShowScene(role[x - 1].roleData);
                    if (role[x].roleData.m_fightValue > role[x - 1].roleData.m_fightValue)
                    {
                        vkey = role[x];
                        role[x] = role[x - 1];
                        role[x - 1] = vkey;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works out, for each tab, whether any hero can be trained or recruited with the items held.
    /// It uses the same tests as the highlighted groups in UpdateRoleList, but over all available
    /// heroes, not only the current tab. Weapon type 1 sets the warrior flag, 2 ranger, 3 mage and
    /// 4 swordman. The flags go to Active's tab red points when an instance is active, and the
    /// result is true if any flag is set.
    /// </summary>
    public bool checkShouldShowNewWeaponTypePrompt()
    {
        bool shouldShowWarrior = false;
        bool shouldShowRanger = false;
        bool shouldShowSwordman = false;
        bool shouldShowMage = false;

        List<HeroData> availableHeroDataList = new List<HeroData>();
        int currTeamLevel = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        DataTables.GetAvailableHeroDataList(currTeamLevel, ref availableHeroDataList);
        

        foreach (HeroData heroData in availableHeroDataList)
        {
           
            BaseAttributeData bData = DataTables.GetBaseAttributeData(heroData.m_ID);


            ClientDefine.S_Role role2 = null;
            role2 = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(heroData.m_ID);

            // Sets the class field, not a local.
            if (role2 == null)
            {
                IsRecruited = false;
            }
            else
            {
                IsRecruited = true;
            }

             
            #region 
            ClientDefine.S_Role role = null;
             if (bData.m_WeaponType == 1)
             {
                 if (IsRecruited)
                 {
                     //已经招募
                     role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(bData.m_ID);
                     // Next training row key, same formula as in UpdateRoleList.
                     int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                     HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
                     if (growthData != null)
                     {
                         int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                         if (haveItemNum >= growthData.m_ActiveItemNum)
                         {
                             shouldShowWarrior = true;
                         }

                     }
                 }
                 else
                 {
                     // Unowned heroes without a team level limit never raise a flag here.
                     if (heroData.m_TeamLvLimited > 0)
                     {
                         //未开启
                         int needItemHaveNum = ClientDataManager.CurrNewPlayerData.GetItemNum(heroData.m_ActiveItem);
                         if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= heroData.m_TeamLvLimited &&
                             needItemHaveNum >= heroData.m_ActiveItemNum)
                         {
                             shouldShowWarrior = true;
                         }

                     }
                 }

             }
             else if (bData.m_WeaponType == 2)
             {
                 if (IsRecruited)
                 {
                     //已经招募
                     role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(bData.m_ID);
                     int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                     HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
                     if (growthData != null)
                     {
                         int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                         if (haveItemNum >= growthData.m_ActiveItemNum)
                         {
                             shouldShowRanger = true;
                         }

                     }
                 }
                 else
                 {
                     if (heroData.m_TeamLvLimited > 0)
                     {
                         //未开启
                         int needItemHaveNum = ClientDataManager.CurrNewPlayerData.GetItemNum(heroData.m_ActiveItem);
                         if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= heroData.m_TeamLvLimited &&
                             needItemHaveNum >= heroData.m_ActiveItemNum)
                         {
                             shouldShowRanger = true;
                         }

                     }
                 }
             }
             else if (bData.m_WeaponType == 3)
             {
                 if (IsRecruited)
                 {
                     //已经招募
                     role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(bData.m_ID);
                     int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                     HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
                     if (growthData != null)
                     {
                         int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                         if (haveItemNum >= growthData.m_ActiveItemNum)
                         {
                             shouldShowMage = true;
                         }

                     }
                 }
                 else
                 {
                     if (heroData.m_TeamLvLimited > 0)
                     {
                         //未开启
                         int needItemHaveNum = ClientDataManager.CurrNewPlayerData.GetItemNum(heroData.m_ActiveItem);
                         if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= heroData.m_TeamLvLimited &&
                             needItemHaveNum >= heroData.m_ActiveItemNum)
                         {
                             shouldShowMage = true;
                         }

                     }
                 }
             }
             else if (bData.m_WeaponType == 4)
             {
                 if (IsRecruited)
                 {
                     //已经招募
                     role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(bData.m_ID);
                     int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                     HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
                     if (growthData != null)
                     {
                         int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                         if (haveItemNum >= growthData.m_ActiveItemNum)
                         {
                             shouldShowSwordman = true;
                         }

                     }
                 }
                 else
                 {
                     if (heroData.m_TeamLvLimited > 0)
                     {
                         //未开启
                         int needItemHaveNum = ClientDataManager.CurrNewPlayerData.GetItemNum(heroData.m_ActiveItem);
                         if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= heroData.m_TeamLvLimited &&
                             needItemHaveNum >= heroData.m_ActiveItemNum)
                         {
                             shouldShowSwordman = true;
                         }

                     }
                 }
             }
             #endregion
        }

        // Uses the static Active, so the red points land on the first screen that woke even when
        // this runs on another instance.
        if (Active != null)
        {
            Active.setRedPoints(shouldShowWarrior, shouldShowRanger, shouldShowSwordman, shouldShowMage);
        }

        return (shouldShowWarrior || shouldShowRanger || shouldShowSwordman || shouldShowMage);

    }

    /// <summary>
    /// Shows or hides each tab's red point. Null references are skipped, so any marker may be left
    /// unassigned.
    /// </summary>
    public void setRedPoints(bool shouldShowWarrior, bool shouldShowRanger, bool shouldShowSwordman, bool shouldShowMage)
    {
        if (m_WarriorNewContent != null)
        {
            m_WarriorNewContent.SetActive(shouldShowWarrior);
        }
        if (m_RangerNewContent != null)
        {
            m_RangerNewContent.SetActive(shouldShowRanger);
        }
        if (m_SwordmanNewContent != null)
        {
            m_SwordmanNewContent.SetActive(shouldShowSwordman);
        }
        if (m_MageNewContent != null)
        {
            m_MageNewContent.SetActive(shouldShowMage);
        }
    }

    /// <summary>
    /// Public entry that rebuilds the list for the current tab. Unlike ChooseWeaponType it does not
    /// call MyRefresh, so the selected index is kept.
    /// </summary>
    public void myRefresh()
    {
        UpdateRoleList(); 
    }
    
    /// <summary>
    /// Shows the training success panel after a one second delay.
    /// </summary>
    public void ShowTrainSuccess(ClientDefine.S_Role role)
    {
        StartCoroutine(ShowTrainSuccessActive(1f, role));
    }
    /// <summary>
    /// Keeps m_ZheDang active during the delay. It then shows m_TrainSuccess centred, fills it with
    /// m_CurrentIndex and the role, and plays its scale tween forward.
    /// </summary>
    IEnumerator ShowTrainSuccessActive(float Delay, ClientDefine.S_Role role)
    {
        TutorialManager.finishStep(1182);
     
        m_ZheDang.SetActive(true);
        yield return new WaitForSeconds(Delay);
        m_ZheDang.SetActive(false);
        m_TrainSuccess.SetActive(true);
        m_TrainSuccess.transform.localPosition = Vector3.zero;
        UITrainSuccess m_trainSuccess = m_TrainSuccess.GetComponent<UITrainSuccess>();
        m_trainSuccess.RefreshUI(m_CurrentIndex,role);
        m_trainSuccess.m_MainTweenScale.enabled = true;
        m_trainSuccess.m_MainTweenScale.PlayForward();
        m_trainSuccess.BlackBack.SetActive(true);
    }
    /// <summary>
    /// After 0.1 seconds, resets the scroll view that is the grid's parent. When the selected index
    /// is 4 or more it also sets the vertical scrollbar value to 1; for example, index 5 moves the
    /// bar and index 2 only resets.
    /// </summary>
    IEnumerator MoveScrollBar()
    {
        yield return new WaitForSeconds(0.1f);
        UIScrollView scrollview = this.m_RoleGrid.transform.parent.GetComponent<UIScrollView>();

        if (this.m_currRoleIndex >= 4)
        {
            scrollview.ResetPosition();
            scrollview.verticalScrollBar.value = 1f;
        }
        else
        {
            scrollview.ResetPosition();
        }
    }
    /// <summary>
    /// When UpdateRoleList found highlighted heroes, selects the first of them. Its index in
    /// m_recruitRoleList becomes m_currRoleIndex, the grid item at that index in m_recruitRole is
    /// toggled on, then the panel refreshes and the list scrolls. Nothing happens when no hero is
    /// highlighted.
    /// </summary>
    private void MyRefresh()
    {
        if (MyheroDataList.Count != 0)
        {
            // IndexOf gives -1 when the entry is absent; the IsRedPrompt branch skips the
            // selection in that case.
            int i = m_recruitRoleList.IndexOf(MyheroDataList[0]);

            // IsRedPrompt here holds the value left by the last hero that InstanceRoleList sorted
            // into a group.
            if (IsRedPrompt == true)
            {
                for (int j = 0; j < MyheroDataList.Count; j++)
                    {
                        if (i >= 0)
                        {
                            m_recruitRole[i].panel.GetComponent<UIToggle>().value = true;
                            m_currRoleIndex = i;
                            UpdateRoleData(true);
                        }
                     
                    }
                
            }
            else
            {                   
                 m_recruitRole[i].panel.GetComponent<UIToggle>().value = true;
                 m_currRoleIndex = i;
                 UpdateRoleData(true);
            }
            StartCoroutine(MoveScrollBar());
        }
    }
    #endregion
    #region 点击武器类型选项卡
    /// <summary>
    /// Clicking the current tab does nothing; any other tab is chosen with hero index 0.
    /// </summary>
    void ClickWeaponType(GameObject weaponType)
    {
        int tempWeaponType = int.Parse(weaponType.name.Replace("WeaponType", string.Empty));
        if (tempWeaponType == m_currWeaponType) return;
        ChooseWeaponType(tempWeaponType, 0);
    }
    #endregion
    #region 点击角色图标
    /// <summary>
    /// Maps a grid item back to its index from the RecruitItem name, e.g. RecruitItem3 gives 3,
    /// then refreshes the panel with a model reload. Clicking the selected hero does nothing, and
    /// index 1 finishes tutorial step 214.
    /// </summary>
    void ClickRoleIcon(GameObject roleIcon)
    {
        int roleIndex = int.Parse(roleIcon.name.Replace("RecruitItem",string.Empty));
        if (roleIndex == m_currRoleIndex) return;
        if (roleIndex == 1) { TutorialManager.finishStep(214, true); }
        m_currRoleIndex = roleIndex;
        UpdateRoleData(true);
    }
    #endregion
    #region 刷新角色区域
    /// <summary>
    /// Stops the running load coroutine and resets currentRoleID to -1, so the next
    /// UIRecruitLoadRole loads even the same hero again.
    /// </summary>
    void initRoleLoadingParameters()
    {
        if (_currentloadRoleCoroutine != null)
        {
            StopCoroutine(_currentloadRoleCoroutine);
        }
        this.currentRoleID = -1;
    }
    /// <summary>
    /// Refreshes the detail panel for m_currRoleIndex. When the tab has no heroes it clears the
    /// panel. Otherwise it marks the hero seen, toggles its grid item and fills in the requirement
    /// or training cost. It reloads the model when refreshRole is set, then shows name, fight
    /// value, description and the attack and defence values.
    /// </summary>
    System.Collections.IEnumerator updateRoleDataCoroutine(bool refreshRole)
    {
        FxPool.enteredRecruit();
       
        // An index equal to the count means the tab is empty (e.g. count 0, index 0). The old
        // model and the show scene are cleared and a message is shown.
        if (m_currRoleIndex >= m_recruitRoleList.Count)
        {
            if (refreshRole)
            {
                yield return StartCoroutine(UnLoadRole());
                if (ShowScene.Active)
                {
                    ShowScene.Active.ClearShowScene();
                }
            }
            m_RoleName.text = string.Empty;
            m_RoleExplain.text = string.Empty;
            m_FightValue.text = string.Empty;
            // The profession icon still shows the empty tab's type.
            m_ProfessionIcon.spriteName = UIGlobal.GetProfessionIcon(m_currWeaponType);
            NGUITools.SetActive(m_LimitedPanel, false);
            NGUITools.SetActive(m_NeedPanel, false);
            NGUITools.SetActive(m_Recruit, false);
            TextLabel.Active.getTextLabel("WeaponTypeNoHero");
            yield break;
        }

        // Clears the hero's new mark, then refreshes the tab marks.
        ClientDataManager.CurrNewPlayerData.ClickNewMarkRecruit(m_recruitRoleList[m_currRoleIndex].bData.m_ID);
        this.RefreshWeaponTypeNewMark();

        var roleIcon = m_recruitRole[m_currRoleIndex];
        // Selects the grid item at the same index in m_recruitRole.
        roleIcon.panel.GetComponent<UIToggle>().value = true;

        // Only the last pass's assignment remains. m_CurrentIndex becomes the selected hero id
        // when the last entry has that id, and m_myTabID otherwise.
        for (int i = 0; i < m_recruitRoleList.Count; i++)
        {
            if (m_recruitRoleList[i].bData.m_ID == m_recruitRoleList[m_currRoleIndex].bData.m_ID)
            {
                m_CurrentIndex = roleIcon.bData.m_ID;
            }
            else
            {
                m_CurrentIndex = m_myTabID;
            }
        }
        if (roleIcon.bData != null)
        {
            ClientDefine.S_Role role = null;
            if (roleIcon.IsRecruited)
            {
                //已经招募
                m_previewBtn.SetActive(true);
                role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(roleIcon.bData.m_ID);
                m_RequireDesc.text = Global.GetErrorString("3000111");
                // Shows the bonus after the next training, 30 percent per level: training level 2
                // gives +90%.
                m_NeedTeamLevel.text = "+" + 30 * ((short)role.m_trainLevel + 1) + "%";
                NGUITools.SetActive(m_Recruit, true);
                m_RecruitLabel.text = Global.GetErrorString("3000112");

                // Row for the next training level. A null row is treated as maximum level, which
                // switches to m_LimitedPanel and sets m_IsTrainMaxLevel.
                int nextLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                HeroGrowthData nextGrowthData = DataTables.GetHeroGrowthData(nextLevel);
                if (nextGrowthData != null)
                {
                    NGUITools.SetActive(m_LimitedPanel, false);
                    NGUITools.SetActive(m_NeedPanel, true);
                    ItemData itemData = DataTables.GetItemData(nextGrowthData.m_ActiveItemID);
                    if (itemData != null)
                    {
                        ABLoader.setItemIcon(m_NeedPointIcon, itemData.m_Icon);
                        int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(nextGrowthData.m_ActiveItemID);
                        // The held count is green when enough is held and red otherwise; red also
                        // changes the button text.
                        if (haveItemNum >= nextGrowthData.m_ActiveItemNum)
                        {
                            m_NeedPoint.text = "[00FF00]" + haveItemNum.ToString() + "[-] / " + nextGrowthData.m_ActiveItemNum.ToString();
                        }
                        else
                        {
                            m_NeedPoint.text = "[FF0000]" + haveItemNum.ToString() + "[-] / " + nextGrowthData.m_ActiveItemNum.ToString();
                            m_RecruitLabel.text = Global.GetErrorString("28269");
                        }
                        m_IsTrainMaxLevel = false;
                    }
                }
                else
                {
                    NGUITools.SetActive(m_NeedPanel, false);
                    NGUITools.SetActive(m_LimitedPanel, true);
                    m_LimitedDes.text = "[4FADFF]" + Global.GetErrorString("TrainHeroMaxLevel") + ":[-][00FF00]" + role.m_trainLevel.ToString() + "[-]";
                    NGUITools.SetActive(m_Recruit, true);
                    m_RecruitLabel.text = Global.GetErrorString("28269");
                    m_IsTrainMaxLevel = true;
                }
            }
            else
            {
                m_previewBtn.SetActive(false);
                NGUITools.SetActive(m_LimitedPanel, false);
                NGUITools.SetActive(m_NeedPanel, true);
                role = roleIcon.roleData;
                // With both limits set, the first unmet one is shown, team level before instance.
                // When both are met, only the level text is set in green and m_RequireDesc keeps
                // its previous text.
                if (roleIcon.heroData.m_TeamLvLimited > 0 && roleIcon.heroData.m_InstanceIDLimited > 0)
                {
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < roleIcon.heroData.m_TeamLvLimited)
                    {
                        m_RequireDesc.text = Global.GetErrorString("3000113");
                        m_NeedTeamLevel.text = "[FF0000]" + "等级" + roleIcon.heroData.m_TeamLvLimited.ToString() + "[-]";
                    }
                    else if (!ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited))
                    {
                        m_RequireDesc.text = Global.GetErrorString("3000114");
                        string instanceName = Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName);
                        m_NeedTeamLevel.text = "[FF0000]" + instanceName + "[-]";
                    }
                    else if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= roleIcon.heroData.m_TeamLvLimited)
                    {
                        m_NeedTeamLevel.text = "[00FF00]" + "等级" + roleIcon.heroData.m_TeamLvLimited.ToString() + "[-]";
                    }
                    m_IsTrainMaxLevel = false;
                }
                else if (roleIcon.heroData.m_TeamLvLimited > 0)
                {
                    //未开启
                    m_RequireDesc.text = Global.GetErrorString("3000113");
                    // The string template is formatted with the level limit; which template is
                    // used depends on whether that level has been reached.
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= roleIcon.heroData.m_TeamLvLimited)
                    {
                        m_NeedTeamLevel.text = string.Format(Global.GetErrorString("3000115"), roleIcon.heroData.m_TeamLvLimited.ToString());
                    }
                    else
                    {
                        m_NeedTeamLevel.text = string.Format(Global.GetErrorString("3000116"), roleIcon.heroData.m_TeamLvLimited.ToString());
                    }
                    m_IsTrainMaxLevel = false;
                }
                else if (roleIcon.heroData.m_InstanceIDLimited > 0)
                {
                    m_RequireDesc.text = Global.GetErrorString("3000113");
                    if (ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited))
                    {
                        string instanceName = Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName);
                        m_NeedTeamLevel.text = "[00FF00]" + instanceName + "[-]";
                    }
                    else
                    {
                        string instanceName = Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName);
                        m_NeedTeamLevel.text = "[FF0000]" + instanceName + "[-]";
                    }
                    m_IsTrainMaxLevel = false;
                }
                // The button stays visible for unowned heroes; the cost check below only changes
                // its text.
                NGUITools.SetActive(m_Recruit, true);
                m_RecruitLabel.text = Global.GetErrorString("3000117");
                // Activation item of the hero. If there is no item row, the held/needed count is
                // left as it was.
                ItemData itemData = DataTables.GetItemData(roleIcon.heroData.m_ActiveItem);
                if (itemData != null)
                {
                    ABLoader.setItemIcon(m_NeedPointIcon, itemData.m_Icon);
                    int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(roleIcon.heroData.m_ActiveItem);
                    if (haveItemNum >= roleIcon.heroData.m_ActiveItemNum)
                    {
                        m_NeedPoint.text = "[00FF00]" + haveItemNum.ToString() + "[-] / " + roleIcon.heroData.m_ActiveItemNum.ToString();
                    }
                    else
                    {
                        m_NeedPoint.text = "[FF0000]" + haveItemNum.ToString() + "[-] / " + roleIcon.heroData.m_ActiveItemNum.ToString();
                        m_RecruitLabel.text = Global.GetErrorString("28269");
                    }
                }
            }
            // m_myTabID comes from m_recruitRoleList, while roleIcon comes from m_recruitRole at
            // the same index; if their ids differ, a model reload is forced.
            m_myTabID = m_recruitRoleList[m_currRoleIndex].bData.m_ID;
            if (roleIcon.bData.m_ID != m_myTabID)
            {
                refreshRole = true;
            }
            // Reload order: destroy the old model, stop any earlier load, load the new model and
            // wait for it, then refresh the show scene for the hero.
            if (refreshRole)
            {
                yield return StartCoroutine(UnLoadRole());
                this.initRoleLoadingParameters();
                this._currentloadRoleCoroutine = UIRecruitLoadRole(roleIcon);
                yield return StartCoroutine(this._currentloadRoleCoroutine);

                if (ShowScene.Active)
                {
                    StartCoroutine(ShowScene.Active.RefreshShowScene(roleIcon.heroData));
                }
            }
            m_ProfessionIcon.spriteName = roleIcon.professionIcon.spriteName;
            m_RoleName.text = Global.colorQuality(roleIcon.bData.m_Quality) + Global.GetString(roleIcon.bData.m_Name);
            if (roleIcon.IsRecruited) 
            { 
                // Owned heroes show their stored fight value; unowned ones show a value computed
                // from the built role object.
                m_FightValue.text = role.m_fightValue.ToString(); 
            }
            else 
            {
                m_FightValue.text = UIGlobal.CountActorFightValue_ShowScene(role).ToString(); 
            }
            
            m_RoleExplain.text = Global.GetString(roleIcon.bData.m_Desc);
            float phyAttack = 0f;
            float magicAttack = 0f;
            float phyDefence = 0f;
            float magicDefence = 0f;
            // Row for the current training level, without the +1; for example, hero 12 at training
            // level 2 gives 1202. Without a row, the hero table's base values are shown.
            int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel;
            HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
            if (growthData == null)
            {
                phyAttack = roleIcon.heroData.m_PhyAttack;
                magicAttack = roleIcon.heroData.m_MagicAttack;
                phyDefence = roleIcon.heroData.m_PhyDefence;
                magicDefence = roleIcon.heroData.m_MagicDefence;
            }
            else
            {
                phyAttack = growthData.m_PhyAttack;
                magicAttack = growthData.m_MagicAttack;
                phyDefence = growthData.m_PhyDefence;
                magicDefence = growthData.m_MagicDefence;
            }
            // Weapon type 3 shows the magic attack icon and the magic attack value.
            if (roleIcon.bData.m_WeaponType == 3)
            {
                m_AttackIcon.GetComponent<UISprite>().spriteName = "MagicAttackIcon";
                // Both the current value and the hero's base value are passed for display.
                UIGlobal.SetValueListColor(m_AttackValueList, magicAttack, roleIcon.heroData.m_MagicAttack);
            }
            else
            {
                m_AttackIcon.GetComponent<UISprite>().spriteName = "PhyAttackIcon";
                UIGlobal.SetValueListColor(m_AttackValueList, phyAttack, roleIcon.heroData.m_PhyAttack);
            }
            UIGlobal.SetValueListColor(m_PhyDefValueList, phyDefence, roleIcon.heroData.m_PhyDefence);
            UIGlobal.SetValueListColor(m_MagicDefValueList, magicDefence, roleIcon.heroData.m_MagicDefence);
        }
    }

    /// <summary>
    /// Refreshes one grid entry and the panel for the hero with table id Id. For an owned hero it
    /// uses myroledata instead of looking the role up. It follows updateRoleDataCoroutine, but also
    /// updates the entry's recruited label and red point, and starts the unload and load coroutines
    /// without waiting for them. Id must match an entry of m_recruitRole, because the search result
    /// is used directly.
    /// </summary>
    public void RefreshOneData(bool refreshRole, int Id, ClientDefine.S_Role myroledata)
    {
        RoleIcon roleIcon = null;
        // When ids repeat, the last match wins.
        for (int i = 0; i < m_recruitRole.Count; i++)
        {
            if (m_recruitRole[i].bData.m_ID == Id)
            {
                roleIcon = m_recruitRole[i];
            }
        }

        int currTeamLevel = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        if (roleIcon.roleData == null)
        {
            //如果在开启列表且没有显示
            if ((roleIcon.heroData.m_TeamLvLimited > 0 && currTeamLevel >= roleIcon.heroData.m_TeamLvLimited) ||
                (roleIcon.heroData.m_InstanceIDLimited > 0 && ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited)) ||
                (roleIcon.heroData.m_TeamLvLimited == 0 && roleIcon.heroData.m_InstanceIDLimited == 0))
            {
                NGUITools.SetActive(roleIcon.recruited, false);
            }
            else
            {
                roleIcon.recruited.GetComponent<UILabel>().text = Global.GetErrorString("NotRecruited");
            }
            roleIcon.roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(roleIcon.heroData.m_ID, 1);
            roleIcon.IsRecruited = false;
            NGUITools.SetActive(roleIcon.recruited, false);
        }
        else
        {
            roleIcon.recruited.GetComponent<UILabel>().text = Global.GetErrorString("Recruited");
            roleIcon.IsRecruited = true;
            NGUITools.SetActive(roleIcon.recruited, true);
        }
        if (roleIcon.bData != null)
        {
            ClientDefine.S_Role role = null;
            if (roleIcon.IsRecruited)
            {
                //已经招募
                m_previewBtn.SetActive(true);

                // Uses the role data from the caller rather than the player data lookup.
                role = myroledata;

                m_RequireDesc.text = Global.GetErrorString("3000111");
                m_NeedTeamLevel.text = "+" + 30 * ((short)role.m_trainLevel + 1) + "%";
                NGUITools.SetActive(m_Recruit, true);
                m_RecruitLabel.text = Global.GetErrorString("3000112");

                int nextLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
                HeroGrowthData nextGrowthData = DataTables.GetHeroGrowthData(nextLevel);
                if (nextGrowthData != null)
                {
                    NGUITools.SetActive(m_LimitedPanel, false);
                    NGUITools.SetActive(m_NeedPanel, true);
                    ItemData itemData = DataTables.GetItemData(nextGrowthData.m_ActiveItemID);
                    if (itemData != null)
                    {
                        ABLoader.setItemIcon(m_NeedPointIcon, itemData.m_Icon);
                        int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(nextGrowthData.m_ActiveItemID);
                        if (haveItemNum >= nextGrowthData.m_ActiveItemNum)
                        {
                            // IsRedPrompt here decides the entry's red point below; enough items
                            // for the next row turn it on.
                            IsRedPrompt = true;
                            m_NeedPoint.text = "[00FF00]" + haveItemNum.ToString() + "[-] / " + nextGrowthData.m_ActiveItemNum.ToString();
                          
                        }
                        else
                        {
                            IsRedPrompt = false;
                            m_NeedPoint.text = "[FF0000]" + haveItemNum.ToString() + "[-] / " + nextGrowthData.m_ActiveItemNum.ToString();
                            m_RecruitLabel.text = Global.GetErrorString("28269");
                        }
                        m_IsTrainMaxLevel = false;
                    }
                }
                else
                {
                    IsRedPrompt = false;
                    NGUITools.SetActive(m_NeedPanel, false);
                    NGUITools.SetActive(m_LimitedPanel, true);
                    m_LimitedDes.text = "[4FADFF]" + Global.GetErrorString("TrainHeroMaxLevel") + ":[-][00FF00]" + role.m_trainLevel.ToString() + "[-]";
                    NGUITools.SetActive(m_Recruit, true);
                    m_RecruitLabel.text = Global.GetErrorString("28269");
                    m_IsTrainMaxLevel = true;
                }
            }
            else
            {
                m_previewBtn.SetActive(false);
                NGUITools.SetActive(m_LimitedPanel, false);
                NGUITools.SetActive(m_NeedPanel, true);
                role = roleIcon.roleData;
                if (roleIcon.heroData.m_TeamLvLimited > 0 && roleIcon.heroData.m_InstanceIDLimited > 0)
                {
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < roleIcon.heroData.m_TeamLvLimited)
                    {
                        // With both limits set, an unmet team level turns the red point off, while
                        // a met level with an uncleared instance turns it on.
                        IsRedPrompt = false;
                        m_NeedTeamLevel.text = "[FF0000]" + "等级" + roleIcon.heroData.m_TeamLvLimited.ToString() + "[-]";
                    }
                    else if (!ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited))
                    {
                        IsRedPrompt = true;
                        m_RequireDesc.text = Global.GetErrorString("3000114");
                        string instanceName = Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName);
                        m_NeedTeamLevel.text = "[FF0000]" + instanceName + "[-]";
                    }
                    else if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= roleIcon.heroData.m_TeamLvLimited)
                    {
                        m_NeedTeamLevel.text = "[00FF00]" + "等级" + roleIcon.heroData.m_TeamLvLimited.ToString() + "[-]";
                    }
                    m_IsTrainMaxLevel = false;
                }
                else if (roleIcon.heroData.m_TeamLvLimited > 0)
                {
                    //未开启
                    m_RequireDesc.text = Global.GetErrorString("3000113");
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= roleIcon.heroData.m_TeamLvLimited)
                    {
                        m_NeedTeamLevel.text = string.Format(Global.GetErrorString("3000115"), roleIcon.heroData.m_TeamLvLimited.ToString());
                    }
                    else
                    {
                        m_NeedTeamLevel.text = string.Format(Global.GetErrorString("3000116"), roleIcon.heroData.m_TeamLvLimited.ToString());
                    }
                    m_IsTrainMaxLevel = false;
                }
                else if (roleIcon.heroData.m_InstanceIDLimited > 0)
                {
                    m_RequireDesc.text = Global.GetErrorString("3000113");
                    if (ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited))
                    {
                        string instanceName = Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName);
                        m_NeedTeamLevel.text = "[00FF00]" + instanceName + "[-]";
                    }
                    else
                    {
                        string instanceName = Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName);
                        m_NeedTeamLevel.text = "[FF0000]" + instanceName + "[-]";
                    }
                    m_IsTrainMaxLevel = false;
                }
                NGUITools.SetActive(m_Recruit, true);
                m_RecruitLabel.text = Global.GetErrorString("3000117");
                ItemData itemData = DataTables.GetItemData(roleIcon.heroData.m_ActiveItem);
                if (itemData != null)
                {
                    ABLoader.setItemIcon(m_NeedPointIcon, itemData.m_Icon);
                    int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(roleIcon.heroData.m_ActiveItem);
                    if (haveItemNum >= roleIcon.heroData.m_ActiveItemNum)
                    {
                        m_NeedPoint.text = "[00FF00]" + haveItemNum.ToString() + "[-] / " + roleIcon.heroData.m_ActiveItemNum.ToString();
                    }
                    else
                    {
                        m_NeedPoint.text = "[FF0000]" + haveItemNum.ToString() + "[-] / " + roleIcon.heroData.m_ActiveItemNum.ToString();
                        m_RecruitLabel.text = Global.GetErrorString("28269");
                    }
                }
            }

            // The red point follows the IsRedPrompt value set above. Branches that do not set it
            // keep the previous value.
            if (IsRedPrompt)
            {
                NGUITools.SetActive(roleIcon.newPrompt, true);
            }
            else
            {
                NGUITools.SetActive(roleIcon.newPrompt, false);
            }

            // Compares against m_myTabID, which RecruitRole sets, so a different hero forces a
            // model reload.
            if (roleIcon.bData.m_ID != m_myTabID)
            {
                refreshRole = true;
            }
            if (refreshRole)
            {
                // Started without waiting, so the unload, the load and the show scene refresh
                // interleave across frames.
                StartCoroutine(UnLoadRole());
                this.initRoleLoadingParameters();
                this._currentloadRoleCoroutine = UIRecruitLoadRole(roleIcon);
                StartCoroutine(this._currentloadRoleCoroutine);

                if (ShowScene.Active)
                {
                    StartCoroutine(ShowScene.Active.RefreshShowScene(roleIcon.heroData));
                }
            }
            m_RoleName.text = Global.colorQuality(roleIcon.bData.m_Quality) + Global.GetString(roleIcon.bData.m_Name);
            if (roleIcon.IsRecruited) 
            { 
                m_FightValue.text = role.m_fightValue.ToString(); 
            }
            else 
            { 
                m_FightValue.text = UIGlobal.CountActorFightValue_ShowScene(role).ToString(); 
            }
            
            m_RoleExplain.text = Global.GetString(roleIcon.bData.m_Desc);
            float phyAttack = 0f;
            float magicAttack = 0f;
            float phyDefence = 0f;
            float magicDefence = 0f;
            int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel;
            HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
            if (growthData == null)
            {
                phyAttack = roleIcon.heroData.m_PhyAttack;
                magicAttack = roleIcon.heroData.m_MagicAttack;
                phyDefence = roleIcon.heroData.m_PhyDefence;
                magicDefence = roleIcon.heroData.m_MagicDefence;
            }
            else
            {
                phyAttack = growthData.m_PhyAttack;
                magicAttack = growthData.m_MagicAttack;
                phyDefence = growthData.m_PhyDefence;
                magicDefence = growthData.m_MagicDefence;
            }
            if (roleIcon.bData.m_WeaponType == 3)
            {
                m_AttackIcon.GetComponent<UISprite>().spriteName = "MagicAttackIcon";
                UIGlobal.SetValueListColor(m_AttackValueList, magicAttack, roleIcon.heroData.m_MagicAttack);
            }
            else
            {
                m_AttackIcon.GetComponent<UISprite>().spriteName = "PhyAttackIcon";
                UIGlobal.SetValueListColor(m_AttackValueList, phyAttack, roleIcon.heroData.m_PhyAttack);
            }
            UIGlobal.SetValueListColor(m_PhyDefValueList, phyDefence, roleIcon.heroData.m_PhyDefence);
            UIGlobal.SetValueListColor(m_MagicDefValueList, magicDefence, roleIcon.heroData.m_MagicDefence);
        }
    }
    /// <summary>
    /// Starts updateRoleDataCoroutine and returns at once.
    /// </summary>
    public void UpdateRoleData(bool refreshRole)
    {
        StartCoroutine(updateRoleDataCoroutine(refreshRole));
    }
    /// <summary>
    /// Destroys the shown model, if any, and finishes at once; the Destroy takes effect at the end
    /// of the frame.
    /// </summary>
    System.Collections.IEnumerator UnLoadRole()
    {
        if (m_role != null)
        {
            Destroy(m_role);
        }
        yield break;
    }
    /// <summary>
    /// Loads the hero's prefab through ABLoader on Utility.CoroutineContainer and spawns it under
    /// m_RolePos as a display model: not in battle, default layer, spinnable with the mouse,
    /// collider resized. A repeat request for the id already loading returns at once, and after the
    /// wait the load is dropped if currentRoleID changed in the meantime. One frame later it plays
    /// the actor's background sound when voice is on, plays the idle pose, applies bData.m_Scale
    /// when positive and hides the loading mask.
    /// </summary>
    System.Collections.IEnumerator UIRecruitLoadRole(RoleIcon roleIcon)
    {
        if (this.currentRoleID != roleIcon.bData.m_ID)
        {
            this.currentRoleID = roleIcon.bData.m_ID;
        }
        else
        {
            yield break;
        }
        ABLoader loader = new ABLoader();
        // Stopping this coroutine leaves the load on the container running; the id check after it
        // handles results that come too late.
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleIcon.bData.m_Prefab, ABLoader.stripBundlePath(roleIcon.bData.m_Prefab), null, false, false));
        if (this.currentRoleID != roleIcon.bData.m_ID)
        {
            yield break;
        }
        GameObject prefab = loader.loadedObject as GameObject;

        FxPool.Instance.preloadFxOfActor(roleIcon.bData.m_ID, roleIcon.bData.m_Prefab);

        // Destroys any model spawned since the last unload.
        if (m_role != null)
        {
            Destroy(m_role);
        }
        m_role = NGUITools.AddChild(m_RolePos.gameObject, prefab);
        // The prefab must carry an Actor; for unowned heroes the stored roleData is the built
        // object.
        Actor t = m_role.GetComponent<Actor>();
        t.isInBattle = false;
        t.m_roleData = roleIcon.roleData;
        GlobalFunction.SetAllLayer(m_role, Global.LAYER_DEFAULT);
        m_role.AddComponent<SpinWithMouse>();
        // The navigation agent and preloader are turned off when present; the model is only
        // displayed.
        NavMeshAgent agent = m_role.GetComponent<NavMeshAgent>();
        if (agent != null)
        {
            agent.enabled = false;
        }
        PreLoadPrefab preLoad = m_role.GetComponent<PreLoadPrefab>();
        if (preLoad != null)
        {
            preLoad.enabled = false;
        }
        BoxCollider box = m_role.GetComponent<BoxCollider>();
        // The prefab must have a BoxCollider, which is resized without a null check.
        box.size = new Vector3(1.0f, 0.9f, 1.0f);
        // The next idle pose comes 5 to 10 seconds after the load.
        ShowTime = Random.Range(5f, 10f);

        // Waits one frame before the sound and the idle pose.
        yield return 0;
        if (Global.NeedVoice())
        {
            GlobalFunction.GetSoundManager().PlaySoundEffect(t.m_bgSoundInReview);//播放背景声音
        }
        t.StayShow();
        m_timer = 0f;
        if (roleIcon.bData.m_Scale > 0)
        {
            // The table scale multiplies the prefab's own scale; for example, 1.2 on a scale of 1
            // gives 1.2.
            t.gameObject.transform.localScale = t.gameObject.transform.localScale * roleIcon.bData.m_Scale;
        }
        LoadScene.hideLoadingMask();
    }
    #endregion
    #region 返回
    /// <summary>
    /// Finishes tutorial step 212, unloads the pooled effects and loads the MainCity scene.
    /// </summary>
    void BackMainCity(GameObject clickObj)
    {
        TutorialManager.finishStep(212);
        FxPool.unloadAllFx();
        LoadScene.GotoScene("MainCity", false);
    }
    #endregion
    #region 招募角色
    /// <summary>
    /// Handles the main button. It ignores an empty tab and opens the item source at maximum
    /// training level. Otherwise it sends a train request for an owned hero or a recruit request
    /// for an unowned one, and stores the id in m_myTabID. When training, the effect and win pose
    /// play only when the items suffice and the team level exceeds m_DevelopNeedTeamLevel.
    /// </summary>
    void RecruitRole(GameObject clickObj)
    {
        if (this.m_currRoleIndex >= this.m_recruitRoleList.Count)
        {
            return;
        }
        if (this.m_IsTrainMaxLevel)
        {//已达最高等级
            TrainHeroFail(m_recruitRoleList[m_currRoleIndex].bData.m_ID);
            return;
        }
        if (m_recruitRoleList[m_currRoleIndex].IsRecruited)
        { 
            ClientDefine.S_Role role = null;
            role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(m_recruitRoleList[m_currRoleIndex].bData.m_ID);
            int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
            HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
            if (growthData != null)
            {
                ItemData itemData = DataTables.GetItemData(growthData.m_ActiveItemID);
                if (itemData != null)
                {
                    int haveItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID);
                    if (haveItemNum >= growthData.m_ActiveItemNum)
                    {
                        // Strictly greater: at exactly the needed level no effect plays, while the
                        // check below still lets the request through.
                        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel > ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DevelopNeedTeamLevel)
                        {
                            GlobalFunction.CreateEffectObjFromResource("Skill/Juesezhaomu", m_RolePos.position, Quaternion.Euler(0f, 0f, 0f), false);
                            if (m_role != null)
                            {
                                m_role.GetComponent<Actor>().StayWin();
                            }
                        }
                    }
                }
            }

            // Records the current stat strings before the request goes out.
            OnTrainRole(m_recruitRoleList[m_currRoleIndex].bData.m_ID);
            // When the level is too low but the items suffice, a message replaces the request;
            // with too few items the request is still sent.
            if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DevelopNeedTeamLevel
                && ClientDataManager.CurrNewPlayerData.GetItemNum(growthData.m_ActiveItemID) >= growthData.m_ActiveItemNum)
            {
                string info_ = string.Format(Global.GetErrorString("TrainTeamLevelLimited"),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DevelopNeedTeamLevel);

                if (TextLabel.Active)
                {
                    TextLabel.Active.SetTextLabel(info_);
                }
                return;
            }

            // The packet carries the hero table id; the header data is set before sending.
            CXTrainRole cx = new CXTrainRole();
            cx.m_tabID = m_recruitRoleList[m_currRoleIndex].bData.m_ID;
            cx.SetHeaderData();
            ClientDataManager.SendGamePacket(cx);
            this.m_myTabID = cx.m_tabID;
        }
        else
        {
            CXRecruitRole cx = new CXRecruitRole();
            cx.m_tabID = m_recruitRoleList[m_currRoleIndex].bData.m_ID;
            cx.SetHeaderData();
            ClientDataManager.SendGamePacket(cx);
            this.m_myTabID = cx.m_tabID;
        }
    }
    /// <summary>
    /// Refreshes the panel without a model reload. It fills m_OldValueNum with the hero's health,
    /// attack (magic for weapon type 3, physical otherwise) and both defences at its level and
    /// training level: (base + growth × (level − 1)) × (1 + 0.3 × training level), truncated. For
    /// example, health 100, growth 10, level 5 and training level 2 give 140 × 1.6 = 224, shown
    /// with +60%. Zero or negative values are left out.
    /// </summary>
    public void OnTrainRole(int tabID)// 培养角色
    {
        foreach (RoleIcon role in m_recruitRoleList)
        {
            if (role.bData.m_ID == tabID)
            {
                int TrainValue = 30 * ((short)role.roleData.m_trainLevel);
                UpdateRoleData(false);
                m_OldValueNum.Clear();

                int Hp = (int)((role.bData.m_Health + role.bData.m_HealthGrowth * ((short)role.roleData.m_level - 1)) * (1 + (short)role.roleData.m_trainLevel * 0.3));
                if (Hp > 0)
                {
                    m_OldValueNum.Add("[6D3F04]" + Hp + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
                if (role.bData.m_WeaponType == 3)
                {
                    int Magic = (int)((role.bData.m_MagicAttack + role.bData.m_MagicAttackGrowth * ((short)role.roleData.m_level - 1)) * (1 + (short)role.roleData.m_trainLevel * 0.3));
                    if (Magic > 0)
                    {
                        m_OldValueNum.Add("[6D3F04]" + Magic + "[-][376F07]" + "(+" + TrainValue + "%)");
                    }
                }
                else
                {
                    int Phy = (int)((role.bData.m_PhysicalAttack + role.bData.m_PhysicalAttackGrowth * ((short)role.roleData.m_level - 1)) * (1 + (short)role.roleData.m_trainLevel * 0.3));
                    if (Phy > 0)
                    {
                        m_OldValueNum.Add("[6D3F04]" + Phy + "[-][376F07]" + "(+" + TrainValue + "%)");
                    }
                }
                int PyhDef = (int)((role.bData.m_PhysicalDefense + role.bData.m_PhysicalDefenseGrowth * ((short)role.roleData.m_level - 1))* (1 + (short)role.roleData.m_trainLevel * 0.3));
                if (PyhDef > 0)
                {
                    m_OldValueNum.Add("[6D3F04]" + PyhDef + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
                int MagicDef = (int)((role.bData.m_MagicDefense + role.bData.m_MagicDefenseGrowth * ((short)role.roleData.m_level - 1))* (1 + (short)role.roleData.m_trainLevel * 0.3));
                if (MagicDef > 0)
                {
                    m_OldValueNum.Add("[6D3F04]" + MagicDef + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
             
                break;
            }
        }
    }
    /// <summary>
    /// Marks the hero recruited in both lists and shows the recruited label on its grid item. It
    /// then refreshes the panel without reloading the model, plays the win pose and effect, and
    /// shows a success message. An id not in the list changes nothing except finishing tutorial
    /// step 211.
    /// </summary>
    public void OnRecruitRole (int tabID)  // 招募角色
    {
        TutorialManager.finishStep(211, true);
        foreach (RoleIcon roleIcon in m_recruitRoleList)
        {
            if (roleIcon.bData.m_ID == tabID)
            {
                roleIcon.IsRecruited = true;
                NGUITools.SetActive(roleIcon.recruited, true);
                // The visible grid item belongs to the entry in m_recruitRole, so that entry's
                // label is updated here.
                foreach (RoleIcon shown in m_recruitRole)
                {
                    if (shown.bData.m_ID == tabID)
                    {
                        shown.IsRecruited = true;
                        shown.recruited.GetComponent<UILabel>().text = Global.GetErrorString("Recruited");
                        NGUITools.SetActive(shown.recruited, true);
                    }
                }
                UpdateRoleData(false);
                if (m_role != null)
                {
                    m_role.GetComponent<Actor>().StayWin();
                }
                GlobalFunction.CreateEffectObjFromResource("Skill/Juesezhaomu", m_RolePos.position, Quaternion.Euler(0f, 0f, 0f), false);
                string info = Global.GetString(roleIcon.bData.m_Name) + Global.GetErrorString("RecruitSuccess");
                TextLabel.Active.SetTextLabel(info);
                break;
            }
        }
    }


    /// <summary>
    /// Shows the hero's first unmet requirement, checking the team level limit before the instance
    /// limit. Nothing is shown when both are met or the id is not in the current list.
    /// </summary>
    public void RecruiteHeroLimited(int tableID)
    {
        foreach (RoleIcon roleIcon in m_recruitRoleList)
        {
            if (roleIcon.heroData.m_ID == tableID)
            {
                if (roleIcon.heroData.m_TeamLvLimited > 0 &&
                    ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < roleIcon.heroData.m_TeamLvLimited)
                {
                    string info = string.Format(Global.GetErrorString("RecruitTeamLimited"), roleIcon.heroData.m_TeamLvLimited);
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.SetTextLabel(info);
                    }
                }
                else if (roleIcon.heroData.m_InstanceIDLimited > 0 &&
                    !ClientDataManager.CurrNewPlayerData.IsInstancePass(roleIcon.heroData.m_InstanceIDLimited))
                {
                    string info = string.Format(Global.GetErrorString("RecruitInstanceLimited"), Global.GetString((int)DataTables.GetMainPlotData(roleIcon.heroData.m_InstanceIDLimited).m_SectionName));
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.SetTextLabel(info);
                    }
                }
                break;
            }
        }
    }


    /// <summary>
    /// Opens the item-drop panel for the hero's activation item and stores the item id in
    /// m_markRecruitID, which RecoverItemDropPanel uses to reopen the panel later. Unknown hero ids
    /// or items do nothing.
    /// </summary>
    public void RecruiteHeroFail(int tableID)
    {
        HeroData heroData = DataTables.GetHeroData(tableID);
        if (heroData == null) return;
        ItemData itemData = DataTables.GetItemData(heroData.m_ActiveItem);
        if (itemData != null)
        {
            ClientDataManager.CurrNewPlayerData.m_markRecruitID = itemData.m_ID;
            UIInstanceItemDrop.Active.OpenInstanceItemDropFromRecruit(itemData.m_ID);
        }
    }
    /// <summary>
    /// Opens the item-drop panel for the item the next training row needs. At maximum level, where
    /// that row is absent, it uses the current row's item instead. The hero must be owned, because
    /// its role is read directly.
    /// </summary>
    public void TrainHeroFail(int tableID)
    {
        ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(tableID);
        int growthLevel = (int)role.m_tableID * 100 + (short)role.m_trainLevel + 1;
        HeroGrowthData growthData = DataTables.GetHeroGrowthData(growthLevel);
        if (growthData != null)
        {
            ItemData itemData = DataTables.GetItemData(growthData.m_ActiveItemID);
            ClientDataManager.CurrNewPlayerData.m_markRecruitID = itemData.m_ID;
            UIInstanceItemDrop.Active.OpenInstanceItemDropFromRecruit(itemData.m_ID);
        }
        else
        {
            if (m_IsTrainMaxLevel)
            {
                int growthLevel1 = (int)role.m_tableID * 100 + (short)role.m_trainLevel;
                HeroGrowthData growthData1 = DataTables.GetHeroGrowthData(growthLevel1);
                ItemData itemData = DataTables.GetItemData(growthData1.m_ActiveItemID);
                ClientDataManager.CurrNewPlayerData.m_markRecruitID = itemData.m_ID;
                UIInstanceItemDrop.Active.OpenInstanceItemDropFromRecruit(itemData.m_ID);
            }
        }
    }

    #endregion
    #region 武器类型新手标记
    /// <summary>
    /// Queries HasNewMark for each tab number parsed from the tab's name.
    /// </summary>
    public void RefreshWeaponTypeNewMark()
    {
        foreach (GameObject weaponTypeObj in m_WeaponTypeList)
        {
            int weaponType = int.Parse(weaponTypeObj.name.Replace("WeaponType", string.Empty));
            bool hasNewMark = ClientDataManager.CurrNewPlayerData.HasNewMark(weaponType);
        }
            
    }
    #endregion

    /// <summary>
    /// After 0.2 seconds, if m_fromRecruitToBattle is set, clears it and reopens the item-drop
    /// panel for m_markRecruitID. Clearing the flag first means the panel reopens only once per
    /// return.
    /// </summary>
    IEnumerator RecoverItemDropPanel()
    {
        yield return new WaitForSeconds(0.2f);
        if (ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle)
        {
            ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle = false;
            UIInstanceItemDrop.Active.OpenInstanceItemDropFromRecruit(ClientDataManager.CurrNewPlayerData.m_markRecruitID);
        }
    }

    /// <summary>
    /// Shows the preview object, fills the growth strings for the selected hero, then calls
    /// ShowValue on UITrainPreview if one is active.
    /// </summary>
    public void Preview()
    {
        m_PreviewObj.SetActive(true);
        RefreshAttrGrowth();
        if (UITrainPreview.Active != null)
        {
            UITrainPreview.Active.ShowValue();
        }
    }

    /// <summary>
    /// Fills m_OldAttrGrowth with the per-level growth of health, attack (magic for weapon type 3)
    /// and both defences at the current training level: growth + growth × training level × 0.3,
    /// truncated. For example, growth 7 at training level 1 gives 9.1, shown as 9 with +30%. Zero
    /// results are left out, so the list may hold fewer than four entries.
    /// </summary>
    public void GetOldAttrGrowthValue(int tabID)
    {
        foreach (RoleIcon role in m_recruitRoleList)
        {
            if (role.bData.m_ID == tabID)
            {
                int TrainValue = 30 * (short)role.roleData.m_trainLevel;
                m_OldAttrGrowth.Clear();

                int Hp = (int)(role.bData.m_HealthGrowth + role.bData.m_HealthGrowth * (short)role.roleData.m_trainLevel * 0.3);
                if (Hp > 0)
                {
                    m_OldAttrGrowth.Add("[6D3F04]" + Hp + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
                if (role.bData.m_WeaponType == 3)
                {
                    int Magic = (int)(role.bData.m_MagicAttackGrowth + role.bData.m_MagicAttackGrowth * (short)role.roleData.m_trainLevel * 0.3);
                    if (Magic > 0)
                    {
                        m_OldAttrGrowth.Add("[6D3F04]" + Magic + "[-][376F07]" + "(+" + TrainValue + "%)");
                    }
                }
                else
                {
                    int Phy = (int)(role.bData.m_PhysicalAttackGrowth + role.bData.m_PhysicalAttackGrowth * (short)role.roleData.m_trainLevel * 0.3);
                    if (Phy > 0)
                    {
                        m_OldAttrGrowth.Add("[6D3F04]" + Phy + "[-][376F07]" + "(+" + TrainValue + "%)");
                    }
                }
                int PyhDef = (int)(role.bData.m_PhysicalDefenseGrowth + role.bData.m_PhysicalDefenseGrowth * (short)role.roleData.m_trainLevel * 0.3);
                if (PyhDef > 0)
                {
                    m_OldAttrGrowth.Add("[6D3F04]" + PyhDef + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
                int MagicDef = (int)(role.bData.m_MagicDefenseGrowth + role.bData.m_MagicDefenseGrowth * (short)role.roleData.m_trainLevel * 0.3);
                if (MagicDef > 0)
                {
                    m_OldAttrGrowth.Add("[6D3F04]" + MagicDef + "[-][376F07]" + "(+" + TrainValue + "%)");
                }

                break;
            }
        }
    }
    /// <summary>
    /// Same as GetOldAttrGrowthValue, one training level higher: growth × (1 + (training level + 1)
    /// × 0.3). For example, growth 10 at training level 2 gives 19, shown with +90%.
    /// </summary>
    public void GetNextAttrGrowthValue(int tabID)
    {
        foreach (RoleIcon role in m_recruitRoleList)
        {
            if (role.bData.m_ID == tabID)
            {
                int TrainValue = 30 * ((short)role.roleData.m_trainLevel + 1);
                m_NextAttrGrowth.Clear();

                int Hp = (int)(role.bData.m_HealthGrowth * (1 + ((short)role.roleData.m_trainLevel + 1) * 0.3));
                if (Hp > 0)
                {
                    m_NextAttrGrowth.Add("[6D3F04]" + Hp + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
                if (role.bData.m_WeaponType == 3)
                {
                    int Magic = (int)(role.bData.m_MagicAttackGrowth * (1 + ((short)role.roleData.m_trainLevel + 1) * 0.3));
                    if (Magic > 0)
                    {
                        m_NextAttrGrowth.Add("[6D3F04]" + Magic + "[-][376F07]" + "(+" + TrainValue + "%)");
                    }
                }
                else
                {
                    int Phy = (int)(role.bData.m_PhysicalAttackGrowth * (1 + ((short)role.roleData.m_trainLevel + 1) * 0.3));
                    if (Phy > 0)
                    {
                        m_NextAttrGrowth.Add("[6D3F04]" + Phy + "[-][376F07]" + "(+" + TrainValue + "%)");
                    }
                }
                int PyhDef = (int)(role.bData.m_PhysicalDefenseGrowth * (1 + ((short)role.roleData.m_trainLevel + 1) * 0.3));
                if (PyhDef > 0)
                {
                    m_NextAttrGrowth.Add("[6D3F04]" + PyhDef + "[-][376F07]" + "(+" + TrainValue + "%)");
                }
                int MagicDef = (int)(role.bData.m_MagicDefenseGrowth * (1 + ((short)role.roleData.m_trainLevel + 1) * 0.3));
                if (MagicDef > 0)
                {
                    m_NextAttrGrowth.Add("[6D3F04]" + MagicDef + "[-][376F07]" + "(+" + TrainValue + "%)");
                }

                break;
            }
        }
    }
}
