/*
 * Drives the panel that shows another ranked role's talents. RefreshAll runs GetLeftTalent, which
 * asks GetTalentList to sort the three tiers of each of six talent groups into met and unmet lists
 * and picks one talent per group into ManZuID. ShowLeftTalent then rebuilds the left grid from
 * ManZuID, and ShowRightTypeIcon writes the role's four talent levels. OpenShowTalentList rebuilds
 * a popup with one OtherTalentCell per tier, and Close plays its tween back; grid layout waits for
 * the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class OtherTalentPanel : MonoBehaviour {
	
	public static OtherTalentPanel Active = null;
	public GameObject m_LeftTalentGrid;
	private GameObject m_LeftTalentPrefab;
	public GameObject m_TalentListGrid;
	private GameObject m_TalentListPrefab;
	
	public UILabel m_Title;
	
	private int m_currentIndex;
	
    public static Dictionary<int, AttributeLvUpData> m_AttributeLvUpTable;
	
	[HideInInspector]
	private int m_LifeRequired;
	[HideInInspector]
	private int m_PAttackRequired;
	[HideInInspector]
	private int m_MAttackRequired;
	[HideInInspector]
	private int m_PDefenseRequired;
	[HideInInspector]
	private int m_MDefenseRequired;
	
	private int Attack;
	
	public List<GameObject> m_Attr = new List<GameObject>();
	
	/// <summary>
	/// Refilled for each group in GetLeftTalent: tiers whose requirements all pass go to
	/// IsActivateData and the rest go to NoActivateData, in tier order 1 to 3.
	/// </summary>
	public List<TalentGroupData> IsActivateData = new List<TalentGroupData>();
	public List<TalentGroupData> NoActivateData = new List<TalentGroupData>();
	
	/// <summary>
	/// Per-group picks: ManZuID1 gets the highest met tier of each group that has one, and ManZuID2
	/// gets the first tier of groups with none met; ManZuID joins them with met groups first.
	/// </summary>
	private List<int> ManZuID1 = new List<int>();
	private List<int> ManZuID2 = new List<int>();
	
	private List<int> ManZuID = new List<int>();
	
	List<int> IsActivate = new List<int>();
	List<int> haveAttrCount = new List<int>();
	
	public TweenScale m_TalentList;
	public GameObject m_Blackbg;
	public GameObject m_CloseBtn;
	public UILabel[] m_currentLevel;
		
	public UISprite m_AttackSelected;
	
	private int m_AttributteType;
	
	Ranking.SingleRankRoleData role;
	Ranking.SingleRankRoleData myrole;
	
	void Start()
	{
		if (Active == null)
		{
			Active = this;
		}
		
		if (m_Title != null)
		{
			m_Title.text = Global.GetErrorString("28331");
		}
	}
	
	public void ShowRightTypeIcon()
	{
		List<Ranking.SingleRankRoleData> roleData = OtherRoleInfo.Active.m_RankInfo.m_nRankRoleData;
		
		role = OtherRoleInfo.Active.m_RankInfo.m_nRankRoleData[OtherRoleInfo.Active.m_currRoleIndex];
		
		// Weapon type 3 highlights the magic-attack icon; any other type highlights physical
		// attack.
		if (role.m_RoleData.m_data.m_WeaponType == 3)
		{
			m_AttackSelected.spriteName = "MAttack_light";
		}
		else
		{
			m_AttackSelected.spriteName = "PAttack_light";
		}
		
		// Needs at least four labels, in the order life, attack, physical defense, magic defense.
		m_currentLevel[0].text = "Lv" +  role.m_nTalentHPLevel.ToString();
		m_currentLevel[1].text = "Lv" +  role.m_nTalentGJLevel.ToString();
		m_currentLevel[2].text = "Lv" +  role.m_nTalentWLFYLevel.ToString();
		m_currentLevel[3].text = "Lv" +  role.m_nTalentMFFYLevel.ToString();
	}
	
	public void GetLeftTalent()
	{
		ManZuID1.Clear();
		
		ManZuID2.Clear();
		
		for (int i = 0; i < 6; i ++)
		{
			// Cleared for each group so the pick below sees only this group's tiers.
			IsActivateData.Clear();
			
			NoActivateData.Clear();
			
			myrole = OtherRoleInfo.Active.m_RankInfo.m_nRankRoleData[OtherRoleInfo.Active.m_currRoleIndex];

			TalentData td = DataTables.GetTalentData(myrole.m_nTableID);
						
			// Example: group 12 yields talent IDs 121, 122 and 123 in the loop below.
			int TalengGroupID = td.m_TalentGroup[i];
			
			for (int j = 1; j < 4; j ++)
			{			
				GetTalentList(TalengGroupID, j,td.m_AttributeType);
			}
			
			ManZuID.Clear();
			
			// If 121 and 122 pass but 123 fails, the last met entry, 122, is picked. If none pass,
			// 121 is taken from the unmet list. A group whose tiers are all missing from the table
			// adds nothing.
			if (IsActivateData.Count != 0)
			{
				TalentGroupData tgd = IsActivateData[IsActivateData.Count - 1];
				
				ManZuID1.Add(tgd.m_TalentID);
			}
			else if (NoActivateData.Count != 0)
			{
				TalentGroupData tgp = NoActivateData[0];
				
				ManZuID2.Add(tgp.m_TalentID);
			}
		}
			
		for (int i =0;i < ManZuID1.Count; i ++)
		{
			ManZuID.Add(ManZuID1[i]);
		}
		
		for (int i =0;i < ManZuID2.Count; i ++)
		{
			ManZuID.Add(ManZuID2[i]);
		}
	}
	
	public void GetTalentList(int TalentGroupID, int index, int type)
	{
		IsActivate.Clear();
		
		haveAttrCount.Clear();
				
		Ranking.SingleRankRoleData RoleData = OtherRoleInfo.Active.m_RankInfo.m_nRankRoleData[OtherRoleInfo.Active.m_currRoleIndex];

		// Tier IDs are the group ID times ten plus the tier, 1 to 3.
		int m_TalentID = TalentGroupID * 10 + index;
		
		TalentGroupData tgd = DataTables.GetTalentGroupData(m_TalentID);
			
		if (tgd != null)
		{
			if (type ==1)
			{
				Attack = m_PAttackRequired;
			}
			else
			{
				Attack = m_MAttackRequired;
			}
			if (tgd.m_LifeRequired != -1)
			{
				haveAttrCount.Add(tgd.m_LifeRequired);

				if ((short)RoleData.m_nTalentHPLevel >= tgd.m_LifeRequired)
				{
					IsActivate.Add(tgd.m_LifeRequired);
				}
			}
			
			if (tgd.m_PAttackRequired != -1)
			{
				haveAttrCount.Add(tgd.m_PAttackRequired);

				if ((short)RoleData.m_nTalentGJLevel >= tgd.m_PAttackRequired)
				{
					IsActivate.Add(tgd.m_PAttackRequired);
				}
			}
			
			if (tgd.m_MAttackRequired != -1)
			{
				haveAttrCount.Add(tgd.m_MAttackRequired);
				
				if ((short)RoleData.m_nTalentGJLevel >= tgd.m_MAttackRequired)
				{
					IsActivate.Add(tgd.m_MAttackRequired);
				}

			}
			
			if (tgd.m_PDefenseRequired != -1)
			{
				haveAttrCount.Add(tgd.m_PDefenseRequired);

				if ((short)RoleData.m_nTalentWLFYLevel >= tgd.m_PDefenseRequired)
				{
					IsActivate.Add(tgd.m_PDefenseRequired);
				}
			}
			
			if (tgd.m_MDefenseRequired != -1)
			{
				haveAttrCount.Add(tgd.m_MDefenseRequired);

				if ((short)RoleData.m_nTalentMFFYLevel >= tgd.m_MDefenseRequired)
				{
					IsActivate.Add(tgd.m_MDefenseRequired);
				}
			}
			
			// A tier with every requirement at -1 leaves both lists empty, so the counts match and
			// it counts as met.
			if (IsActivate.Count == haveAttrCount.Count)
			{
				IsActivateData.Add(tgd);
			}
			else
			{
				NoActivateData.Add(tgd);
			}
		}
	}
	
	public void ShowLeftTalent()
	{
		UIGrid grid = m_LeftTalentGrid.GetComponent<UIGrid>();
		
		// Destroy takes effect at the end of the frame, so childCount stays the same while this
		// loop runs.
		for(int i = 0 ; i < grid.transform.childCount; i ++)
		{
			GameObject item = grid.transform.GetChild(i).gameObject;
			
			Destroy(item);
		}
		
		for (int i = 0; i < ManZuID.Count; i ++ )
		{
			// Loaded on first use and reused for the following rows.
			if (m_LeftTalentPrefab == null)
			{
				m_LeftTalentPrefab = Resources.Load("UI/Role/OtherLeftTalentCell") as GameObject;
			}
			
			GameObject item = NGUITools.AddChild(m_LeftTalentGrid, m_LeftTalentPrefab);
			
			item.name = ManZuID[i].ToString();
			
			OtherLeftTalentCell ltd = item.GetComponent<OtherLeftTalentCell>();

			ltd.ShowTalentGroupData(ManZuID[i]);
		}
		
		repositionLeft();
	}
	
	public void OpenShowTalentList(int TalentGroupID)
	{
		m_TalentList.gameObject.SetActive(true);
		
		m_TalentList.PlayForward();
		
		m_Blackbg.SetActive(true);
		
		UIGrid grid = m_TalentListGrid.GetComponent<UIGrid>();
		
		for(int i = 0 ; i < grid.transform.childCount; i ++)
		{
			GameObject item = grid.transform.GetChild(i).gameObject;
			
			Destroy(item);
		}
		
		for (int i = 1 ; i < 4; i ++)
		{
			int m_TalentID = TalentGroupID * 10 + i;
			
			if (m_TalentListPrefab == null)
			{
				m_TalentListPrefab = Resources.Load("UI/Role/OtherTalentCell") as GameObject;
			}
			
			GameObject item = NGUITools.AddChild(m_TalentListGrid, m_TalentListPrefab);
			
			item.name = m_TalentID.ToString();
			
			OtherTalentCell ltd = item.GetComponent<OtherTalentCell>();

			ltd.ShowTalentList(m_TalentID);
		}
		
		repositionTalentList();
	}
	
	public void RefreshAll()
	{
		// GetLeftTalent must run first because ShowLeftTalent reads the ManZuID list it builds.
		GetLeftTalent();
		
		ShowLeftTalent();
		
		ShowRightTypeIcon();
	}
	
	public void Close()
	{
		m_Blackbg.SetActive(false);
				
		// Only the tween is reversed; the popup object is not deactivated here.
		m_TalentList.PlayReverse();
	}

	void repositionLeft()
	{
		// Coroutines cannot start on an inactive object, so layout is only requested while the
		// panel is active.
		if (gameObject.activeSelf)
		{
			StartCoroutine(delayedRepositionLeft());
		}
	}
	
	IEnumerator delayedRepositionLeft()
	{
		// Waiting until the end of the frame lets the children destroyed earlier disappear before
		// the grid lays out the new rows.
		yield return new WaitForEndOfFrame();
		
		m_LeftTalentGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void repositionTalentList()
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine(delayedRepositionTalentList());
		}
	}
	
	IEnumerator delayedRepositionTalentList()
	{
		yield return new WaitForEndOfFrame();
		
		m_TalentListGrid.GetComponent<UIGrid>().repositionNow = true;
	}
}
