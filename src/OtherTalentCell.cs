/*
 * Fills one row of a talent-detail popup for the role currently selected in OtherRoleInfo.
 * ShowTalentList looks up a talent group and, for each of its five stat requirements that is not
 * -1, records the required level, its icon and whether the role's matching talent level reaches
 * it. These are kept in parallel lists. It then styles the name, the description and the m_Active
 * or m_Need marker by comparing met and listed counts, and copies the lists into the m_label and
 * attrIcon slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherTalentCell : MonoBehaviour
{
	public UILabel m_TName;
	public UILabel m_TDesc;
	public UILabel m_TNextLevel;
	public UILabel[] m_label;
	public UISprite[] attrIcon;
	public GameObject m_Need;
	public GameObject m_Active;
	public UILabel label;
	public UILabel m_activate;
	
	private List<int> m_Attr = new List<int>();
	
	/// <summary>
	/// Index i of haveAttr, haveAttrIcon and stateActivate describes the same requirement, because
	/// ShowTalentList appends to all three together.
	/// </summary>
	[HideInInspector]
	public List<int> haveAttr = new List<int>();
	[HideInInspector]
	public List<string> haveAttrIcon = new List<string>();
	
	private List<int> IsActivate = new List<int>();
	private List<int> stateActivate = new List<int>();
	private List<int> haveAttrCount = new List<int>();
	
	/// <summary>
	/// 0 when a requirement is met and 1 when it is not; UIGlobal.Statecolor turns it into the
	/// label colour.
	/// </summary>
	private int state;
	
	public static OtherTalentCell Active = null;
	
	void Start ()
	{
		if (Active == null)
		{
			Active = this;
		}
		
		if (label != null && m_activate != null)
		{
			label.text = Global.GetErrorString("28335");
			
			m_activate.text = Global.GetErrorString("28336");
		}
	}
	
	public void AddAttr()
	{
		
	}
	
	public void test(int RoleIndex)
	{
	}
	
	public void ShowTalentList(int TalentID)
	{
		haveAttr.Clear();
		
		haveAttrIcon.Clear();
		
		stateActivate.Clear();
		
		haveAttrCount.Clear();
		
		Ranking.SingleRankRoleData RoleData = OtherRoleInfo.Active.m_RankInfo.m_nRankRoleData[OtherRoleInfo.Active.m_currRoleIndex];
		
		TalentGroupData tgd = DataTables.GetTalentGroupData(TalentID);

		// Nothing is shown when the group is missing from the table or no OtherTalentPanel has
		// registered itself as Active.
		if (tgd != null && OtherTalentPanel.Active != null)
		{
			// -1 marks a requirement the group does not have. Example: life 5 and physical defense
			// 3, with role HP level 6 and WLFY level 2, give haveAttr [5, 3] and stateActivate [0,
			// 1].
			if (tgd.m_LifeRequired != -1)
			{
				haveAttrCount.Add(tgd.m_LifeRequired);

				if ((short)RoleData.m_nTalentHPLevel >= tgd.m_LifeRequired)
				{
					IsActivate.Add(tgd.m_LifeRequired);
					
					state = 0;
					
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					
					stateActivate.Add(state);
				}
				
				haveAttr.Add(tgd.m_LifeRequired);
				
				haveAttrIcon.Add(tgd.m_LifeIcon);
			}
			
			if (tgd.m_PAttackRequired != -1)
			{
				haveAttrCount.Add(tgd.m_PAttackRequired);

				if ((short)RoleData.m_nTalentGJLevel >= tgd.m_PAttackRequired)
				{
					IsActivate.Add(tgd.m_PAttackRequired);
					
					state = 0;
					
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					
					stateActivate.Add(state);
				}
				
				haveAttr.Add(tgd.m_PAttackRequired);
			
				haveAttrIcon.Add(tgd.m_PAttackIcon);
			}
			
			if (tgd.m_MAttackRequired != -1)
			{
				haveAttrCount.Add(tgd.m_MAttackRequired);
				
				// Magic attack is checked against the same m_nTalentGJLevel as physical attack.
				if ((short)RoleData.m_nTalentGJLevel >= tgd.m_MAttackRequired)
				{
					IsActivate.Add(tgd.m_MAttackRequired);
					
					state = 0;
					
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					
					stateActivate.Add(state);
				}
				
				haveAttr.Add(tgd.m_MAttackRequired);
				
				haveAttrIcon.Add(tgd.m_MAttackIcon);
			}
			
			if (tgd.m_PDefenseRequired != -1)
			{
				haveAttrCount.Add(tgd.m_PDefenseRequired);

				if ((short)RoleData.m_nTalentWLFYLevel >= tgd.m_PDefenseRequired)
				{
					IsActivate.Add(tgd.m_PDefenseRequired);
					
					state = 0;
					
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					
					stateActivate.Add(state);
				}
				
				haveAttr.Add(tgd.m_PDefenseRequired);
				
				haveAttrIcon.Add(tgd.m_PDefenseIcon);
			}
			
			if (tgd.m_MDefenseRequired != -1)
			{
				haveAttrCount.Add(tgd.m_MDefenseRequired);

				if ((short)RoleData.m_nTalentMFFYLevel >= tgd.m_MDefenseRequired)
				{
					IsActivate.Add(tgd.m_MDefenseRequired);
					
					state = 0;
					
					stateActivate.Add(state);
				}
				else
				{
					state = 1;
					
					stateActivate.Add(state);
				}
				
				haveAttr.Add(tgd.m_MDefenseRequired);
				
				haveAttrIcon.Add(tgd.m_MDefenseIcon);
			}
			
			// Equal counts get the unlocked styling; otherwise the description and name are dimmed
			// and m_Need is shown instead of m_Active.
			if (IsActivate.Count == haveAttrCount.Count)
			{
				m_TName.text = Global.GetString(tgd.m_Name);
	
				m_TDesc.text = Global.GetString(tgd.m_Desc);
				m_TDesc.color = new Color(87.0f/255.0f,57.0f/255.0f,17.0f/255.0f);
				
				m_Active.gameObject.SetActive(true);
				m_Need.gameObject.SetActive(false);
			}
			else
			{
				m_TName.text = Global.GetString(tgd.m_Name);
				
				m_TDesc.text = Global.GetString(tgd.m_Desc);
				m_TDesc.alpha = 76.0f/255.0f;
				
				m_Need.gameObject.SetActive(true);
				m_Active.gameObject.SetActive(false);
				
				m_TName.alpha = 180.0f/255.0f;
				m_TName.effectColor = new Color(91.0f/255.0f,54.0f/255.0f,1.0f/255.0f,180.0f/255.0f);
			}
			
			// Fills one slot per recorded requirement, so m_label and attrIcon need as many
			// entries as requirements found, up to five; turning on each label's parent makes the
			// slot visible.
			for (int i = 0; i < haveAttr.Count; i ++)
			{	
				m_label[i].transform.parent.gameObject.SetActive(true);
				
				m_label[i].text = haveAttr[i].ToString();			
				
				attrIcon[i].spriteName = haveAttrIcon[i];
				
				m_label[i].color = UIGlobal.Statecolor(stateActivate[i]);				
			}
		}
	}
}
