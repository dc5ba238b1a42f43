/*
 * Shows one talent group row for the ranking role selected in OtherRoleInfo. ShowTalentGroupData
 * compares that role's talent levels with the current group's requirements, where -1 means none.
 * When all are met it shows the group and the next group's requirements; otherwise it dims the row
 * and shows the current group's requirements. Each shown requirement fills the next slot of
 * m_label and attrIcon in the order life, physical attack, magic attack, physical defense, magic
 * defense, colored by state 0 for met and 1 for unmet. Clicking the row opens OtherTalentPanel for
 * the group id taken from the object's name.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using static ClientDefine;

public class OtherLeftTalentCell : MonoBehaviour
{
	public UILabel m_TName;
	public UILabel m_TDesc;
	public UILabel m_TNextLevel;
	public UILabel[] m_label;
	public UISprite[] attrIcon;
	private int Attack;
	public GameObject m_NextObj;
	public UILabel NextLevel;
	public UILabel m_LevelHint;
	private List<int> m_Attr = new List<int>();
	public List<int> haveAttr = new List<int>();
	public List<string> haveAttrIcon = new List<string>();
	List<int> IsActivate = new List<int>();
	List<int> stateActivate = new List<int>();
	List<int> haveAttrCount = new List<int>();
	private int state;

	public static OtherLeftTalentCell Active = null;
	void Start()
	{
		if (Active == null)
		{
			Active = this;
		}
		// The whole cell is the click target, not a child button.
		UIEventListener.Get(this.gameObject).onClick = TalentOnClick;
		if (NextLevel != null)
		{
			NextLevel.text = Global.GetErrorString("28334");
		}
		m_LevelHint.text = Global.GetErrorString("28727");
	}

	public void ShowTalentGroupData(int TalentID)
	{
		// Clearing first keeps repeated calls from piling requirements onto earlier ones.
		haveAttr.Clear();
		haveAttrIcon.Clear();
		stateActivate.Clear();
		haveAttrCount.Clear();
		IsActivate.Clear();
		// Without OtherRoleInfo the labels keep their previous contents.
		if (OtherRoleInfo.Active == null)
		{
			return;
		}

		Ranking.SingleRankRoleData singleRoleData = OtherRoleInfo.Active.m_RankInfo.m_nRankRoleData[OtherRoleInfo.Active.m_currRoleIndex];
		TalentGroupData nextTalentGroupData = null;
		TalentGroupData currTalentGroupData = DataTables.GetTalentGroupData(TalentID);
		if (currTalentGroupData != null && OtherRoleInfo.Active.m_Talent != null)
		{
			if (currTalentGroupData.m_LifeRequired != -1)
			{
				haveAttrCount.Add(currTalentGroupData.m_LifeRequired);
				if ((short)singleRoleData.m_nTalentHPLevel >= currTalentGroupData.m_LifeRequired)
				{
					IsActivate.Add(currTalentGroupData.m_LifeRequired);
				}

			}
			if (currTalentGroupData.m_PAttackRequired != -1)
			{
				haveAttrCount.Add(currTalentGroupData.m_PAttackRequired);
				// Physical and magic attack requirements are both checked against the same GJ
				// level.
				if ((short)singleRoleData.m_nTalentGJLevel >= currTalentGroupData.m_PAttackRequired)
				{
					IsActivate.Add(currTalentGroupData.m_PAttackRequired);
				}
			}
			if (currTalentGroupData.m_MAttackRequired != -1)
			{
				haveAttrCount.Add(currTalentGroupData.m_MAttackRequired);
				if ((short)singleRoleData.m_nTalentGJLevel >= currTalentGroupData.m_MAttackRequired)
				{
					IsActivate.Add(currTalentGroupData.m_MAttackRequired);
				}
			}

			if (currTalentGroupData.m_PDefenseRequired != -1)
			{
				haveAttrCount.Add(currTalentGroupData.m_PDefenseRequired);
				if ((short)singleRoleData.m_nTalentWLFYLevel >= currTalentGroupData.m_PDefenseRequired)
				{
					IsActivate.Add(currTalentGroupData.m_PDefenseRequired);
				}
			}
			if (currTalentGroupData.m_MDefenseRequired != -1)
			{
				haveAttrCount.Add(currTalentGroupData.m_MDefenseRequired);
				if ((short)singleRoleData.m_nTalentMFFYLevel >= currTalentGroupData.m_MDefenseRequired)
				{
					IsActivate.Add(currTalentGroupData.m_MDefenseRequired);
				}
			}

			// All requirements are met when every recorded one was also activated, so a group with
			// none counts as met. Example: life 3 and physical defense 2 required, with HP level 4
			// and WLFY level 1, give 1 of 2, so the row is dimmed.
			if (IsActivate.Count == haveAttrCount.Count)
			{
				m_TName.text = Global.GetString(currTalentGroupData.m_Name);
				m_TDesc.text = Global.GetString(currTalentGroupData.m_Desc);
				m_TDesc.color = new Color(87f / 255f, 57f / 255f, 17f / 255f);
				// For the last group this lookup gives null, which is handled below.
				nextTalentGroupData = DataTables.GetTalentGroupData(TalentID + 1);
				
			}
			else
			{
				m_TName.text = Global.GetString(currTalentGroupData.m_Name);
				m_TDesc.text = Global.GetString(currTalentGroupData.m_Desc);
				m_TDesc.alpha = 76f/255f;
				nextTalentGroupData = currTalentGroupData;
				m_TName.alpha = 180f / 255f;
				m_TName.effectColor = new Color(91f / 255f, 54f / 255f, 1f / 255f, 180f / 255f);
				if (NextLevel != null)
				{
					NextLevel.alpha = 76f / 255f;
				}
				
				
			}
			
			// Only reachable from the met branch; the row then hides the next-level part, shows
			// the level hint, and falls back to the current group, so its already met requirements
			// are shown.
			if (nextTalentGroupData == null)
			{
				m_NextObj.SetActive(false);
				nextTalentGroupData = currTalentGroupData;
				m_LevelHint.gameObject.SetActive(true);
			}
			else
			{
				m_LevelHint.gameObject.SetActive(false);
			}
			if (nextTalentGroupData.m_LifeRequired != -1)
			{
				haveAttr.Add(nextTalentGroupData.m_LifeRequired);
				haveAttrIcon.Add(nextTalentGroupData.m_LifeIcon);
				if ((short)singleRoleData.m_nTalentHPLevel >= nextTalentGroupData.m_LifeRequired)
				{
					state = 0;
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					stateActivate.Add(state);
				}
			}
			if (nextTalentGroupData.m_PAttackRequired != -1)
			{
				haveAttr.Add(nextTalentGroupData.m_PAttackRequired);
				haveAttrIcon.Add(nextTalentGroupData.m_PAttackIcon);
				if ((short)singleRoleData.m_nTalentGJLevel >= nextTalentGroupData.m_PAttackRequired)
				{
					state = 0;
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					stateActivate.Add(state);
				}
			}
			if (nextTalentGroupData.m_MAttackRequired != -1)
			{
				haveAttr.Add(nextTalentGroupData.m_MAttackRequired);
				haveAttrIcon.Add(nextTalentGroupData.m_MAttackIcon);
				if ((short)singleRoleData.m_nTalentGJLevel >= nextTalentGroupData.m_MAttackRequired)
				{
					state = 0;
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					stateActivate.Add(state);
				}
			}

			if (nextTalentGroupData.m_PDefenseRequired != -1)
			{
				haveAttr.Add(nextTalentGroupData.m_PDefenseRequired);
				haveAttrIcon.Add(nextTalentGroupData.m_PDefenseIcon);
				if ((short)singleRoleData.m_nTalentWLFYLevel >= nextTalentGroupData.m_PDefenseRequired)
				{
					state = 0;
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					stateActivate.Add(state);
				}
			}
			if (nextTalentGroupData.m_MDefenseRequired != -1)
			{
				haveAttr.Add(nextTalentGroupData.m_MDefenseRequired);
				haveAttrIcon.Add(nextTalentGroupData.m_MDefenseIcon);
				if ((short)singleRoleData.m_nTalentMFFYLevel >= nextTalentGroupData.m_MDefenseRequired)
				{
					state = 0;
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					stateActivate.Add(state);
				}
			}
			// m_label and attrIcon need at least as many entries as shown requirements, which is
			// at most five.
			for (int i = 0; i < haveAttr.Count; i++)
			{
				m_label[i].transform.parent.gameObject.SetActive(true);
				m_label[i].text = haveAttr[i].ToString();
				attrIcon[i].spriteName = haveAttrIcon[i];
				m_label[i].color = UIGlobal.Statecolor(stateActivate[i]);

			}
		}

	}
	public void TalentOnClick(GameObject obj)
	{
		// The first four characters of the object name must be the group id; a name starting
		// "1023" opens group 1023, while a shorter name or non-digits throw.
		string ID = this.name.Substring(0, 4);
		if (OtherTalentPanel.Active != null)
		{
			OtherTalentPanel.Active.OpenShowTalentList(int.Parse(ID));
		}
	}
}
