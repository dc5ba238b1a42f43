/*
 * Shows one ranked player's heroes as a scrolling column of portrait buttons. For the selected
 * hero, it fills seven skill slots with icons, level labels and availability flags. Start
 * registers the first instance as the shared one, takes the rank info from OtherRoleInfo.Active
 * and builds one portrait per role. showSkillsOfHeroOffset records the chosen role and runs a
 * coroutine that looks up the hero's skill group, starts asynchronous icon loads and then
 * re-selects the current slot, which sends that skill's data to skillDisplay. Slot 0 is the main
 * skill, and slots 1 to 6 map to entries 2 to 7 of the group's skill list.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using static ClientDefine;

public class NewRoleSkill : MonoBehaviour
{
    /// <summary>
    /// Slot count: one main skill plus six side skills; every per-slot array below is sized by it.
    /// </summary>
    private const int HERO_SKILL_COUNT = 7;

    /// <summary>
    /// Set only by the first Start to run; NewSwitchIcon.Start reads the icons array through it.
    /// </summary>
    public static NewRoleSkill instance;

    public static bool showingMagicHero;

    public UITexture[] icons = new UITexture[HERO_SKILL_COUNT];

    private GameObject currentSkillIcon;

    public UILabel[] levelLabels = new UILabel[HERO_SKILL_COUNT];

    public Transform darkBgTransform;

    public Transform glowTransform;

    public Material grayscale;

    /// <summary>
    /// Per slot, whether the hero's advance level meets that skill's requirement; slot 0 is set
    /// true unconditionally, and the flag drives both the grayscale shader value and the flag
    /// passed to skillDisplay.
    /// </summary>
    [HideInInspector]
    public bool[] skillAvailability = new bool[HERO_SKILL_COUNT];

    public UITexture portrait;

    public int roleOffset;

    public SkillInfoDisplay skillDisplay;

    /// <summary>
    /// Set while showSkillCoroutine fills the slots, so a second selection started meanwhile
    /// returns without doing anything.
    /// </summary>
    private bool switching;

    public Ranking.SingleRankInfo m_Rank;

    public UIScrollView portraitScroll;

    public UISprite arrowUp;
    public UISprite arrowDown;

    public UIGrid containerGrid;  // used to contain all NewcharPortraitButtons

    private readonly List<NewcharPortraitButton> charPortraits = new List<NewcharPortraitButton>();
    private GameObject portraitPrefab;
    /// <summary>
    /// Role whose skills are on show; onSkillIconClicked reads this rather than roleOffset.
    /// </summary>
    private Ranking.SingleRankRoleData m_CurrentRoleData = null;

    // used to reference which icon offset used the skill id,  
    // because asynchronous loading icon texture,
    // and is not loaded in skill id order,
    // that icon name is needed to track which icon offset uses it.
    private readonly Dictionary<string, int> iconOffsetByIconName = new Dictionary<string, int>();

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_Rank = OtherRoleInfo.Active.m_RankInfo;
        spawnPortraits();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void spawnPortraits()
    {
        // The list is cleared along with the grid children so that indices in charPortraits line
        // up with role offsets again.
        charPortraits.Clear();
        clearPortraits();

        int totalCount = m_Rank.m_nRoleNum;
        for (int roleOffset = 0; roleOffset < totalCount; roleOffset++)
        {
            spawnSinglePortrait(roleOffset);
        }
        // Lays out the newly added children in the grid.
        containerGrid.Reposition();
    }

    private void clearPortraits()
    {
        foreach (Transform child in containerGrid.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public void spawnSinglePortrait(int offset)
    {
        if (null == portraitPrefab)
        {
            // Loaded on first use and cached for the rest of the portraits.
            portraitPrefab = Resources.Load<GameObject>("UI/Skill/NewcharPortraitButton");
        }

        BaseAttributeData baseAttributeData = DataTables.GetBaseAttributeData(m_Rank.m_nRankRoleData[offset].m_nTableID);
        GameObject obj = NGUITools.AddChild(containerGrid.gameObject, portraitPrefab);
        NewcharPortraitButton charButton = obj.GetComponent<NewcharPortraitButton>();
        // Only portraits that have the button component go into charPortraits, which
        // showSkillCoroutine indexes by role offset.
        if (null != charButton)
        {
            ABLoader.setPortrait(charButton.headIcon, baseAttributeData.m_HeadIcon);
            // roleIndex ties the button back to its entry in m_nRankRoleData.
            charButton.roleIndex = offset;
            charButton.lvl.text = m_Rank.m_nRankRoleData[offset].m_nLevel.ToString();
            charButton.m_RoleQuality.spriteName = UIGlobal.RoleQuality(baseAttributeData.m_Quality);
            charButton.m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft(m_Rank.m_nRankRoleData[offset].m_nAdvanceLevel);

            charPortraits.Add(charButton);
        }
    }

    public void showSkillsOfHeroOffset(int offset)
    {
        // Stored here because onSkillIconClicked looks up the hero from this field.
        m_CurrentRoleData = m_Rank.m_nRankRoleData[offset];
        StartCoroutine(showSkillCoroutine(offset));
    }

    private IEnumerator showSkillCoroutine(int offset)
    {
        if (switching)
        {
            yield break;
        }

        switching = true;

        charPortraits[offset].isChecked = true;
        roleOffset = offset;

        // The role's table entry gives its skill group, which holds the main skill, the side skill
        // ids, costs and the advance level each side skill needs.
        BaseAttributeData badTemp = DataTables.GetBaseAttributeData(m_Rank.m_nRankRoleData[roleOffset].m_nTableID);
        int skillGroupID = (int)badTemp.m_SkillGroup;
        HeroSkillGroupData hsgd = DataTables.GetHeroSkillGroupData(skillGroupID);

        if (null == hsgd)
        {
            UnityEngine.Debug.LogError("hero skills info not found!");
            yield break;
        }

        SkillData sd = DataTables.GetSkillData(hsgd.m_MainSkillID);
        if (null == sd)
        {
            UnityEngine.Debug.LogError("hero main skill data not found!");
            yield break;
        }

        // loading main skill icon
        ABLoader loader = new ABLoader();
        // The load runs in its own coroutine, so the texture may arrive after this method
        // finishes; the callback then cross-fades slot 0 to it through NewSwitchIcon.
        StartCoroutine(loader.loadSkillIcon(sd.m_IconName, delegate(ABLoader asyncLoader, UITexture targetTex)
            {
                icons[0].gameObject.GetComponent<NewSwitchIcon>().setNewTex(asyncLoader.loadedTexture);
            }
            , null));

        levelLabels[0].text = string.Format("Lv.{0}", m_Rank.m_nRankRoleData[roleOffset].m_nLevel);
        // The main skill slot is never locked.
        skillAvailability[0] = true;

        glowTransform.position = icons[0].transform.position;

        // loading skill icons(exclude main skill), these skills will be referenced elsewhere.
        for (int i = 0; i < 6; i++)
        {
            // For i = 0, slot 1 shows skill list entry 2, skill level entry 2 and level limit
            // index 0; for i = 5, slot 6 uses entry 7 and limit index 5.
            int iconOffset = i + 1;
            int skillOffset = i + 2;
            sd = DataTables.GetSkillData(hsgd.m_SkillIDList[skillOffset]);
            if (null == sd)
            {
                UnityEngine.Debug.LogError("hero side skill data not found! offset: " + i);
                yield break;
            }

            ABLoader innerLoader = new ABLoader();
            // Loads finish in any order, so the callback finds its slot by the loaded texture's
            // name instead of capturing i; this relies on that name matching sd.m_IconName, and
            // two side skills sharing an icon name would both map to the later slot.
            iconOffsetByIconName[sd.m_IconName] = iconOffset;
            StartCoroutine(innerLoader.loadSkillIcon(sd.m_IconName, delegate(ABLoader asyncLoader, UITexture targetTex)
                {
                    int innerIconOffset = iconOffsetByIconName[asyncLoader.loadedTexture.name];
                    icons[innerIconOffset].gameObject.GetComponent<NewSwitchIcon>().setNewTex(asyncLoader.loadedTexture);
                    // setNewTex clears PerformEachFrame before adding its own handler, so this
                    // grayscale handler is added after it. It reads skillAvailability on every
                    // frame, so later changes to the flag show up.
                    icons[innerIconOffset].GetComponent<NewSwitchIcon>().PerformEachFrame += new NewSwitchIcon.MaterialEvent(mat => mat.SetFloat("_Enabled", skillAvailability[innerIconOffset] ? 1f : 0f));
                }
                , null));

            // A skill level of zero leaves the label empty; availability is judged separately
            // below.
            bool available = m_Rank.m_nRankRoleData[roleOffset].m_nSkillLevel[i + 2] > 0;
            levelLabels[iconOffset].text = available ? string.Format("Lv.{0}", m_Rank.m_nRankRoleData[roleOffset].m_nSkillLevel[i + 2]) : string.Empty;

            available = true;
            // Available when the advance level is at least the skill's limit; e.g. advance level 3
            // with limit 4 gives false, and with limit 3 gives true.
            available &= !(m_Rank.m_nRankRoleData[roleOffset].m_nAdvanceLevel < hsgd.m_LevelLimitedList[i]);
            skillAvailability[iconOffset] = available;
        }
        // Re-selects the previously clicked slot so the detail panel keeps the same slot for the
        // new hero, or slot 0 on first use.
        if (null == currentSkillIcon)
        {
            onSkillIconClicked(icons[0].gameObject);
        }
        else
        {
            onSkillIconClicked(currentSkillIcon);
        }

        switching = false;
    }
    /// <summary>
    /// Scrolls the portrait list so that the entry at offset is in view, given the total role
    /// count.
    /// </summary>
    public void makePortraitVisible(int offset)
    {
        Utility.showGridContentInScrollView(portraitScroll, containerGrid, offset, m_Rank.m_nRoleNum);
    }

    public void onSkillIconClicked(GameObject go)
    {
        if (null == go)
        {
            return;
        }

        // Remembered so that a later hero switch reopens the same slot.
        currentSkillIcon = go;

        glowTransform.position = go.transform.position;

        int activeIconOffset = 0;
        int totalIconCount = icons.Length;
        UITexture skillIcon = go.GetComponent<UITexture>();
        // Finds the clicked icon's slot; an object not found among icons falls back to slot 0, the
        // main skill.
        for (int i = 0; i < totalIconCount; i++)
        {
            if (icons[i] == skillIcon)
            {
                activeIconOffset = i;
                break;
            }
        }

        BaseAttributeData badTemp = DataTables.GetBaseAttributeData(m_CurrentRoleData.m_nTableID);
        int skillGroupID = (int)badTemp.m_SkillGroup;
        HeroSkillGroupData hsgd = DataTables.GetHeroSkillGroupData(skillGroupID);

        if (activeIconOffset == 0)
        {
            // The main skill uses its own id, cost and level fields rather than the lists.
            skillDisplay.NewshowInfoOfSkillIDAndLvl(hsgd.m_MainSkillID, hsgd.m_MainCostPoint, m_CurrentRoleData.m_nMainSkillLevel, m_CurrentRoleData.m_nLevel, skillGroupID, skillAvailability[activeIconOffset]);
        }
        else
        {
            // Slot n uses skill list and skill level entry n+1 and cost entry n-1, because the
            // cost list holds only side skills; e.g. slot 3 gives skill entry 4 and cost entry 2.
            int skillOffset = activeIconOffset + 1;
            skillDisplay.NewshowInfoOfSkillIDAndLvl(hsgd.m_SkillIDList[skillOffset], hsgd.m_CostPointList[skillOffset - 2], m_CurrentRoleData.m_nSkillLevel[skillOffset], m_CurrentRoleData.m_nLevel, skillGroupID, skillAvailability[activeIconOffset]);
        }
    }
}
