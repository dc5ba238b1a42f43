/*
 * Detail pane for one skill. showInfoOfSkillIDAndLvl fills name, damage type, a description with
 * level-scaled numbers, unlock or upgrade text and the cost line, and records the skill, group and
 * hero ids. Those ids, with hasEnoughSP and m_IsCurrentSkillUpLvl, are read when an upgrade
 * request is sent and by RoleSkills' fast-upgrade search. A tap on the upgrade button sends one
 * request through upgradeSkill, while holding it repeats fast upgrades through Press and Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class SkillInfoDisplay : MonoBehaviour
{
	const int SKILL_VALUE_COUNT		= 5;
	uint currentObjID;
	[HideInInspector]
	public int currentSkillID;
	[HideInInspector]
	public int currentSkillGroupID;
	public Material grayscale;
	/// <summary>
	/// Set on every cost computation below max level; at max level it keeps its previous value.
	/// </summary>
	public bool hasEnoughSP;
	public UILabel nameAndLevel;		// "%name lv.%lvl"
	public UILabel dmgType;				// damage type "spell" or "sword"
	public UILabel description;			// description of current skill
	public UILabel upgradeDescription;	// description of upgraded skill
	public UILabel upgradeCost;			// "%cost1/%cost2"
	// cost1: current skill points
	// cost2: skill points needed
	public UITexture skillIcon;			// skill icon
	public GameObject upgradeButton;	// upgrade button
	public UILabel m_RoleSkillTitle;
	public UILabel m_NeedMaterialTitle;
	public UILabel m_FastUpgradeLabel;


    /// <summary>
    /// Hold-to-repeat state: m_IsPress while held, itemTimebase counts the initial delay and
    /// itemTime the gap between repeats.
    /// </summary>
    private bool m_IsPress;
    private float itemTime;
    private float itemTimebase;
    /// <summary>
    /// True when the shown skill's level is below the hero's level; left unchanged at max level.
    /// </summary>
    public bool m_IsCurrentSkillUpLvl;

    // behaviors

    void Start()
	{
        if (m_RoleSkillTitle != null)
        {
            m_RoleSkillTitle.text = Global.GetErrorString("27991");
        }
        if (m_NeedMaterialTitle != null)
        {
            m_NeedMaterialTitle.text = Global.GetErrorString("27992");
        }
		if (m_FastUpgradeLabel != null)
		{
			m_FastUpgradeLabel.text = Global.GetErrorString("28539");
		}
        if (upgradeButton != null)
        {
            UIEventListener current = UIEventListener.Get(upgradeButton);
            current.onPress += Press;
        }
	}

    /// <summary>
    /// After 0.6 s of holding, a fast upgrade fires whenever itemTime reaches 0.15 s.
    /// SendUpgradeSkillMsg resets itemTime to 0, so a steady hold repeats about every 0.15 s.
    /// </summary>
    void Update()
    {
        if (m_IsPress)
        {
            if (itemTimebase >= 0.6f)
            {
                itemTime += Time.deltaTime;
                if (itemTime >= 0.15f)
                {
                    FaseUpgradeSkill();
                }
            }
            else
            {
                itemTimebase += Time.deltaTime;
            }
        }
    }

	/// <summary>
	/// Each value is |base + step × (lvl−1)|, with lvl raised to at least 1; base 10 and step 5 at
	/// level 3 give 20. {value1} becomes 20, while {value1_1.5} scales by the number after the
	/// underscore and truncates, giving 30.
	/// </summary>
	string descriptionOfSkill(int sID, int lvl)
	{
		if (lvl < 1) lvl = 1;
		SkillData sd = DataTables.GetSkillData(sID);
		SkillValueData lvlUpInfo = DataTables.GetSkillValueData(sID);
		List<int> vi = new List<int>();
		for (int i = 0; i < SKILL_VALUE_COUNT; ++i)
		{
			if (i >= lvlUpInfo.m_ValueList.Count || i >= lvlUpInfo.m_ValueUpList.Count)
			{
				Debug.LogError("skill level up table error: not enough columns");
				break;
			}
			vi.Add(Mathf.Abs(lvlUpInfo.m_ValueList[i] + lvlUpInfo.m_ValueUpList[i] * (lvl - 1)));
		}
		string desc = Global.GetString((int)sd.m_Desc);
		float[] base_dmg = new float[SKILL_VALUE_COUNT];
		for (int i = 0; i < SKILL_VALUE_COUNT; ++ i)
		{
			string target = "{" + string.Format("value{0}", i + 1);
			int at = desc.IndexOf(target);
			// The suffix comes from the first occurrence and is parsed with the invariant culture,
			// so a dot decimal reads the same under any locale; every identical copy is then
			// replaced.
			if (at >= 0 && at + target.Length < desc.Length && desc[at + target.Length] == '_')
			{
				int split_pos = at + target.Length + 1;
				string replaced = desc.Substring(split_pos, desc.IndexOf("}", split_pos) - split_pos);
				base_dmg[i] = float.Parse(replaced, CultureInfo.InvariantCulture);
				string replacedTotal = target + "_" + replaced + "}";
				desc = desc.Replace(replacedTotal, ((int)(vi[i] * base_dmg[i])).ToString());
				
			}
			else
			{
				desc = desc.Replace("{" + string.Format("value{0}", i + 1) + "}", vi[i].ToString());
			}
		}
		return desc;
	}


	/// <summary>
	/// Also fixes the upgrade target: later sends use the sID, skillgroupid and objid given here.
	/// </summary>
	public void showInfoOfSkillIDAndLvl(int sID, int cost, int lvl, int charLvl, uint objid, int skillgroupid, bool available = false)
	{
		if (lvl == 0)
		{
			TutorialManager.finishStep(902,true);
		}
        currentSkillID = sID;
        currentSkillGroupID = skillgroupid;
		currentObjID = objid; 
		// level and name
		SkillData sd = DataTables.GetSkillData(sID);
		if (sd == null)
		{
			Debug.LogError(string.Format("skill {0} not found!", sID));
			return;
		}
        nameAndLevel.text = string.Format("{0} Lv. {1}", Global.GetString((int)sd.m_NameId), lvl);

		// Passive skills are labelled passive whatever the weapon; otherwise
		// RoleSkills.showingMagicHero picks spell or physical.
		dmgType.text = (int)sd.m_IsPassive > 0 ? Global.GetErrorString("damage_type_passive") : (RoleSkills.showingMagicHero ? Global.GetErrorString("damage_type_spell") : Global.GetErrorString ("damage_type_physical"));

		// descriptions
		description.text = descriptionOfSkill(sID, lvl);

		// upgrade
		if (!available)
		{
			int reqLvl = 0;
			HeroSkillGroupData data = DataTables.GetHeroSkillGroupData(currentSkillGroupID);
            if (data != null)
            {
				reqLvl = data.m_LevelLimitedList[data.m_SkillIDList.IndexOf(currentSkillID) - 2];
            }
            else
            {
                Debug.LogWarning("skill group data not found!" + currentSkillGroupID);
            }
			ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByObjID((int)currentObjID);
			int advanceL = 0;
			// Scans grade steps 1 to 10 for the one that opens this skill; advanceL stays 0 if
			// none does.
			for (int i =1; i <= 10;i++)
			{
				int gradeid = 0;
				if (i < 10)
				{
					gradeid = (int)role.m_tableID * 100 + i;
				}
				else
				{
					gradeid = (int)role.m_tableID * 100 + 10;
				}
				HeroGradeData openSkill = DataTables.GetHeroGradeData(gradeid);
				if (openSkill.m_OpenSkillID == currentSkillID)
				{
					advanceL = i;
					break;
				}
			}
			upgradeDescription.text = string.Format(Global.GetErrorString("skill_level_not_reached"),advanceL);
		}
		else
		{
			upgradeDescription.text = Global.GetString((int)sd.m_LevelUpDesc);
		}

		// upgrade cost
		float costM = DataTables.upgradeCostForSkillLevel(lvl + 1);
		// handle the max lvl case first
		if (costM == -1.0f)
		{
			upgradeCost.text = Global.GetErrorString("max_skill_level_cost");
			if(upgradeButton != null)
			{
                upgradeButton.GetComponent<UIButton>().isEnabled = false;
			}
		}
		else
		{
			// Cost 20 with multiplier 1.5 gives 30; with 30 points the count shows green, with 29
			// red.
			float costFloat = cost * costM;
			int costFinal = (int)costFloat;
			int skillPoint = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
			hasEnoughSP = (skillPoint >= costFinal);
			string color = hasEnoughSP ? "40a830" : "d11118";
			// NOTE: RGB hex for deep green (64, 168, 48); RGB hex for deep red (209, 17, 24)
			upgradeCost.text = string.Format("[{2}]{0}[-]/{1}", skillPoint, costFinal, color);
            if (upgradeButton != null)
            {
                // Enabled only when the skill is open and its level does not exceed the hero's
                // level.
                upgradeButton.GetComponent<UIButton>().isEnabled = available && !(lvl > charLvl);
            }
            m_IsCurrentSkillUpLvl = lvl < charLvl;
		} 
	}

    /// <summary>
    /// On release, resets the repeat timers. A press starts repeating only if the player can afford
    /// it or holds no skill-point items, and the LevelAndPass check returns false. With such items
    /// in stock and too few points, it shows the not-enough-points message.
    /// </summary>
    private void Press(GameObject ClickObj,bool IsPress)
    {
        if (!IsPress)
        {
            m_IsPress = false;
            itemTime = 0f;
            itemTimebase = 0f;
            return;
        }
        if (hasEnoughSP || RoleSkills.potentialSkillPoints()<=0)
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillupLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillUpPass))
                return;
            if (IsPress)
            {
                m_IsPress = true;
            }
            else
            {
                m_IsPress = false;
                itemTime = 0f;
                itemTimebase = 0f;
            }
        }
        else if (RoleSkills.potentialSkillPoints() > 0)
        {
			MsgBox.Active.getMsgBox("skill_point_not_enough",MsgBox.MsgBoxType.SkillPoint);
		}
    }

	/// <summary>
	/// Single-upgrade path with the same gate as Press, sending one request for the skill last
	/// shown.
	/// </summary>
	public void upgradeSkill()
	{
        if (hasEnoughSP || RoleSkills.potentialSkillPoints()<=0)
		{
			if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillupLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillUpPass))
				return;
			SendUpgradeSkillMsg();
		}
        else if (RoleSkills.potentialSkillPoints() > 0)
        {
			MsgBox.Active.getMsgBox("skill_point_not_enough",MsgBox.MsgBoxType.SkillPoint);
		}
	}

	/// <summary>
	/// The search runs first because it re-shows panes and leaves currentSkillID on the chosen
	/// slot, which the request then carries.
	/// </summary>
	private void FaseUpgradeSkill()
	{
        if (RoleSkills.instance)
        {
            RoleSkills.instance.SkillFaseUpgrade(RoleSkills.instance.currentSkillIcon);
        }
		SendUpgradeSkillMsg();
	}

	/// <summary>
	/// Resetting itemTime here is what spaces out repeated sends while the button is held.
	/// </summary>
	private void SendUpgradeSkillMsg()
	{
        itemTime = 0f;
		CXSkillLevelUp msg = new CXSkillLevelUp();
		msg.ObjID = currentObjID;
		msg.skillID = currentSkillID;
        msg.skillGroupID = currentSkillGroupID;
		msg.SetHeaderData();
		ClientDataManager.SendGamePacket(msg);
	}

    /// <summary>
    /// Variant read with NewRoleSkill's magic flag: it takes no hero object id, finishes no
    /// tutorial step, and when the skill is locked it leaves upgradeDescription as it was.
    /// </summary>
    public void NewshowInfoOfSkillIDAndLvl(int sID, int cost, int lvl, int charLvl, int skillgroupid, bool available = false)
    {
        currentSkillID = sID;
        currentSkillGroupID = skillgroupid;
        SkillData sd = DataTables.GetSkillData(sID);
        if (sd == null)
        {
            Debug.LogError(string.Format("skill {0} not found!", sID));
            return;
        }
        nameAndLevel.text = string.Format("{0} Lv. {1}", Global.GetString((int)sd.m_NameId), lvl);
        dmgType.text = (int)sd.m_IsPassive > 0 ? Global.GetErrorString("damage_type_passive") : (NewRoleSkill.showingMagicHero ? Global.GetErrorString("damage_type_spell") : Global.GetErrorString("damage_type_physical"));
        description.text = descriptionOfSkill(sID, lvl);
        if (!available)
        {
            int reqLvl = 0;
            HeroSkillGroupData data = DataTables.GetHeroSkillGroupData(currentSkillGroupID);
            if (data != null)
            {
                reqLvl = data.m_LevelLimitedList[data.m_SkillIDList.IndexOf(currentSkillID) - 2];
            }
            else
            {
                Debug.LogWarning("skill group data not found!" + currentSkillGroupID);
            }          
        }
        else
        {
            upgradeDescription.text = Global.GetString((int)sd.m_LevelUpDesc);
        }
        float costM = DataTables.upgradeCostForSkillLevel(lvl + 1);
        if (costM == -1.0f)
        {
            upgradeCost.text = Global.GetErrorString("max_skill_level_cost");
            if (upgradeButton != null)
            {
                upgradeButton.GetComponent<UIButton>().isEnabled = false;
            }
        }
        else
        {
            float costFloat = cost * costM;
            int costFinal = (int)costFloat;
            int skillPoint = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
            hasEnoughSP = (skillPoint >= costFinal);
            string color = hasEnoughSP ? "40a830" : "d11118";
            // NOTE: RGB hex for deep green (64, 168, 48); RGB hex for deep red (209, 17, 24)
            upgradeCost.text = string.Format("[{2}]{0}[-]/{1}", skillPoint, costFinal, color);
            if (upgradeButton != null)
            {
                upgradeButton.GetComponent<UIButton>().isEnabled = available && !(lvl > charLvl);
            }
            m_IsCurrentSkillUpLvl = lvl < charLvl;
        } 
    }

}
