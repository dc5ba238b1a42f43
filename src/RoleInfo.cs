/*
 * Runs the role information panel. UpdateRoleList builds one clickable portrait for each role in
 * the player's sorted role list. UpdateRoleData fills the selected role's header, growth figures,
 * twelve attribute rows and equipment slots, and loads a spinning 3D model of that role under
 * m_RolePos. m_currRoleIndex is the shared selection. It is mirrored into ClientDataManager's
 * m_markRoleIndex so EnterState, Recover and PromoteRecover can restore it, and most refresh
 * methods return early when it points past the end of the role list. Red dots on portraits, slots
 * and buttons are worked out from the player's bag contents, gems, gold and team level, plus
 * per-role checks on UIMainCity. The promote, skill and talent sub-panels turn the role camera off
 * while they are open, which also stops the tap handling in Update.
 */
using UnityEngine;
using static ClientDefine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides BasePanel's Init, EnterState, UpdateData and hasReceivedMsg. The panel manager drives
/// the panel through these, and the rest of the refresh logic hangs off them.
/// </summary>
public class RoleInfo : BasePanel
{
    /// <summary>
    /// Awake sets this only while it is still null, so a second instance waking later does not
    /// replace the first one registered.
    /// </summary>
    public static RoleInfo Active = null;

    /// <summary>
    /// Pairs a 3D camera with the depth it had when Init ran. This lets the panel push the camera
    /// 10 units back while inactive and put it back exactly when it becomes active.
    /// </summary>
    [System.Serializable]
    public class Camera3D
    {
        public Camera camera = null;
        /// <summary>
        /// Not set in the inspector. Init copies camera.depth into it before lowering the live
        /// depth.
        /// </summary>
        [HideInInspector]
        public float orgDepth = 0.0f;
    }

    /// <summary>
    /// One portrait in the role row. UpdateRoleList fills panel, toggle, level and HongDian, and
    /// CanShowRedPoint turns HongDian on and off.
    /// </summary>
    [System.Serializable]
    public class HeadIcon
    {
        public GameObject panel = null;
        public UIToggle toggle = null;
        public UISprite checkMark = null;
        public UILabel level = null;
        public GameObject HongDian = null;

        public UISprite m_RoleQuality = null;
        public UISprite m_RoleLeftQuality = null;
    }

    /// <summary>
    /// One equipment slot on the panel. Its button name carries the slot index that ShowEquip
    /// parses. The star objects are laid out by CheckStartNum: StartOne with m_StartSprite and
    /// m_StartSpriteOneAndThird covers the one-star and three-star layouts, and Start1 with
    /// m_StartTwo covers the two-star layout.
    /// </summary>
    [System.Serializable]
    public class EquipIcon
    {
        /// <summary>
        /// Start overwrites this with 301 plus the slot's position in m_RoleEquipList, and it is
        /// the key looked up in a role's m_ItemMap. The inspector order of slots therefore decides
        /// which equipped item each slot shows.
        /// </summary>
        public int pos = 0;
        public GameObject equipButton = null;
        public GameObject IconObj = null;
        public UISprite equipFrame = null;
        public UISprite equipBG = null;
        public UILabel level = null;
        public UITexture equipIcon = null;
        /// <summary>
        /// CheckEquipChange makes this pulse between bright and dim when the slot is empty and the
        /// bag holds an item for its part. It is hidden otherwise.
        /// </summary>
        public TweenAlpha ShowAddTween = null;

        public GameObject AllStart = null;

        public GameObject StartOne = null;
        public List<GameObject> m_StartSprite = new List<GameObject>();

        public List<UISprite> m_StartSpriteOneAndThird = new List<UISprite>();

        public GameObject Start1 = null;
        public List<UISprite> m_StartTwo = new List<UISprite>();

        public GameObject RedPointIcon = null;
        /// <summary>
        /// Shown for half a second by StartShowAnimate after a strengthen-all result raised this
        /// slot's item level.
        /// </summary>
        public GameObject m_StrengthEffect = null;
    }

    /// <summary>
    /// One label/value row of the attribute zone. Start creates twelve of these, and UpdateRoleData
    /// maps each row position to an attribute type.
    /// </summary>
    [System.Serializable]
    public class AttrValue
    {
        public GameObject panel = null;
        public UILabel Attr = null;
        public UILabel Value = null;
    }

    /// <summary>
    /// Must be non-null before Init runs, because Init appends the panel manager's role camera to
    /// it and then lowers the depth of every entry.
    /// </summary>
    public List<Camera3D> m_CameraList = null;

    public Transform m_RolePos = null;
    /// <summary>
    /// The 3D model currently spawned under m_RolePos. LoadRole creates it and UnLoadRole destroys
    /// it, and the weapon refresh in UpdateRoleData swaps the weapon on it in place.
    /// </summary>
    GameObject m_role = null;

    /// <summary>
    /// Keyed by the role's position in the sorted m_sRoleList. A role with null m_data gets no
    /// entry, so its index is missing from the map.
    /// </summary>
    public Dictionary<int, HeadIcon> m_headIconMap = new Dictionary<int, HeadIcon>();

    public UILabel m_RoleName = null;
    public UILabel m_RoleLevel = null;
    public UIProgressBar m_RoleExp = null;

    public UILabel m_FightValue = null;

    public UISprite m_AttackIcon = null;
    public GameObject m_AttackValueList = null;
    public GameObject m_PhyDefValueList = null;
    public GameObject m_MagicDefValueList = null;

    /// <summary>
    /// The grid of portraits. Its parent transform is expected to carry the UIScrollView that Awake
    /// and delayedPortraitsReposition adjust.
    /// </summary>
    public UIGrid m_UIRoleList = null;

    public UISprite m_ProfessionIcon = null;
    public UISprite m_RaceIcon = null;

    public GameObject m_StrengthEquip = null;
    public GameObject m_FastLevelUp = null;
    public GameObject m_EquipAndDetail = null;
    public GameObject m_Decompose = null;

    /// <summary>
    /// These growth labels share a parent with a sibling child named "Attr". UpdateRoleData writes
    /// the caption into that sibling and the number into the label itself.
    /// </summary>
    public UILabel m_hpGrowth = null;
    public UILabel m_phyAttOrMagGrowth = null;
    public UILabel m_phyDefGrowth = null;
    public UILabel m_magDefGrowth = null;
    public UILabel m_growth = null;

    /// <summary>
    /// Index into m_sRoleList after SortRoleList. Every method that reads the current role compares
    /// it with the list count first, except the click handlers StrengthEquipClick, DecomposeClick
    /// and CanShowStrengthAllEquipAnimate, which index directly.
    /// </summary>
    public int m_currRoleIndex = 0;

    public GameObject m_SkillPanel = null;

    /// <summary>
    /// Slot widgets in display order. Their list position doubles as the slot index passed to
    /// UIGlobal.GetPartID, and 301 plus that position is the item-map key.
    /// </summary>
    public List<EquipIcon> m_RoleEquipList = null;

    public GameObject m_StrAllEquipRedPoint = null;

    public UIGrid m_AttrValueGrid = null;
    public GameObject m_EquipZone = null;
    /// <summary>
    /// m_DetailZone and m_AttrZone are swapped by taps in Update, and m_EquipZone only decides the
    /// initial tip text in Start.
    /// </summary>
    public GameObject m_DetailZone = null;
    public GameObject m_AttrZone = null;
    public UILabel m_ClickActorTips = null;
    public GameObject m_PromoteRedPoint = null;
    public GameObject m_SkillRedPoint = null;

    public GameObject m_TalentRedPoint = null;
    public GameObject m_TalentBlackGround = null;

    /// <summary>
    /// Filled in Start with one inactive particle object per slot, in the same order as
    /// m_RoleEquipList.
    /// </summary>
    List<GameObject> m_StrengthAllEquip = new List<GameObject>();
    public List<AttrValue> m_AttrValueList = new List<AttrValue>();

    /// <summary>
    /// Screen position recorded on press. Update compares the release position against it, so a
    /// drag of more than 20 pixels is not treated as a tap.
    /// </summary>
    Vector2 m_clickPos = Vector2.zero;

    public UILabel m_NameLabel = null;
    public UILabel m_RoleInfoTit = null;
    public UILabel m_StrengthEquiptxt = null;
    public UILabel m_FastLevelUptxt = null;
    public UILabel m_TalentLabel = null;
    public UILabel m_SkillLabel = null;
    public UILabel m_FightLabel = null;
    public UILabel m_myTalentLabel = null;
    public UILabel m_DecRoleLabel = null;

    /// <summary>
    /// Set to true when FastLevelUpClick opens the level-up window. Nothing in this class clears
    /// it.
    /// </summary>
    public bool m_IsFastLevelUp = false;

    /// <summary>
    /// Slot index parsed from the clicked slot button's name in ShowEquip.
    /// </summary>
    public int m_XiexiaIndex = -1;

    /// <summary>
    /// The model-loading coroutine and the role it is loading. A non-null loadingRole marks a load
    /// in progress and makes a second LoadRole exit at once, and UnLoadRole stops the coroutine and
    /// clears both fields so a fresh load can start.
    /// </summary>
    IEnumerator loadRoleCoroutine = null;
    S_Role loadingRole = null;

    public GameObject m_Promote = null;
    public TweenScale m_MainTweenScale = null;

    public GameObject m_Talent = null;
	public TweenScale m_TalentPanelTweenScale = null;

    private enum EquipAttrType
    {
        Blood = 0,
        HuJia,
        WuliAttack,
        MoFaAttack,
        WuliFangYu,
        MoFaFangYu,
        BaoJi,
        RenXing,
        BaoJiShangHai,
        WuLiJiaShen,
        WuLiShangHaiXiShou,
        MoFaShangHaiJiaShen,
        MoFaShangHaiXiShou
    }

    /// <summary>
    /// Set by DecomposeClick once its checks pass, then read by SendRoleDecompose. The decompose
    /// request therefore needs a prior DecomposeClick.
    /// </summary>
    S_Role m_DecomposeRole = null;

    /// <summary>
    /// Slot index used by the iTween scale pulse chain. EquipIconScale advances it and
    /// PlayForwardEquipIcon and ReverageEquipIcon read it.
    /// </summary>
    int ScaleCurrentIndex = 0;
    /// <summary>
    /// Rebuilt on each CalculateTotalEquipFight call. It maps a localized attribute caption to the
    /// summed stat gain from one strengthen-all result.
    /// </summary>
    Dictionary<string, int> m_EquipAttrValue = null;
    /// <summary>
    /// For each slot's TweenAlpha, the coroutine now driving its bright/dim cycle.
    /// StopAddTweenAnimate can then stop exactly that routine before a new cycle starts, so
    /// repeated CheckEquipChange calls do not stack several cycles on one tween.
    /// </summary>
    Dictionary<TweenAlpha, IEnumerator> m_AddTweenRoutines = new Dictionary<TweenAlpha, IEnumerator>();

    override public bool hasReceivedMsg()
    {
        return true;
    }

    void Awake()
    {
        // The first panel to wake registers itself as the static instance.
        if (Active == null)
        {
            Active = this;
        }
        // Pivoting the scroll content to the left matches the SetPosition(Left) done later in
        // delayedPortraitsReposition, so the first portrait sits at the left edge.
        UIScrollView uiRoleListSV = m_UIRoleList.transform.parent.GetComponent<UIScrollView>();
        if (uiRoleListSV != null)
        {
            uiRoleListSV.contentPivot = UIWidget.Pivot.Left;
        }
    }

    // Use this for initialization
    void Start()
    {
        // IndexOf gives each slot its list position, for example the third slot (index 2) gets pos
        // 303. ShowEquip is added with += and later reads the index back from the button's name,
        // so button names must be "EquipBG" followed by that same index.
        foreach (EquipIcon icon in m_RoleEquipList)
        {
            int index = m_RoleEquipList.IndexOf(icon);
            icon.pos = 301 + index;
            UIEventListener.Get(icon.equipButton).onClick += ShowEquip;
        }
        GameObject AttrValueObj = (GameObject)Resources.Load("UI/UIControl/AttrValue");
        // Twelve rows match the twelve cases of the row-to-attribute switch in UpdateRoleData.
        // They are named AttrValue5 to AttrValue16, and the prefab must have children named "Attr"
        // and "Value".
        for (int i = 0; i < 12; i++)
        {
            AttrValue newAttr = new AttrValue();
            newAttr.panel = NGUITools.AddChild(m_AttrValueGrid.gameObject, AttrValueObj);
            newAttr.panel.name = "AttrValue" + (i+5).ToString();
            newAttr.Attr = newAttr.panel.transform.FindChild("Attr").GetComponent<UILabel>();
            newAttr.Value = newAttr.panel.transform.FindChild("Value").GetComponent<UILabel>();
            m_AttrValueList.Add(newAttr);
        }
        // The attribute rows must exist before the role data is shown. UpdateRoleList already
        // calls UpdateRoleData(true) to load the model, and the second call with false refreshes
        // the labels and weapon without reloading it.
        UpdateRoleList();
        UpdateRoleData(false);
        // The tip text depends on which zone the prefab starts with visible.
        if (m_EquipZone.activeSelf)
        {
            m_ClickActorTips.text = Global.GetErrorString("ClickOpenDetail");
        }
        else
        {
            m_ClickActorTips.text = Global.GetErrorString("ClickOpenEquip");
        }

        // Each slot gets its own hidden particle instance parented under its icon, centred on it.
        GameObject StrAllEquipObj = (GameObject)Resources.Load("Effect/Particles/StrengthAllEquip");
        foreach (EquipIcon icon in m_RoleEquipList)
        {
            GameObject Obj = NGUITools.AddChild(icon.IconObj, StrAllEquipObj);
            Obj.transform.localPosition = Vector3.zero;
            Obj.transform.localRotation = new Quaternion(-90, 180, 0, 0);
            Obj.SetActive(false);
            m_StrengthAllEquip.Add(Obj);
        }
        // These listeners are assigned with =, which replaces any existing handler, unlike the +=
        // used for the slot buttons.
        UIEventListener.Get(m_StrengthEquip).onClick = StrengthEquipClick;
        UIEventListener.Get(m_FastLevelUp).onClick = FastLevelUpClick;
        UIEventListener.Get(m_Decompose).onClick = DecomposeClick;
        // Static captions come from the string table by key.
        m_NameLabel.text = Global.GetErrorString("27979"); 
        m_RoleInfoTit.text = Global.GetErrorString("27980"); 
        m_StrengthEquiptxt.text = Global.GetErrorString("27981"); 
        m_FastLevelUptxt.text = Global.GetErrorString("27982"); 
        m_TalentLabel.text = Global.GetErrorString("27983");
        m_SkillLabel.text = Global.GetErrorString("27984"); 
        m_FightLabel.text = Global.GetErrorString("27985");
        m_myTalentLabel.text = Global.GetErrorString("28331");
        m_DecRoleLabel.text = Global.GetErrorString("28508");
    }

    /// <summary>
    /// Hides the two button captions and switches both buttons to icon-only sprites. normalSprite
    /// is set together with spriteName so the UIButton keeps the new sprite when it returns to its
    /// normal state after hover or press.
    /// </summary>
    public void SetUIForKorea()
    {
        m_StrengthEquiptxt.enabled = false;
        m_FastLevelUptxt.enabled = false;
        m_StrengthEquip.GetComponent<UISprite>().spriteName = "EquipLvUp_new";
        m_StrengthEquip.GetComponent<UIButton>().normalSprite = "EquipLvUp_new";
        m_FastLevelUp.GetComponent<UISprite>().spriteName = "HeroLvUp";
        m_FastLevelUp.GetComponent<UIButton>().normalSprite = "HeroLvUp";
    }

    /// <summary>
    /// Detects a tap on the role model or on m_EquipAndDetail and toggles between the attribute
    /// zone and the detail zone. The raycast hits are collected every frame, but they are only
    /// acted on when the left button or first touch is released within 20 pixels of where it was
    /// pressed.
    /// </summary>
    void Update()
    {
        // Taps are ignored while the role camera is missing or disabled. The sub-panels rely on
        // this when they call EnableRoleCamera(false).
        if (UIPanelManager.Active==null || UIPanelManager.Active.m_RoleCamera == null || !UIPanelManager.Active.m_RoleCamera.enabled) return;

        Ray ray = UIPanelManager.Active.m_RoleCamera.ScreenPointToRay(Input.mousePosition);
        // A floating text label under the pointer, tagged "text", takes the tap before the role
        // camera is tested.
        Ray TextRay = TextLabelCamera.Active.MainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit TextRaycast;
        if (Physics.Raycast(TextRay, out TextRaycast))
        {
            if (TextRaycast.collider.gameObject.tag == "text")
            {
                return;
            }
        }
        // All colliders along the ray are gathered. The loop below acts on the first one that is
        // either m_EquipAndDetail or carries an Actor.
        RaycastHit[] results = Physics.RaycastAll(ray);

        if (GameInput.OnPressed(0) == true)
        {
            m_clickPos = GameInput.GetMousePoint(0);
        }

        if (!GameInput.OnReleased(0)) return;

        // Worked example: a press at (100,100) and a release at (112,116) are exactly 20 pixels
        // apart and still count as a tap, while a release at (115,116) is about 21.9 pixels away
        // and is ignored.
        float distance = Vector2.Distance(GameInput.GetMousePoint(0), m_clickPos);
        //超过距离了不处理
        if (distance > 20) return;

        foreach (RaycastHit hit in results)
        {
            // Any multi-touch on this frame abandons the whole tap, even after earlier hits were
            // checked.
            if (Input.touchCount > 1) //多点触摸
            {
                return;
            }
            GameObject go = hit.collider.gameObject;
            // When neither zone is active, nothing is switched, but the loop still stops at this
            // hit.
            if (go == m_EquipAndDetail)
            {
                if (m_AttrZone.activeSelf)
                {
                    NGUITools.SetActive(m_DetailZone, true);
                    NGUITools.SetActive(m_AttrZone, false);
                    m_ClickActorTips.text = Global.GetErrorString("ClickOpenAttr");
                    
                }
                else if (m_DetailZone.activeSelf)
                {
                    NGUITools.SetActive(m_AttrZone, true);
                    NGUITools.SetActive(m_DetailZone, false);
                    m_ClickActorTips.text = Global.GetErrorString("ClickOpenDetail");

                }
                break;
            }

            // The spawned model carries an Actor, and LoadRole resizes its BoxCollider so this
            // raycast can hit it.
            Actor actor = go.GetComponent<Actor>();
            if (actor != null)
            {
                if (m_AttrZone.activeSelf)
                {
                    NGUITools.SetActive(m_DetailZone, true);
                    NGUITools.SetActive(m_AttrZone, false);
                    m_ClickActorTips.text = Global.GetErrorString("ClickOpenAttr");
                }
                else if (m_DetailZone.activeSelf)
                {
                    NGUITools.SetActive(m_AttrZone, true);
                    NGUITools.SetActive(m_DetailZone, false);
                    m_ClickActorTips.text = Global.GetErrorString("ClickOpenDetail");
                }
                break;
            }
        }
    }

    /// <summary>
    /// Portrait click handler. It reads the index back from the "HeadIcon N" name given in
    /// UpdateRoleList, saves it as the marked role so later panel entries restore it, and then
    /// reloads the model, the add-tweens and the red dots.
    /// </summary>
    void SelectHeadIcon(GameObject headIcon)
    {
        int index = int.Parse(headIcon.name.Replace("HeadIcon ", string.Empty));
        // Clicking the already-selected portrait does nothing, which avoids reloading the same
        // model.
        if (index == m_currRoleIndex) return;
        m_currRoleIndex = index;
        ClientDataManager.CurrNewPlayerData.m_markRoleIndex = m_currRoleIndex;
        UpdateRoleData(true);
        CheckEquipChange(m_currRoleIndex);
        CanShowRedPoint();
        EquipRedPoint();
    }

    /// <summary>
    /// Rebuilds the portrait row from the player's role list, then refreshes the selected role and
    /// every red dot that depends on the list. Portrait names and m_headIconMap keys come from
    /// positions in the sorted list, so indices saved before a re-sort can point at a different
    /// role afterwards.
    /// </summary>
    public void UpdateRoleList()
    {
        List<Transform> list = m_UIRoleList.GetChildList();
        foreach (Transform t in list)
        {
            Destroy(t.gameObject);
        }

        // Sorting happens before any index is assigned, so portrait names, map keys and
        // m_currRoleIndex all refer to the sorted order.
        ClientDataManager.CurrNewPlayerData.SortRoleList(); 
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        GameObject UIPortraitPrefab = (GameObject)Resources.Load("UI/UIControl/HeadIcon");

        m_headIconMap.Clear();
        for (int i = 0; i < roleList.Count; ++i)
        {
            S_Role role = roleList[i];
            // The loop index still advances for a skipped role, so the remaining portraits keep
            // their list positions as names and keys.
            if (role.m_data == null) continue;

            HeadIcon newHead = new HeadIcon();
            newHead.panel = NGUITools.AddChild(m_UIRoleList.gameObject, UIPortraitPrefab);
            ABLoader.setPortrait(newHead.panel.GetComponentInChildren<UITexture>(), role.m_data.m_HeadIcon);
            newHead.toggle = newHead.panel.GetComponent<UIToggle>();
            newHead.level = newHead.panel.GetComponentInChildren<UILabel>();
            newHead.level.text = role.m_level.ToString();

            UISprite HongDianIcon = newHead.panel.transform.FindChild("Hongdian").GetComponent<UISprite>();
            newHead.HongDian = HongDianIcon.gameObject;

            UISprite uiBG = newHead.panel.transform.FindChild("Background").GetComponent<UISprite>();
            // The background frame reflects the role's base quality and the left strip reflects
            // its advance level. RefreshPromoteRole repeats these two assignments for a single
            // portrait.
            uiBG.spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);
            UISprite uiLeftBG = newHead.panel.transform.FindChild("LeftQuality").GetComponent<UISprite>();
            uiLeftBG.spriteName = UIGlobal.RoleQualityLeft(role.m_nAdvanceLevel);
            // SelectHeadIcon parses this name, so the "HeadIcon " prefix and the index format must
            // stay in step with it.
            newHead.panel.name = "HeadIcon " + i.ToString();
            UIEventListener.Get(newHead.panel).onClick = SelectHeadIcon;
            bool isInFormation = false;

            foreach (S_Role stRole in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap.Values)
            {
                if (role == stRole)
                {
                    isInFormation = true;
                    break;
                }
            }

            // Only the portrait of the current selection starts checked.
            if (i == m_currRoleIndex)
            {
                newHead.toggle.startsActive = true;
            }
            m_headIconMap[i] = newHead;
        }
        // true reloads the 3D model for the current role.
        UpdateRoleData(true);
        // The grid repositions now, and the scroll view is snapped left at the end of the frame,
        // after the grid has laid out the new children.
        m_UIRoleList.repositionNow = true;
        StartCoroutine(delayedPortraitsReposition());
        CheckEquipChange(m_currRoleIndex);
        CanShowRedPoint();
        EquipRedPoint();

        //进阶
        S_Role CurrIndexRole = null;
        // When the saved index points past the list, the promote and skill dots for the current
        // role are left as they were.
        if (m_currRoleIndex < roleList.Count)
        {
            CurrIndexRole = roleList[m_currRoleIndex];
        }
        else
        {
            return;
        }
        UIMainCity.Active.CheckPromoteRed();
        m_PromoteRedPoint.SetActive(UIMainCity.Active.CheckOneRolePromoteRedPoint(CurrIndexRole));
        CheckPromoteHeadRedPoint();
        CheckSkillRed(CurrIndexRole);
    }

    public void CheckSkillRed(S_Role role)
    {
        m_SkillRedPoint.SetActive(UIMainCity.Active.CheckOneRoleSkillRedPoint(role));
    }

    /// <summary>
    /// Re-skins one portrait after a promotion and reloads the current role. PromoteIndex must be a
    /// valid index of m_sRoleList that also has an entry in m_headIconMap; the null checks only
    /// cover entries that are stored as null.
    /// </summary>
    public void RefreshPromoteRole(int PromoteIndex)
    {
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        S_Role role = roleList[PromoteIndex];
        if (role == null)
        {
            return;
        }
        HeadIcon headIcon = m_headIconMap[PromoteIndex];
        if (headIcon == null)
        {
            return;
        }
        UISprite uiBG = headIcon.panel.transform.FindChild("Background").GetComponent<UISprite>();
        uiBG.spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);
        UISprite uiLeftBG = headIcon.panel.transform.FindChild("LeftQuality").GetComponent<UISprite>();
        uiLeftBG.spriteName = UIGlobal.RoleQualityLeft(role.m_nAdvanceLevel);

        UpdateRoleData(true);
    }

    /// <summary>
    /// Waits for the end of the frame so the grid reposition has taken effect, then snaps the
    /// portrait scroll view to its left edge.
    /// </summary>
    IEnumerator delayedPortraitsReposition()
    {
        yield return new WaitForEndOfFrame();

        UIScrollView portraitScrollView = m_UIRoleList.transform.parent.GetComponent<UIScrollView>();
        if (portraitScrollView != null)
        {
            portraitScrollView.SetPosition(UIWidget.Pivot.Left);
        }
    }

    /// <summary>
    /// Fills the header, attack and defence colour lists, growth figures and attribute rows for
    /// m_currRoleIndex. refreshRole reloads the 3D model. Otherwise refreshWeapon swaps only the
    /// weapon mesh, and also redraws the slot icons in either case. Refresh calls pass false for
    /// refreshRole so the model is not rebuilt on each data update.
    /// </summary>
    public void UpdateRoleData(bool refreshRole, bool refreshWeapon = true)
    {
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        // A saved index past the end of the list, for example after a role was removed, leaves the
        // panel unchanged.
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }

        S_Role currRole = roleList[m_currRoleIndex];
        if (currRole.m_data != null)
        {
            // Worked example: a role at advance level 3 gets its quality colour prefix, then its
            // localized name, then "+3".
            m_RoleName.text = Global.colorQuality(currRole.m_data.m_Quality) + Global.GetString(currRole.m_data.m_Name) + '+' + currRole.m_nAdvanceLevel.ToString();
            m_RoleLevel.text = currRole.m_level.ToString();
            // Experience bar fraction against the level's requirement from the table. For example,
            // 450 experience against a 1500 requirement fills 0.3 of the bar.
            m_RoleExp.value = (float)currRole.m_exp / DataTables.GetRoleLevelData((short)(currRole.m_level));
            m_FightValue.text = currRole.m_fightValue.ToString();

            m_ProfessionIcon.spriteName = UIGlobal.GetProfessionIcon(currRole.m_data.m_WeaponType);
            m_RaceIcon.spriteName = UIGlobal.GetRaceIcon(currRole.m_data.m_RaceMark);

            // The growth table row id is the hero table id times 100 plus the train level. For
            // example, id 1000002 at train level 3 gives 100000203, and when that row is missing
            // the base hero values are shown instead.
            HeroData hd = DataTables.GetHeroData((int)currRole.m_tableID);
            if (hd != null)
            {
                float curPhyAttack = 0;
                float curMagicAttack = 0;
                float curPhyDefence = 0;
                float curMagicDefence = 0;

                int id = (int)currRole.m_tableID * 100 + (short)currRole.m_trainLevel;
                HeroGrowthData data = DataTables.GetHeroGrowthData(id);
                if (data == null)
                {
                    curPhyAttack = hd.m_PhyAttack;
                    curMagicAttack = hd.m_MagicAttack;
                    curPhyDefence = hd.m_PhyDefence;
                    curMagicDefence = hd.m_MagicDefence;
                }
                else
                {
                    curPhyAttack = data.m_PhyAttack;
                    curMagicAttack = data.m_MagicAttack;
                    curPhyDefence = data.m_PhyDefence;
                    curMagicDefence = data.m_MagicDefence;
                }

                // Weapon type 3 shows magic attack with the magic icon, and every other type shows
                // physical attack. Each value list is coloured by comparing the current value with
                // the base hero value.
                if (currRole.m_data.m_WeaponType == 3)
                {
                    m_AttackIcon.spriteName = "MagicAttackIcon";
                    UIGlobal.SetValueListColor(m_AttackValueList, curMagicAttack, hd.m_MagicAttack);
                }
                else
                {
                    m_AttackIcon.spriteName = "PhyAttackIcon";
                    UIGlobal.SetValueListColor(m_AttackValueList, curPhyAttack, hd.m_PhyAttack);
                }
                UIGlobal.SetValueListColor(m_PhyDefValueList, curPhyDefence, hd.m_PhyDefence);
                UIGlobal.SetValueListColor(m_MagicDefValueList, curMagicDefence, hd.m_MagicDefence);
            }
            //更新英雄。
            if (refreshRole)
            {
                // UnLoadRole must run first. It destroys the old model and clears loadingRole, and
                // without that the new LoadRole would see a load still marked in progress and exit
                // without spawning anything.
                UnLoadRole();
                loadRoleCoroutine = LoadRole(currRole);
                StartCoroutine(loadRoleCoroutine);
            }
            else if (refreshWeapon)
            {
                // Weapon-only path: an equipped weapon with a positive table id is put on the
                // existing model. Otherwise the role's default weapon from its data is used, and a
                // role with no weapon and no model yet gets a full model load instead.
                S_Equip equip = ClientDataManager.CurrNewPlayerData.GetWeapon(currRole);
                int weaponId = equip == null ? 0 : equip.m_tableID;
                if (weaponId > 0)
                {
                    if (m_role != null)
                    {
                        // The actor's role data is updated before ChangeWeapon so that the model
                        // reflects the newly selected role.
                        Actor actor = m_role.GetComponent<Actor>();
                        actor.m_roleData = currRole;
                        if (actor != null && actor.m_meshRenderManager != null)
                        {
                            actor.m_meshRenderManager.ChangeWeapon(equip);
                        }
                    }
                }

                if (weaponId <= 0)
                {
                    if (m_role != null)
                    {
                        Actor actor = m_role.GetComponent<Actor>();
                        actor.m_roleData = currRole;
                        if (actor != null && actor.m_meshRenderManager != null)
                        {
                            actor.m_meshRenderManager.ChangeWeapon(DataTables.GetEquipData(currRole.m_data.m_DefaultWeapon));
                        }
                    }
                    else
                    {
                        UnLoadRole();
                        loadRoleCoroutine = LoadRole(currRole);
                        StartCoroutine(loadRoleCoroutine);
                    }
                }
            }

            if (refreshWeapon)
            {
                // Each slot shows the item stored under its pos key, with frame, background, level
                // and star layout. A slot with no item hides its icon and all of its stars.
                foreach (EquipIcon icon in m_RoleEquipList)
                {
                    if (currRole.m_ItemMap.ContainsKey(icon.pos))
                    {
                        ItemData itemData = currRole.m_ItemMap[icon.pos].m_data;
                        icon.equipFrame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                        icon.equipBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                        // Shown as "Lv" followed by the equipment level, for example "Lv12".
                        icon.level.text = "Lv" + currRole.m_ItemMap[icon.pos].m_equip.m_level.ToString();
                        NGUITools.SetActive(icon.IconObj, true);
                        
                        ABLoader.setItemIcon(icon.equipIcon, itemData.m_Icon);
                        CheckStartNum(icon, currRole.m_ItemMap[icon.pos].m_equip);

                    }
                    else
                    {
                        NGUITools.SetActive(icon.IconObj, false);
                        icon.AllStart.SetActive(false);
                    }
                }
            }
            //天赋
            if (UIMainCity.Active.CheckOneRoleTalentRedPoint(currRole))
            {
                m_TalentRedPoint.SetActive(true);
            }
            else
            {
                m_TalentRedPoint.SetActive(false);
            }
            
            //进阶
            UIMainCity.Active.CheckPromoteRed();
            m_PromoteRedPoint.SetActive(UIMainCity.Active.CheckOneRolePromoteRedPoint(currRole));
            m_SkillRedPoint.SetActive(UIMainCity.Active.CheckOneRoleSkillRedPoint(currRole));
        }

        // Each growth value is the base growth times (1 + 0.3 × train level). For example, a
        // health growth of 10 at train level 2 gives 10 × 1.6 = 16, and the values are shown
        // rounded to two decimals.
        if (currRole != null && currRole.m_data != null)
        {
            bool isMage = currRole.m_data.m_WeaponType == 3;

            float hpGrowth = (float)(currRole.m_data.m_HealthGrowth * (1d + (short)currRole.m_trainLevel * 0.3));
            m_hpGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999991");
            float phyAttGrowth = (float)(currRole.m_data.m_PhysicalAttackGrowth * (1d + (short)currRole.m_trainLevel * 0.3));
            float magAttGrowth = (float)(currRole.m_data.m_MagicAttackGrowth * (1d + (short)currRole.m_trainLevel * 0.3));
            float phyDefGrowth = (float)(currRole.m_data.m_PhysicalDefenseGrowth * (1d + (short)currRole.m_trainLevel * 0.3));
            m_phyDefGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999994");
            float magDefGrowth = (float)(currRole.m_data.m_MagicDefenseGrowth * (1d + (short)currRole.m_trainLevel * 0.3));
            m_magDefGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999995");
            // The growth row shows the train level itself, not a derived value.
            int growth = (short)currRole.m_trainLevel;
            m_growth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999996");

            m_hpGrowth.text = System.Math.Round((double)hpGrowth, 2).ToString();
            m_growth.text = growth.ToString();
            // The shared attack-growth row switches its caption and value between magic and
            // physical, following the same weapon-type-3 rule as the attack icon.
            if (isMage)
            {
                m_phyAttOrMagGrowth.text = System.Math.Round((double)magAttGrowth, 2).ToString();
                m_phyAttOrMagGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999993");
            }
            else
            {
                m_phyAttOrMagGrowth.text = System.Math.Round((double)phyAttGrowth, 2).ToString();
                m_phyAttOrMagGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999992");
            }
            m_phyDefGrowth.text = System.Math.Round((double)phyDefGrowth, 2).ToString();
            m_magDefGrowth.text = System.Math.Round((double)magDefGrowth, 2).ToString();

            var playerData = ClientDataManager.CurrNewPlayerData;
            // Row position picks the attribute type. Row 0 is type 0, row 1 is 3 for weapon type 3
            // and 2 otherwise, rows 2 to 6 are types 4 to 8, row 7 is 11 for weapon type 3 and 9
            // otherwise, row 8 is 10, and rows 9 to 11 are 12 to 14. Type 1 is never shown.
            foreach (AttrValue attrValue in m_AttrValueList)
            {
                int index = m_AttrValueList.IndexOf(attrValue);
                int attrType = -1;
                switch (index)
                {
                    case 0: attrType = 0; break;
                    case 1: attrType = isMage ? 3 : 2; break;
                    case 2: attrType = 4; break;
                    case 3: attrType = 5; break;
                    case 4: attrType = 6; break;
                    case 5: attrType = 7; break;
                    case 6: attrType = 8; break;
                    case 7: attrType = isMage ? 11 : 9; break;
                    case 8: attrType = 10; break;
                    case 9: attrType = 12; break;
                    case 10: attrType = 13; break;
                    case 11: attrType = 14; break;
                }

                // The caption comes from the attribute enum table, and the raw value from
                // Global.getAttributeVaule with the role's stored attribute entry. Types 0 to 5,
                // 13 and 14 keep that raw number.
                attrValue.Attr.text = Global.GetString(DataTables.GetAttrEnumData(attrType).m_EnumExplain);
                float value = Global.getAttributeVaule(currRole, (int)currRole.m_attrList[attrType], attrType);
                attrValue.Value.text = value.ToString();

                // Type 6 is shown as a percentage: (BaseCriticalRate / 1000 + v × c1 / (c2 + v ×
                // c1)) × 100, with TwoHandSwordWorriorCritical added inside for weapon type 4. For
                // example, a base rate of 50, c1 = 1, c2 = 1000 and v = 250 give (0.05 + 0.2) ×
                // 100 = 25%.
                if (attrType == 6)
                {
                    if (currRole.m_data.m_WeaponType == 4)
                    {
                        attrValue.Value.text = System.Math.Round((double)((playerData.BaseCriticalRate / 1000f + playerData.TwoHandSwordWorriorCritical + value * playerData.BaseCriticalCoefficient1 / (playerData.BaseCriticalCoefficient2 + value * playerData.BaseCriticalCoefficient1)) * 100f), 2).ToString() + "%";
                    }
                    else
                    {
                        attrValue.Value.text = System.Math.Round((double)((playerData.BaseCriticalRate / 1000f + value * playerData.BaseCriticalCoefficient1 / (playerData.BaseCriticalCoefficient2 + value * playerData.BaseCriticalCoefficient1)) * 100f), 2).ToString() + "%";
                    }
                }
                else if (attrType == 7)
                {
                    // Type 7 uses only the diminishing term, v × c1 / (c2 + v × c1) × 100. With
                    // the same example numbers this gives 20%.
                    attrValue.Value.text = System.Math.Round((double)(value * playerData.BaseCriticalCoefficient1 / (playerData.BaseCriticalCoefficient2 + value * playerData.BaseCriticalCoefficient1) * 100f), 2).ToString() + "%";
                }
                else if (attrType == 8)
                {
                    // Type 8 is (BaseCriticalDamageRatio + v) × 100 / CriticalDamageMax, with
                    // ArcherCriticalDamage × 100 added for weapon type 2. For example, a ratio of
                    // 150, v = 50 and a max of 1000 give 15 + 5 = 20%.
                    if (currRole.m_data.m_WeaponType == 2)
                    {
                        attrValue.Value.text = System.Math.Round((double)(playerData.ArcherCriticalDamage * 100f + playerData.BaseCriticalDamageRatio * 100f / playerData.CriticalDamageMax + value * 100f / playerData.CriticalDamageMax), 2).ToString() + "%";
                    }
                    else
                    {
                        attrValue.Value.text = System.Math.Round((double)(playerData.BaseCriticalDamageRatio * 100f / playerData.CriticalDamageMax + value * 100f / playerData.CriticalDamageMax), 2).ToString() + "%";
                    }
                }
                else if (attrType == 9 || attrType == 11 || attrType == 10 || attrType == 12)
                {
                    attrValue.Value.text = System.Math.Round((double)(value * playerData.DamageCoefficient3 / (playerData.DamageCoefficient4 + value * playerData.DamageCoefficient3) * 100f), 2).ToString() + "%";
                }
            }
        }
    }

    public void checkTalentButtonRed(S_Role role)
    {
        if (UIMainCity.Active.CheckOneRoleTalentRedPoint(role))
        {
            m_TalentRedPoint.SetActive(true);
        }
        else
        {
            m_TalentRedPoint.SetActive(false);
        }
    }

    /// <summary>
    /// Colours the role name by advance-level band: below 1 is light grey, 1–3 green, 4–6 blue, 7–9
    /// purple, and exactly 10 orange. A level above 10 leaves the colour unchanged.
    /// </summary>
    void ShowRoleNameColor(S_Role role)
    {
        if (role.m_nAdvanceLevel < 1)
        {
            m_RoleName.color = new Color(220/255f, 220 / 255f, 220 / 255f);
        }
        else if (role.m_nAdvanceLevel >= 1 && role.m_nAdvanceLevel <= 3)
        {
            m_RoleName.color = new Color(144 / 255f, 235 / 255f, 70 / 255f);
        }
        else if (role.m_nAdvanceLevel >= 4 && role.m_nAdvanceLevel <= 6)
        {
            m_RoleName.color = new Color(89 / 255f, 148 / 255f, 1);
        }
        else if (role.m_nAdvanceLevel >= 7 && role.m_nAdvanceLevel <= 9)
        {
            m_RoleName.color = new Color(200 / 255f, 80 / 255f, 248 / 255f);
        }
        else if (role.m_nAdvanceLevel == 10)
        {
            m_RoleName.color = new Color(1, 142 / 255f, 63 / 255f);
        }
    }

    /// <summary>
    /// After Delay seconds the object is shown, and a second coroutine hides it 0.5 seconds later,
    /// so each flash lasts half a second.
    /// </summary>
    IEnumerator StartShowAnimate(float Delay, GameObject obj)
    {
        yield return new WaitForSeconds(Delay);
        obj.SetActive(true);
        StartCoroutine(SetActiveAnimate(0.5f, obj));
    }

    IEnumerator SetActiveAnimate(float Delay, GameObject obj)
    {
        yield return new WaitForSeconds(Delay);
        obj.SetActive(false);
    }

    /// <summary>
    /// Counts how many of the three enchant levels are above zero and picks a star layout from that
    /// count. Zero hides the star group. With one, the single star shows that enchant's level. With
    /// two, Start1's two stars are filled in enchant order, skipping zeros, so levels (2, 0, 5) put
    /// star(2) first and star(5) second. The lists need at least three entries for m_StartSprite
    /// and m_StartSpriteOneAndThird and two for m_StartTwo.
    /// </summary>
    public void CheckStartNum(EquipIcon equipIcon,S_Equip equipData)
    {
        // The group is switched on first so that each non-zero case only has to pick its layout.
        // Case 0 then hides it again.
        equipIcon.AllStart.SetActive(true);
        int num = 0;

        if (equipData.m_nEnchantLevel1 > 0)
        {
            num++;
        }
        if (equipData.m_nEnchantLevel2 > 0)
        {
            num++;
        }
        if(equipData.m_nEnchantLevel3 > 0)
        {
            num++;
        }
        switch (num)
        {
            case 0:
                equipIcon.AllStart.SetActive(false);
                break;
            case 1:
                equipIcon.StartOne.SetActive(true);
                equipIcon.m_StartSprite[0].SetActive(true);
                equipIcon.m_StartSprite[1].SetActive(false);
                equipIcon.m_StartSprite[2].SetActive(false);
                if (equipData.m_nEnchantLevel1 > 0)
                {
                    equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                }
                if (equipData.m_nEnchantLevel2 > 0)
                {
                    equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                }
                if (equipData.m_nEnchantLevel3 > 0)
                {
                    equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }
                equipIcon.Start1.SetActive(false);
                break;
            case 2:
                equipIcon.StartOne.SetActive(false);
                equipIcon.Start1.SetActive(true);
                int index = 0;
                if (equipData.m_nEnchantLevel1 > 0)
                {
                    equipIcon.m_StartTwo[index].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                    index++;
                }
                if (equipData.m_nEnchantLevel2 > 0)
                {
                    equipIcon.m_StartTwo[index].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                    index++;
                }
                if (equipData.m_nEnchantLevel3 > 0)
                {
                    equipIcon.m_StartTwo[index].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }
                break;
            // Three stars show every m_StartSprite entry. Enchant 1 goes to sprite index 2,
            // enchant 2 to index 0 and enchant 3 to index 1.
            case 3:
                equipIcon.StartOne.SetActive(true);
                for (int i = 0; i < equipIcon.m_StartSprite.Count; i++)
                {
                    equipIcon.m_StartSprite[i].SetActive(true);
                }
                equipIcon.Start1.SetActive(false);
                if (equipData.m_nEnchantLevel1 > 0)
                {
                    equipIcon.m_StartSpriteOneAndThird[2].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                }
                if (equipData.m_nEnchantLevel2 > 0)
                {
                    equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                }
                if (equipData.m_nEnchantLevel3 > 0)
                {
                    equipIcon.m_StartSpriteOneAndThird[1].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }
                break;
        }
    }

    /// <summary>
    /// Destroys the current model and, if a load is in progress, stops that coroutine and clears
    /// the loading markers so a new LoadRole can proceed.
    /// </summary>
    void UnLoadRole()
    {
        if (m_role != null)
        {
            Destroy(m_role);
        }

        if (loadingRole != null)
        {
            if (loadRoleCoroutine != null)
            {
                StopCoroutine(loadRoleCoroutine);
                loadRoleCoroutine = null;
            }
            loadingRole = null;
        }
    }

    /// <summary>
    /// Loads the role's prefab through ABLoader, parents it under m_RolePos and turns it into a
    /// display model: it applies the data scale, sets the role data so the owned weapon shows,
    /// moves it to the default layer, adds mouse spinning, hides the "shadow" child, disables
    /// path-finding and preloading, and resizes the BoxCollider that Update's raycast hits. The
    /// prefab must have a "shadow" child and a BoxCollider.
    /// </summary>
    IEnumerator LoadRole(S_Role roleData)
    {
        // A load already in progress makes this one exit at once. Callers avoid that by calling
        // UnLoadRole first.
        if (loadingRole != null)
        {
            yield break;
        }
        loadingRole = roleData;
        ABLoader loader = new ABLoader();
        // The bundle loader runs on the shared coroutine container, and this coroutine waits for
        // it. If UnLoadRole stops this coroutine during the wait, the lines below never run and no
        // model is added.
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab), null, false, false));

        GameObject prefab = loader.loadedObject as GameObject;
        m_role = NGUITools.AddChild(m_RolePos.gameObject, prefab);
        
        Actor actor = m_role.GetComponent<Actor>();
        // m_Scale multiplies the prefab's own scale, for example 1.2 turns a local scale of 1 into
        // 1.2. A value of zero or less keeps the prefab scale.
        if (roleData.m_data.m_Scale > 0)
        {
            actor.gameObject.transform.localScale *= roleData.m_data.m_Scale;
        }
        //RoleInfo里的actor需要显示所拥有的武器，而不是所配置的默认武器
        actor.m_roleData = roleData;
        actor.isInBattle = false;

        // The model is moved to the default layer so the role camera renders it and the raycast in
        // Update can find it.
        GlobalFunction.SetAllLayer(m_role, Global.LAYER_DEFAULT);

        m_role.AddComponent<SpinWithMouse>();
        m_role.transform.FindChild("shadow").gameObject.SetActive(false);
        // A path-finding agent or preloader on the prefab is disabled, since the model stands
        // still inside the panel.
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
        box.size = new Vector3(0.6f, 0.9f, 0.6f); 
        
        // Clearing these marks the load as finished, so the next LoadRole is allowed to run.
        loadingRole = null;
        loadRoleCoroutine = null;
        yield return 0;
    }

    /// <summary>
    /// Registers the role camera and sends every listed camera 10 depth units back, for example
    /// from depth 5 to -5. EnterState(Active) restores the saved depth and EnterState(Back) lowers
    /// it again.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (UIPanelManager.Active)
        {
            Camera3D camera3d = new Camera3D();
            camera3d.camera = UIPanelManager.Active.m_RoleCamera;
            m_CameraList.Add(camera3d);
        }

        foreach (Camera3D camera3d in m_CameraList)
        {
            camera3d.orgDepth = camera3d.camera.depth;
            camera3d.camera.depth = camera3d.orgDepth + -10.0f;
        }
    }

    public override void EnterState(PanelState state)
    {
        // On activation the saved depths come back, the marked role is restored, the list and
        // model are rebuilt and the role camera is enabled. Going back lowers the cameras and
        // disables the role camera, and every state is passed on to the base panel last.
        if (state == PanelState.Active)
        {
            foreach (Camera3D camera3d in m_CameraList)
            {
                camera3d.camera.depth = camera3d.orgDepth;
            }

            // Another screen may have changed the marked role, so the selection is taken from it
            // rather than from the panel's last index.
            m_currRoleIndex = ClientDataManager.CurrNewPlayerData.m_markRoleIndex;

            UpdateRoleList();
            UpdateRoleData(true);

            UIPanelManager.Active.EnableRoleCamera(true);
        }
        else if (state == PanelState.Back)
        {
            foreach (Camera3D camera3d in m_CameraList)
            {
                camera3d.camera.depth = camera3d.orgDepth + -10.0f;
            }
            UIPanelManager.Active.EnableRoleCamera(false);
        }
        base.EnterState(state);
    }

    /// <summary>
    /// Data refresh without a model reload: the weapon and slots are redrawn, then the add-tweens
    /// and red dots are updated for the current role.
    /// </summary>
    public override void UpdateData()
    {
        UpdateRoleData(false);//在更新指令中此参数传false
        CheckEquipChange(m_currRoleIndex);
        CanShowRedPoint();
        EquipRedPoint();
    }
    /// <summary>
    /// Opens the promote panel for the current role. During tutorial step 1181 or 1182 it opens for
    /// the role whose table id is 1000002 instead, if that role is in the list. m_Promote is
    /// activated before the Global.LevelAndPass gate, so when the gate returns true the object
    /// stays active but is not positioned, tweened or filled.
    /// </summary>
    public void ShowTalentPanel()
    {
        m_Promote.SetActive(true);
        if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvancePass))
        {
            return;
        }
        TutorialManager.finishStep(1181, true);
        Promote NewPromote = m_Promote.GetComponent<Promote>();
        // Despite its name, this holds the role list index that is passed to the promote panel.
        int color = m_currRoleIndex;
        if (TutorialManager.currentStep == 1181 || TutorialManager.currentStep == 1182)
        {
            for (int index = 0; index < ClientDataManager.CurrNewPlayerData.m_sRoleList.Count; index++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_sRoleList[index].m_tableID == 1000002)
                {
                    color = index;
                    break;
                }
            }
        }

        m_Promote.transform.localPosition = Vector3.zero;
        NewPromote.BlackGround.SetActive(true);
        m_MainTweenScale.enabled = true;
        m_MainTweenScale.PlayForward();
        // Disabling the role camera hides the model behind the panel and stops the tap handling in
        // Update.
        UIPanelManager.Active.EnableRoleCamera(false);
        NewPromote.ShowPromoteHeroIcon(color);
        NewPromote.makePortraitVisible(color);
    }
    /// <summary>
    /// Reverses the promote opening: hides the panel and its backdrop, plays the scale tween
    /// backward and re-enables the role camera. It then rebuilds the role list so portrait quality
    /// frames and dots reflect any promotion.
    /// </summary>
    public void HidePromote()
    {
        m_Promote.SetActive(false);
		Promote NewPromote = m_Promote.GetComponent<Promote>();
        NewPromote.BlackGround.SetActive(false);
		m_MainTweenScale.enabled = true;
		m_MainTweenScale.PlayReverse();
        UIPanelManager.Active.EnableRoleCamera(true);
        UpdateRoleList();
    }

    /// <summary>
    /// Called during each frame of the skill panel's scale-in. The dark background's width is
    /// divided by the panel's current local x scale so it stays 1600 wide on screen; at a scale of
    /// 0.5 the width becomes 3200.
    /// </summary>
    void skillPanelShowUpdate(float newVal)
    {
        RoleSkills s = m_SkillPanel.GetComponentInChildren<RoleSkills>();
        s.darkBgTransform.GetComponent<UISprite>().width = (int)(1600.0f / s.transform.localScale.x);
    }

    /// <summary>
    /// The gate is checked before the skill panel is activated, so a blocked attempt leaves it
    /// hidden. Otherwise the panel is placed at the origin, scaled in from 0.01 over 0.5 seconds,
    /// and opened on the current hero with its reward dot checked.
    /// </summary>
    public void showSkillPanel()
    {
        if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillupLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillUpPass))
        {
            return;
        }

        m_SkillPanel.SetActive(true);
        TutorialManager.finishStep(901, true);
        m_SkillPanel.transform.localPosition = Vector3.zero;

        RoleSkills rs = m_SkillPanel.GetComponentInChildren<RoleSkills>();

        rs.spawnPortraits();

        // iTween reads these keys by name. The scale is the starting value the panel grows from,
        // and skillPanelShowUpdate is the per-frame callback.
        Hashtable parms = new Hashtable();
        parms["scale"] = Vector3.one * 0.01f;
        parms["time"] = 0.5f;
        parms["onupdate"] = "skillPanelShowUpdate";
        parms["onupdateobject"] = m_SkillPanel;
        parms["islocal"] = true;
        iTween.ScaleFrom(m_SkillPanel, parms);

        UIPanelManager.Active.EnableRoleCamera(false);
        rs.showSkillsOfHeroOffset(m_currRoleIndex);
        //update hero portrait selection
        rs.makePortraitVisible(m_currRoleIndex);

        //领取技能等级奖励红点逻辑
        rs.CheckSkillRedPoint(m_currRoleIndex);
    }

    /// <summary>
    /// Restores the dark background to 1600×900, which undoes the scale compensation applied during
    /// the scale-in. It then parks the panel at y = 4000, re-enables the role camera and rebuilds
    /// the list so the portrait dots update.
    /// </summary>
    public void hideSkillPanel()
    {
        TutorialManager.finishStep(904, true);
        m_SkillPanel.GetComponentInChildren<RoleSkills>().darkBgTransform.GetComponent<UISprite>().width = 1600;
        m_SkillPanel.GetComponentInChildren<RoleSkills>().darkBgTransform.GetComponent<UISprite>().height = 900;
        m_SkillPanel.transform.localPosition = new Vector3(0, 4000.0f, 0); 
        UIPanelManager.Active.EnableRoleCamera(true);
        m_SkillPanel.SetActive(false);
        //刷新logo红点
        UpdateRoleList();
    }

    /// <summary>
    /// Same activation-before-gate order as ShowTalentPanel: the talent object becomes active even
    /// when the gate returns early, and only a passing gate plays the tween and refreshes the
    /// talent contents.
    /// </summary>
    public void ShowMyTalentPanel()
    {
        m_Talent.SetActive(true);
        if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentPass))
        {
            return;
        }
        m_Talent.transform.localPosition = Vector3.zero;
        m_TalentBlackGround.SetActive(true);
        m_TalentPanelTweenScale.enabled = true;
        m_TalentPanelTweenScale.PlayForward();
        UIPanelManager.Active.EnableRoleCamera(false);
        TalentPanel tp = m_Talent.GetComponent<TalentPanel>();
        tp.RefreshAll();
    }

    /// <summary>
    /// Hides the talent panel and its backdrop, plays its scale tween backward and gives the role
    /// camera back to the model view.
    /// </summary>
    public void HideMyTalent()
    {
        m_Talent.SetActive(false);
        m_TalentBlackGround.SetActive(false);
        m_TalentPanelTweenScale.enabled = true;
        m_TalentPanelTweenScale.PlayReverse();
        UIPanelManager.Active.EnableRoleCamera(true);
    }

    /// <summary>
    /// Slot click handler. It finishes several tutorial steps, reads the slot index from the button
    /// name (for example "EquipBG2" gives 2), and opens the equipment window for that slot's part.
    /// It also saves the index in m_markEquipIndex so Recover can reopen the same slot later.
    /// </summary>
    public void ShowEquip(GameObject go)
    {
        TutorialManager.finishStep(501, true);
        TutorialManager.finishStep(601, true);
        TutorialManager.finishStep(604, true);
        TutorialManager.finishStep(801, true);
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }

        S_Role currRole = roleList[m_currRoleIndex];

        int equipLocationInBag = int.Parse(go.name.Replace("EquipBG", string.Empty));
        m_XiexiaIndex = equipLocationInBag;

        // The part id depends on both the slot index and the weapon type, so the same slot can map
        // to different parts for different weapon types.
        int partID = UIGlobal.GetPartID(equipLocationInBag, currRole.m_data.m_WeaponType);
        // A filled slot passes its item and whether the bag holds a higher-quality item for the
        // same part. An empty slot opens the window with no item.
        if (currRole.m_ItemMap.ContainsKey(m_RoleEquipList[equipLocationInBag].pos))
        {
            S_Item item = currRole.m_ItemMap[m_RoleEquipList[equipLocationInBag].pos];
            EquipP.Active.Open(currRole, partID, item, HaveChangeEquip(item));
        }
        else
        {
            EquipP.Active.Open(currRole, partID, null, false);
        }

        ClientDataManager.CurrNewPlayerData.m_markEquipIndex = equipLocationInBag;
    }

    /// <summary>
    /// Restores the marked role and slot after returning from another screen, refreshes the panel
    /// with a model reload, and reopens the equipment window on that slot.
    /// </summary>
    public void Recover()
    {
        m_currRoleIndex = ClientDataManager.CurrNewPlayerData.m_markRoleIndex;

        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }
        UpdateRoleData(true);
        CheckEquipChange(m_currRoleIndex);
        CanShowRedPoint();
        EquipRedPoint();

        S_Role currRole = roleList[m_currRoleIndex];
        // m_markEquipIndex must be a valid index into m_RoleEquipList, because it is used directly
        // as a list index below.
        int equipLocationInBag = ClientDataManager.CurrNewPlayerData.m_markEquipIndex;
        int partID = UIGlobal.GetPartID(equipLocationInBag, currRole.m_data.m_WeaponType);

        if (currRole.m_ItemMap.ContainsKey(m_RoleEquipList[equipLocationInBag].pos))
        {
            S_Item item = currRole.m_ItemMap[m_RoleEquipList[equipLocationInBag].pos];
            EquipP.Active.Open(currRole, partID, item, HaveChangeEquip(item));
        }
        else
        {
            EquipP.Active.Open(currRole, partID, null, false);
        }

        //还装备刷新回来的时候跳转
        if (UIInstanceItemDrop.Active)
        {
            // When the drop panel exists, it opens its gain view for the restored part id.
            UIInstanceItemDrop.Active.OpenInstanceGainEquip(partID);
        }
    }


    /// <summary>
    /// Restores the role marked for promotion, hides the main city buttons, rebuilds the list and
    /// reopens the promote panel. The drop panel, if present, is then pointed at the marked promote
    /// item.
    /// </summary>
    public void PromoteRecover()
    {
        m_currRoleIndex = ClientDataManager.CurrNewPlayerData.m_markPromoteRoleIndex;

        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }

        UIMainCity.Active.HideButtonList();
        UpdateRoleList();
        ShowTalentPanel();
        if (UIInstanceItemDrop.Active)
        {
            UIInstanceItemDrop.Active.OpenInstanceItemDropFromPromote(ClientDataManager.CurrNewPlayerData.m_markPromoteItemID);
        }
    }

    /// <summary>
    /// Starts or stops each slot's pulsing add hint for the role at index. Callers in this class
    /// pass m_currRoleIndex, and the guard checks that field. An empty slot pulses only when the
    /// bag holds an item for its part; a filled slot always has its hint stopped and hidden.
    /// </summary>
    public void CheckEquipChange(int index)
    {
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }
        S_Role currRole = roleList[index];

        foreach (EquipIcon icon in m_RoleEquipList)
        {
            int Pos = m_RoleEquipList.IndexOf(icon);
            if (!currRole.m_ItemMap.ContainsKey(icon.pos))
            {
                if (CheckBagEquip(Pos, currRole))
                {
                    // Any earlier cycle is stopped before a new one starts, so each tween has at
                    // most one bright/dim loop running.
                    StopAddTweenAnimate(m_RoleEquipList[Pos].ShowAddTween);
                    m_RoleEquipList[Pos].ShowAddTween.gameObject.SetActive(true);
                    m_RoleEquipList[Pos].ShowAddTween.enabled = true;
                    m_RoleEquipList[Pos].ShowAddTween.PlayForward();
                    // Playing forward brightens the hint, and ShowAnimateAn dims it after one
                    // second, which begins the endless one-second alternation.
                    RunAddTweenAnimate(m_RoleEquipList[Pos].ShowAddTween, ShowAnimateAn(m_RoleEquipList[Pos].ShowAddTween, 1.0f));

                }
                else
                {
                    m_RoleEquipList[Pos].ShowAddTween.gameObject.SetActive(false);
                }
            }
            else
            {
                m_RoleEquipList[Pos].ShowAddTween.enabled = false;
                StopAddTweenAnimate(m_RoleEquipList[Pos].ShowAddTween);
                m_RoleEquipList[Pos].ShowAddTween.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true when any item with equipment data in the player's item map under key 5 has the
    /// part that this slot index maps to for the role's weapon type. Quality is not considered, and
    /// a missing key 5 returns false.
    /// </summary>
    bool CheckBagEquip(int index, S_Role role)
    {
        int partID = UIGlobal.GetPartID(index, role.m_data.m_WeaponType);

        bool isHaveWantEquip = false;
        if (!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            return isHaveWantEquip;
        }
        Dictionary<int, S_Item> itemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;

        foreach (S_Item item in itemMap.Values)
        {
            if (item.m_equip == null)
            {
                continue;
            }
            if ((int)item.m_equip.m_data.m_Part != partID)
            {
                continue;
            }
            // The loop keeps scanning after a match, but the result stays true once it is set.
            isHaveWantEquip = true;
        }

        return isHaveWantEquip;
    }

    /// <summary>
    /// Like CheckBagEquip, but a bag item only counts when its quality is strictly above the item
    /// equipped at key Pos. For example, an equipped quality 3 against a bag item of quality 4
    /// returns true, and against quality 3 it does not. index is the slot position and Pos is its
    /// item-map key.
    /// </summary>
    bool CheckBagHightQualityEquip(int index, S_Role role,  int Pos)
    {
        int partID = UIGlobal.GetPartID(index, role.m_data.m_WeaponType);

        bool isHaveHightEquip = false;
        if (!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            return isHaveHightEquip;
        }
        Dictionary<int, S_Item> itemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;

        foreach (S_Item item in itemMap.Values)
        {
            if (item.m_equip == null)
            {
                continue;
            }
            if ((int)item.m_equip.m_data.m_Part != partID)
            {
                continue;
            }

            if (item.m_data.m_Quality > role.m_ItemMap[Pos].m_data.m_Quality)
            {
                isHaveHightEquip = true;
                break;
            }
        }
        return isHaveHightEquip;
    }
    /// <summary>
    /// Decides whether every item requirement in a level-up row is met. m_hasnum counts the
    /// requirements with a non-zero id and amount. Each owned-enough requirement adds to m_salenum,
    /// and the method returns true as soon as the two counts match. For example, needing A×5 and
    /// B×2 while owning 7 A and 1 B gives 1 of 2 and returns false.
    /// </summary>
    bool hongdian(AttributeLvUpData m_NeedData)
    {
       
        var m_Can = false;
        var m_hasnum = new List<int>();
        var m_needitemid = new List<int>();
        var m_needitemnum = new List<int>();
        var m_salenum = new List<int>();
        // A null row returns false.
        if (m_NeedData != null)
        {
            if (m_NeedData.m_NeedItemID1 != 0 && m_NeedData.m_NeedItemNum1 != 0)
            {
                m_hasnum.Add(m_NeedData.m_NeedItemID1);
            }
            if (m_NeedData.m_NeedItemID2 != 0 && m_NeedData.m_NeedItemNum2 != 0)
            {
                m_hasnum.Add(m_NeedData.m_NeedItemID2);
            }
            if (m_NeedData.m_NeedItemID3 != 0 && m_NeedData.m_NeedItemNum3 != 0)
            {
                m_hasnum.Add(m_NeedData.m_NeedItemID3);
            }
            m_needitemid.Add(m_NeedData.m_NeedItemID1);
            m_needitemid.Add(m_NeedData.m_NeedItemID2);
            m_needitemid.Add(m_NeedData.m_NeedItemID3);
            m_needitemnum.Add(m_NeedData.m_NeedItemNum1);
            m_needitemnum.Add(m_NeedData.m_NeedItemNum2);
            m_needitemnum.Add(m_NeedData.m_NeedItemNum3);
            if (m_needitemid.Count != 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    var m_itemdata = DataTables.GetItemData(m_needitemid[i]);
                    if (m_itemdata != null && m_needitemnum[i] != 0)
                    {
                        var m_itemstaus = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_itemdata.m_ID);
                        int m_hasnumber = 0;
                        if (m_itemstaus == null)
                        {
                            m_hasnumber = 0;
                        }
                        else
                        {
                            m_hasnumber = m_itemstaus.m_num;
                        }

                        // Items missing from the player's stock count as zero owned.
                        if (m_hasnumber >= m_needitemnum[i])
                        {
                           m_salenum.Add(m_needitemnum[i]);
                        }
                        if (m_salenum.Count == m_hasnum.Count)
                        {
                            m_Can = true;
                            return m_Can;
                        }
                        else
                        {
                            m_Can = false;
                        }
                    }
                }
            }
        }
        return m_Can;
    }

    /// <summary>
    /// Sets the red dot on each portrait. For each role the slots are walked in order, and the dot
    /// turns on, moving on to the next role, at the first slot where any check passes: a bag item
    /// for an empty slot, a better-quality bag item, the talent, promote or skill dots, a free gem
    /// socket with a fitting gem, a better gem, or an affordable strengthen. Otherwise the dot ends
    /// off. Every role index must have an m_headIconMap entry.
    /// </summary>
    public void CanShowRedPoint()
    {
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        // Although every role is processed, the whole pass is skipped when the current selection
        // points past the list end.
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }
        for (int RoleIndex = 0; RoleIndex < roleList.Count; RoleIndex++)
        {
            S_Role currRole = roleList[RoleIndex];
            bool CanShowPoint = false;
            for (int i = 0; i < m_RoleEquipList.Count; i++)
            {
                bool CanShowPoints = true;
                EquipIcon icon = m_RoleEquipList[i];

                if (!currRole.m_ItemMap.ContainsKey(icon.pos))
                {
                    if (CheckBagEquip(i, currRole))
                    {
                        CanShowPoint = true;
                    }
                }
                else
                {
                    if (CheckBagHightQualityEquip(i, currRole, icon.pos))
                    {
                        CanShowPoint = true;
                    }
                }
                // The talent, promote and skill checks do not depend on the slot, so they give the
                // same answer for every slot of a role.
                if (!CanShowPoint)
                {
                    if (UIMainCity.Active.CheckOneRoleTalentRedPoint(currRole))
                    {
                        CanShowPoint = true;
                    }
                }

                //进阶
                if (!CanShowPoint)
                {
                    if (UIMainCity.Active.CheckOneRolePromoteRedPoint(currRole))
                    {
                        CanShowPoint = true;
                    }
                }

                if (!CanShowPoint)
                {
                    if (UIMainCity.Active.CheckOneRoleSkillRedPoint(currRole))
                    {
                        CanShowPoint = true;
                    }
                }

                if (CanShowPoint)
                {
                    m_headIconMap[RoleIndex].HongDian.SetActive(true);
                    break;
                }
                else
                {
                    m_headIconMap[RoleIndex].HongDian.SetActive(false);
                }

                // The gem checks only apply to a filled slot. For an empty slot the flag stays
                // false and the dot stays off for this slot.
                if (!m_headIconMap[RoleIndex].HongDian.activeSelf)
                {
                    if (currRole.m_ItemMap.ContainsKey(icon.pos))
                    {
                        CanShowPoint = CheckGemCanShowRedPoint(currRole.m_ItemMap[icon.pos]);
                    }
                    if (CanShowPoint)
                    {
                        m_headIconMap[RoleIndex].HongDian.SetActive(true);
                        break;
                    }
                    else
                    {
                        m_headIconMap[RoleIndex].HongDian.SetActive(false);
                    }
                }

                if (!m_headIconMap[RoleIndex].HongDian.activeSelf)
                {
                    if (currRole.m_ItemMap.ContainsKey(icon.pos))
                    {
                        CanShowPoint = CheckHighGem(currRole.m_ItemMap[icon.pos]);
                    }

                    if (CanShowPoint)
                    {
                        m_headIconMap[RoleIndex].HongDian.SetActive(true);
                        break;
                    }
                    else
                    {
                        m_headIconMap[RoleIndex].HongDian.SetActive(false);
                    }
                }

                //考虑装备强化需要另外添加逻辑进行判断
                if (!m_headIconMap[RoleIndex].HongDian.activeSelf)
                {
                    // An item below the team level shows the dot when the gold covers the next
                    // level's cost for its quality. For example, level 19 with team level 20 and a
                    // cost of 5000 against 6000 gold turns the dot on.
                    bool IsHaveChange = false;
                    S_Player currPlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;

                    if (currRole.m_ItemMap.ContainsKey(icon.pos))
                    {
                        S_Item currItem = currRole.m_ItemMap[icon.pos];
                        if (currItem.m_equip.m_level < currPlayer.m_teamLevel)
                        {
                            int Cost = DataTables.GetCostEquipLevelUp(currItem.m_equip.m_level + 1, currItem.m_data.m_Quality);
                            if (Cost <= currPlayer.m_gold)
                            {
                                m_headIconMap[RoleIndex].HongDian.SetActive(true);
                                break;
                            }
                            else
                            {
                                m_headIconMap[RoleIndex].HongDian.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    //当前装备镶嵌宝石不是最好的，还有更好的宝石能镶嵌
    public bool CheckHighGem(S_Item m_item)
    {
        // Items below quality 3 never get this dot.
        bool canShow = false;
        if (m_item.m_data.m_Quality < 3)
        {
            return canShow;
        }

        // Candidate gems are items in the player's item map under key 2 whose class id is 901.
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(2))
        {
            Dictionary<int, S_Item> tempDic = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;
            List<S_Item> GemList = new List<S_Item>();
            foreach (S_Item item in tempDic.Values)
            {
                //宝石  顺序放
                if (item.m_data.m_ClassID == 901)
                {
                    GemList.Add(item);
                }
            }

            // For each filled socket, a bag gem counts as better when its table id is 1 to 8 above
            // the socketed gem's id and its quality is strictly higher. For example, socketed id
            // 5000 at quality 3 against bag gem 5003 at quality 4 returns true, while bag gem 5010
            // is outside the range.
            if (GemList.Count > 0)
            {
                //当前装备已经镶嵌的宝石
                for (int i = 0; i < m_item.m_equip.m_nGemTableID.Count; i++)
                {
                    //装备的这个索引位置有宝石
                    if (m_item.m_equip.m_nGemTableID[i] > 0)
                    {
                        //有比装备素引位置上镶嵌的宝石更好的宝石
                        for (int j = 0; j < GemList.Count; j++)
                        {
                            int temp = GemList[j].m_data.m_ID - m_item.m_equip.m_nGemTableID[i];

                            ItemData data = DataTables.GetItemData(m_item.m_equip.m_nGemTableID[i]);
                            // A socketed gem id missing from the item table is skipped instead of
                            // compared.
                            if (data == null)
                            {
                                continue;
                            }

                            if (temp > 0 && temp <= 8 && GemList[j].m_data.m_Quality > data.m_Quality)
                            {
                                canShow = true;
                                break;
                            }
                        }
                        if (canShow)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return canShow;
    }

    /// <summary>
    /// True when the item has quality 3 or higher, has a free socket according to HasGemPos, and
    /// the bag holds any gem whose GemData allows the item's equipment part. Weapon parts check
    /// m_Weapon; hat, coat, shoes, ring and necklace check their own field. Any other part never
    /// matches.
    /// </summary>
    public bool CheckGemCanShowRedPoint(S_Item m_item)
    {
        bool canShow = false;

        if (m_item.m_data.m_Quality < 3)
        {
            return canShow;
        }

        if (!HasGemPos(m_item))
        {
            return canShow;
        }

        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(2))
        {
            Dictionary<int, S_Item> tempDic = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;
            List<S_Item> GemList = new List<S_Item>();
            foreach (S_Item item in tempDic.Values)
            {
                //宝石  顺序放
                if (item.m_data.m_ClassID == 901)
                {
                    GemList.Add(item);
                }
            }

            if (GemList.Count > 0)
            {
                // The part is read from the equipment table using the item's id, so an item with
                // no equipment row returns false.
                EquipData equipData = DataTables.GetEquipData(m_item.m_data.m_ID);
                if (equipData != null)
                {
                    for (int i = 0; i < GemList.Count; i++)
                    {
                        GemData gemData = DataTables.GetGemData(GemList[i].m_data.m_ID);
                        if (gemData != null)
                        {
                            // The weapon check is a range between ITEMPART_WEAPON and
                            // ITEMPART_WEAPONFOUR, so it relies on the weapon parts being
                            // consecutive in that enum.
                            if (equipData.m_Part >= ENUM_ITEMPART.ITEMPART_WEAPON
                                && equipData.m_Part <= ENUM_ITEMPART.ITEMPART_WEAPONFOUR)
                            {
                                if (gemData.m_Weapon > 0)
                                {
                                    canShow = true;
                                    break;
                                }
                            }
                            else if (equipData.m_Part == ENUM_ITEMPART.ITEMPART_HAT)
                            {
                                if (gemData.m_Hat > 0)
                                {
                                    canShow = true;
                                    break;
                                }
                            }
                            else if (equipData.m_Part == ENUM_ITEMPART.ITEMPART_COAT)
                            {
                                if (gemData.m_Clothes > 0)
                                {
                                    canShow = true;
                                    break;
                                }
                            }
                            else if (equipData.m_Part == ENUM_ITEMPART.ITEMPART_SHOES)
                            {
                                if (gemData.m_Shoes > 0)
                                {
                                    canShow = true;
                                    break;
                                }
                            }
                            else if (equipData.m_Part == ENUM_ITEMPART.ITEMPART_RING)
                            {
                                if (gemData.m_Ring > 0)
                                {
                                    canShow = true;
                                    break;
                                }
                            }
                            else if (equipData.m_Part == ENUM_ITEMPART.ITEMPART_NECKLACE)
                            {
                                if (gemData.m_NeckLace > 0)
                                {
                                    canShow = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        return canShow;
    }

    /// <summary>
    /// False below team level 26. Otherwise socket capacity is 1 for quality 3, 2 for quality 4 and
    /// 3 for quality 5 or 6 (other qualities add nothing), plus m_ClassValue1, and the method
    /// returns true when fewer sockets than that are filled. For example, quality 4 with
    /// m_ClassValue1 = 1 allows 3, so two gems return true.
    /// </summary>
    private bool HasGemPos(S_Item GemPos)
    {
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < 26)
        {
            return false;
        }

        bool CanShowEquip = false;

        int GemNum = 0;
        // Only gem ids above zero count as filled sockets.
        for (int i = 0; i < GemPos.m_equip.m_nGemTableID.Count; i++)
        {
            if (GemPos.m_equip.m_nGemTableID[i] > 0)
            {
                GemNum++;
            }
        }

        int EquipGemNum = 0;
        switch (GemPos.m_data.m_Quality)
        {
            case 3:
                EquipGemNum++;
                break;
            case 4:
                EquipGemNum += 2;
                break;
            case 5:
                EquipGemNum += 3;
                break;
            case 6:
                EquipGemNum += 3;
                break;
        }

        EquipGemNum += GemPos.m_data.m_ClassValue1;

        if (GemNum >= EquipGemNum)
        {
            CanShowEquip = false;
        }
        else
        {
            CanShowEquip = true;
        }

        return CanShowEquip;
    }

    /// <summary>
    /// Sets each slot's red point and the strengthen-all button's dot for the current role only. A
    /// filled slot lights up for a better-quality bag item of its part, a free socket with a
    /// fitting gem, or a better gem. An empty slot is cleared.
    /// </summary>
    public void EquipRedPoint()
    {
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }
        S_Role currRole = roleList[m_currRoleIndex];

        // The strengthen-all dot starts off each pass. Once any slot turns it on, the later slots
        // skip its check, so it stays on.
        m_StrAllEquipRedPoint.SetActive(false);

        foreach (EquipIcon icon in m_RoleEquipList)
        {
            int index = m_RoleEquipList.IndexOf(icon);
            if (currRole.m_ItemMap.ContainsKey(icon.pos))
            {
                if (!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
                {
                    icon.RedPointIcon.SetActive(false);
                }
                else
                {
                    int partID = UIGlobal.GetPartID(index, currRole.m_data.m_WeaponType);
                    Dictionary<int, S_Item> itemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
                    icon.RedPointIcon.SetActive(false);

                    foreach (S_Item item in itemMap.Values)
                    {
                        if (item.m_equip == null)
                        {
                            continue;
                        }
                        if ((int)item.m_equip.m_data.m_Part != partID)
                        {
                            continue;
                        }

                        // A slot whose red point object is flagged static skips the quality
                        // comparison, so only the gem checks can light it.
                        if (icon.RedPointIcon.isStatic)
                        {
                            continue;
                        }
                        if (item.m_data.m_Quality > currRole.m_ItemMap[icon.pos].m_data.m_Quality)
                        {
                            icon.RedPointIcon.SetActive(true);
                            break;
                        }
                        else
                        {
                            icon.RedPointIcon.SetActive(false);
                        }
                    }

                    //检查是否有宝石的红点，排除已有装备的影响
                    if (!icon.RedPointIcon.activeSelf)
                    {
                        // The gem checks run only when the quality comparison did not already
                        // light the point, so each check can only add a reason, never clear one.
                        icon.RedPointIcon.SetActive(CheckGemCanShowRedPoint(currRole.m_ItemMap[icon.pos]));
                    }

                    if (!icon.RedPointIcon.activeSelf)
                    {
                        icon.RedPointIcon.SetActive(CheckHighGem(currRole.m_ItemMap[icon.pos]));
                    }
                }
            }
            else
            {
                icon.RedPointIcon.SetActive(false);
            }

            //检查是否需要显示 一键强化 的红点
            if (!m_StrAllEquipRedPoint.activeSelf)
            {
                S_Player currPlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                if (currRole.m_ItemMap.ContainsKey(icon.pos))
                {
                    S_Item currItem = currRole.m_ItemMap[icon.pos];
                    if (currItem.m_equip.m_level < currPlayer.m_teamLevel)
                    {
                        // Next-level cost for this quality, compared with the player's gold. It is
                        // only checked while the item is below the team level.
                        int Cost = DataTables.GetCostEquipLevelUp(currItem.m_equip.m_level + 1, currItem.m_data.m_Quality);
                        if (Cost <= currPlayer.m_gold)
                        {
                            m_StrAllEquipRedPoint.SetActive(true);
                        }
                        else
                        {
                            m_StrAllEquipRedPoint.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when the item is equipped by the current role, checked by its m_pos key in the role's
    /// item map, and the bag under key 5 holds an item of the same part with strictly higher
    /// quality. A null item, a missing bag or an unequipped item all return false.
    /// </summary>
    bool HaveChangeEquip(S_Item m_item)
    {
        if (m_item == null)
        {
            return false;
        }
        bool isHaveWantEquipButton = false;
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (m_currRoleIndex >= roleList.Count)
        {
            return isHaveWantEquipButton;
        }
        S_Role currRole = roleList[m_currRoleIndex];
        if (currRole.m_ItemMap.ContainsKey((int)m_item.m_pos))
        {
            if (!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
            {
                isHaveWantEquipButton = false;
                return isHaveWantEquipButton;
            }
            Dictionary<int, S_Item> itemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
            isHaveWantEquipButton = false;
            foreach (S_Item item in itemMap.Values)
            {
                if (item.m_equip == null)
                {
                    continue;
                }
                // Parts are compared through the equipment data of both items, not through a slot
                // index, so this works for any equipped position.
                if (item.m_equip.m_data.m_Part != m_item.m_equip.m_data.m_Part)
                {
                    continue;
                }

                if (item.m_data.m_Quality > m_item.m_data.m_Quality)
                {
                    //装备ICON 右下角显示详解，按钮显示强化
                    isHaveWantEquipButton = true;
                    break;
                }
                else
                {
                    isHaveWantEquipButton = false;
                }
            }
        }
        else
        {
            isHaveWantEquipButton = false;
        }
        return isHaveWantEquipButton;
    }

    /// <summary>
    /// Together with ShowAnimateAn this forms an endless one-second alternation. Bright plays the
    /// tween forward, and one second later dim plays it backward. Each step registers its successor
    /// in m_AddTweenRoutines, so StopAddTweenAnimate can always reach the one currently pending.
    /// </summary>
    IEnumerator ShowAnimateBright(TweenAlpha alpha, float DelayTime)
    {
        yield return new WaitForSeconds(DelayTime);
        alpha.enabled = true;
        alpha.PlayForward();
        RunAddTweenAnimate(alpha, ShowAnimateAn(alpha, 1.0f));
    }

    IEnumerator ShowAnimateAn(TweenAlpha alpha, float DelayTime)
    {
        yield return new WaitForSeconds(DelayTime);
        alpha.enabled = true;
        alpha.PlayReverse();
        RunAddTweenAnimate(alpha, ShowAnimateBright(alpha, 1.0f));
    }

    /// <summary>
    /// Overwrites the stored routine without stopping the old one. Callers outside the cycle call
    /// StopAddTweenAnimate first, while inside the cycle the previous routine is already ending
    /// when its successor is registered.
    /// </summary>
    private void RunAddTweenAnimate(TweenAlpha alpha, IEnumerator routine)
    {
        m_AddTweenRoutines[alpha] = routine;
        StartCoroutine(routine);
    }

    /// <summary>
    /// Stops the pending routine for this tween, if one is stored, and forgets it. A tween with no
    /// entry is simply ignored.
    /// </summary>
    private void StopAddTweenAnimate(TweenAlpha alpha)
    {
        IEnumerator running;
        if (m_AddTweenRoutines.TryGetValue(alpha, out running) && running != null)
        {
            StopCoroutine(running);
        }
        m_AddTweenRoutines.Remove(alpha);
    }

    /// <summary>
    /// Sends a strengthen-all request for the current role's object id. The panel changes nothing
    /// locally, and m_currRoleIndex must be a valid list index here.
    /// </summary>
    void StrengthEquipClick(GameObject StrengthObj)
    {
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        S_Role currRole = roleList[m_currRoleIndex];
        CXMjlmStrengthenRoleAllEquip SetData = new CXMjlmStrengthenRoleAllEquip();
        SetData.ObjID = (uint)currRole.m_objID;
        SetData.SetHeaderData();
        ClientDataManager.SendGamePacket(SetData);
    }

    void FastLevelUpClick(GameObject Fastobj)
    {
        //关闭背包界面
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(true);
        }
        UIBagFuntionClick.Active.BackGround.gameObject.SetActive(true);
        RoleLevelUp.Active.Open(null);
        // Set after the level-up window opens with no preselected role.
        m_IsFastLevelUp = true;
    }
    /// <summary>
    /// Decompose button handler. It passes the gate, looks up the growth row and refuses with
    /// message 28523 when the row marks no decompose item (-1), or when the role is table id
    /// 1000002 and the last instance id is below 302. Otherwise it opens the decompose window for
    /// that role and keeps it in m_DecomposeRole.
    /// </summary>
    void DecomposeClick(GameObject obj)
    {
        if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DecomposRoleLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentPass))
        {
            return;
        }
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        m_DecomposeRole = roleList[m_currRoleIndex];
        int id = 0;
        // At train level 0 the next row is used: table id 1000002 gives 100000201 instead of
        // 100000200. At train level 2 it gives 100000202. GetHeroGrowthData must return a row for
        // this id, because m_DecomposeItem is read from it directly.
        if (m_DecomposeRole.m_trainLevel == 0)
        {
            id = (int)m_DecomposeRole.m_tableID * 100 + (short)m_DecomposeRole.m_trainLevel + 1;
        }
        else
        {
            id = (int)m_DecomposeRole.m_tableID * 100 + (short)m_DecomposeRole.m_trainLevel;
        }
        HeroGrowthData data = DataTables.GetHeroGrowthData(id);
        if (data.m_DecomposeItem == -1)
        {
            TextLabel.Active.getTextLabel("28523");
            return;
        }
        if (ClientDataManager.CurrNewPlayerData.GetLastInstanceID() < 302 && m_DecomposeRole.m_data.m_ID == 1000002)
        {
            TextLabel.Active.getTextLabel("28523");
            return;
        }
        //关闭背包界面
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(true);
        }
        RoleAtlasDecompose.Active.OpenRoleDecompose(m_DecomposeRole);
    }

    /// <summary>
    /// Sends the decompose request for the role stored by DecomposeClick, using its data id.
    /// </summary>
    public void SendRoleDecompose()
    {
        CXMjlmRoleDecompose SetData = new CXMjlmRoleDecompose();
        SetData.m_RoleTabID = m_DecomposeRole.m_data.m_ID;
        SetData.SetHeaderData();
        ClientDataManager.SendGamePacket(SetData);
    }

    /// <summary>
    /// Flashes the strengthen effect on each slot whose equipped item's guid appears in the
    /// strengthen-all result with a raised level. Flashes are staggered by 0.2 seconds, so three
    /// upgraded slots flash at 0, 0.2 and 0.4 seconds, each lasting 0.5 seconds.
    /// </summary>
    public void CanShowStrengthAllEquipAnimate()
    {
        float yTime = 0.0f;
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        S_Role currRole = roleList[m_currRoleIndex];
        foreach (EquipIcon icon in m_RoleEquipList)
        {
            if (currRole.m_ItemMap.ContainsKey(icon.pos))
            {
                // The result lists are parallel: entry i of m_EquipID, m_EquipLevelBef and
                // m_EquipLevelCurrent all describe the same item.
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Count; i++)
                {
                    if (currRole.m_ItemMap[icon.pos].m_itemGuid == ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i])
                    { 
                        if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i] < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i])
                        {
                            StartCoroutine(StartShowAnimate(yTime, icon.m_StrengthEffect));
                            yTime += 0.2f;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scales the icon of slot ScaleCurrentIndex up to 1.3 in x and y over one second, keeping z.
    /// It then calls ReverageEquipIcon on this panel with the icon object as its parameter.
    /// </summary>
    void PlayForwardEquipIcon()
    {
        Hashtable parms = new Hashtable();
        parms["scale"] = new Vector3(1.3f, 1.3f, m_RoleEquipList[ScaleCurrentIndex].equipIcon.transform.localScale.z);
        parms["islocal"] = true;
        parms["easetype"] = iTween.EaseType.easeInOutQuart;
        parms["time"] = 1.0f;
        parms["oncomplete"] = "ReverageEquipIcon";
        parms["oncompletetarget"] = this.gameObject;
        parms["oncompleteparams"] = m_RoleEquipList[ScaleCurrentIndex].equipIcon.gameObject;
        iTween.ScaleTo(m_RoleEquipList[ScaleCurrentIndex].equipIcon.gameObject, parms);
    }

    /// <summary>
    /// Scales the same slot's icon back to 1.0 over one second and names EquipIconDelayTime as the
    /// completion callback.
    /// </summary>
    void ReverageEquipIcon(GameObject EquipIcon)
    {
        Hashtable parms = new Hashtable();
        parms["scale"] = new Vector3(1.0f, 1.0f, m_RoleEquipList[ScaleCurrentIndex ].equipIcon.transform.localScale.z);
        parms["islocal"] = true;
        parms["easetype"] = iTween.EaseType.easeInOutQuart;
        parms["time"] = 1.0f;
        parms["oncomplete"] = "EquipIconDelayTime";
        iTween.ScaleTo(m_RoleEquipList[ScaleCurrentIndex].equipIcon.gameObject, parms);
    }

    void EquipIconDelayTime()
    {
        StartCoroutine(EquipIconScale(0.2f));
    }

    /// <summary>
    /// After the delay, moves ScaleCurrentIndex on and replays the strengthen flashes while the
    /// index is still below the number of strengthen results.
    /// </summary>
    IEnumerator EquipIconScale(float DelayTime)
    {
        yield return new WaitForSeconds(DelayTime);
        ScaleCurrentIndex++;
        if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Count > ScaleCurrentIndex)
        {
            CanShowStrengthAllEquipAnimate();
        }
    }

    /// <summary>
    /// Totals the stat gain from the last strengthen-all result for the current role, then shows
    /// one green floating text for each attribute caption whose total is positive, such as
    /// "[00FF00]Attack[-]+30".
    /// </summary>
    public void CalculateTotalEquipFight()
    {
        // A fresh dictionary is created each call, so gains from an earlier result never carry
        // over.
        m_EquipAttrValue = new Dictionary<string, int>();
        List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (m_currRoleIndex >= roleList.Count)
        {
            return;
        }
        S_Role currRole = roleList[m_currRoleIndex];
        S_Item m_item = null;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Count; i++)
        {
            if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i] > 0)
            {
                if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i] < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i])
                {
                    // Items are matched by guid across the item-map keys 301 to 306, which are the
                    // keys Start gives the first six slots.
                    for (int j = 301; j <= 306; j++)
                    {
                        if (currRole.m_ItemMap.ContainsKey(j))
                        {
                            if (currRole.m_ItemMap[j].m_itemGuid == ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i])
                            {
                                m_item = currRole.m_ItemMap[j];
                                // The gain is only counted when the item's current level is really
                                // above the level recorded before the upgrade.
                                if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i] < m_item.m_equip.m_level)
                                {
                                    AttrEnumData EquipAttrData = DataTables.GetAttrEnumData((int)m_item.m_equip.m_data.m_BaseAttrType);
                                    if (EquipAttrData != null)
                                    {
                                        //强化前装备属性值
                                        float PreCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], m_item.m_data.m_Quality);
                                        // The stat at a level is (coefficient(level, quality) − 1)
                                        // × base value, truncated to int. For example, a base of
                                        // 100 with coefficients 1.2 before and 1.5 after gives 20
                                        // and 50, a gain of 30.
                                        int PreEquipAttrValue = (int)((PreCoefficient - 1) * (int)m_item.m_equip.m_data.m_BaseAttrValue);
                                        //强化后装备属性值
                                        float CurrentCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], m_item.m_data.m_Quality);
                                        int EquipAttrValue = (int)((CurrentCoefficient - 1) * (int)m_item.m_equip.m_data.m_BaseAttrValue);

                                        int AttrValue = EquipAttrValue - PreEquipAttrValue;
                                        string EquipStr = Global.GetString(EquipAttrData.m_EnumExplain);

                                        EquipAttrDictionaryValue(EquipStr, AttrValue);
                                    }

                                    //是否存在附加属性类型1
                                    AttrEnumData EquipAttrData1 = DataTables.GetAttrEnumData((int)m_item.m_equip.m_data.m_ExAttrType1);
                                    // Each of the three extra attributes counts only when its type
                                    // has an enum row. The same before/after formula is applied to
                                    // its own value.
                                    if (EquipAttrData1 != null)
                                    {
                                        float PreCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], m_item.m_data.m_Quality);//强化前装备属性值
                                        int PreEquipAttrValue = (int)((PreCoefficient - 1) * (int)m_item.m_equip.m_data.m_ExAttrValue1);
                                        float CurrentCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], m_item.m_data.m_Quality);//强化后装备属性值
                                        int EquipAttrValue = (int)((CurrentCoefficient - 1) * (int)m_item.m_equip.m_data.m_ExAttrValue1);

                                        int AttrValue = EquipAttrValue - PreEquipAttrValue;
                                        string EquipStr = Global.GetString(EquipAttrData1.m_EnumExplain);

                                        EquipAttrDictionaryValue(EquipStr, AttrValue);
                                    }

                                    //是否存在附加属性类型2
                                    AttrEnumData EquipAttrData2 = DataTables.GetAttrEnumData((int)m_item.m_equip.m_data.m_ExAttrType2);
                                    if (EquipAttrData2 != null)
                                    {
                                        float PreCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], m_item.m_data.m_Quality);//强化前装备属性值
                                        int PreEquipAttrValue = (int)((PreCoefficient - 1) * (int)m_item.m_equip.m_data.m_ExAttrValue2);
                                        float CurrentCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], m_item.m_data.m_Quality);//强化后装备属性值
                                        int EquipAttrValue = (int)((CurrentCoefficient - 1) * (int)m_item.m_equip.m_data.m_ExAttrValue2);

                                        int AttrValue = EquipAttrValue - PreEquipAttrValue;
                                        string EquipStr = Global.GetString(EquipAttrData2.m_EnumExplain);
                                        EquipAttrDictionaryValue(EquipStr, AttrValue);
                                    }

                                    //是否存在附加属性类型3
                                    AttrEnumData EquipAttrData3 = DataTables.GetAttrEnumData((int)m_item.m_equip.m_data.m_ExAttrType3);
                                    if (EquipAttrData3 != null)
                                    {
                                        float PreCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], m_item.m_data.m_Quality);//强化前装备属性值
                                        int PreEquipAttrValue = (int)((PreCoefficient - 1) * (int)m_item.m_equip.m_data.m_ExAttrValue3);
                                        float CurrentCoefficient = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], m_item.m_data.m_Quality);//强化后装备属性值
                                        int EquipAttrValue = (int)((CurrentCoefficient - 1) * (int)m_item.m_equip.m_data.m_ExAttrValue3);

                                        int AttrValue = EquipAttrValue - PreEquipAttrValue;
                                        string EquipStr = Global.GetString(EquipAttrData3.m_EnumExplain);
                                        EquipAttrDictionaryValue(EquipStr, AttrValue);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        foreach (string Str in m_EquipAttrValue.Keys)
        {
            if (m_EquipAttrValue[Str] > 0)
            {
                // [00FF00] and [-] are NGUI colour tags that wrap the caption in green before the
                // "+N" amount.
                string EquipStr = "[00FF00]"  + Str + "[-]+" + m_EquipAttrValue[Str].ToString();
                TextLabel.Active.NewFastTextLabel(EquipStr);
            }
        }
    }

    /// <summary>
    /// Adds value to the running total for this caption, so gains that share a caption, from
    /// several items or attributes, are summed. For example, +30 and +12 give +42.
    /// </summary>
    void EquipAttrDictionaryValue(string Str, int value)
    {
        if (m_EquipAttrValue.ContainsKey(Str))
        {
            m_EquipAttrValue[Str] += value;
        }
        else
        {
            m_EquipAttrValue[Str] = value;
        }
    }

    void EquipTypeAttrValueAdd(EquipAttrType type)
    {
        switch (type)
        {
            case EquipAttrType.Blood:
                break;
            case EquipAttrType.HuJia:
                break;
            case EquipAttrType.WuliAttack:
                break;
            case EquipAttrType.MoFaAttack:
                break;
            case EquipAttrType.WuliFangYu:
                break;
            case EquipAttrType.MoFaFangYu:
                break;
            case EquipAttrType.BaoJi:
                break;
            case EquipAttrType.RenXing:
                break;
            case EquipAttrType.BaoJiShangHai:
                break;
            case EquipAttrType.WuLiJiaShen:
                break;
            case EquipAttrType.WuLiShangHaiXiShou:
                break;
            case EquipAttrType.MoFaShangHaiJiaShen:
                break;
            case EquipAttrType.MoFaShangHaiXiShou:
                break;
        }
    }

    /// <summary>
    /// Sets the promote red dot on each role object in UIMainCity.m_PromoteObj at the same index as
    /// the role. When that list is non-empty it must have at least as many entries as there are
    /// roles, and null entries are skipped.
    /// </summary>
    public void CheckPromoteHeadRedPoint()
    {
        int MaxRoleCount = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
        for ( int i = 0; i < MaxRoleCount; i++ )
        {
            S_Role role = ClientDataManager.CurrNewPlayerData.GetRole(i);

            PromoteRoleInfo roleInfo = null;
            if (UIMainCity.Active.m_PromoteObj.Count > 0 &&
                UIMainCity.Active.m_PromoteObj[i] != null)
            {
                roleInfo = UIMainCity.Active.m_PromoteObj[i].GetComponent<PromoteRoleInfo>();
            }

            // The dot state is computed for every role even when no matching promote object
            // exists, but it is only applied when one does.
            bool bShowRedPoint = UIMainCity.Active.CheckOneRolePromoteRedPoint(role);

            if (roleInfo != null)
            {
                roleInfo.m_RedPoint.SetActive(bShowRedPoint);
            }

        }
    }
}
