/*
 * UITrainPreview compares attribute growth before and after training, reading both lists from
 * UIRecruit.Active. UITrainSuccess shows a role's result after training. RefreshUI finds the
 * matching entry in UIRecruit.Active.m_recruitRoleList, sets portrait and quality frames, builds
 * coloured stat strings and writes them with the old values into label lists. Each class keeps its
 * first Awake instance in a static Active field.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;

public class UITrainPreview : MonoBehaviour
{
	public GameObject BlackBack;
	public UILabel m_TitleName;
	public UILabel attr1;
	public UILabel attr2;
	public UILabel attr3;
	public UILabel attr4;
	public List<string> m_NextValue = new List<string>();
	public List<UILabel> m_OldValueLabel = new List<UILabel>();
	public List<UILabel> m_CurrentLabel = new List<UILabel>();
	public static UITrainPreview Active = null;
	void Awake()
	{
		// Only the first instance becomes Active; later instances do not replace it.
		if (Active == null) {
			Active = this;
		}
		m_TitleName.text = Global.GetErrorString ("28557");
		attr1.text = Global.GetErrorString ("28558");
		attr2.text = Global.GetErrorString ("28559");
		attr3.text = Global.GetErrorString ("28560");
		attr4.text = Global.GetErrorString ("28561");
	}
	/// <summary>
	/// Label i reads element i of UIRecruit's growth lists, so those lists must be at least as long
	/// as the label lists.
	/// </summary>
	public void ShowValue()
	{
		BlackBack.gameObject.SetActive (true);
		for (int i=0; i<m_OldValueLabel.Count; ++i) {
			m_OldValueLabel [i].text = UIRecruit.Active.m_OldAttrGrowth[i].ToString();
		}
		for (int i=0; i<m_CurrentLabel.Count; ++i) {
			m_CurrentLabel [i].text = UIRecruit.Active.m_NextAttrGrowth[i].ToString();
		}
	}
	public void Close(GameObject obj)
	{
		BlackBack.SetActive (false);
		this.gameObject.SetActive (false);
	}
}

public class UITrainSuccess : MonoBehaviour {

	public TweenScale m_MainTweenScale;
	public GameObject btn_Close;
	public GameObject BlackBack;
	public UITexture m_HeroIcon;
	public UISprite m_HeroQuality;
	public UISprite m_HeroLeftQuality;
	public UILabel m_TitleName;
	public UILabel m_Stamina;
	public UILabel m_attack;
	public UILabel m_PhyDefense;
	public UILabel m_MagicDefense;
	public UILabel m_OkLabel;
	public List<UILabel> m_OldValue = new List<UILabel> ();
	public List<UILabel> m_CurrentLabel = new List<UILabel> ();
	public List<string> m_CurrentValue = new List<string> ();

	public static UITrainSuccess Active = null;
	void Awake()
	{
		if (Active == null) {
			Active = this;
		}
	}
	// Use this for initialization
	void Start () {
	
		// NGUI click handler for the close button.
		UIEventListener.Get (btn_Close).onClick = Close;
		m_TitleName.text = Global.GetErrorString ("28065");
		m_Stamina.text = Global.GetErrorString ("28066");
		m_attack.text = Global.GetErrorString ("28067");
		m_PhyDefense.text = Global.GetErrorString ("28068");
		m_MagicDefense.text = Global.GetErrorString ("28069");
		m_OkLabel.text = Global.GetErrorString ("28070");
	}

	public void RefreshUI(int RoleIndex,ClientDefine.S_Role role)
	{
		// Stops at the first icon whose bData.m_ID equals RoleIndex. With no match, only the
		// old-value and current-value label loops below run.
		foreach (UIRecruit.RoleIcon rolelcon in UIRecruit.Active.m_recruitRoleList) 
		{
			if( rolelcon.bData.m_ID ==RoleIndex )
			{
				// Captured before roleData may be replaced below, so portrait and quality frames
				// use the stored role.
				ClientDefine.S_Role ownerRole = rolelcon.roleData;
				ABLoader.setPortrait (m_HeroIcon, ownerRole.m_data.m_HeadIcon);
				m_HeroQuality.spriteName = UIGlobal.RoleQuality (ownerRole.m_data.m_Quality);
				m_HeroLeftQuality.spriteName = UIGlobal.RoleQualityLeft ((int)ownerRole.m_nAdvanceLevel);

				m_CurrentValue.Clear ();
				// An untrained stored role is replaced by the passed role, so the stats below use
				// the passed role's train level.
				if(rolelcon.roleData.m_trainLevel == 0)
				{
					rolelcon.roleData = role;
				}
				// Bonus percentage shown beside each stat: 30 per train level, so level 2 shows
				// +60%.
				int leve = 30* rolelcon.roleData.m_trainLevel;
				if(rolelcon.roleData.m_trainLevel>0)
				{
				// Stat = (base + growth × (level - 1)) × (1 + trainLevel × 0.3), truncated to int.
				// Example: base 100, growth 10, level 5, trainLevel 2 gives 140 × 1.6 = 224. The
				// strings use NGUI colour tags, and [-] closes the first colour. A stat of 0 or
				// less is skipped, which shifts later stats up one label.
				int hp_1=(int)((rolelcon.bData.m_Health + rolelcon.bData.m_HealthGrowth * (rolelcon.roleData.m_level-1))*(1+rolelcon.roleData.m_trainLevel*0.3));
				if(hp_1>0)
				{
					m_CurrentValue.Add("[6D3F04]"+ hp_1 + "[-][376F07]" +"(+"+ leve + "%)");
				}

					// Weapon type 3 shows magic attack; every other type shows physical attack.
					// Either way, attack is the second entry after health.
					if(rolelcon.bData.m_WeaponType == 3)
					{
						int att_1=(int)((rolelcon.bData.m_MagicAttack + rolelcon.bData.m_MagicAttackGrowth * (rolelcon.roleData.m_level-1))*(1+rolelcon.roleData.m_trainLevel*0.3));
						if(att_1>0)
						{
							m_CurrentValue.Add("[6D3F04]"+ att_1 + "[-][376F07]"+"(+"+ leve + "%)");
						}
					}  
					else
					{
						int att_1=(int)((rolelcon.bData.m_PhysicalAttack + rolelcon.bData.m_PhysicalAttackGrowth * (rolelcon.roleData.m_level-1))*(1+rolelcon.roleData.m_trainLevel*0.3));
						if(att_1>0)
						{
							m_CurrentValue.Add("[6D3F04]"+ att_1 + "[-][376F07]"+"(+"+ leve + "%)");
						}
					}
	
					int pd_1=(int)((rolelcon.bData.m_PhysicalDefense + rolelcon.bData.m_PhysicalDefenseGrowth * (rolelcon.roleData.m_level-1))*(1+rolelcon.roleData.m_trainLevel*0.3));
					if(pd_1>0)
					{
						m_CurrentValue.Add("[6D3F04]"+ pd_1 + "[-][376F07]"+"(+"+ leve + "%)");
					}

					int md_1=(int)((rolelcon.bData.m_MagicDefense + rolelcon.bData.m_MagicDefenseGrowth * (rolelcon.roleData.m_level-1))*(1+rolelcon.roleData.m_trainLevel*0.3));
					if(md_1>0)
					{
						m_CurrentValue.Add("[6D3F04]"+ md_1 + "[-][376F07]"+"(+"+ leve + "%)");	
					}
				}
				break;
			}
		}
		
		for (int i=0; i<m_OldValue.Count; ++i) {
			m_OldValue [i].text = i < UIRecruit.Active.m_OldValueNum.Count ? UIRecruit.Active.m_OldValueNum[i].ToString() : "";
		}
		// This indexes m_CurrentValue by label count. Labels beyond the stats added, for
		// example when trainLevel is 0 or a stat was skipped, are left blank.
		for (int i=0; i<m_CurrentLabel.Count; ++i) {
			m_CurrentLabel [i].text = i < m_CurrentValue.Count ? m_CurrentValue[i].ToString() : "";
		}

	}

	private void Close(GameObject obj)
	{
		// Hides the backdrop and starts the scale tween in reverse, then deactivates the tween's
		// object in the same call.
		BlackBack.SetActive (false);
		m_MainTweenScale.enabled = true;
		m_MainTweenScale.PlayReverse();
		m_MainTweenScale.gameObject.SetActive (false);
	}
}
