/*
 * Drives the hero skill panel: a scrolling column of hero portraits, seven skill icons (main skill
 * in slot 0, side skills in slots 1 to 6) and a SkillInfoDisplay pane. showSkillCoroutine reads
 * the role and its skill group tables, starts icon loads, fills levels and skillAvailability, then
 * reselects an icon to redraw the pane. Icon selection and the fast-upgrade search both call
 * showInfoOfSkillIDAndLvl and then read its hasEnoughSP and m_IsCurrentSkillUpLvl flags. Red-dot
 * hints for portraits, icons and a global button come from shared skill points and upgrade cost
 * tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RoleSkills : MonoBehaviour
{
	/// <summary>
	/// Slot 0 is the main skill and slots 1 to 6 are side skills; side icon k reads
	/// m_SkillIDList[k+1], and its cost and level limit at index k-1.
	/// </summary>
	const int HERO_SKILL_COUNT = 7;
	public static RoleSkills instance;					// reference to this singleton
	/// <summary>
	/// True when the shown role's weapon type is 3; SkillInfoDisplay reads it to label non-passive
	/// skills as spell instead of physical.
	/// </summary>
	public static bool showingMagicHero;
	public int roleOffset;								// current role offset
	public Transform glowTransform;						// the glow behind the skill icons
	public Transform darkBgTransform;					// the background behind the skill icons
	public UITexture portrait;							// large portrait of the current hero
	public Material grayscale;
	public SkillInfoDisplay skillDisplay;				// controller of skill info display panel
    public UITexture[] icons = new UITexture[HERO_SKILL_COUNT];		// skill icon texture
	public UILabel[] levelLabels = new UILabel[HERO_SKILL_COUNT];	// skill level labels
    public UISprite[] RedHint = new UISprite[HERO_SKILL_COUNT];
    [HideInInspector]
	public bool[]  skillAvailability = new bool[HERO_SKILL_COUNT];
	/// <summary>
	/// One background per side skill only, so index i here pairs with icon slot i+1.
	/// </summary>
	public UISprite[] skillAvailabilityTexes = new UISprite[HERO_SKILL_COUNT-1];
    /// <summary>
    /// Last icon picked; kept across hero switches so the same slot is reselected, unless
    /// clearSkillSelection nulls it.
    /// </summary>
    public GameObject currentSkillIcon;
    private ClientDefine.S_Role currentRole;			// role we're showing
    bool switching = false;								// true, if we're switching heroes currently
	/// <summary>
	/// Slot index of the last onSkillIconClicked call; SkillFaseUpgrade returns to it when no slot
	/// can be upgraded.
	/// </summary>
	private int m_CurrentSkillIndex;
	
	//***** character portraits stuff
	public UIScrollView portraitScroll;					// scroll view for the portraits
	public UISprite arrowUp;							// the up arrow
	public UISprite arrowDown;							// the down arrow
    public UIGrid containerGrid;
	private GameObject portraitPrefab;					// portrait button 
	/// <summary>
	/// Maps an icon name to its side slot so a load callback can tell where the texture belongs; if
	/// two side skills share an icon name, the later slot wins.
	/// </summary>
	readonly Dictionary<string, int> iconOffsetByIconName = new Dictionary<string, int>();
	/// <summary>
	/// showSkillCoroutine indexes this by role offset, so order matches offsets only while every
	/// spawned prefab has a SkillCharPortrait.
	/// </summary>
	readonly List<SkillCharPortrait> charPortraits = new List<SkillCharPortrait>();
    /// <summary>
    /// Shows the hero at the given offset. The switching flag drops a second request while one is
    /// still running, and every exit clears it again.
    /// </summary>
    IEnumerator showSkillCoroutine(int offset)
    {
        if (switching)
        {
            yield break;
        }
        // The body contains no yield return, so it runs to completion inside the StartCoroutine
        // call that starts it.
        switching = true;
        // Checking this portrait unchecks the previously checked one through SkillCharPortrait's
        // static field.
        charPortraits[offset].isChecked = true;
        roleOffset = offset;
        ClientDefine.S_Role r = ClientDataManager.CurrNewPlayerData.GetRole(roleOffset);
        showingMagicHero = r.m_data.m_WeaponType == 3;
        currentRole= r;
        int heroID = (int)r.m_tableID;
        int skillGroupID = (int)r.m_data.m_SkillGroup;
        HeroSkillGroupData skillGroupData = DataTables.GetHeroSkillGroupData(skillGroupID);
        if (skillGroupData == null)
        {
            Debug.LogError("hero skills info not found!");
            switching = false;
            yield break;
        }

        // main skill icon

        SkillData sd = DataTables.GetSkillData(skillGroupData.m_MainSkillID);
        if (sd == null)
        {
            Debug.LogError("hero main skill data not found!");
            switching = false;
            yield break;
        }
        // Each icon load is its own coroutine, so its callback can run after the rest of this
        // method has finished.
        ABLoader loader = new ABLoader();
        StartCoroutine(loader.loadSkillIcon(sd.m_IconName,                    
                                            (ABLoader asyncLoader, UITexture targetTex) =>
        {
            icons[0].GetComponent<SwitchIcon>().setNewTex(asyncLoader.loadedTexture);
            return;
        },
        null));

        levelLabels[0].text = string.Format("Lv.{0}", (int)r.m_mainSkillData.m_level);
        skillAvailability[0] = true;
        glowTransform.position = icons[0].transform.position;
        // Set here from the main skill alone, then recomputed for every portrait by CheckRedPoint
        // near the end.
        if (r.m_mainSkillData.m_level < r.m_level)
        {
            charPortraits[offset].m_SkillRedPoint.SetActive(true);
        }
        else
        {
            charPortraits[offset].m_SkillRedPoint.SetActive(false);
        }
        // side skill icons
        for (int i = 0; i < 6; ++i)
        {
            // Side skill i goes in icon slot i+1 and reads entry i+2 of the skill id and skill
            // data lists; for i=0 that is icon 1 and entry 2.
            int iconOffset = i + 1;
            int skillOffset = i + 2;
            sd = DataTables.GetSkillData(skillGroupData.m_SkillIDList[skillOffset]);
            if (sd == null)
            {
                Debug.LogError("hero side skill data not found! offset: " + i);
                switching = false;
                yield break;
            }
            ABLoader l = new ABLoader();
            // Recorded before the load starts so the callback can map loadedTexture.name back to a
            // slot, which relies on the loaded texture carrying the requested icon name.
            iconOffsetByIconName[sd.m_IconName] = iconOffset;
            StartCoroutine(l.loadSkillIcon(sd.m_IconName,
                                                delegate
                                                (ABLoader asyncLoader, UITexture targetTex)
            {
                int innerIconOffset = iconOffsetByIconName[asyncLoader.loadedTexture.name];
                icons[innerIconOffset].GetComponent<SwitchIcon>().setNewTex(asyncLoader.loadedTexture);
                // setNewTex has just cleared the icon's per-frame handlers, so each load leaves
                // exactly one of these on the icon.
                icons[innerIconOffset].GetComponent<SwitchIcon>().PerformEachFrame += delegate(Material mat)
                {
                    // Reads the skillAvailability array each frame, so a later hero switch changes
                    // the shader's _Enabled value without a reload.
                    mat.SetFloat("_Enabled", skillAvailability[innerIconOffset] ? 1.0f : 0.0f);
                };
                return;
            },
            null));
            // level
            levelLabels[iconOffset].text = (r.m_skillDataList[i + 2].m_level > 0) 
                                                    ? string.Format("Lv.{0}", (int)r.m_skillDataList[i + 2].m_level) : string.Empty;
            
            // is skill available
            bool available = true;
            // Reduces to: false when the role's advance level is below this slot's limit, else
            // true; advance 2 against limit 3 gives false.
            available = available && (r.m_nAdvanceLevel < skillGroupData.m_LevelLimitedList[i]) ?
                false : true;
            // The background set next shows available if the slot is open or the skill already has
            // a level, so a locked skill at level 1 keeps the available background.
            skillAvailability[iconOffset] = available;
            //temp solution
            skillAvailabilityTexes[i].spriteName = (available ||  r.m_skillDataList[i + 2].m_level >=1) ? "bg_skillAvailable" : "bg_skillInavailable";
        }


        // Reselecting redraws the pane for the new hero; with no prior pick the main skill icon is
        // used.
        if (currentSkillIcon == null)
        {
            onSkillIconClicked(icons[0].gameObject);
        }
        else
        {
            onSkillIconClicked(currentSkillIcon);
        }
        // Skill points belong to the player and are shared by every hero, so all portraits are
        // rechecked, not only the one shown.
        for (int i = 0; i < charPortraits.Count; i++)
        {
            charPortraits[i].m_SkillRedPoint.SetActive(CheckRedPoint(i));
        }
        CheckSkillBtnRedPoint();
        switching = false;
    }
    public void clearSkillSelection()
    {
        currentSkillIcon = null;
    }
	/// <summary>
	/// Ignored while the panel is inactive, since Unity does not start coroutines on an inactive
	/// object.
	/// </summary>
	public void showSkillsOfHeroOffset(int offset)
	{
        if (gameObject.activeInHierarchy)
        {
		    StartCoroutine(showSkillCoroutine(offset));
        }
	}

	/// <summary>
	/// Re-shows the current hero, refreshes its per-slot hints, then reselects the remembered icon
	/// so the pane reflects fresh data.
	/// </summary>
	public void refresh()
	{
        showSkillsOfHeroOffset(roleOffset);
        CheckSkillRedPoint(roleOffset);
		onSkillIconClicked(currentSkillIcon);
	}

	/// <summary>
	/// Sums m_ClassValue1 times stack count over items in group 2 whose class id is 401; stacks of
	/// (50, 3) and (100, 1) give 250. Returns 0 when group 2 is absent.
	/// </summary>
	public static int potentialSkillPoints()
	{
		int num = 0;
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(2))
            foreach (var eachItem in ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType)
            {
                if (eachItem.Value.m_data.m_ClassID == 401)
                {
                    num += eachItem.Value.m_data.m_ClassValue1 * eachItem.Value.m_num;
                }
            }
		return num;
	}

	public void upgradeSuccess()
	{
		TutorialManager.finishStep(903,true);
		refresh();
	}

	/// <summary>
	/// Wraps around: with 5 roles, previous from offset 0 gives (0-1+5)%5 = 4, and next from 4
	/// gives (4+1)%5 = 0.
	/// </summary>
	public void previous()
	{
		int totalHeroes = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
		showSkillsOfHeroOffset((roleOffset-1+totalHeroes) % totalHeroes);
	}

	public void next()
	{
		int totalHeroes = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
		showSkillsOfHeroOffset((roleOffset+1) % totalHeroes);
	}

	/// <summary>
	/// Gives every icon the grayscale material from Resources, replacing whatever each one used.
	/// </summary>
	public void willHide()
	{
		foreach (UITexture a in icons) 
			a.material = Resources.Load<Material>("Materials/IconGrayscale");
	}
	
	/// <summary>
	/// Finds the slot by matching the object's UITexture against icons; an object that matches none
	/// falls through to slot 0, the main skill.
	/// </summary>
	public void onSkillIconClicked(GameObject go)
	{
		if(go == null) return;
        currentSkillIcon = go;
		glowTransform.position = go.transform.position;
		int iconIndex = 0;
		int totalIcons = icons.Length;
		UITexture tex = go.GetComponent<UITexture>();
		for (int i = 0; i < totalIcons; ++ i)
		{
			if(icons[i] == tex)
			{
				iconIndex = i;
				break;
			}
		}
		m_CurrentSkillIndex = iconIndex;
		int skillGroupID = (int)currentRole.m_data.m_SkillGroup;
		HeroSkillGroupData skillGroupInfo = DataTables.GetHeroSkillGroupData(skillGroupID);
		if (iconIndex == 0)
		{
			skillDisplay.showInfoOfSkillIDAndLvl(skillGroupInfo.m_MainSkillID,
			                                     skillGroupInfo.m_MainCostPoint,
			                                     currentRole.m_mainSkillData.m_level,
			                                     currentRole.m_level,
			                                     (uint)currentRole.m_objID,skillGroupID,
			                                     skillAvailability[iconIndex]);
		}
		else
		{
			// For side slot k the id is m_SkillIDList[k+1] and the cost m_CostPointList[k-1]; slot
			// 3 reads id entry 4 and cost entry 2, matching how showSkillCoroutine filled it.
			int upperOffset = iconIndex+1;
			skillDisplay.showInfoOfSkillIDAndLvl(skillGroupInfo.m_SkillIDList[upperOffset],
			                                     skillGroupInfo.m_CostPointList[upperOffset-2],
			                                     currentRole.m_skillDataList[upperOffset].m_level,
			                                     currentRole.m_level,
			                                     (uint)currentRole.m_objID,skillGroupID,
			                                     skillAvailability[iconIndex]);
		}
	}

    /// <summary>
    /// Finds the first slot, from go onward, that is available, affordable and below the hero's
    /// level, and makes it current. Each probe calls showInfoOfSkillIDAndLvl first because that
    /// call sets hasEnoughSP and m_IsCurrentSkillUpLvl, which the test then reads. The pane and
    /// currentSkillID end on the slot last shown, which is the skill FaseUpgradeSkill sends next.
    /// </summary>
    public void SkillFaseUpgrade(GameObject go)
    {
        if (go == null)
            return;
        currentSkillIcon = go;
        int iconIndex = 0;
        int totalIcons = icons.Length;
        UITexture tex = go.GetComponent<UITexture>();
        for (int i = 0; i < totalIcons; ++i)
        {
            if (icons[i] == tex)
            {
                iconIndex = i;
                break;
            }
        }
        int skillGroupID = (int)currentRole.m_data.m_SkillGroup;
        HeroSkillGroupData skillGroupInfo = DataTables.GetHeroSkillGroupData(skillGroupID);
        // For the main skill, a failed check hands off to slot 1 by recursion, but only when slot
        // 1 is available; otherwise the pane stays on the main skill.
        if (iconIndex == 0)
        {
            skillDisplay.showInfoOfSkillIDAndLvl(skillGroupInfo.m_MainSkillID,
                                                 skillGroupInfo.m_MainCostPoint,
                                                 currentRole.m_mainSkillData.m_level,
                                                 currentRole.m_level,
                                                 (uint)currentRole.m_objID, skillGroupID,
                                                 skillAvailability[iconIndex]);
            if (skillDisplay.hasEnoughSP && skillDisplay.m_IsCurrentSkillUpLvl && skillAvailability[iconIndex])
            {
                glowTransform.position = go.transform.position;
            }
            else if (skillAvailability[iconIndex + 1])
            {
                SkillFaseUpgrade(icons[iconIndex + 1].gameObject);
            }
        }
        else
        {
            // Walks slots iconIndex through 6 and breaks on the first that passes. Reaching slot 6
            // without a pass, locked or unaffordable, reselects m_CurrentSkillIndex so the pane
            // returns to the slot last clicked.
            for (int i = iconIndex; i < skillAvailability.Length; i++)
            {
                int upperOffset = i + 1;
                skillDisplay.showInfoOfSkillIDAndLvl(skillGroupInfo.m_SkillIDList[upperOffset],
                                                     skillGroupInfo.m_CostPointList[upperOffset - 2],
                                                     currentRole.m_skillDataList[upperOffset].m_level,
                                                     currentRole.m_level,
                                                     (uint)currentRole.m_objID, skillGroupID,
                                                     skillAvailability[i]);
                if (skillAvailability[i])
                {                    
                    if (skillDisplay.hasEnoughSP && skillDisplay.m_IsCurrentSkillUpLvl)
                    {
                        glowTransform.position = icons[i].transform.position;
                        currentSkillIcon = icons[i].gameObject;
                        break;
                    }
                    else
                    {
                        if (i == skillAvailability.Length - 1)
                        {
                            onSkillIconClicked(icons[m_CurrentSkillIndex].gameObject);
                        }
                    }
                }
                else
                {
                    if (i == skillAvailability.Length - 1)
                    {
                        onSkillIconClicked(icons[m_CurrentSkillIndex].gameObject);
                    }
                    continue;
                }
            }
        }
    }

	//***** behaviors ***********
	void Start()
	{
        // Only the first instance to start becomes the shared instance; later ones leave it
        // unchanged.
        if (instance == null)
        {
            instance = this;
        }
	}


	void Update()
	{
		updateArrowsStatus();
	}

	//***** interface for character portraits
    public void makePortraitVisible(int offset)
    {
        Utility.showGridContentInScrollView(portraitScroll, containerGrid, offset, ClientDataManager.CurrNewPlayerData.m_sRoleList.Count);
    }
	
    /// <summary>
    /// Empties both the tracked list and the grid, then spawns one portrait per role in order, so
    /// list index equals role offset.
    /// </summary>
    public void spawnPortraits()
    {
        charPortraits.Clear();
		clearPortraits();
		int totalHeroes = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
        for (int i = 0; i < totalHeroes; ++i)
        {
            spawnSinglePortrait(i);
        }
        containerGrid.Reposition();
    }

    public void spawnSinglePortrait(int offset)
    {
        // Loaded on first use and cached for later spawns.
        if (portraitPrefab == null)
        {
            portraitPrefab = Resources.Load<GameObject>("UI/Skill/charPortraitButton");
        }
        ClientDefine.S_Role r = ClientDataManager.CurrNewPlayerData.GetRole(offset);
        GameObject go = NGUITools.AddChild(containerGrid.gameObject, portraitPrefab);
        SkillCharPortrait p = go.GetComponent<SkillCharPortrait>();
        if (p != null)
        {
            ABLoader.setPortrait(p.headIcon, r.m_data.m_HeadIcon);
            p.roleIndex = offset;
            p.lvl.text = r.m_level.ToString();
            p.m_RoleQuality.spriteName = UIGlobal.RoleQuality((short)r.m_data.m_Quality);
            p.m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)r.m_nAdvanceLevel);
            p.m_SkillRedPoint.SetActive(CheckRedPoint(offset));
            charPortraits.Add(p);
        }
    }


    /// <summary>
    /// True if the hero can upgrade some skill now. The main skill qualifies while below hero level
    /// and affordable; a side skill must also be opened by one of the hero's grade steps. Cost is
    /// (int)(group cost × next-level multiplier): cost 20 with multiplier 1.5 gives 30, so 30
    /// points suffice.
    /// </summary>
    private bool CheckRedPoint(int index)
    {
        bool isEnough = false;       
        ClientDefine.S_Role curRole = ClientDataManager.CurrNewPlayerData.GetRole(index);
        int skillGroupID = (int)curRole.m_data.m_SkillGroup;
        HeroSkillGroupData skillGroupInfo = DataTables.GetHeroSkillGroupData(skillGroupID);  
        if (curRole.m_mainSkillData.m_level < curRole.m_level)
        {
            float costM = DataTables.upgradeCostForSkillLevel(curRole.m_mainSkillData.m_level + 1);
            int costu = skillGroupInfo.m_MainCostPoint;
            float costFloat = costu * costM;
            int costFinal = (int)costFloat;
            int skillPoint = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
            if (skillPoint >= costFinal)
            {
                isEnough = true;
            }
        }
        if (isEnough == false)
        {
            for (int i = 0; i < 6; i++)
            {
                int upperOffset = i + 2;
                // Grade ids are tableID*100 plus the step, with steps of 10 and above all using
                // 10; table id 12 at step 3 gives 1203.
                for (int j = 1; j <= curRole.m_nAdvanceLevel; j++)
                {
                    int gradeid = 0;
                    if (j < 10)
                    {
                        gradeid = (int)curRole.m_tableID * 100 + j;
                    }
                    else
                    {
                        gradeid = (int)curRole.m_tableID * 100 + 10;
                    }
                    HeroGradeData openSkill = DataTables.GetHeroGradeData(gradeid);
                    if (openSkill.m_OpenSkillID == curRole.m_skillDataList[upperOffset].m_data.m_ID)
                    {
                        float costM = DataTables.upgradeCostForSkillLevel(curRole.m_skillDataList[upperOffset].m_level + 1);
                        int costu = skillGroupInfo.m_CostPointList[i];
                        float costFloat = costu * costM;
                        int costFinal = (int)costFloat;
                        int skillPoint = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
                        if (curRole.m_skillDataList[upperOffset].m_level < curRole.m_level && skillPoint >= costFinal)
                        {
                            isEnough = true;
                            break;
                        }

                    }
                }
                if (isEnough == true)
                {
                    break;
                }
            }
        }
       
        return isEnough;
    }

    /// <summary>
    /// Sets the seven RedHint markers for one hero: slot 0 from the main skill, then each side slot
    /// on its own.
    /// </summary>
    public void CheckSkillRedPoint(int index)
    {
        bool isEnough = false;
        ClientDefine.S_Role curRole = ClientDataManager.CurrNewPlayerData.GetRole(index);
        int skillGroupID = (int)curRole.m_data.m_SkillGroup;
        HeroSkillGroupData skillGroupInfo = DataTables.GetHeroSkillGroupData(skillGroupID);

        if (curRole.m_mainSkillData.m_level < curRole.m_level)
        {
            float costM = DataTables.upgradeCostForSkillLevel(curRole.m_mainSkillData.m_level + 1);
            int costu = skillGroupInfo.m_MainCostPoint;
            float costFloat = costu * costM;
            int costFinal = (int)costFloat;
            int skillPoint = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
            if (skillPoint >= costFinal)
            {
                isEnough = true;
            }
        }
        RedHint[0].gameObject.SetActive(isEnough);
        // isEnough is decided afresh per side slot: an affordable match breaks out with true, and
        // any other outcome ends false. With advance level 0 the loop never runs and j=1 is
        // already past it.
        for (int i = 0; i < 6; i++)
        {
            int upperOffset = i + 2;

            int j;
            for (j = 1; j <= curRole.m_nAdvanceLevel; j++)
            {
                int gradeid = 0;
                if (j < 10)
                {
                    gradeid = (int)curRole.m_tableID * 100 + j;
                }
                else
                {
                    gradeid = (int)curRole.m_tableID * 100 + 10;
                }
                HeroGradeData openSkill = DataTables.GetHeroGradeData(gradeid);
                if (openSkill.m_OpenSkillID == curRole.m_skillDataList[upperOffset].m_data.m_ID)
                {
                    float costM = DataTables.upgradeCostForSkillLevel(curRole.m_skillDataList[upperOffset].m_level + 1);
                    int costu = skillGroupInfo.m_CostPointList[i];
                    float costFloat = costu * costM;
                    int costFinal = (int)costFloat;
                    int skillPoint = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
                    if (curRole.m_skillDataList[upperOffset].m_level < curRole.m_level && skillPoint >= costFinal)
                    {
                        isEnough = true;
                        break;
                    }
                }
                else
                {
                    isEnough = false;
                }
            }
            if (j>curRole.m_nAdvanceLevel)
            {
                isEnough = false;
            }
            // upperOffset-1 equals the icon slot, so side skill i lights RedHint[i+1].
            RedHint[upperOffset - 1].gameObject.SetActive(isEnough);
          
        }
    }

    /// <summary>
    /// Lights the global skill button if any hero can upgrade, stopping at the first, then asks
    /// UIMainCity to re-evaluate its own marker.
    /// </summary>
    private void CheckSkillBtnRedPoint()
    {
        int totalHeroes = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
        bool isEnough = false;
        for (int i = 0; i < totalHeroes; i++)
        {
            isEnough = CheckRedPoint(i);
            if (isEnough == true)
                break;
        }
        RoleInfo.Active.m_SkillRedPoint.SetActive(isEnough);
        UIMainCity.Active.CheckSkillRed();
    }

    private void clearPortraits()
    {
        foreach (Transform child in containerGrid.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }


	// logically, callbacks of some arrows should not be in our business rule.
	void updateArrowsStatus()
	{
		// Alpha 0 hides an arrow when the scroll view cannot move further that way.
		arrowUp.alpha = portraitScroll.canMoveUp() ? 1.0f : 0.0f;
		arrowDown.alpha = portraitScroll.canMoveDown() ? 1.0f : 0.0f;
	}

}
