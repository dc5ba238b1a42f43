/*
 * Renders one talent group cell. It checks the current role's talent levels against the group's
 * requirements, then shows either the next group's requirements (when all current ones are met) or
 * the current group's, coloring each requirement by whether it is met. Clicking the cell opens a
 * talent list whose ID comes from the first four characters of the object's name. The first cell
 * to start becomes the shared Active reference, and all lists are cleared and rebuilt on each
 * ShowTalentGroupData call.
 */
using UnityEngine;
using System.Collections.Generic;
public class LeftTalentCell : MonoBehaviour {
	public static LeftTalentCell Active = null;
	public UILabel m_TName;
	public UILabel m_TDesc;
	public UILabel m_TNextLevel;
	public UILabel[] m_label;
	public UISprite[] attrIcon;
	int Attack;
	/// <summary>
	/// Per-requirement state passed to UIGlobal.Statecolor: 0 when the role's level meets it, 1
	/// when it does not.
	/// </summary>
	int state;
	List<int> m_Attr = new List<int>();
	/// <summary>
	/// Requirement values to show, in the fixed order life, physical attack, magic attack, physical
	/// defense, magic defense, skipping any that are -1; haveAttrIcon and stateActivate are filled
	/// in step, so equal indices refer to the same requirement.
	/// </summary>
	public List<int> haveAttr = new List<int>();
	public List<string> haveAttrIcon = new List<string>();
	/// <summary>
	/// Requirements of the current group that the role already meets; its count is compared with
	/// haveAttrCount to decide whether the group is fully active.
	/// </summary>
	List<int> IsActivate = new List<int>();
	List<int> stateActivate =new List<int>();
	/// <summary>
	/// Every requirement of the current group that is not -1.
	/// </summary>
	List<int> haveAttrCount =new List<int>();
	public GameObject m_NextObj;
	public UILabel m_LevelHint;
	public UILabel NextLevel;
	

	void Start () {
		if(Active == null)	{
			Active = this;
		}
		UIEventListener.Get(this.gameObject).onClick = TalentOnClick;
		if (NextLevel != null) {
			NextLevel.text = Global.GetErrorString("28334");
		}
		m_LevelHint.text = Global.GetErrorString("28727");
	}
	public void ShowTalentGroupData( int TalentID){
		haveAttr.Clear ();
		haveAttrIcon.Clear ();
		stateActivate.Clear ();
		haveAttrCount.Clear ();
		IsActivate.Clear ();
		// Reads the role selected in RoleInfo, so RoleInfo.Active must exist before this runs.
		ClientDefine.S_Role sRole  =  ClientDataManager.CurrNewPlayerData.GetRole(RoleInfo.Active.m_currRoleIndex);
		TalentGroupData sTalentGroupData = null ;
		TalentGroupData sTalentGroupData_1  =DataTables.GetTalentGroupData(TalentID);
		// Nothing is updated when the table has no entry for TalentID or RoleInfo has no talent
		// data.
		if(sTalentGroupData_1!=null && RoleInfo.Active.m_Talent!=null)
		{
			// -1 marks a requirement the group does not have.
			if(sTalentGroupData_1.m_LifeRequired!=-1)
			{
				haveAttrCount.Add(sTalentGroupData_1.m_LifeRequired);
				if(sRole.m_nTalentHPLevel>=sTalentGroupData_1.m_LifeRequired)
				{
					IsActivate.Add(sTalentGroupData_1.m_LifeRequired);
				}
			}
			if(sTalentGroupData_1.m_PAttackRequired!=-1)
			{
				haveAttrCount.Add(sTalentGroupData_1.m_PAttackRequired);
				if(sRole.m_nTalentGJLevel>=sTalentGroupData_1.m_PAttackRequired)
				{
					IsActivate.Add(sTalentGroupData_1.m_PAttackRequired);
				}
			}
			if (sTalentGroupData_1.m_MAttackRequired!=-1)
			{
				haveAttrCount.Add(sTalentGroupData_1.m_MAttackRequired);
				// The magic attack requirement is checked against the same GJ level used for
				// physical attack.
				if(sRole.m_nTalentGJLevel>=sTalentGroupData_1.m_MAttackRequired)
				{
					IsActivate.Add(sTalentGroupData_1.m_MAttackRequired);
				}
			}
			if(sTalentGroupData_1.m_PDefenseRequired!=-1)
			{
				haveAttrCount.Add(sTalentGroupData_1.m_PDefenseRequired);
				if(sRole.m_nTalentWLFYLevel>=sTalentGroupData_1.m_PDefenseRequired)
				{
					IsActivate.Add(sTalentGroupData_1.m_PDefenseRequired);
				}
			}
			if (sTalentGroupData_1.m_MDefenseRequired!=-1)
			{
				haveAttrCount.Add(sTalentGroupData_1.m_MDefenseRequired);
				if(sRole.m_nTalentMFFYLevel>=sTalentGroupData_1.m_MDefenseRequired)
				{
					IsActivate.Add(sTalentGroupData_1.m_MDefenseRequired);
				}
			}
			// When every present requirement is met (also when the group has none, since 0 equals
			// 0), the cell shows full color and looks up the next group at TalentID+1. Example:
			// requirements 10 and 20 with levels 15 and 25 put 2 entries in both lists, so the
			// next group is shown.
			if(IsActivate.Count == haveAttrCount.Count)
			{
				m_TName.text = Global.GetString(sTalentGroupData_1.m_Name);
				m_TDesc.text = Global.GetString(sTalentGroupData_1.m_Desc);
				m_TDesc.color = new Color(87f/255f, 57f/255f, 17f/255f);
				sTalentGroupData = DataTables.GetTalentGroupData (TalentID+1);
			}
			else
			{
				// Otherwise the current group's own requirements stay on display, and the name,
				// description and next-level label are dimmed.
				m_TName.text = Global.GetString(sTalentGroupData_1.m_Name);
				m_TDesc.text = Global.GetString(sTalentGroupData_1.m_Desc);
				m_TDesc.alpha =76f/255f;
				sTalentGroupData = sTalentGroupData_1;
				m_TName.alpha =180f/255f;
				m_TName.effectColor = new Color(91f/255f, 54f/255f, 1f/255f,180f/255f);
				if (NextLevel != null) {
					NextLevel.alpha =76f/255f;
				}
			}
			// No next group means the top group is reached: the next-level area hides, the
			// max-level hint shows, and the current group's requirements are displayed instead.
			if(sTalentGroupData==null)
			{
				m_NextObj.SetActive(false);
				m_LevelHint.gameObject.SetActive(true);
				sTalentGroupData = sTalentGroupData_1;
			}
			else{
				m_LevelHint.gameObject.SetActive(false);
			}
			// Uses the same field order as the activation check, so each label index matches its
			// icon and state.
			if(sTalentGroupData.m_LifeRequired!=-1)
			{
				haveAttr.Add(sTalentGroupData.m_LifeRequired);
				haveAttrIcon.Add(sTalentGroupData.m_LifeIcon);
				if(sRole.m_nTalentHPLevel>=sTalentGroupData.m_LifeRequired)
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
			if(sTalentGroupData.m_PAttackRequired!=-1)
			{
				haveAttr.Add(sTalentGroupData.m_PAttackRequired);
				haveAttrIcon.Add(sTalentGroupData.m_PAttackIcon);
				if(sRole.m_nTalentGJLevel>=sTalentGroupData.m_PAttackRequired)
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
				
			if(sTalentGroupData.m_MAttackRequired!=-1)
			{
				haveAttr.Add(sTalentGroupData.m_MAttackRequired);
				haveAttrIcon.Add(sTalentGroupData.m_MAttackIcon);
				if(sRole.m_nTalentGJLevel>=sTalentGroupData.m_MAttackRequired)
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
			if(sTalentGroupData.m_PDefenseRequired!=-1)
			{
				haveAttr.Add(sTalentGroupData.m_PDefenseRequired);
				haveAttrIcon.Add(sTalentGroupData.m_PDefenseIcon);
				if(sRole.m_nTalentWLFYLevel>=sTalentGroupData.m_PDefenseRequired)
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
			if(sTalentGroupData.m_MDefenseRequired!=-1)
			{
				haveAttr.Add(sTalentGroupData.m_MDefenseRequired);
				haveAttrIcon.Add(sTalentGroupData.m_MDefenseIcon);
				if(sRole.m_nTalentMFFYLevel>=sTalentGroupData.m_MDefenseRequired)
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
			// m_label and attrIcon need at least haveAttr.Count entries (up to five); slots beyond
			// that count are left as they are.
			for(int i =0;i<haveAttr.Count;i++)
			{
				m_label[i].transform.parent.gameObject.SetActive(true);
				m_label[i].text = haveAttr[i].ToString();
				attrIcon[i].spriteName = haveAttrIcon[i];
				m_label[i].color = UIGlobal.Statecolor(stateActivate[i]);
			}
		}
		
	}
	public void TalentOnClick( GameObject obj){
		// The name must start with four digits for int.Parse to succeed. Example: a cell named
		// "1003Cell" opens list 1003.
		string cellName = this.name.Substring(0,4);
		if (TalentPanel.Active!=null) {
			TalentPanel.Active.OpenShowTalentList(int.Parse(cellName));
		}
	}
}
