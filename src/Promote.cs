/*
 * Runs the hero advance screen. ShowPromoteHeroIcon rebuilds a grid with one icon per owned role;
 * opening the screen or clicking an icon calls ShowNeedRuneItem, which fills in the required
 * items, gold, level text, skill preview and stat gains from the role's next grade row. Clicking
 * EnterPromoteSuccess runs Memory, which saves the role's fight value, three attributes and
 * advance level into m_OldValueNum and then sends an advance packet. ShowPromoteSuccess plays the
 * slot effects, waits 1.75 seconds and hands off to the PromoteSucces panel, which reads that
 * saved data through the static Active. Grade rows are keyed as role table ID times 100 plus a
 * level.
 */
using share;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Promote : MonoBehaviour {
	/// <summary>
	/// Set by the first instance's Awake and never replaced by later instances; PromoteSucces reads
	/// m_OldValueNum through it.
	/// </summary>
	public static Promote Active = null;

	public GameObject BlackGround;

	public GameObject EnterPromoteSuccess;
	public GameObject m_PromoteSuccess;

	public UIGrid m_Grid;
	private GameObject m_PromoteRoleIcon;

	public UITexture m_HeroIcon;
	public UISprite m_HeroQuality;
	public UISprite m_HeroLeftQuality;
	public UILabel m_Gold;

	public UILabel m_NeedLevel;
	public UITexture m_SkillIcon;
	public UISprite m_Suo;

	/// <summary>
	/// One entry per required-item slot on screen. The non-four-item layout reads m_ItemID at each
	/// slot's index, while the four-item layouts in ShowNeedRuneItem and ShowEffect use slots 1 to
	/// 4.
	/// </summary>
	public List<NeedRune> m_PromoteNeedRuneItem = new List<NeedRune>();

	public UIScrollView m_scrollView;


	private int m_LevelMax{ get{return ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceMaxLevel;}} //晋升等级上限



	/// <summary>
	/// Serializable so the slot list can be filled in the Unity Inspector; HasItem and HasNotItem
	/// are always toggled as an opposite pair, and HasItem carries the SweepItem click handler.
	/// </summary>
	[System.Serializable]
	public class NeedRune
	{
		public GameObject m_RuneObj;
		public UITexture m_ItemIcon;
		public GameObject HasItem;
		public GameObject HasNotItem;
		public UILabel m_ItemNum;
		public GameObject m_effect;
	}

	public GameObject m_BigeffectIcon;
	public GameObject m_IconBG;

	public UILabel m_PromoteButton;

	public UILabel m_HeroName;
	public UILabel m_CurrentPromoteLevel;
	public UILabel m_AddPromoteLevel;

	public UISprite m_PromoteCurrentRoleQuality;

	public UILabel m_AttackTypelabel;
	public UILabel m_PinJielabel;
	public UILabel m_HPlabel;
	public UILabel m_PhyDefencelabel;
	public UILabel m_MagicDefence;

	public List<UILabel> m_CurrentNum = new List<UILabel>();
	public List<UILabel> m_AddNum = new List<UILabel>();
	/// <summary>
	/// Written by Memory in a fixed order: fight value, attack attribute, attrList[4], attrList[5],
	/// advance level. PromoteSucces.RefreshUI reads index 0, indices 1 to 3 and index 4, so this
	/// order must not change.
	/// </summary>
	public List<int> m_OldValueNum = new List<int>(); 


	/// <summary>
	/// Role index used by Memory and by the success panel. It is set when the screen opens and when
	/// an icon is clicked.
	/// </summary>
	public int m_CurrentIndex;

	public UILabel m_Title;



	private void Awake()
	{
		if( Active == null )
		{
			Active = this;
		}
	}

	// Use this for initialization
	void Start () {
		// Each slot's HasItem object gets SweepItem, which takes the slot number from that
		// object's name.
		UIEventListener.Get(EnterPromoteSuccess).onClick = EnterPromoteSuccessClick;
		foreach(NeedRune item in m_PromoteNeedRuneItem)
		{
			UIEventListener.Get(item.HasItem).onClick = SweepItem;
		}
		m_PinJielabel.text = Global.GetErrorString("3000122");
		m_HPlabel.text = Global.GetErrorString("3000123");
		m_PhyDefencelabel.text = Global.GetErrorString("3000124");
		m_MagicDefence.text = Global.GetErrorString("3000125");

		m_JieSuoJiNeng.text = Global.GetErrorString("27989");
		m_XiaoHao.text = Global.GetErrorString("27990");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Role whose requirements are on screen; ShowNeedRuneItem, ShowEffect and SweepItem read it.
	/// Opening the screen and clicking an icon both give it the same value as m_CurrentIndex.
	/// </summary>
	private int m_CurrentRoleIndex;

	private void EnterPromoteSuccessClick(GameObject EnterObj)
	{
		Memory();
	}


	public GameObject m_ZheDang;
	/// <summary>
	/// The slot effects start immediately; the success panel appears after a 1.75 second delay.
	/// </summary>
	public void ShowPromoteSuccess()
	{
		ShowEffect();
		StartCoroutine (ShowPromoteSuccessActive (1.75f));
	}

	/// <summary>
	/// Lights the effect on each filled item slot and the large icon effect. The row looked up is
	/// one below the usual key: table ID 12 at level 4 with a higher cap gives 1205 - 1 = 1204, the
	/// row keyed by the current level.
	/// </summary>
	private void ShowEffect()
	{
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(m_CurrentRoleIndex);
		int HeroGradeTableID = 0;
		if( m_role.m_nAdvanceLevel < m_LevelMax)
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_role.m_nAdvanceLevel + 1;
		}
		else
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_LevelMax;
		}
		HeroGradeData m_Herograde = DataTables.GetHeroGradeData(HeroGradeTableID-1);
		int NumItem = 0;
		for( int i = 0; i < m_Herograde.m_ItemID.Count; i++ )
		{
			if( m_Herograde.m_ItemID[i] > 0 ) NumItem ++;
		}
		// With four items the lit slots are 1 to 4, matching ShowNeedRuneItem's shifted layout;
		// any other count lights the first NumItem slots.
		if(NumItem == 4)
		{
			m_PromoteNeedRuneItem[1].m_effect.SetActive(true);
			m_PromoteNeedRuneItem[2].m_effect.SetActive(true);
			m_PromoteNeedRuneItem[3].m_effect.SetActive(true);
			m_PromoteNeedRuneItem[4].m_effect.SetActive(true);
		}
		else
		{
			for(int i = 0; i < NumItem; i++)
			{
				m_PromoteNeedRuneItem[i].m_effect.SetActive(true);
			}
		}
		m_BigeffectIcon.SetActive(true);
	}

	/// <summary>
	/// Finishes the tutorial step and keeps m_ZheDang active during the delay. After the delay it
	/// shows the success panel at the origin and scales it in, turns off every slot effect and the
	/// large effect, and refills the requirement panel so it shows the role's next grade.
	/// </summary>
	private IEnumerator ShowPromoteSuccessActive(float Delay)
	{
        TutorialManager.finishStep(1182, false);
		m_ZheDang.SetActive(true);
		yield return new WaitForSeconds(Delay);
		m_ZheDang.SetActive(false);
		m_PromoteSuccess.SetActive(true);
		m_PromoteSuccess.transform.localPosition = Vector3.zero;
		PromoteSucces m_promoteSuccess = m_PromoteSuccess.GetComponent<PromoteSucces>();
		// RefreshUI reads m_OldValueNum, so Memory must already have run for this role.
		m_promoteSuccess.RefreshUI(m_CurrentIndex);
		m_promoteSuccess.m_MainTweenScale.enabled = true;
		m_promoteSuccess.m_MainTweenScale.PlayForward();
		m_promoteSuccess.BlackBack.SetActive(true);
		for(int i = 0; i < m_PromoteNeedRuneItem.Count; i++)
		{
			m_PromoteNeedRuneItem[i].m_effect.SetActive(false);
		}
		m_BigeffectIcon.SetActive(false);
		ShowNeedRuneItem(m_CurrentIndex);
	}

	/// <summary>
	/// Runs on the EnterPromoteSuccess click. If Global.LevelAndPass returns true for the grade
	/// row's level limit, nothing is recorded and no packet is sent.
	/// </summary>
	private void Memory()
	{
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(m_CurrentIndex);

		int HeroGradeTableID = 0;
		if( m_role.m_nAdvanceLevel < m_LevelMax )
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_role.m_nAdvanceLevel + 1;
		}
		else
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_LevelMax;
		}
		HeroGradeData m_Herograde = DataTables.GetHeroGradeData(HeroGradeTableID);
		if(Global.LevelAndPass(m_Herograde.m_Levellimit, 0) == true ) return;

		// Cleared first so the list holds exactly five entries, in the order PromoteSucces
		// expects.
		m_OldValueNum.Clear();
		m_OldValueNum.Add((int)m_role.m_fightValue);
		int AttackValue = 0;
		// Weapon type 3 reads attrList[3] as the attack value and any other type reads
		// attrList[2]; ShowFightValue and PromoteSucces make the same choice.
		if(m_role.m_data.m_WeaponType == 3)
		{
			AttackValue = 3;
		}
		else
		{
			AttackValue = 2;
		}
		m_OldValueNum.Add((int)m_role.m_attrList[AttackValue]);
		m_OldValueNum.Add((int)m_role.m_attrList[4]);
		m_OldValueNum.Add((int)m_role.m_attrList[5]);
		m_OldValueNum.Add((int)m_role.m_nAdvanceLevel);

		CXMjlmAdvanceRole HeroPacket = new CXMjlmAdvanceRole();
		HeroPacket.m_HeroTableID = m_role.m_tableID;
		// The header is set after the table ID is filled in and before the packet is sent.
		HeroPacket.SetHeaderData();
		ClientDataManager.SendGamePacket(HeroPacket);
	}
	

	public void ShowPromoteHeroIcon(int RoleIndex)
	{
		m_Title.text = Global.GetErrorString("27988");
		// This list is cleared here and refilled by AddHeroIcon in role order, so list index i
		// matches role index i; RefreshRoleQuality relies on that.
		UIMainCity.Active.m_PromoteObj.Clear();
		m_scrollView.ResetPosition();
		// Unity's Destroy removes objects at the end of the frame, so childCount and GetChild stay
		// valid throughout this loop.
		for(int i = 0; i < m_Grid.transform.childCount; i++)
		{
			GameObject go = m_Grid.transform.GetChild(i).gameObject;
			Destroy(go);
			m_Grid.Reposition();
		}
		// Both indices are set before the icons are built so that AddHeroIcon checks the right
		// icon.
		m_CurrentIndex = RoleIndex;
		m_CurrentRoleIndex = RoleIndex;
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(RoleIndex);

		m_PromoteCurrentRoleQuality.spriteName = UIGlobal.RoleQuality(m_role.m_data.m_Quality);
		int RoleCount = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
		for(int i = 0; i < RoleCount; i++)
		{
			AddHeroIcon(i);
		}

		m_Grid.Reposition();
		// Sets the grid's x to -1.5 after Reposition and keeps its y and z.
		m_Grid.transform.localPosition= new Vector3(-1.5f,m_Grid.transform.localPosition.y, m_Grid.transform.localPosition.z);
		ShowNeedRuneItem(RoleIndex);
	}

    public void makePortraitVisible(int offset)
    {
        Utility.showGridContentInScrollView(m_scrollView, m_Grid, offset, ClientDataManager.CurrNewPlayerData.m_sRoleList.Count);
    }

	/// <summary>
	/// Fills the requirement panel from the next grade row. The key is table ID * 100 + advance
	/// level + 1 below the cap, or table ID * 100 + cap at the cap: table ID 12, level 3, cap 10
	/// gives 1204, and level 10 gives 1210. Returns early if the role or the row is missing,
	/// leaving the previous contents on screen.
	/// </summary>
	public void ShowNeedRuneItem(int RoleIndex)
	{
		m_CurrentRoleIndex = RoleIndex;
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(RoleIndex);
		if(m_role == null)
		{
			return;
		}

		ABLoader.setPortrait(m_HeroIcon, m_role.m_data.m_HeadIcon);
		m_HeroLeftQuality.spriteName = UIGlobal.RoleQualityLeft(m_role.m_nAdvanceLevel);
		int HeroGradeTableID = 0;
		if( m_role.m_nAdvanceLevel < m_LevelMax)
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_role.m_nAdvanceLevel + 1;
		}
		else
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_LevelMax;
		}
		HeroGradeData m_Herograde = DataTables.GetHeroGradeData(HeroGradeTableID);
		if( m_Herograde == null)
		{
			return;
		}
		m_NeedLevel.text = string.Format(Global.GetErrorString("3000028"), m_Herograde.m_Levellimit.ToString());

		//NeedRune
		ABLoader loader = new ABLoader ();
		// m_Suo is turned on in all three branches. The skill icon shows only when the row opens a
		// skill and the role is below the cap; it loads in a coroutine, and skillTextureLoaded
		// applies it when done.
		if(m_Herograde.m_OpenSkillID > 0)
		{
			if(m_role.m_nAdvanceLevel < m_LevelMax)
			{
				SkillData m_skill = DataTables.GetSkillData(m_Herograde.m_OpenSkillID);
				Utility.CoroutineContainer.StartCoroutine(loader.loadSkillIcon( m_skill.m_IconName, skillTextureLoaded, m_SkillIcon ));
				m_SkillIcon.gameObject.SetActive(true);
				m_Suo.gameObject.SetActive(true);
			}
			else
			{
				m_Suo.gameObject.SetActive(true);
				m_SkillIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			m_Suo.gameObject.SetActive(true);
			m_SkillIcon.gameObject.SetActive(false);
		}

		// ShowFightValue runs before the cap check below, and at the cap that check overwrites its
		// level and gain labels.
		NeedMoney(m_Herograde);
		ShowFightValue(m_role);
		RefreshRoleQuality(RoleIndex);
		int NumItem = 0;
		for( int i = 0; i < m_Herograde.m_ItemID.Count; i++ )
		{
			if( m_Herograde.m_ItemID[i] > 0 ) 
				NumItem ++;
		}
		// Counts other than 4 fill slots in index order; a count of 4 is shifted one slot
		// right, leaving slot 0 empty.
		if(NumItem != 4)
		{
			for(int i = 0; i < m_PromoteNeedRuneItem.Count; i++)
			{
				m_PromoteNeedRuneItem[i].HasItem.SetActive(false);
				m_PromoteNeedRuneItem[i].HasNotItem.SetActive(true);
			}
			for(int i = 0; i < m_PromoteNeedRuneItem.Count; i++)
			{
				// Each slot reads m_ItemID at its own index, so the row needs at least as many
				// entries as there are slots.
				if( m_Herograde.m_ItemID[i] > 0 )
				{
					ClientDefine.S_Item m_itemData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_Herograde.m_ItemID[i]);
					ItemData m_item = DataTables.GetItemData(m_Herograde.m_ItemID[i]);
					ABLoader.setItemIcon(m_PromoteNeedRuneItem[i].m_ItemIcon, m_item.m_Icon);

					if(m_itemData == null)
					{
						// An item the player doesn't own shows as 0 out of the needed amount, in
						// red. An owned item shows have/need, green once have reaches need: 3/5 is
						// red, 5/5 is green.
						m_PromoteNeedRuneItem[i].m_ItemNum.text = "0" + "/" + m_Herograde.m_ItemNum[i];
						m_PromoteNeedRuneItem[i].m_ItemNum.color = Color.red;
					}
					else
					{
						m_PromoteNeedRuneItem[i].m_ItemNum.text = m_itemData.m_num + "/" + m_Herograde.m_ItemNum[i];
						if(m_itemData.m_num >= m_Herograde.m_ItemNum[i])
						{
							m_PromoteNeedRuneItem[i].m_ItemNum.color = Color.green;
						}
						else
						{
							m_PromoteNeedRuneItem[i].m_ItemNum.color = Color.red;
						}
					}

					m_PromoteNeedRuneItem[i].HasItem.SetActive(true);
					m_PromoteNeedRuneItem[i].HasNotItem.SetActive(false);
				}
				else
				{
					m_PromoteNeedRuneItem[i].HasItem.SetActive(false);
					m_PromoteNeedRuneItem[i].HasNotItem.SetActive(true);
				}
			}
		}
		else if(NumItem == 4)
		{
			for(int i = 0; i < m_PromoteNeedRuneItem.Count; i++)
			{
				m_PromoteNeedRuneItem[i].HasItem.SetActive(false);
				m_PromoteNeedRuneItem[i].HasNotItem.SetActive(true);
			}
			for(int i = 1; i < m_PromoteNeedRuneItem.Count; i++)
			{
				// Slot i shows item i-1, so items 0 to 3 land in slots 1 to 4, and slot 0 keeps
				// the empty state set by the reset above.
				if( m_Herograde.m_ItemID[i-1] > 0 )
				{
					ClientDefine.S_Item m_itemData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_Herograde.m_ItemID[i-1]);
					ItemData m_item = DataTables.GetItemData(m_Herograde.m_ItemID[i-1]);
					ABLoader.setItemIcon(m_PromoteNeedRuneItem[i].m_ItemIcon, m_item.m_Icon);
					if(m_itemData == null)
					{
						m_PromoteNeedRuneItem[i].m_ItemNum.text = "0" + "/" + m_Herograde.m_ItemNum[i-1];
						m_PromoteNeedRuneItem[i].m_ItemNum.color = Color.red;
					}
					else
					{
						m_PromoteNeedRuneItem[i].m_ItemNum.text = m_itemData.m_num + "/" + m_Herograde.m_ItemNum[i-1];
						if(m_itemData.m_num >= m_Herograde.m_ItemNum[i-1])
						{
							m_PromoteNeedRuneItem[i].m_ItemNum.color = Color.green;
						}
						else
						{
							m_PromoteNeedRuneItem[i].m_ItemNum.color = Color.red;
						}
					}

					m_PromoteNeedRuneItem[i].HasItem.SetActive(true);
					m_PromoteNeedRuneItem[i].HasNotItem.SetActive(false);
				}
				else
				{
					m_PromoteNeedRuneItem[i].HasItem.SetActive(false);
					m_PromoteNeedRuneItem[i].HasNotItem.SetActive(true);
				}
			}
		}

		// At the cap every slot shows the empty state, the cost is 0 and the EnterPromoteSuccess
		// button is disabled, so Memory cannot be triggered from it.
		if(m_role.m_nAdvanceLevel >= m_LevelMax)
		{
			for(int i = 0; i < m_PromoteNeedRuneItem.Count; i++)
			{
				m_PromoteNeedRuneItem[i].HasItem.SetActive(false);
				m_PromoteNeedRuneItem[i].HasNotItem.SetActive(true);
			}
			m_IconBG.SetActive(false);
			m_Gold.text = "0";
			m_NeedLevel.text = Global.GetErrorString("3000029");
			m_PromoteButton.text = Global.GetErrorString("3000030");
			UIButton m_EnterPromoteSuccess = EnterPromoteSuccess.GetComponent<UIButton>();
			m_EnterPromoteSuccess.isEnabled = false;
			for(int i = 0; i < m_AddNum.Count; i++)
			{
				m_AddNum[i].text = "+" + 0;
			}
			m_CurrentPromoteLevel.gameObject.SetActive(false);
			m_AddPromoteLevel.text = "max";
		}
		else
		{
			m_IconBG.SetActive(true);
			m_PromoteButton.text = Global.GetErrorString("3000031");
			UIButton m_EnterPromoteSuccess = EnterPromoteSuccess.GetComponent<UIButton>();
			m_EnterPromoteSuccess.isEnabled = true;
		}
		// Red points are refreshed after every fill, including at the cap.
		RoleInfo.Active.m_PromoteRedPoint.SetActive( UIMainCity.Active.CheckOneRolePromoteRedPoint( m_role ) );
		RoleInfo.Active.CheckPromoteHeadRedPoint();
	}

	private void NeedMoney(HeroGradeData m_Herograde)
	{
		m_Gold.text = m_Herograde.m_NeedGold.ToString();
	}

	private void RefreshRoleQuality(int RoleIndex)
	{
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(RoleIndex);
		if(m_role == null)
		{
			return;
		}
		// Returns when the grid has no icon for this role, such as before ShowPromoteHeroIcon has
		// built it.
		if( UIMainCity.Active.m_PromoteObj.Count <= RoleIndex ||
		    UIMainCity.Active.m_PromoteObj.Count <= 0 ) return;
		PromoteRoleInfo m_RoleInfo = UIMainCity.Active.m_PromoteObj[RoleIndex].GetComponent<PromoteRoleInfo>();
		m_RoleInfo.m_currentFrameQuality.spriteName = UIGlobal.RoleQuality(m_role.m_data.m_Quality);
		m_RoleInfo.m_PromoteRoleQuality.spriteName = UIGlobal.RoleQualityLeft(m_role.m_nAdvanceLevel);

		m_PromoteCurrentRoleQuality.spriteName = UIGlobal.RoleQuality(m_role.m_data.m_Quality);

        RoleInfo.Active.RefreshPromoteRole(RoleIndex);
	}

	public UILabel m_JieSuoJiNeng;
	public UILabel m_XiaoHao;

	/// <summary>
	/// Shows the current stats from attrList and the gains from the next grade row.
	/// ShowNeedRuneItem has already returned if this same table ID has no row, so m_herograde is
	/// not checked here.
	/// </summary>
	private void ShowFightValue(ClientDefine.S_Role m_role)
	{
		int HeroGradeTableID = 0;
		if( m_role.m_nAdvanceLevel < m_LevelMax)
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_role.m_nAdvanceLevel + 1; 
		}
		else
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_LevelMax;
		}
		HeroGradeData m_herograde = DataTables.GetHeroGradeData(HeroGradeTableID);

		m_HeroName.text = Global.GetString(m_role.m_data.m_Name) + "+" + m_role.m_nAdvanceLevel.ToString();
		m_CurrentPromoteLevel.gameObject.SetActive(true);
		m_CurrentPromoteLevel.text = "+" + m_role.m_nAdvanceLevel.ToString();
		if(m_role.m_nAdvanceLevel < m_LevelMax)
		{
			m_AddPromoteLevel.text = "+" + (m_role.m_nAdvanceLevel + 1).ToString();
		}
		else
		{
			m_AddPromoteLevel.text = "+" + m_role.m_nAdvanceLevel.ToString();
		}
		
		// Label slots: 0 shows attrList[0], 1 the attack value chosen by weapon type, 2
		// attrList[4] and 3 attrList[5]; labels past index 3 are left unchanged.
		for(int i = 0; i < m_CurrentNum.Count; i++)
		{
			switch(i)
			{
			case 0:
				m_CurrentNum[i].text = m_role.m_attrList[i].ToString();
				break;
			case 1:
				int AttackIndex = 0;
				if(m_role.m_data.m_WeaponType == 3)
				{
					AttackIndex = 3;
					m_AttackTypelabel.text = Global.GetErrorString("3000032");
				}
				else
				{
					AttackIndex = 2;
					m_AttackTypelabel.text = Global.GetErrorString("3000033");
				}
				m_CurrentNum[i].text = m_role.m_attrList[AttackIndex].ToString();
				break;
			case 2:
				m_CurrentNum[i].text = m_role.m_attrList[4].ToString();
				break;
			case 3:
				m_CurrentNum[i].text = m_role.m_attrList[5].ToString();
				break;
			}
		}

		// Gains use the same slot order, taken from the row's m_LifeAdd, m_AttackAdd, m_PDefense
		// and m_MDefense.
		for(int i = 0; i < m_AddNum.Count; i++)
		{
			switch(i)
			{
			case 0:
				m_AddNum[i].text = "+" + m_herograde.m_LifeAdd.ToString();
				break;
			case 1:
				m_AddNum[i].text = "+" + m_herograde.m_AttackAdd.ToString();
				break;
			case 2:
				m_AddNum[i].text = "+" + m_herograde.m_PDefense.ToString();
				break;
			case 3:
				m_AddNum[i].text = "+" + m_herograde.m_MDefense.ToString();
				break;
			}
		}
	}


	private void AddHeroIcon(int index)
	{
		// The prefab is loaded from Resources once and cached in m_PromoteRoleIcon for later
		// calls.
		if(m_PromoteRoleIcon == null)
		{
			m_PromoteRoleIcon = Resources.Load("UI/Promote/PromoteRoleIcon") as GameObject;
		}
		
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(index);
		
		
		GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_PromoteRoleIcon);
		
		// The role index is stored in the object name; SelectHeroIconClick reads it back with
		// int.Parse.
		go.name = index.ToString();
		UIEventListener.Get(go).onClick = SelectHeroIconClick;
		
		PromoteRoleInfo m_roleInfo = go.GetComponent<PromoteRoleInfo>();
		if(m_roleInfo != null)
		{
			ABLoader.setPortrait(m_roleInfo.m_HeroIcon, m_role.m_data.m_HeadIcon);
			m_roleInfo.m_currentFrameQuality.spriteName = UIGlobal.RoleQuality(m_role.m_data.m_Quality);
			m_roleInfo.m_PromoteRoleQuality.spriteName = UIGlobal.RoleQualityLeft(m_role.m_nAdvanceLevel);
			m_roleInfo.m_Level.text = m_role.m_level.ToString();
			if(index == m_CurrentRoleIndex)
			{
				m_roleInfo.m_Check.SetActive(true);
			}
			else
			{
				m_roleInfo.m_Check.SetActive(false);
			}
		}
		
		// The icon is added even when the prefab lacks PromoteRoleInfo, so list positions keep
		// matching role indices.
		UIMainCity.Active.m_PromoteObj.Add(go);
	}
	
	/// <summary>
	/// Checks only the clicked icon, matched by reference, then refills the panel for its role;
	/// ShowNeedRuneItem updates m_CurrentRoleIndex.
	/// </summary>
	private void SelectHeroIconClick(GameObject CurrObj)
	{
		int Index = int.Parse(CurrObj.name);
		m_CurrentIndex = Index;
		for(int i = 0; i < UIMainCity.Active.m_PromoteObj.Count; i++)
		{
			PromoteRoleInfo m_roleInfo = UIMainCity.Active.m_PromoteObj[i].GetComponent<PromoteRoleInfo>();

			if(UIMainCity.Active.m_PromoteObj[i] == CurrObj)
			{
				m_roleInfo.m_Check.SetActive(true);
			}
			else
			{
				m_roleInfo.m_Check.SetActive(false);
			}
		}
		ShowNeedRuneItem(Index);
	}

	




	/// <summary>
	/// Opens the item drop window for the required item behind a clicked slot and records the role
	/// index and item ID on the player data.
	/// </summary>
	private void SweepItem(GameObject obj)
	{
		// Slot objects are named like Rune2, and removing Rune leaves 2. A four-item row uses
		// slots 1 to 4, so 1 is subtracted and Rune2 maps to m_ItemID[1].
		int NumItem = int.Parse(obj.name.Replace("Rune", string.Empty));
		ClientDefine.S_Role m_role = ClientDataManager.CurrNewPlayerData.GetRole(m_CurrentRoleIndex);
		int HeroGradeTableID = 0;
		if( m_role.m_nAdvanceLevel < m_LevelMax)
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_role.m_nAdvanceLevel + 1;
		}                                
		else
		{
			HeroGradeTableID = m_role.m_tableID * 100 + m_LevelMax;
		}
		HeroGradeData m_Herograde = DataTables.GetHeroGradeData(HeroGradeTableID);

		int HaveItemCount = 0;
		for(int i = 0; i < m_Herograde.m_ItemID.Count; i++)
		{
			if(m_Herograde.m_ItemID[i] > 0)
			{
				HaveItemCount++;
			}
		}
		if(HaveItemCount == 4)
		{
			NumItem -= 1;
		}
		
		if(MainCityScene.Active != null)
		{
			MainCityScene.Active.setBagObjActive(true);
		}
		
		UIInstanceItemDrop.Active.OpenInstanceItemDropFromPromote(m_Herograde.m_ItemID[NumItem]);
		ClientDataManager.CurrNewPlayerData.m_markPromoteRoleIndex = m_CurrentRoleIndex;
		ClientDataManager.CurrNewPlayerData.m_markPromoteItemID = m_Herograde.m_ItemID[NumItem];

	}
    /// <summary>
    /// Callback for loadSkillIcon; it assigns the loaded texture to the target it was given.
    /// </summary>
    private void skillTextureLoaded(ABLoader asyncLoader, UITexture tex) { tex.mainTexture = asyncLoader.loadedTexture; }
}
