/*
 * Displays the heroes of a ranking entry taken from Ranking.m_RankInfo: a row of portrait toggles,
 * the selected hero's stats and growth values, twelve attribute rows, worn equipment with enchant
 * stars, and a 3D model the user can spin. Start and EnterState(Normal) rebuild the portrait row
 * and then call UpdateRoleData(true). Clicking a portrait changes m_currRoleIndex and runs the
 * same refresh, while UpdateData refreshes the labels but keeps the loaded model. m_currRoleIndex
 * is the shared cursor read by every refresh, the model loader, ShowEquip and the skill panel. The
 * model loads in a coroutine guarded by loadingRole, so UnLoadRole has to run before each new
 * load. Update turns short taps on the model, or on m_EquipAndDetail, into a swap between the
 * attribute and detail zones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;
using DataTable;

public class OtherRoleInfo : BasePanel
{
    /// <summary>
    /// The first instance to wake keeps this reference. A later instance does not replace it, so
    /// Active can still point at a destroyed panel if that instance goes away.
    /// </summary>
    public static OtherRoleInfo Active = null;

    /// <summary>
    /// Always reports true, so the panel counts as having its message no matter what data has
    /// arrived.
    /// </summary>
    public override bool hasReceivedMsg()
    {
        return true;
    }

    private void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        // The portrait grid sits directly under a UIScrollView. Its content is pinned to the left
        // edge so that a short list of heroes starts at the left instead of being centred.
        UIScrollView x = m_UIRoleList.transform.parent.GetComponent<UIScrollView>();
        if (x != null)
        {
            x.contentPivot = UIWidget.Pivot.Left;
        }

    }

    /// <summary>
    /// Screen point where the current press began. Update compares it with the release point to
    /// tell a tap from a drag.
    /// </summary>
    Vector2 m_clickPos = Vector2.zero;
    /// <summary>
    /// Cameras whose depth Init lowers by 10 and EnterState restores. Init also appends the
    /// manager's role camera to this list.
    /// </summary>
    public List<Camera3D> m_CameraList;

    public Transform m_RolePos;

    /// <summary>
    /// The instantiated 3D model of the selected hero, created by LoadRole and destroyed by
    /// UnLoadRole. It is null until the first load finishes.
    /// </summary>
    GameObject m_role;

    /// <summary>
    /// Keyed by the hero's index in m_nRankRoleData, not by position in the grid. Null roster
    /// entries get no portrait, so the keys can have gaps.
    /// </summary>
    public Dictionary<int, HeadIcon> m_headIconMap = new Dictionary<int, HeadIcon>();

    /// <summary>
    /// Taken from Ranking.m_RankInfo in Start and again in Update while it is still null. Every
    /// refresh method returns early, or fails, until it is set.
    /// </summary>
    public Ranking.SingleRankInfo m_RankInfo;

    public UILabel m_RoleName;

    public UILabel m_RoleLevel;

    public UIProgressBar m_RoleExp;

    public UILabel m_FightValue;

    public UISprite m_AttackIcon;

    public GameObject m_AttackValueList;

    public GameObject m_PhyDefValueList;

    public GameObject m_MagicDefValueList;

    public UIGrid m_UIRoleList;

    public UISprite m_ProfessionIcon;

    public UISprite m_RaceIcon;

    public GameObject m_EquipAndDetail;

    //作用:1用来记录选中的英雄角色在 m_nRankRoleData 数组中索引值  2高亮每个角色头像
    public int m_currRoleIndex;

    public GameObject m_SkillPanel;

    public List<EquipIcon> m_RoleEquipList;

    /// <summary>
    /// Handle of the running LoadRole coroutine, kept so that UnLoadRole can stop a load that is
    /// still in progress.
    /// </summary>
    private System.Collections.IEnumerator loadRoleCoroutine;

    /// <summary>
    /// Non-null only while LoadRole is running. LoadRole exits at once if this is already set,
    /// which stops two models from loading at the same time.
    /// </summary>
    private BaseAttributeData loadingRole;

    public UIGrid m_AttrValueGrid;

    /// <summary>
    /// Twelve rows built in Start. The row's position in this list, not its name, decides which
    /// attribute UpdateRoleData shows in it.
    /// </summary>
    public List<AttrValue> m_AttrValueList = new List<AttrValue>();

    public GameObject m_EquipZone;

    public GameObject m_DetailZone;

    public GameObject m_AttrZone;
   

    public UILabel m_hpGrowth;
    public UILabel m_phyAttOrMagGrowth;
    public UILabel m_phyDefGrowth;
    public UILabel m_magDefGrowth;
    public UILabel m_growth;
    public UILabel m_ClickActorTips;

    public UILabel m_TitleLabel;
    public UILabel m_FightLabel;
    public UILabel m_skillLabel;
    public UILabel m_Details;
    public GameObject m_Talent;
    public TweenScale m_TalentPanelTweenScale;
    public GameObject m_TalentBlackGround;
    public UILabel m_TalentLabel;

    public TweenScale m_MainTweenScale;


    [System.Serializable]
    public class HeadIcon
    {
        public GameObject panel;

        public UIToggle toggle;

        public UISprite checkMark;

        public UILabel level;

        public GameObject HongDian;

        public UISprite m_RoleQuality;

        public UISprite m_RoleLeftQuality;
    }

    [System.Serializable]
    public class Camera3D
    {
        public Camera camera;

        [HideInInspector]
        public float orgDepth;
    }

    [System.Serializable]
    public class AttrValue
    {
        public GameObject panel;
        public UILabel Attr;
        public UILabel Value;
    }

    [System.Serializable]
    public class EquipIcon
    {
        /// <summary>
        /// Equipment slot code, set in Start to 301 plus the icon's position in m_RoleEquipList, so
        /// the first icon gets 301.
        /// </summary>
        public int pos;

        public GameObject equipButton;

        public GameObject IconObj;
        public UISprite equipFrame;
        public UISprite equipBG;

        public UILabel level;

        public UITexture equipIcon;

        public GameObject AllStart;

        public GameObject Start0;
        public GameObject Start1;
        /// <summary>
        /// Star objects toggled one by one when there are one or three enchant stars. CheckStartNum
        /// expects at least three entries here.
        /// </summary>
        public List<GameObject> m_StartSprite = new List<GameObject>();
        /// <summary>
        /// Sprites that receive a star level when one or three enchants are shown. Slot 0 is used
        /// for a single star, and slots 0 to 2 are filled in a rotated order for three.
        /// </summary>
        public List<UISprite> m_StartSpriteOneAndThird = new List<UISprite>();
        /// <summary>
        /// Sprites used when exactly two enchants are shown, filled in the order of the enchant
        /// levels.
        /// </summary>
        public List<UISprite> m_StartTwo = new List<UISprite>();

    }

    // Use this for initialization
    void Start()
    {
        // Each time the panel starts, it shows the first hero in the ranking roster.
        m_currRoleIndex = 0;
        m_RankInfo = Ranking.m_RankInfo;

        foreach (EquipIcon equip in m_RoleEquipList)
        {
            // IndexOf returns the first match, so every entry must be a distinct object for each
            // slot to get its own code.
            int index = m_RoleEquipList.IndexOf(equip);
            equip.pos = 301 + index;
            // The click handler is added with +=, so running Start twice on the same icons would
            // open the equipment view twice per click.
            UIEventListener.Get(equip.equipButton).onClick += ShowEquip;
        }

        GameObject AttrValueGameObj = (GameObject)Resources.Load("UI/UIControl/AttrValue");
        // Twelve rows are made to match the twelve index cases that map a row to an attribute in
        // UpdateRoleData.
        for (int i = 0; i < 12; i++)
        {
            AttrValue attrValue = new AttrValue();
            attrValue.panel = NGUITools.AddChild(m_AttrValueGrid.gameObject, AttrValueGameObj);
            // Object names start at AttrValue5, so the first row is named AttrValue5 and the last
            // AttrValue16.
            attrValue.panel.name = "AttrValue" + (5 + i).ToString();
            attrValue.Attr = attrValue.panel.transform.FindChild("Attr").GetComponent<UILabel>();
            attrValue.Value = attrValue.panel.transform.FindChild("Value").GetComponent<UILabel>();
            m_AttrValueList.Add(attrValue);
        }

        // The portrait list has to exist before UpdateRoleData runs, because that method only
        // reads m_currRoleIndex and does not create toggles.
        UpdateRoleList();
        UpdateRoleData(true);

        // The tip text is set from which zone is open at start-up. Update and
        // AttrZoneAndDetailZone change it again on every swap.
        if (m_EquipZone.activeSelf)
        {
            m_ClickActorTips.text = Global.GetErrorString("ClickOpenDetail");
        }
        else
        {
            m_ClickActorTips.text = Global.GetErrorString("ClickOpenEquip");
        }
        m_TitleLabel.text = Global.GetErrorString("27980");
        m_FightLabel.text = Global.GetErrorString("27985");
        m_skillLabel.text = Global.GetErrorString("27984");
        m_Details.text = Global.GetErrorString("27979");
        
        m_TalentLabel.text = Global.GetErrorString("28331");
    }

    void Update()
    {
        // Ranking data can arrive after Start, so it is fetched again each frame until it exists.
        // The lists are not rebuilt when that happens.
        if (m_RankInfo == null)
        {
            m_RankInfo = Ranking.m_RankInfo;
        }

        // Picking only works while the role camera exists and is enabled. The skill and talent
        // panels turn it off, which stops taps from reaching the model.
        if (UIPanelManager.Active == null || UIPanelManager.Active.m_RoleCamera == null || UIPanelManager.Active.m_RoleCamera.enabled == false)
        {
            return;
        }
        // The hits are gathered every frame, but they are used only on a frame where the button is
        // released.
        Ray tempRay = UIPanelManager.Active.m_RoleCamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit[] hits = Physics.RaycastAll(tempRay);

        if (GameInput.OnPressed(0))
        {
            m_clickPos = GameInput.GetMousePoint(0);
        }

        // Everything below runs only on the frame the pointer is released.
        if (false == GameInput.OnReleased(0))
        {
            return;
        }

        // A release more than 20 units from where the press began counts as a drag, for example
        // while spinning the model, and does not switch zones.
        float d = Vector2.Distance(GameInput.GetMousePoint(0), m_clickPos);
        if (d > 20)
        {
            return;
        }
        foreach (RaycastHit hit in hits)
        {
            // Any touch with more than one finger cancels the tap.
            if (Input.touchCount > 1)
            {
                return;
            }

            GameObject hitedObject = hit.collider.gameObject;

            // A hit on this object swaps the zones and then stops checking the other hits.
            if (hitedObject == m_EquipAndDetail)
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


            // Any other object is ignored unless it carries an Actor component, which the loaded
            // hero model has.
            Actor tempActor = hitedObject.GetComponent<Actor>();

            if (tempActor == null)
            {
                continue;
            }

            // If neither zone is active, neither branch runs, and the tap is used up without
            // changing anything.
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

    /// <summary>
    /// Performs the same swap as a tap in Update, but takes a button object so that it can be wired
    /// as an NGUI click handler.
    /// </summary>
    void AttrZoneAndDetailZone(GameObject btn)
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
    }

    void SelectHeadIcon(GameObject headIcon)
    {
        // The portrait name is "HeadIcon " followed by the roster index, as set in UpdateRoleList.
        // For example, "HeadIcon 3" gives 3.
        int selectedIndex = int.Parse(headIcon.name.Replace("HeadIcon ", string.Empty));

        // Clicking the portrait that is already selected does nothing, so the model is not
        // reloaded.
        if (selectedIndex != m_currRoleIndex)
        {
            m_currRoleIndex = selectedIndex;
            UpdateRoleData(true);
        }
    }

    public void UpdateRoleList()
    {
        List<Transform> children = m_UIRoleList.GetChildList();

        foreach (Transform child in children)
        {
            // Object.Destroy takes effect at the end of the frame. The old portraits are therefore
            // still children while the new ones are added, and the grid repositions on a later
            // frame.
            UnityEngine.Object.Destroy(child.gameObject);
        }

        m_headIconMap.Clear();

        if (m_RankInfo == null)
        {
            return;
        }

        // The loop runs up to m_nRoleNum and skips null entries, but keeps the roster index i, so
        // the portrait names and map keys match m_nRankRoleData.
        for (int i = 0; i < m_RankInfo.m_nRoleNum; i++)
        {
            if (m_RankInfo.m_nRankRoleData[i] != null)
            {
                HeadIcon newHeadIcon = new HeadIcon();

                newHeadIcon.panel = NGUITools.AddChild(m_UIRoleList.gameObject, (GameObject)Resources.Load("UI/UIControl/HeadIcon"));

                BaseAttributeData bad = DataTables.GetBaseAttributeData(m_RankInfo.m_nRankRoleData[i].m_nTableID);

                // If the hero is missing from the base attribute table, the portrait is still
                // created and named, but it gets no image, level, quality frames or toggle
                // reference.
                if (bad != null)
                {
                    ABLoader.setPortrait(newHeadIcon.panel.GetComponentInChildren<UITexture>(), bad.m_HeadIcon);
                    newHeadIcon.toggle = newHeadIcon.panel.GetComponent<UIToggle>();
                    newHeadIcon.level = newHeadIcon.panel.GetComponentInChildren<UILabel>();
                    newHeadIcon.level.text = m_RankInfo.m_nRankRoleData[i].m_nLevel.ToString();
                    UISprite backgroundFrame = newHeadIcon.panel.transform.FindChild("Background").GetComponent<UISprite>();
                    backgroundFrame.spriteName = UIGlobal.RoleQuality(bad.m_Quality);
                    UISprite levelFrame = newHeadIcon.panel.transform.FindChild("LeftQuality").GetComponent<UISprite>();
                    // The left frame shows the hero's advance level, while the background frame
                    // shows the table quality.
                    levelFrame.spriteName = UIGlobal.RoleQualityLeft(m_RankInfo.m_nRankRoleData[i].m_nAdvanceLevel);
                }

                newHeadIcon.panel.name = "HeadIcon " + i;

                // The handler is assigned with =, which replaces any click handler already on the
                // portrait prefab.
                UIEventListener.Get(newHeadIcon.panel).onClick = SelectHeadIcon;
                if (i == m_currRoleIndex)
                {
                    // startsActive only affects how the toggle initialises, so it marks the
                    // current hero when a freshly created portrait starts up.
                    newHeadIcon.toggle.startsActive = true;
                }
                m_headIconMap[i] = newHeadIcon;
            }
        }

        m_UIRoleList.repositionNow = true;

        // The scroll position is reset after the frame ends, once the grid has had a chance to lay
        // out the new portraits.
        StartCoroutine(delayedPortraitsReposition());
    }

    /// <summary>
    /// Waits for the end of the frame and then snaps the portrait scroll view to its left edge, so
    /// a rebuilt list begins at the first hero.
    /// </summary>
    private System.Collections.IEnumerator delayedPortraitsReposition()
    {
        yield return new WaitForEndOfFrame();

        UIScrollView portraitScrollView = m_UIRoleList.transform.parent.GetComponent<UIScrollView>();
        if (portraitScrollView != null)
            portraitScrollView.SetPosition(UIWidget.Pivot.Left);
    }

    /// <summary>
    /// Refreshes every label for the hero at m_currRoleIndex. When refreshRole is true, it also
    /// reloads the 3D model; when false, it only swaps the weapon on the model already shown.
    /// </summary>
    public void UpdateRoleData(bool refreshRole)
    {
        if (m_RankInfo == null)
        {
            return;
        }

        // An index left over from a larger roster is ignored, and the display keeps its old
        // values.
        if (m_currRoleIndex >= m_RankInfo.m_nRoleNum)
        {
            return;
        }

        if (m_RankInfo.m_nRankRoleData[m_currRoleIndex] != null)
        {
            BaseAttributeData attributeData = DataTables.GetBaseAttributeData(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTableID);
            // The displayed name is a quality colour prefix, then the localised name, then "+" and
            // the advance level. For example, advance level 2 ends the name with "+2".
            m_RoleName.text = Global.colorQuality(attributeData.m_Quality) + Global.GetString(attributeData.m_Name) + "+" + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAdvanceLevel.ToString();

            m_RoleLevel.text = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nLevel.ToString();
            // Fills the bar with current experience divided by the value the level table gives for
            // this level. For example, 150 exp against 300 gives 0.5.
            m_RoleExp.value = (float)m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nExp / DataTables.GetRoleLevelData(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nLevel);

            m_FightValue.text = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nFightPower.ToString();
            m_ProfessionIcon.spriteName = UIGlobal.GetProfessionIcon(attributeData.m_WeaponType);
            m_RaceIcon.spriteName = UIGlobal.GetRaceIcon(attributeData.m_RaceMark);

            HeroData hd = DataTables.GetHeroData(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTableID);
            if (hd != null)
            {
                float phyAttack = 0;
                float magicAttack = 0;
                float phyDefence = 0;
                float magicDefence = 0;

                // Growth rows use the key table ID times 100 plus train level. For example, table
                // ID 1005 at train level 3 looks up 100503.
                int heroGrowthTableID = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTableID * 100 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel;
                HeroGrowthData hgd = DataTables.GetHeroGrowthData(heroGrowthTableID);

                // Without a growth row for this train level, the hero's base stats are used
                // instead. The comparison colours below then see equal current and base values.
                if (hgd == null)
                {
                    phyAttack = hd.m_PhyAttack;
                    magicAttack = hd.m_MagicAttack;
                    phyDefence = hd.m_PhyDefence;
                    magicDefence = hd.m_MagicDefence;
                }
                else
                {
                    phyAttack = hgd.m_PhyAttack;
                    magicAttack = hgd.m_MagicAttack;
                    phyDefence = hgd.m_PhyDefence;
                    magicDefence = hgd.m_MagicDefence;
                }

                // Weapon type 3 shows magic attack and the magic icon. Every other type shows
                // physical attack.
                if (attributeData.m_WeaponType == 3)
                {
                    m_AttackIcon.spriteName = "MagicAttackIcon";
                    UIGlobal.SetValueListColor(m_AttackValueList, magicAttack, hd.m_MagicAttack);
                }
                else
                {
                    m_AttackIcon.spriteName = "PhyAttackIcon";
                    UIGlobal.SetValueListColor(m_AttackValueList, phyAttack, hd.m_PhyAttack);
                }

                UIGlobal.SetValueListColor(m_PhyDefValueList, phyDefence, hd.m_PhyDefence);
                UIGlobal.SetValueListColor(m_MagicDefValueList, magicDefence, hd.m_MagicDefence);
            }

            if (refreshRole)
            {
                // The old model is destroyed and any running load is stopped first. This clears
                // loadingRole, so the LoadRole guard lets the new load start.
                UnLoadRole();
                loadRoleCoroutine = LoadRole(attributeData);
                StartCoroutine(loadRoleCoroutine);
            }
            else
            {
                // Equipment slot 0 is treated as the weapon. A value of 0 or less means nothing is
                // worn, and the model keeps its current weapon.
                int weaponID = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipID[0];

                if (weaponID > 0 && m_role != null)
                {
                    Actor CurActor = m_role.GetComponent<Actor>();
                    if (CurActor != null)
                    {
                        if (CurActor.m_meshRenderManager != null)
                        {
                            CurActor.m_meshRenderManager.ChangeWeapon(DataTables.GetEquipData(weaponID));
                        }
                    }
                }
            }

            foreach (EquipIcon equip in m_RoleEquipList)
            {
                int index = m_RoleEquipList.IndexOf(equip);

                // Each icon reads the equipment arrays at its own position in m_RoleEquipList, so
                // the icon order must match the order of the roster's slots.
                if (m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipID[index] > 0)
                {
                    ItemData data = DataTables.GetItemData(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipID[index]);
                    if (data == null)
                    {
                        // An ID missing from the item table leaves the icon exactly as the
                        // previous hero left it.
                        continue;
                    }

                    equip.equipFrame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
                    equip.equipBG.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
                    equip.level.text = "Lv" + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipLevel[index].ToString();

                    NGUITools.SetActive(equip.IconObj, true);
                    ABLoader.setItemIcon(equip.equipIcon, data.m_Icon);

                    CheckStartNum(equip, m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipEnchant1[index], m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipEnchant2[index],
                       m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipEnchant3[index]);
                }
                else
                {
                    NGUITools.SetActive(equip.IconObj, false);
                    // An empty slot hides both the item icon and its enchant stars.
                    equip.AllStart.SetActive(false);
                }
            }
        }

        // Growth values grow by 30% per train level. For example, a growth of 2.5 at train level 2
        // gives 2.5 × 1.6 = 4.0, shown rounded to two decimals.
        if (m_RankInfo.m_nRankRoleData[m_currRoleIndex] != null)
        {
            BaseAttributeData bad = DataTables.GetBaseAttributeData(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTableID);

            float hpGrowth = (float)(bad.m_HealthGrowth * (1 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel * 0.3));

            m_hpGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999991");


            float phyAttGrowth = (float)(bad.m_PhysicalAttackGrowth * (1 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel * 0.3));
            float magAttGrowth = (float)(bad.m_MagicAttackGrowth * (1 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel * 0.3));

            float phyDefGrowth = (float)(bad.m_PhysicalDefenseGrowth * (1 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel * 0.3));
            m_phyDefGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999994");

            float magDefGrowth = (float)(bad.m_MagicDefenseGrowth * (1 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel * 0.3));
            m_magDefGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999995");

            int growth = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTrainLevel;
            m_growth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999996");

            m_hpGrowth.text = Math.Round(hpGrowth,2).ToString();

            m_growth.text = growth.ToString();
            if (bad.m_WeaponType == 3)
            {
                m_phyAttOrMagGrowth.text = Math.Round(magAttGrowth, 2).ToString();
                m_phyAttOrMagGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999993");
            }
            else
            {
                m_phyAttOrMagGrowth.text = Math.Round(phyAttGrowth, 2).ToString();
                m_phyAttOrMagGrowth.transform.parent.FindChild("Attr").GetComponent<UILabel>().text = Global.GetErrorString("999992");
            }
            m_phyDefGrowth.text = Math.Round(phyDefGrowth, 2).ToString();
            m_magDefGrowth.text = Math.Round(magDefGrowth, 2).ToString();

            // Rows map to attribute types as follows: 0→0; 1→3 for weapon type 3, otherwise 2;
            // 2→4; 3→5; 4→6; 5→7; 6→8; 7→11 for weapon type 3, otherwise 9; 8→10; 9→12; 10→13;
            // 11→14.
            foreach (AttrValue attrValue in m_AttrValueList)
            {
                int index = m_AttrValueList.IndexOf(attrValue);

                int attrType = -1;
                if (index == 0)
                {
                    attrType = 0;
                }
                else if (index == 1)
                {
                    if (bad.m_WeaponType == 3)
                    {
                        attrType = 3;
                    }
                    else
                    {
                        attrType = 2;
                    }
                }
                else if (index == 2)
                {
                    attrType = 4;
                }
                else if (index == 3)
                {
                    attrType = 5;
                }
                else if (index == 4)
                {
                    attrType = 6;
                }
                else if (index == 5)
                {
                    attrType = 7;
                }
                else if (index == 6)
                {
                    attrType = 8;
                }
                else if (index == 7)
                {
                    if (bad.m_WeaponType == 3)
                    {
                        attrType = 11;
                    }
                    else
                    {
                        attrType = 9;
                    }
                }
                else if (index == 8)
                {
                    attrType = 10;
                }
                else if (index == 9)
                {
                    attrType = 12;
                }
                else if (index == 10)
                {
                    attrType = 13;
                }
                else if (index == 11)
                {
                    attrType = 14;
                }

                // The label is the localised name of the attribute type. The value starts as the
                // raw integer from m_nAttr, and types 6 to 12 are then rewritten as percentages.
                attrValue.Attr.text = Global.GetString(DataTables.GetAttrEnumData(attrType).m_EnumExplain);
                attrValue.Value.text = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType].ToString();

                if (attrType == 6)
                {
                    // The crit chance is the base rate divided by 1000, plus a ratio
                    // a·c1/(c2+a·c1), times 100. Weapon type 4 also adds its own bonus. For
                    // example, a base of 50, a=100, c1=1 and c2=900 gives (0.05+0.1)×100 = 15%.
                    if (bad.m_WeaponType == 4)
                    {
                        attrValue.Value.text = Math.Round((ClientDataManager.CurrNewPlayerData.BaseCriticalRate / 1000.0f
                        + ClientDataManager.CurrNewPlayerData.TwoHandSwordWorriorCritical//双手剑特殊暴击加成
                        + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1
                        / (ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient2 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1)) * 100, 2).ToString() + "%";
                    }
                    else
                    {
                        attrValue.Value.text = Math.Round((ClientDataManager.CurrNewPlayerData.BaseCriticalRate / 1000.0f
                        + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1
                        / (ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient2 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1)) * 100, 2).ToString() + "%";

                    }
                }
                else if (attrType == 7)
                {
                    // Uses the same saturating ratio as crit chance, with no base rate. For
                    // example, a=300, c1=1 and c2=700 gives 30%.
                    attrValue.Value.text = Math.Round((m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] *
                        ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1 / (ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient2 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType]
                        * ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1) * 100), 2).ToString() + "%";
                }
                else if (attrType == 8)
                {
                    // Crit damage is (base ratio ×100 + attribute ×100) divided by
                    // CriticalDamageMax. Weapon type 2 also adds the archer bonus ×100.
                    if (bad.m_WeaponType == 2)
                    {
                        attrValue.Value.text = Math.Round(
                       (ClientDataManager.CurrNewPlayerData.ArcherCriticalDamage * 100
                       + ((ClientDataManager.CurrNewPlayerData.BaseCriticalDamageRatio * 100) / ClientDataManager.CurrNewPlayerData.CriticalDamageMax)
                       + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * 100 / ClientDataManager.CurrNewPlayerData.CriticalDamageMax
                       ), 2).ToString() + "%";
                    }
                    else
                    {
                        attrValue.Value.text = Math.Round(((ClientDataManager.CurrNewPlayerData.BaseCriticalDamageRatio * 100) / ClientDataManager.CurrNewPlayerData.CriticalDamageMax)
                       + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * 100 / ClientDataManager.CurrNewPlayerData.CriticalDamageMax, 2).ToString() + "%";
                    }
                }
                else if (attrType == 9 || attrType == 11
                      || attrType == 10 || attrType == 12)
                {
                    // Types 9 to 12 use a·c3/(c4+a·c3)×100. For example, a=200, c3=1 and c4=800
                    // gives 20%. The ratio never reaches 100% for positive inputs.
                    attrValue.Value.text = Math.Round(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * ClientDataManager.CurrNewPlayerData.DamageCoefficient3
                      / (ClientDataManager.CurrNewPlayerData.DamageCoefficient4 + m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nAttr[attrType] * ClientDataManager.CurrNewPlayerData.DamageCoefficient3) * 100, 2).ToString() + "%";
                }
            }
        }
    }

    /// <summary>
    /// Picks a name colour for advance level bands: below 1, 1 to 3, 4 to 6, 7 to 9, and exactly
    /// 10. A level above 10 leaves the current colour unchanged.
    /// </summary>
    private void ShowRoleNameColor(int m_nAdvanceLevel)
    {
        if (m_nAdvanceLevel < 1)
        {
            m_RoleName.color = new Color(0.8627451f, 0.8627451f, 0.8627451f);
        }
        else if (m_nAdvanceLevel >= 1 && m_nAdvanceLevel <= 3)
        {
            m_RoleName.color = new Color(0.56470588235294f, 0.92156862745098f, 0.2745098f);
        }
        else if (m_nAdvanceLevel >= 4 && m_nAdvanceLevel <= 6)
        {
            m_RoleName.color = new Color(0.34901960784314f, 0.5803921568627f, 1f);
        }
        else if (m_nAdvanceLevel >= 7 && m_nAdvanceLevel <= 9)
        {
            m_RoleName.color = new Color(0.78431372549f, 0.31372549019f, 0.972549019f);
        }
        else if (m_nAdvanceLevel == 10)
        {
            m_RoleName.color = new Color(1f, 0.5568627450980f, 0.24705882352f);
        }
    }

    /// <summary>
    /// 设置武器精炼等级
    /// </summary>
    private void CheckStartNum(EquipIcon equipIcon, int m_nEnchantLevel1, int m_nEnchantLevel2, int m_nEnchantLevel3)
    {
        // The star group is shown first and hidden again below when no enchant level is positive.
        equipIcon.AllStart.SetActive(true);

        // Counts how many of the three enchant levels are positive, and that count picks a layout.
        // For example, levels (0, 5, 2) give two stars.
        int m_nStartNum = 0;
        if (m_nEnchantLevel1 > 0)
        {
            m_nStartNum++;
        }
        if (m_nEnchantLevel2 > 0)
        {
            m_nStartNum++;
        }
        if (m_nEnchantLevel3 > 0)
        {
            m_nStartNum++;
        }

        switch (m_nStartNum)
        {
            case 0:
                {
                    equipIcon.AllStart.SetActive(false);
                    break;
                }
            case 1:
                {
                    // With one star, only the first star object is visible. Exactly one of the
                    // three checks below is true, so slot 0 gets that level.
                    equipIcon.Start0.SetActive(true);
                    equipIcon.m_StartSprite[0].SetActive(true);
                    equipIcon.m_StartSprite[1].SetActive(false);
                    equipIcon.m_StartSprite[2].SetActive(false);

                    if (m_nEnchantLevel1 > 0)
                    {
                        equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
                    }
                    if (m_nEnchantLevel2 > 0)
                    {
                        equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2);
                    }
                    if (m_nEnchantLevel3 > 0)
                    {
                        equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3);
                    }

                    equipIcon.Start1.SetActive(false);

                    break;
                }
            case 2:
                {
                    equipIcon.Start0.SetActive(false);
                    equipIcon.Start1.SetActive(true);

                    int enchantLevel = 0;

                    // The two positive levels fill m_StartTwo in order. For (0, 5, 2), slot 0 gets
                    // level 5 and slot 1 gets level 2.
                    if (m_nEnchantLevel1 > 0)
                    {
                        equipIcon.m_StartTwo[enchantLevel].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
                        enchantLevel++;
                    }

                    if (m_nEnchantLevel2 > 0)
                    {
                        equipIcon.m_StartTwo[enchantLevel].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2);
                        enchantLevel++;
                    }
                    if (m_nEnchantLevel3 > 0)
                    {
                        equipIcon.m_StartTwo[enchantLevel].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3);
                    }

                    break;
                }
            case 3:
                {
                    equipIcon.Start0.SetActive(true);
                    for (int i = 0; i < equipIcon.m_StartSprite.Count; i++)
                    {
                        equipIcon.m_StartSprite[i].SetActive(true);
                    }
                    equipIcon.Start1.SetActive(false);

                    // With three stars, the sprites are filled in a rotated order: enchant 1 goes
                    // to slot 2, enchant 2 to slot 0, and enchant 3 to slot 1.
                    if (m_nEnchantLevel1 > 0)
                    {
                        equipIcon.m_StartSpriteOneAndThird[2].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
                    }
                    if (m_nEnchantLevel2 > 0)
                    {
                        equipIcon.m_StartSpriteOneAndThird[0].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2);
                    }
                    if (m_nEnchantLevel3 > 0)
                    {
                        equipIcon.m_StartSpriteOneAndThird[1].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3);
                    }
                    break;
                }
        }
    }

    void UnLoadRole()
    {
        if (m_role != null)
        {
            UnityEngine.Object.Destroy(m_role);
        }

        // The coroutine is stopped only while a load is in progress. Once a load finishes, it sets
        // both fields to null itself.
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
    /// Loads and instantiates the hero's prefab under m_RolePos, then sets it up for display
    /// instead of battle. It exits at once if another load is already running.
    /// </summary>
    System.Collections.IEnumerator LoadRole(BaseAttributeData Bad)
    {
        if (loadingRole != null)
        {
            yield break;
        }

        loadingRole = Bad;

        ABLoader loader = new ABLoader();
        // The bundle load runs on a shared container coroutine, and this coroutine waits for it to
        // finish. Stopping this coroutine does not stop that load.
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(Bad.m_Prefab, ABLoader.stripBundlePath(Bad.m_Prefab), null, false, false));

        GameObject prefab = loader.loadedObject as GameObject;

        m_role = NGUITools.AddChild(m_RolePos.gameObject, prefab);


        if (Bad.m_Scale > 0f)
        {
            // A scale of 0 or less keeps the prefab's own scale. For example, 1.5 enlarges the
            // model by half.
            m_role.transform.localScale *= Bad.m_Scale;
        }

        m_role.GetComponent<Actor>().isInBattle = false;

        // Role data is read from the hero selected now, which is the one UpdateRoleData started
        // this load for, unless the index changed during the load.
        if (m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_RoleData != null)
        {
            m_role.GetComponent<Actor>().m_roleData = m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_RoleData;
        }

        GlobalFunction.SetAllLayer(m_role, Global.LAYER_DEFAULT);
        // SpinWithMouse lets the user rotate the model by dragging. The 20-unit tap threshold in
        // Update keeps those drags from switching zones.
        m_role.AddComponent<SpinWithMouse>();

        m_role.transform.FindChild("shadow").gameObject.SetActive(false);

        NavMeshAgent agent = m_role.GetComponent<NavMeshAgent>();
        if (agent != null)
        {
            agent.enabled = false;
        }

        //预加载特效组件禁用
        PreLoadPrefab preLoad = m_role.GetComponent<PreLoadPrefab>();
        if (preLoad != null)
        {
            preLoad.enabled = false;
        }

        //碰撞体大小调小
        BoxCollider box = m_role.GetComponent<BoxCollider>();
        // The smaller collider is the one that Update's RaycastAll hits when a tap lands on the
        // model.
        box.size = new Vector3(0.6f, 0.9f, 0.6f);

        // The load is marked finished, so the next LoadRole passes its guard and UnLoadRole no
        // longer tries to stop this coroutine.
        loadingRole = null;
        loadRoleCoroutine = null;
        yield return 0;

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // The role camera joins the list, and every camera starts 10 depth units below its saved
        // depth until EnterState(Normal) puts it back.
        base.Init();
        if (UIPanelManager.Active)
        {
            m_CameraList.Add(new Camera3D() { camera = UIPanelManager.Active.m_RoleCamera });
        }

        foreach (Camera3D item in m_CameraList)
        {
            // The saved depth comes from the camera before it is lowered. If Init ran twice, the
            // second call would save the already lowered value.
            item.orgDepth = item.camera.depth;
            item.camera.depth = item.orgDepth - 10;
        }
    }

    public override void EnterState(BasePanel.PanelState state)
    {
        if (state == BasePanel.PanelState.Normal)
        {
            foreach (Camera3D item in m_CameraList)
            {
                item.camera.depth = item.orgDepth;
            }
            // Entering the Normal state always goes back to the first hero and rebuilds the
            // portraits before reloading the model.
            m_currRoleIndex = 0;
            UpdateRoleList();

            UpdateRoleData(true);
            UIPanelManager.Active.EnableRoleCamera(true);
        }
        else if (state == BasePanel.PanelState.Back)
        {
            // Going back lowers the cameras and turns off the role camera. This also stops the
            // taps in Update.
            foreach (Camera3D item in m_CameraList)
            {
                item.camera.depth = item.orgDepth - 10;
            }
            UIPanelManager.Active.EnableRoleCamera(false);
        }
        base.EnterState(state);
    }


    /// <summary>
    /// Refreshes the stats and swaps the weapon without reloading the model, then asks the
    /// equipment panel to refresh if it exists.
    /// </summary>
    public override void UpdateData()
    {
        UpdateRoleData(false);

        if (EquipP.Active != null)
        {
            EquipP.Active.RefreshEquipInfo();
        }
    }

    /// <summary>
    /// iTween calls this each step of the scale-in. It divides by the panel's current scale, so the
    /// dark background still covers 1600 units on screen; at scale 0.5 the width becomes 3200.
    /// </summary>
    void skillPanelShowUpdate(float newVal)
    {
        NewRoleSkill skillPanel = m_SkillPanel.GetComponentInChildren<NewRoleSkill>();
        skillPanel.darkBgTransform.GetComponent<UISprite>().width = (int)(1600 / skillPanel.transform.localScale.x);
    }

    public void showSkillPanel()
    {
        // The panel is hidden by moving it far away rather than deactivating it. Showing it moves
        // it back to the origin.
        m_SkillPanel.transform.localPosition = Vector3.zero;
        NewRoleSkill skillPanel = m_SkillPanel.GetComponentInChildren<NewRoleSkill>();

        // The skill panel receives the same ranking data and current index, so it opens on the
        // hero already selected here.
        skillPanel.m_Rank = m_RankInfo;
        skillPanel.roleOffset = m_currRoleIndex;
        skillPanel.spawnPortraits();

        Hashtable args = new Hashtable();
        // ScaleFrom grows the panel from 1% of its size to its current scale over half a second,
        // calling skillPanelShowUpdate on every step.
        args["scale"] = Vector3.one * 0.01f;
        args["time"] = 0.5f;
        args["onupdate"] = "skillPanelShowUpdate";
        args["onupdateobject"] = m_SkillPanel;
        args["islocal"] = true;
        
        iTween.ScaleFrom(m_SkillPanel, args);
        
        // The role camera is turned off while the skill panel covers the screen, which also stops
        // tap picking in Update.
        UIPanelManager.Active.EnableRoleCamera(false);
        
        skillPanel.showSkillsOfHeroOffset(m_currRoleIndex);
        skillPanel.makePortraitVisible(m_currRoleIndex);
    }

    public void hideSkillPanel()
    {
        // Resets the background size that skillPanelShowUpdate stretched, then moves the panel
        // 4000 units up, out of view.
        m_SkillPanel.GetComponentInChildren<NewRoleSkill>().darkBgTransform.GetComponent<UISprite>().width = 1600;
        m_SkillPanel.GetComponentInChildren<NewRoleSkill>().darkBgTransform.GetComponent<UISprite>().height = 900;
        m_SkillPanel.transform.localPosition = new Vector3(0f, 4000f, 0f);
        UIPanelManager.Active.EnableRoleCamera(true);
    }


    public void ShowEquip(GameObject go)
    {
        if (m_currRoleIndex >= m_RankInfo.m_nRoleNum)
        {
            return;
        }

        if (MainCityScene.Active)
            MainCityScene.Active.setBagObjActive(true);

        BaseAttributeData bad = DataTables.GetBaseAttributeData(m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nTableID);

        // The slot index comes from the button name with "EquipBG" removed. For example,
        // "EquipBG2" gives slot 2, which indexes m_nWearEquipID.
        int equipPos = int.Parse(go.name.Replace("EquipBG", string.Empty));
        int equipID = UIGlobal.GetPartID(equipPos, bad.m_WeaponType);

        // Only a slot with equipment (ID above 0) opens the detail view for this ranked hero.
        if (m_RankInfo.m_nRankRoleData[m_currRoleIndex].m_nWearEquipID[equipPos] > 0 && m_RankInfo.m_nRankRoleData[m_currRoleIndex] != null)
        {
            EquipP.Active.OpenOtherEquipInfo(m_RankInfo.m_nRankRoleData[m_currRoleIndex], equipPos);
        }
    }


    //方法二：计算装备精炼attack和defence加成
    Dictionary<string, int> m_EquipAttrValue;

    /// <summary>
    /// 计算英雄装备全部强化的攻防加成
    /// </summary>
    public void CalculateTotalEquipFight()
    {
        // Unlike the rest of the panel, this method reads the local player's own role list at
        // m_currRoleIndex, not the ranking data.
        m_EquipAttrValue = new Dictionary<string, int>();

        //装备精炼attack和defence加成
        List<S_Role> m_RoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        if (m_currRoleIndex >= m_RoleList.Count)
        {
            return;
        }

        S_Role m_Role = m_RoleList[m_currRoleIndex];
        S_Item temp_Item = null;

        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Count; i++)
        {
            // Only entries whose level went up are considered. Each entry is matched by GUID
            // against the items in slots 301 to 306.
            if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i] > 0 && ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i] < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i])
            {
                for (int j = 301; j <= 306; j++)
                {
                    if (!m_Role.m_ItemMap.ContainsKey(j))
                        continue;

                    if (m_Role.m_ItemMap[j].m_itemGuid == ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i])
                    {
                        temp_Item = m_Role.m_ItemMap[j];
                        // A gain is counted only when the recorded before-level is still below the
                        // item's live level.
                        if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i] < temp_Item.m_equip.m_level)
                        {
                            AttrEnumData data = DataTables.GetAttrEnumData((int)temp_Item.m_equip.m_data.m_BaseAttrType);
                            if (data != null)
                            {
                                float OrgEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], temp_Item.m_data.m_Quality);
                                // The bonus is (multiplier − 1) × base value, computed at both
                                // levels, and the difference is the gain. For example, multipliers
                                // 1.2 and 1.5 on a value of 100 give 20 and 50, a gain of 30.
                                int OrgEquipMixAttrValue = (int)((OrgEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_BaseAttrValue);
                                float CurEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], temp_Item.m_data.m_Quality);
                                int CurEquipMixAttrValue = (int)((CurEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_BaseAttrValue);
                                int EquipMixAttrValue = CurEquipMixAttrValue - OrgEquipMixAttrValue;
                                string Str = Global.GetString(data.m_EnumExplain);
                                // Gains are summed by the localised attribute name, so the same
                                // attribute on several items adds up into one line.
                                EquipAttrDictionaryValue(Str, EquipMixAttrValue);
                            }

                            AttrEnumData data1 = DataTables.GetAttrEnumData((int)temp_Item.m_equip.m_data.m_ExAttrType1);
                            if (data1 != null)
                            {
                                float OrgEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], temp_Item.m_data.m_Quality);
                                int OrgEquipMixAttrValue = (int)((OrgEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_ExAttrValue1);
                                float CurEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], temp_Item.m_data.m_Quality);
                                int CurEquipMixAttrValue = (int)((CurEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_ExAttrValue1);
                                int EquipMixAttrValue = CurEquipMixAttrValue - OrgEquipMixAttrValue;
                                string Str = Global.GetString(data1.m_EnumExplain);
                                EquipAttrDictionaryValue(Str, EquipMixAttrValue);
                            }

                            AttrEnumData data2 = DataTables.GetAttrEnumData((int)temp_Item.m_equip.m_data.m_ExAttrType2);
                            if (data2 != null)
                            {
                                float OrgEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], temp_Item.m_data.m_Quality);
                                int OrgEquipMixAttrValue = (int)((OrgEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_ExAttrValue2);
                                float CurEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], temp_Item.m_data.m_Quality);
                                int CurEquipMixAttrValue = (int)((CurEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_ExAttrValue2);
                                int EquipMixAttrValue = CurEquipMixAttrValue - OrgEquipMixAttrValue;
                                string Str = Global.GetString(data2.m_EnumExplain);
                                EquipAttrDictionaryValue(Str, EquipMixAttrValue);
                            }

                            AttrEnumData data3 = DataTables.GetAttrEnumData((int)temp_Item.m_equip.m_data.m_ExAttrType3);
                            if (data3 != null)
                            {
                                float OrgEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef[i], temp_Item.m_data.m_Quality);
                                int OrgEquipMixAttrValue = (int)((OrgEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_ExAttrValue3);
                                float CurEquipMixLevel = DataTables.GetPromotionEquipLevelUp(ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i], temp_Item.m_data.m_Quality);
                                int CurEquipMixAttrValue = (int)((CurEquipMixLevel - 1.0f) * (int)temp_Item.m_equip.m_data.m_ExAttrValue3);
                                int EquipMixAttrValue = CurEquipMixAttrValue - OrgEquipMixAttrValue;
                                string Str = Global.GetString(data3.m_EnumExplain);
                                EquipAttrDictionaryValue(Str, EquipMixAttrValue);
                            }
                        }

                    }
                }
            }
        }

        // Each positive total pops up as green floating text, such as "Attack+30". Totals of zero
        // or below are not shown.
        foreach (string key in m_EquipAttrValue.Keys)
        {
            if (m_EquipAttrValue[key] > 0)
            {
                string text = "[00FF00]" + key + "[-]+" + m_EquipAttrValue[key].ToString();
                TextLabel.Active.NewFastTextLabel(text);
            }
        }
    }

    /// <summary>
    /// Adds value to the running total for Str, creating the entry on first use.
    /// </summary>
    private void EquipAttrDictionaryValue(string Str, int value)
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

    public void ShowMyTalentPanel()
    {
        // The talent panel is moved to the origin and scaled in with its tween, while the role
        // camera is turned off underneath.
        m_Talent.SetActive(true);
        m_Talent.transform.localPosition = Vector3.zero;

        m_TalentBlackGround.SetActive(true);
        m_TalentPanelTweenScale.enabled = true;
        m_TalentPanelTweenScale.PlayForward();

        UIPanelManager.Active.EnableRoleCamera(false);

        // RefreshAll is called each time the panel opens, so it always shows the current data.
        OtherTalentPanel TalentPanel = m_Talent.GetComponent<OtherTalentPanel>();
        TalentPanel.RefreshAll();

    }

    public void HideMyTalent()
    {
        // The panel is deactivated at once. The reverse tween runs when the panel is next shown,
        // not while it is closing.
        m_Talent.SetActive(false);
        m_TalentBlackGround.SetActive(false);
        m_TalentPanelTweenScale.enabled = true;
        m_TalentPanelTweenScale.PlayReverse();
        UIPanelManager.Active.EnableRoleCamera(true);
    }



}
