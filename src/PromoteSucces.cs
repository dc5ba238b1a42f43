/*
 * Shows the result of a hero advance by comparing the values that Promote.Active saved in
 * m_OldValueNum with the role's current stats. RefreshUI looks up the grade row for the role's
 * current advance level. If that row opens a skill, it shows the skill's icon, name and level-1
 * description; otherwise it shows attack and two other attributes, before and after.
 * descriptionOfSkill fills the skill text's numbered placeholders from the skill value table, and
 * Close hides the backdrop and reverses the scale tween.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using share;


public class PromoteSucces : MonoBehaviour {
	/// <summary>
	/// The first instance to wake becomes Active, as in Promote.
	/// </summary>
	public static PromoteSucces Active = null;

	public TweenScale m_MainTweenScale;
	public GameObject CloseBtn;
	public GameObject BlackBack;
	public UILabel m_OldFight;
	public UILabel m_Current;
	public List<UILabel> m_OldValue = new List<UILabel>();
	public List<UILabel> m_CurrentValue = new List<UILabel>();

	public UITexture m_NewSkillIcon;
	public UILabel m_NewSkillName;
	public UILabel m_NewSkillDes;

	public UITexture m_OldHeroIcon;
	public UISprite m_OldHeroIconFrame;
	public UISprite m_OldQuality;

	public UITexture m_CurrentHeroIcon;
	public UISprite m_CurrentHeroIconFrame;
	public UISprite m_CurrentQuality;

	public GameObject m_newSkillObj;
	public GameObject m_FightValueObj;
	public GameObject m_AttributeObj;

	/// <summary>
	/// Number of placeholders that descriptionOfSkill fills, value1 to value5.
	/// </summary>
	const int SKILL_VALUE_COUNT = 5;


    public UILabel m_TitleLabel;
    public UILabel m_FightLable;
    public UILabel m_Attribute0;
    public UILabel m_Attribute1;
    public UILabel m_Attribute2;
    public UILabel m_OKBtnLabel;
    public UILabel m_NewSkillLabel;
	private void Awake()
	{
		if( Active == null )
		{
			Active = this;
		}
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(CloseBtn).onClick = Close;

        m_TitleLabel.text = Global.GetErrorString("28204");
        m_FightLable.text = Global.GetErrorString("28202");
        m_Attribute0.text = Global.GetErrorString("28067");
        m_Attribute1.text = Global.GetErrorString("28068");
        m_Attribute2.text = Global.GetErrorString("28069");
        m_OKBtnLabel.text = Global.GetErrorString("28070");
        m_NewSkillLabel.text = Global.GetErrorString("28203");
	}
	
	// Update is called once per frame
	void Update () {
	}




	/// <summary>
	/// The row key uses the current advance level without +1: table ID 12 at level 4 gives 1204.
	/// Returns early, leaving the panel unchanged, if that row is missing.
	/// </summary>
	public void RefreshUI(int RoleIndex)
	{
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.m_sRoleList[RoleIndex];
		int HeroGradeTableID = m_role.m_tableID * 100 + m_role.m_nAdvanceLevel;
		HeroGradeData m_Herograde = DataTables.GetHeroGradeData(HeroGradeTableID);
		if(m_Herograde == null)
		{
			return;
		}

		ABLoader.setPortrait(m_OldHeroIcon, m_role.m_data.m_HeadIcon);
		ABLoader.setPortrait(m_CurrentHeroIcon, m_role.m_data.m_HeadIcon);
		m_OldHeroIconFrame.spriteName = UIGlobal.RoleQuality(m_role.m_data.m_Quality);
		// The old quality comes from the advance level saved at index 4 of the saved values.
		m_OldQuality.spriteName = UIGlobal.RoleQualityLeft( Promote.Active.m_OldValueNum[4] );
		m_CurrentHeroIconFrame.spriteName = UIGlobal.RoleQuality(m_role.m_data.m_Quality);
		m_CurrentQuality.spriteName = UIGlobal.RoleQualityLeft(m_role.m_nAdvanceLevel);
		if(m_Herograde != null)
		{
			if(m_Herograde.m_OpenSkillID > 0)
			{
				m_newSkillObj.SetActive(true);
				m_FightValueObj.SetActive(true);
				m_AttributeObj.SetActive(false);
				m_Current.text = m_role.m_fightValue.ToString();
				m_OldFight.text = Promote.Active.m_OldValueNum[0].ToString();
				SkillData m_skill = DataTables.GetSkillData(m_Herograde.m_OpenSkillID);
				ABLoader loader = new ABLoader();
				StartCoroutine( loader.loadSkillIcon( m_skill.m_IconName, skillTextureLoaded, m_NewSkillIcon ) );
				m_NewSkillName.text = Global.GetString( (int)m_skill.m_NameId );
				SkillValueData skillValueData = DataTables.GetSkillValueData(m_Herograde.m_OpenSkillID);
				// The description is always built at skill level 1 here.
				m_NewSkillDes.text = descriptionOfSkill( m_Herograde.m_OpenSkillID, 1);
			}
			else
			{
				m_newSkillObj.SetActive(false);
				m_FightValueObj.SetActive(true);
				m_AttributeObj.SetActive(true);
				m_Current.text = m_role.m_fightValue.ToString();
				for(int i = 0; i < m_CurrentValue.Count; i++)
				{
					switch(i)
					{
					case 0:
						int Attack = 0;
						// Same weapon-type choice as Promote.Memory, so the old and new values
						// compare the same attribute.
						if(m_role.m_data.m_WeaponType == 3)
						{
							Attack = 3;
						}
						else
						{
							Attack = 2;
						}
						m_CurrentValue[i].text = m_role.m_attrList[Attack].ToString();
						break;
					case 1:
						m_CurrentValue[i].text = m_role.m_attrList[4].ToString();
						break;
					case 2:
						m_CurrentValue[i].text = m_role.m_attrList[5].ToString();
						break;
					}
				}
				m_OldFight.text = Promote.Active.m_OldValueNum[0].ToString();
				for(int i = 0; i < m_CurrentValue.Count; i++)
				{
					// Old label i reads saved index i+1, skipping the fight value at 0, so it
					// lines up with current label i.
					m_OldValue[i].text = Promote.Active.m_OldValueNum[i+1].ToString();
				}
			}
		}
	}

	/// <summary>
	/// Builds the skill text by replacing {valueN} with a number and {valueN_F} with that number
	/// times F, truncated to an int.
	/// </summary>
	private string descriptionOfSkill(int sID, int lvl)
	{
		// Levels below 1 are treated as 1.
		if (lvl < 1)
		{
			lvl = 1;
		}
		SkillData skillData = DataTables.GetSkillData(sID);
		SkillValueData skillValueData = DataTables.GetSkillValueData(sID);
		List<int> numbers = new List<int>();
		
		for (int i = 0; i < SKILL_VALUE_COUNT; i++)
		{
			if ( i >= skillValueData.m_ValueList.Count || i >= skillValueData.m_ValueUpList.Count)
			{
				Debug.LogError("skill level up table error: not enough columns");
				break;
			}
			
			// Each value is the base plus the per-level step times (lvl - 1): base 100, step 20
			// and lvl 3 give 140, and at lvl 1 it is just the base. A table with too few columns
			// logs an error and stops, leaving fewer than five numbers.
			numbers.Add(skillValueData.m_ValueList[i] + skillValueData.m_ValueUpList[i] * (lvl - 1));
		}
		
		string description = Global.GetString((int)skillData.m_Desc);
		
		float[] percentFlags = new float[SKILL_VALUE_COUNT];
		
		for (int i = 0; i < SKILL_VALUE_COUNT; i++)
		{
			string percentSearch = "{" + string.Format("value{0}", i + 1);
			if (description[description.IndexOf(percentSearch) + percentSearch.Length] == '_')
			{
				int from = description.IndexOf(percentSearch) + percentSearch.Length + 1;
				// The flag ends at the first "}" after this placeholder's flag separator.
				string flag = description.Substring(from, description.IndexOf("}", from) - from);
				// Parsed with the invariant culture so that a flag such as 0.5 reads the dot
				// correctly whatever the device locale.
				percentFlags[i] = float.Parse(flag, CultureInfo.InvariantCulture);
				string percentString = percentSearch + "_" + flag + "}";
				// {value1_0.5} with a value of 140 becomes 70; with a value of 7, (int)3.5 gives
				// 3.
				description = description.Replace(percentString, ((int)(numbers[i] * percentFlags[i])).ToString());
			}
			else
			{
				description = description.Replace("{" + string.Format("value{0}", i + 1) + "}", numbers[i].ToString());
			}
		}
		
		return description;
	}

    void skillTextureLoaded(ABLoader asyncLoader, UITexture tex) { tex.mainTexture = asyncLoader.loadedTexture; }

	/// <summary>
	/// Turns off the backdrop, plays the scale tween in reverse and deactivates the tween's object;
	/// ShowPromoteSuccessActive turns the backdrop back on and plays the tween forward the next
	/// time.
	/// </summary>
	private void Close(GameObject Btn)
	{
		BlackBack.SetActive(false);
		m_MainTweenScale.enabled = true;
		m_MainTweenScale.PlayReverse();
		m_MainTweenScale.gameObject.SetActive(false);
	}
}
