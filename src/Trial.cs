/*
 * Builds a trial selection screen. On open it turns the player's trial categories into clickable
 * cards, and clicking an open card fills a detail panel with that category's stages, stamina and
 * attempt counts. Choosing a stage shows its suggested formation, stamina cost and drop items, and
 * a clicked choice is stored in the player data so the next OpenDetail restores it. Fight, sweep
 * and shop buttons send packets, the two purchase buttons raise message boxes, and the Refresh
 * methods rebuild cards or the detail panel from current player data. m_currTrial, set only
 * through ChooseTrial, is the stage every action reads, so a detail panel must have been opened
 * before fighting, sweeping or buying attempts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;

public class Trial : BasePanel
{
    /// <summary>
    /// Assigned only in Awake while still null, so a second instance leaves it pointing at the
    /// first one.
    /// </summary>
    public static Trial Active = null;
	/// <summary>
	/// One category card built from the TrialType prefab. firstData comes from GetFirstTrialData
	/// and supplies the card's name, icon, attempt counts and start description.
	/// </summary>
	[System.Serializable]
	public class UIType
	{
		public GameObject panel;
		public UITexture icon;
		public UILabel name;
		public UILabel times;
		public UILabel openTips;
		public UILabel closeTips;
		
		public S_TrialType data;
		public TRIAL_STATUS status;
		public S_Trial firstData;
		public List<UIItem> itemList = new List<UIItem>();
	}
	
	/// <summary>
	/// One drop-item slot. data keeps the item so PressRewardItem can show its tooltip, but only
	/// slots in m_ItemList (filled by UpdateTrial) are searched there.
	/// </summary>
	[System.Serializable]
	public class UIItem
	{
		public GameObject panel;
		public UISprite frame;
		public UISprite bg;
		public UITexture icon;
		
		public ItemData data;
	}
	
	/// <summary>
	/// One stage entry created from the Trial prefab under m_UITrialGrid. Its panel is named with
	/// the stage's index in the category's trialDataList, and ClickTrial parses that name back.
	/// </summary>
	[System.Serializable]
	public class UITrial
	{
		public GameObject panel;
		public UIToggle toggle;
		public GameObject enableObj;
		public UISprite icon1;
		public UISprite icon1Bg;
		public UISprite icon2;
		public UISprite icon3;
		public GameObject disableObj;
		public UISprite disIcon1;
		public UILabel lockTips;
		public UILabel name;
		
		public S_Trial data;

		public GameObject xingXingObj;
		/// <summary>
		/// Both lists get three stars at matching positions; only the bright list is switched by
		/// the stage's star count, and the dark stars are never toggled.
		/// </summary>
		public List<GameObject> m_starBrightList = new List<GameObject>();
		public List<GameObject> m_starDarkList = new List<GameObject>();
	}
		
	public UIGrid m_UITypeGrid;
	public UIScrollBar m_myScrollBar;
	public GameObject m_TrialDetailPanel;
	public UILabel m_Title;
	public UILabel m_Times;
	public UILabel m_Tili;
	public UIButton m_TimesBtn;
	public UIButton m_TiliBtn;
	public UIGrid m_UITrialGrid;
	/// <summary>
	/// Stage shown in the detail panel; read by BeginFight, FastSweep, AddTimes and
	/// RecoverFromFomation.
	/// </summary>
	public S_Trial m_currTrial;
	public UILabel m_SuggestForamtion;
	public UILabel m_CostTili;
	public Transform m_DarkBGTrans;
	/// <summary>
	/// Gray material is applied to cards whose category is not open, the normal one to open cards.
	/// </summary>
	public Material m_GrayIconMaterial;
	public Material m_NormalIconMaterial;

	public UILabel m_TitleName;
	public UILabel m_TimesLabel;
	public UILabel m_DropItemTimesLabel;
	public UILabel m_ChangeFormationLabel;
	public UILabel m_FightLabel;
	public UILabel m_FastSweepLabel;

	public List<UIType> m_UITypeList = new List<UIType>();
	public List<UIItem> m_ItemList = new List<UIItem>();
	public List<UITrial> m_UITrialList = new List<UITrial>();

	/// <summary>
	/// Set true by OpenTrialShop.
	/// </summary>
	public bool b_IsTrial = false;

	public UILabel m_TrialShopLabel;

	public S_Trial m_mycurrTrialdata;

	
	/// <summary>
	/// Registers the instance, aligns the category scroll view to its left edge and wires the two
	/// plus buttons; the category grid's parent is expected to carry the UIScrollView.
	/// </summary>
	void Awake()
	{
		if(Active == null)
		{
			Active = this;
		}
		
		UIScrollView sv = m_UITypeGrid.transform.parent.GetComponent<UIScrollView>();
		if (sv != null)
		{
			sv.contentPivot = UIWidget.Pivot.Left;
		}
		
		// Plain assignment rather than +=, so each button keeps exactly one handler from this
		// class.
		UIEventListener.Get(m_TimesBtn.gameObject).onClick = ClickAddTimes;
		UIEventListener.Get(m_TiliBtn.gameObject).onClick = ClickAddTili;

	}

	void Start()
	{
		// Static captions are filled once from localized strings.
		m_TitleName.text = Global.GetErrorString("28075");
		m_TimesLabel.text = Global.GetErrorString("28077");
		m_DropItemTimesLabel.text = Global.GetErrorString("28078");
		m_ChangeFormationLabel.text = Global.GetErrorString("28079");
		m_FightLabel.text = Global.GetErrorString("28080");
		m_FastSweepLabel.text = Global.GetErrorString("28550");
        m_TrialShopLabel.text = Global.GetErrorString("28551");
	}

	/// <summary>
	/// Opening rebuilds the category cards before the base class applies the state; Back adds
	/// nothing here.
	/// </summary>
	public override void EnterState (BasePanel.PanelState state)
	{
		if(state == PanelState.Open)
		{
			UpdateType ();
		}
		else if(state == PanelState.Back)
		{

		}
		
		base.EnterState (state);
	}


	/// <summary>
	/// Fills the detail panel's drop slots for one stage and selects that stage's toggle. The
	/// detail panel must contain a child "Functional/DropItem/Item{i}" with Frame, Bg and Icon for
	/// every entry in the stage's drop list.
	/// </summary>
	public void UpdateTrial(S_Trial trial)
	{
		m_SuggestForamtion.text = Global.GetString((int)trial.tableData.m_SuggestedFormation);
		m_CostTili.text = trial.tableData.m_TiliCost.ToString ();
		
		// Rebuilt on every call so PressRewardItem only matches slots of the stage now shown.
		m_ItemList.Clear();
		for(int i=0; i<trial.tableData.m_ShowDropItemList.Count; i++)
		{
			string TrialName = "Functional/DropItem/Item" + i.ToString();
			UIItem item = new UIItem();
			Transform temINe=m_TrialDetailPanel.transform.FindChild(TrialName);
			item.panel = temINe.gameObject;
			// Assigned, not added, so repeated calls do not stack press handlers on the same slot.
			UIEventListener.Get(item.panel).onPress = PressRewardItem;
			item.frame = temINe.FindChild("Frame").GetComponent<UISprite>();
			item.bg = temINe.FindChild("Bg").GetComponent<UISprite>();
			item.icon = temINe.FindChild("Icon").GetComponent<UITexture>();
			
			int itemId = (int)trial.tableData.m_ShowDropItemList[i];
			ItemData data = DataTables.GetItemData(itemId);
			item.data = data;
			
			// An id of zero or below, or one missing from the item table, hides the slot, yet it
			// is still kept in m_ItemList.
			if(data != null && itemId > 0)
			{
				NGUITools.SetActive(item.panel, true);
				item.frame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
				item.bg.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
				ABLoader.setItemIcon(item.icon, data.m_Icon);
			}
			else
			{
				NGUITools.SetActive(item.panel, false);
			}
			
			m_ItemList.Add(item);
		}

		// Returns at the first entry whose stage id matches; if the stage has no entry (for
		// example it was omitted as a second locked stage), no toggle changes.
		foreach(var trialItem in m_UITrialList)
		{
			if(trialItem.data.trialID == trial.trialID)
			{
				trialItem.toggle.value = true;
				return;
			}
		}
	}


	/// <summary>
	/// Rebuilds the stage list for one category and chooses a stage. A category that is not open
	/// only shows its start description through TextLabel and returns.
	/// </summary>
	public void OpenDetail(UIType uiType, bool animation = true)
	{
		if(uiType.status != TRIAL_STATUS.TRIAL_OPEN)
		{
			if(TextLabel.Active)
			{
				TextLabel.Active.SetTextLabel(Global.GetString((int)uiType.firstData.tableData.m_StartDesc));
				
			}

			return;
		}
		
		// HideTrialDetail parks the panel at y 2200, so any nonzero position means hidden. It is
		// brought back to the origin and, with animation, scaled from zero to one over 0.2
		// seconds; an already visible panel is refreshed without animation.
		if(m_TrialDetailPanel.transform.localPosition != Vector3.zero)
		{
			m_TrialDetailPanel.transform.localPosition = Vector3.zero;
			
			if(animation)
			{
				m_TrialDetailPanel.transform.localScale = Vector3.zero;
				iTween.ScaleTo(m_TrialDetailPanel, iTween.Hash("scale", Vector3.one, "islocal", true, "easetype", iTween.EaseType.easeInOutQuart, "time",0.2f));
			}
		}



		m_Title.text = Global.GetString((int)uiType.firstData.tableData.m_Name);
		m_Times.text = uiType.firstData.todayTime.ToString() + "/" + uiType.firstData.tableData.m_TimesLimit.ToString();
		S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		m_Tili.text = player.m_stamina.ToString() + "/" + DataTables.GetMaxEnerty(player.m_teamLevel);

		
		// Destroy takes effect at the end of the frame, so the old entries are still in the
		// hierarchy during this call; m_UITrialList is cleared so clicks only match the new
		// entries.
		List<Transform> childList = m_UITrialGrid.GetChildList();
		foreach(Transform child in childList)
		{
			GameObject.Destroy(child.gameObject);
		}

		//选中的关卡
		int selectIndex = 0;
		// Defaults to the category's first stage and is replaced by every unlocked stage in list
		// order, so it ends as the last unlocked one.
		S_Trial selectTrial = uiType.firstData;

		m_UITrialList.Clear();
		GameObject resource = (GameObject)Resources.Load("UI/Trial/Trial");
		// Counts locked stages shown. Every unlocked stage passes the check below, plus locked
		// stages only while the count is 0, so one locked stage is listed. Example: team level 30
		// and limits 10, 20, 40, 50 give two unlocked entries, one locked entry for 40, and 50 is
		// left out.
		int LockNum = 0;

		foreach(S_Trial trial in uiType.data.trialDataList)
		{
			if(player.m_teamLevel >= (int)trial.tableData.m_LevelLimit || LockNum < 1)
			{
				// Position in the full list, not among the shown entries; it becomes the panel
				// name that ClickTrial parses.
				int index = uiType.data.trialDataList.IndexOf(trial);
				
				UITrial uiTrial = new UITrial();
				uiTrial.data = trial;
				uiTrial.panel = NGUITools.AddChild(m_UITrialGrid.gameObject, resource);
				UIEventListener.Get(uiTrial.panel).onClick += ClickTrial;
				uiTrial.toggle = uiTrial.panel.GetComponent<UIToggle>();
				uiTrial.panel.name = index.ToString();
				
				Transform enableObj = uiTrial.panel.transform.FindChild("Enable");
				Transform disableObj = uiTrial.panel.transform.FindChild("Disable");
				uiTrial.enableObj = enableObj.gameObject;
				uiTrial.disableObj = disableObj.gameObject;
				uiTrial.icon1 = enableObj.FindChild("Icon1").GetComponent<UISprite>();
				uiTrial.icon1Bg = enableObj.FindChild("Icon1BG").GetComponent<UISprite>();
				uiTrial.icon2 = enableObj.FindChild("Icon2").GetComponent<UISprite>();
				uiTrial.icon3 = enableObj.FindChild("Icon3").GetComponent<UISprite>();
				uiTrial.lockTips = disableObj.FindChild("LockTips").GetComponent<UILabel>();
				uiTrial.name = uiTrial.panel.transform.FindChild("Name").GetComponent<UILabel>();

				uiTrial.xingXingObj = uiTrial.panel.transform.FindChild("Star").gameObject;
				// Stars sit at x = -23, 2 and 27, all at y -24.
				for(int i = 0; i < 3; i++)
				{
					//亮的星星
					GameObject star = NGUITools.AddChild(uiTrial.xingXingObj, (GameObject)Resources.Load("UI/UIControl/StarBright"));
					star.name = "StarBright " + i;
					star.transform.localPosition = new Vector3(-23 + 25 * i, -24f, 0f);
					uiTrial.m_starBrightList.Add(star);
					//暗的星星
					GameObject darkStar = NGUITools.AddChild(uiTrial.xingXingObj, (GameObject)Resources.Load("UI/UIControl/StarDark"));
					darkStar.name = "StarDark" + i;
					darkStar.transform.localPosition = new Vector3(-23 + 25 * i, -24f, 0f);
					uiTrial.m_starDarkList.Add(darkStar);
				}
			
				if(player.m_teamLevel >= (int)trial.tableData.m_LevelLimit)
				{
					NGUITools.SetActive(uiTrial.enableObj, true);
					NGUITools.SetActive(uiTrial.disableObj, false);
					NGUITools.SetActive(uiTrial.xingXingObj, true);
					selectTrial = trial;
					selectIndex = index;

					RefreshIcon((int)trial.tableData.m_Difficulty, uiTrial.icon1, uiTrial.icon1Bg, uiTrial.icon2, uiTrial.icon3);
				}
				else
				{
					LockNum ++;

					NGUITools.SetActive(uiTrial.enableObj, false);
					NGUITools.SetActive(uiTrial.disableObj, true);
					NGUITools.SetActive(uiTrial.xingXingObj, false);
					// Lock tip is the required level followed by a localized suffix.
					uiTrial.lockTips.text = trial.tableData.m_LevelLimit.ToString() + Global.GetErrorString("2000002");
				}
				
				// Turns on as many bright stars as TrialStar and turns off the rest; TrialStar
				// must stay within 0 to 3 because each list holds three stars.
				for(int i = 0; i < uiTrial.data.TrialStar; i++)
				{
					uiTrial.m_starBrightList[i].SetActive(true);
				}
				for(int i = uiTrial.data.TrialStar; i < 3; i++)
				{
					uiTrial.m_starBrightList[i].SetActive(false);
				}
				
				uiTrial.name.text = Global.GetString((int)trial.tableData.m_Name);
				// Appends the difficulty numeral after the stage name set just above.
				RefreshLabel((int)trial.tableData.m_Difficulty, uiTrial.name);
				m_UITrialList.Add(uiTrial);
			}
		}

		// An index stored by ClickTrial (-1 means none) wins over the last unlocked stage; it
		// indexes this category's trialDataList.
		if(ClientDataManager.CurrNewPlayerData.m_mycurrTrialIndex != -1)
		{
			ChooseTrial(uiType.data.trialDataList[ClientDataManager.CurrNewPlayerData.m_mycurrTrialIndex],true);
		}
		else
		{
			ChooseTrial(selectTrial,true);
		}
		
		// The grid lays out its new children on its next update, which is why scrolling is delayed
		// below.
		m_UITrialGrid.repositionNow = true;
		
		StartCoroutine(MoveScrollBar());
		
	}

	//显示难度
	public void RefreshLabel(int diff ,UILabel nameLabel)
	{
		// Appends the Roman numeral for difficulties 1 to 9; any other value leaves the label
		// unchanged.
		switch(diff)
		{
		case 1:
			nameLabel.text += "Ⅰ";
			break;
		case 2:
			nameLabel.text += "Ⅱ";
			break;
		case 3:
			nameLabel.text += "Ⅲ";
			break;
		case 4:
			nameLabel.text += "Ⅳ";
			break;
		case 5:
			nameLabel.text += "Ⅴ"; 
			break;
		case 6:
			nameLabel.text += "Ⅵ";
			break;
		case 7:
			nameLabel.text += "Ⅶ";
			break;
		case 8:
			nameLabel.text += "Ⅷ";
			break;
		case 9:
			nameLabel.text += "Ⅸ";
			break;
		}
	}

	/// <summary>
	/// Difficulty sets the tier: 1–3 bronze, 4–6 silver, 7–9 and any other value gold. diff % 3
	/// then sets the extra icons: remainder 1 shows none, 2 shows icon2, 0 shows both. Example: 5
	/// gives silver with icon2; 6 gives silver with icon2 and icon3. icon1 itself is never hidden
	/// here.
	/// </summary>
	public void RefreshIcon(int diff, UISprite icon1,UISprite icon1Bg, UISprite icon2, UISprite icon3)
	{
		if(diff >= 1 && diff <= 3)
		{
			icon1.spriteName = "skull_bronze";
			icon1Bg.spriteName="frame_bronze";
		}
		else if(diff >= 4 && diff <= 6)
		{
			icon1.spriteName = "skull_silver";
			icon1Bg.spriteName="frame_silver";
		}
		else if(diff >= 7 && diff <= 9)
		{
			icon1.spriteName = "skull_gold";
			icon1Bg.spriteName="frame_gold";
		}
		else
		{
			icon1.spriteName = "skull_gold";
			icon1Bg.spriteName="frame_gold";
		}
		
		if(diff % 3 == 1)
		{
			NGUITools.SetActive(icon2.gameObject, false);
			NGUITools.SetActive(icon3.gameObject, false);
		}
		else if(diff % 3 == 2)
		{
			NGUITools.SetActive(icon2.gameObject, true);
			NGUITools.SetActive(icon3.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(icon2.gameObject, true);
			NGUITools.SetActive(icon3.gameObject, true);
		}
	}
	/// <summary>
	/// Waits half a second so the grid has laid out, then resets the stage scroll view.
	/// </summary>
	IEnumerator MoveScrollBar()
	{
		yield return new WaitForSeconds(0.5f);
		int countorIndex = 0;
		UIScrollView _scrollview=m_UITrialGrid.transform.parent.GetComponent<UIScrollView>();


		// The stored index, or with none stored the number of stage entries, picks the position.
		// Example: no stored index and 6 entries gives 6 ≥ 5, so the bar is set to 1; a stored
		// index of 2 only resets.
		if(ClientDataManager.CurrNewPlayerData.m_mycurrTrialIndex != -1)
		{
			countorIndex =ClientDataManager.CurrNewPlayerData.m_mycurrTrialIndex;
		}else{
			countorIndex=m_UITrialList.Count;

		}

		if(countorIndex>=5)
		{
				_scrollview.ResetPosition();
				m_myScrollBar.value=1;		

		}else{

			_scrollview.ResetPosition();
			
		}
		
	}
	
	/// <summary>
	/// Skips the refresh when the same stage object is chosen again unless forced; every caller
	/// here forces it.
	/// </summary>
	void ChooseTrial(S_Trial trial, bool forceRefresh = false)
	{
		if(forceRefresh || m_currTrial != trial)
		{
			UpdateTrial(trial);
			m_currTrial = trial;
		}
	}
	
	/// <summary>
	/// Finds the card by its panel reference and opens its details with animation.
	/// </summary>
	public void ClickType(GameObject clickObj)
	{
		foreach(UIType uiType in m_UITypeList)
		{
			if(uiType.panel == clickObj)
			{
				OpenDetail(uiType);
				break;
			}
		}
	}
	
	/// <summary>
	/// Besides showing the stage, stores it and its list index in the player data so the next
	/// OpenDetail reselects it.
	/// </summary>
	public void ClickTrial(GameObject clickObj)
	{
		foreach(UITrial uiTrial in m_UITrialList)
		{
			if(uiTrial.panel == clickObj)
			{
				ChooseTrial(uiTrial.data,true);
				ClientDataManager.CurrNewPlayerData.m_mycurrTrialdata = uiTrial.data;
				ClientDataManager.CurrNewPlayerData.m_mycurrTrialIndex = int.Parse(clickObj.name);
				break;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds every category card from the player's trial list.
	/// </summary>
	public void UpdateType()
	{
		List<Transform> childList = m_UITypeGrid.GetChildList();
		
		foreach(Transform child in childList)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		// Sorted first so the index used in each card name follows the sorted order.
		ClientDataManager.CurrNewPlayerData.SortTypeTrial();
		
		m_UITypeList.Clear();
		GameObject resource = (GameObject)Resources.Load("UI/Trial/TrialType");
		foreach(S_TrialType type in ClientDataManager.CurrNewPlayerData.m_sAllTrail)
		{
			int index = ClientDataManager.CurrNewPlayerData.m_sAllTrail.IndexOf(type);
			TRIAL_STATUS status = ClientDataManager.CurrNewPlayerData.GetTypeStatus(type);
			
			// Categories with typeID 10000 or above get no card, and neither do closed ones below.
			if(type.typeID >= 10000)
			{
				
			}else{
				
				if(status == TRIAL_STATUS.TRIAL_CLOSE)
				{
					continue;
				}			
				UIType uiType = new UIType();
				uiType.data = type;
				uiType.firstData = ClientDataManager.CurrNewPlayerData.GetFirstTrialData(type);
				uiType.panel = NGUITools.AddChild(m_UITypeGrid.gameObject, resource);
				uiType.panel.name = "TrialType" + index.ToString();
				uiType.status = status;
				UIEventListener.Get(uiType.panel).onClick = ClickType;
				uiType.icon = uiType.panel.transform.FindChild("Icon").GetComponent<UITexture>();
				// The icon texture is loaded from Resources under "TrialTypeIcon/" plus the first
				// stage's picture name.
				uiType.icon.mainTexture = Resources.Load("TrialTypeIcon/" + (string)uiType.firstData.tableData.m_Pic, typeof(Texture)) as Texture;
				uiType.times = uiType.panel.transform.FindChild("TimeBg/TimeValueLabel").GetComponent<UILabel>();
				uiType.panel.transform.FindChild("DropItem/DropItemLabel").GetComponent<UILabel>().text =Global.GetErrorString("28076");
				uiType.openTips = uiType.panel.transform.FindChild("TimeBg/OpenLabel").GetComponent<UILabel>();
				uiType.openTips.text = Global.GetErrorString("28443");
				uiType.closeTips = uiType.panel.transform.FindChild("TimeBg/CloseLabel").GetComponent<UILabel>();
				uiType.name = uiType.panel.transform.FindChild("NameBg/Label").GetComponent<UILabel>();
				uiType.name.text = Global.GetString((int)uiType.firstData.tableData.m_Name);
				
				if(uiType.status == TRIAL_STATUS.TRIAL_OPEN)
				{
					uiType.icon.material = this.m_NormalIconMaterial;
					NGUITools.SetActive(uiType.times.gameObject, true);
					NGUITools.SetActive(uiType.openTips.gameObject, true);
					NGUITools.SetActive(uiType.closeTips.gameObject, false);
					uiType.times.text = uiType.firstData.todayTime.ToString() + "/" + uiType.firstData.tableData.m_TimesLimit.ToString();
					
				}
				else
				{
					uiType.icon.material = this.m_GrayIconMaterial;
					NGUITools.SetActive(uiType.times.gameObject, false);
					NGUITools.SetActive(uiType.openTips.gameObject, false);
					NGUITools.SetActive(uiType.closeTips.gameObject, true);
					uiType.closeTips.text = Global.GetString((int)uiType.firstData.tableData.m_StartDesc);
				}
				

				S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
				// For open cards the preview uses the drops of the last stage, in list order,
				// whose level limit the team meets; the loop stops at the first stage above the
				// team level. Example: limits 10, 20, 40 at level 25 pick the second stage.
				// Otherwise the first stage's drops are used.
				List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> showDropItemList = null;

				if(uiType.status == TRIAL_STATUS.TRIAL_OPEN)
				{
					foreach(S_Trial trial in type.trialDataList)
					{
						if(trial.tableData.m_LevelLimit <= player.m_teamLevel)
						{
							showDropItemList = trial.tableData.m_ShowDropItemList;
						}else{
							break;
						}
					}
				}
				
				if(showDropItemList == null)
				{
					showDropItemList = uiType.firstData.tableData.m_ShowDropItemList;
				}
				
				uiType.itemList.Clear();
				// Up to three slots, fewer when the drop list is shorter; unlike UpdateTrial, only
				// an item missing from the table hides a slot.
				for(int i=0; i<3; i++)
				{
					if(i >= showDropItemList.Count)
					{
						break;
					}
					
					string TrialName = "DropItem/Item" + i.ToString();
					UIItem item = new UIItem();
					Transform temINe=uiType.panel.transform.FindChild(TrialName);
					item.panel = temINe.gameObject;
					item.frame = temINe.FindChild("Frame").GetComponent<UISprite>();
					item.bg = temINe.FindChild("Bg").GetComponent<UISprite>();
					item.icon = temINe.FindChild("Icon").GetComponent<UITexture>();
					
					ItemData data = DataTables.GetItemData((int)showDropItemList[i]);
					if(data != null)
					{
						NGUITools.SetActive(item.panel, true);
						item.frame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
						item.bg.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
						ABLoader.setItemIcon(item.icon, data.m_Icon);
					}
					else
					{
						NGUITools.SetActive(item.panel, false);
					}
					
					uiType.itemList.Add(item);
				}
				
				m_UITypeList.Add(uiType);
			}
		}
		
		m_UITypeGrid.repositionNow = true;
		
		// Scrolling waits for the grid to reposition, which happens after this method returns.
		StartCoroutine(delayedReposition(m_UITypeGrid));
	}
	
	/// <summary>
	/// Runs at the end of the frame so the grid has its new layout before the scroll view is pinned
	/// to its left edge.
	/// </summary>
	IEnumerator delayedReposition(UIGrid grid)
	{
		yield return new WaitForEndOfFrame();
		
		UIScrollView portraitScrollView = grid.transform.parent.GetComponent<UIScrollView>();
		if (portraitScrollView != null)
		{
			portraitScrollView.SetPosition(UIWidget.Pivot.Left);
		}
	}

	/// <summary>
	/// Hides by moving the panel away instead of deactivating it; OpenDetail and RefreshType treat
	/// a nonzero position as hidden.
	/// </summary>
	public void HideTrialDetail()
	{
		m_TrialDetailPanel.transform.localPosition = new Vector3 (0, 2200f, 0);
	}

	/// <summary>
	/// Rechecks the stage's level limit, then sends a fight request carrying the stage and category
	/// ids.
	/// </summary>
	public void BeginFight()
	{
		if(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < (int)m_currTrial.tableData.m_LevelLimit)
		{
			string str = m_currTrial.tableData.m_LevelLimit.ToString() + Global.GetErrorString("2000002");
			TextLabel.Active.SetTextLabel(str);
			return;
		}

		CXTrialFight a = new CXTrialFight ();
		a.m_TrialID = m_currTrial.trialID;
		a.m_TypeID = m_currTrial.typeID;
		a.FillRoleObjID();
		a.SetHeaderData ();
		ClientDataManager.NetManager.SendGamePacket (a);
	}

	/// <summary>
	/// Needs the level limit, the team and VIP thresholds from the game info through
	/// Global.LevelAndVip, and three stars on the stage; the request always reports three stars.
	/// </summary>
	public void FastSweep()
	{
		if(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < (int)m_currTrial.tableData.m_LevelLimit)
		{
			string str = m_currTrial.tableData.m_LevelLimit.ToString() + Global.GetErrorString("2000002");
			TextLabel.Active.SetTextLabel(str);
			return;
		}
		if (!Global.LevelAndVip (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TrialAutoTeamLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TrialAutoVipLevel))
		{
			return;
		}

		if(m_currTrial.TrialStar >= 3)
		{
			CXTrialAutoResult a = new CXTrialAutoResult();
			a.m_TrialID = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)m_currTrial.trialID;
			a.m_TypeID = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)m_currTrial.typeID;

			a.m_Star = 3;

			a.FillRoleObjID();
			a.SetHeaderData ();
			ClientDataManager.SendGamePacket (a);
		}
		else
		{
			TextLabel.Active.getTextLabel("28549");
			return;
		}
	}


	/// <summary>
	/// Reverses the panel's position tween and marks b_IsTrial before opening the shop panel. The
	/// shop type is set on SecretShop before the packet copies it, so the created panel must have
	/// set SecretShop.Active.
	/// </summary>
	public void OpenTrialShop()
	{
		gameObject.GetComponent<TweenPosition>().PlayReverse();
		b_IsTrial = true;
		if(UIPanelManager.Active)
		{
			UIPanelManager.Active.createPanel(10);
			SecretShop.Active.m_ShopType = 5;
			CXMjlmShopInfo Packet = new CXMjlmShopInfo();
			Packet.m_ShopType = SecretShop.Active.m_ShopType;
			Packet.SetHeaderData ();
			ClientDataManager.SendGamePacket (Packet);
		}
		else
		{
			Debug.Log("this panel is not exist!");
		}
	}

	//阵型
	public bool m_enterFormation = false;
	/// <summary>
	/// Marks m_enterFormation before swapping panels through UIPanelManager.
	/// </summary>
	public void ChangeFormation()
	{
		if(UIPanelManager.Active)
		{
			m_enterFormation = true;
			UIPanelManager.Active.ClosePanel(14, false, false);
			UIPanelManager.Active.OpenPanel(2, true, false);
		}
	}
	
	/// <summary>
	/// Reopens, with animation, the detail panel of the category that owns m_currTrial.
	/// </summary>
	public void RecoverFromFomation()
	{
		foreach(UIType ui in m_UITypeList)
		{
			if(ui.data.typeID ==  m_currTrial.typeID)
			{
				OpenDetail(ui);
				break;
			}
		}
	}

	/// <summary>
	/// Reopens the category marked in the player data; animation can be turned off.
	/// </summary>
	public void Recover(bool animation = true)
	{
		foreach(UIType ui in m_UITypeList)
		{
			if(ui.data.typeID == (int)ClientDataManager.CurrNewPlayerData.m_markTrialTypeID)
			{
				OpenDetail(ui, animation);
				break;
			}
		}
	}

	void ClickAddTimes(GameObject obj)
	{
		AddTimes();
	}

	/// <summary>
	/// Clamps the purchase count to the last cost entry. Example: costs [10, 20, 50] with 5
	/// purchases use index 2, so 50. The cost list must be non-empty, and the message box shows
	/// cost, purchases made and the VIP limit.
	/// </summary>
	public void AddTimes()
	{
		S_Player player = ClientDataManager.CurrNewPlayerData.m_sPlayer;
		VipInfo.VIPLevel vl = VipInfo.VipLevels[(int)player.m_vip];

		int count = m_currTrial.todayBuyTime;
		if(count >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost.Count)
		{
			count = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost.Count - 1;
		}
		int needDimond = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost[count];
		
		MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("1000005"),needDimond.ToString(),m_currTrial.todayBuyTime.ToString(),vl.buyTrialLimit.ToString()),MsgBox.MsgBoxType.ResetTrial);
	}

	public void ClickAddTili(GameObject clickObj)
	{
		AddTrialTIli();
	}

	/// <summary>
	/// Uses the cost at the current purchase count, or the last cost once the count reaches the
	/// list length. Example: three costs and four purchases show the third cost.
	/// </summary>
	public void AddTrialTIli()
	{
		if(UIPanelManager.Active)
		{
			S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			VipInfo.VIPLevel vl = VipInfo.VipLevels[(int)player.m_vip];

			if(player.m_CurrentTiLiBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count)
			{
				MsgBox.Active.SetMsgBoxNew(
					string.Format(Global.GetErrorString("1000002"),
					              new object[]{
										ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[player.m_CurrentTiLiBuyNum].ToString(),
										ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(),
										player.m_CurrentTiLiBuyNum.ToString(),
										vl.buyStaminaLimit.ToString()
									}), MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond,
									ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[player.m_CurrentTiLiBuyNum].ToString(),
									ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
			}
			else
			{
				MsgBox.Active.SetMsgBoxNew(
					string.Format(Global.GetErrorString("1000002"),
					              new object[]{
										ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count-1].ToString(),
										ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(),
										player.m_CurrentTiLiBuyNum.ToString(),
										vl.buyStaminaLimit.ToString()
									}), MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond,
									ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count-1].ToString(),
									ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
			}
		}
		else
		{
			Debug.Log("this panel is not exist!");
		}
	}
	
	/// <summary>
	/// Press down shows the tooltip for the matching slot in m_ItemList; release closes it.
	/// </summary>
	void PressRewardItem(GameObject clickObj, bool IsOver)
	{
		if(IsOver)
		{
			foreach(UIItem reward in m_ItemList)
			{
				if(reward.panel == clickObj)
				{
					ItemToolTips.Active.ShowTips(clickObj, reward.data);
					break;
				}
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}

	//回包
	public void RefreshTili()
	{
		// Same stamina text as OpenDetail, current value over the maximum for the team level.
		S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		m_Tili.text = player.m_stamina.ToString() + "/" + DataTables.GetMaxEnerty(player.m_teamLevel);
	}

	/// <summary>
	/// Matches by the first stage's category id, shows a notice and reopens the details so the
	/// attempt count is read again.
	/// </summary>
	public void RefreshTimes(int typeID)
	{
		foreach(UIType ui in m_UITypeList)
		{
			if(ui.firstData.typeID == typeID)
			{
				TextLabel.Active.SetTextLabel(Global.GetErrorString("28562"));
				OpenDetail(ui);
				break;
			}
		}
	}

	/// <summary>
	/// Reopens the details of the stage's category, which rebuilds the stage entries and reselects
	/// a stage.
	/// </summary>
	public void RefreshTrial(S_Trial trial)
	{
		foreach(UIType ui in m_UITypeList)
		{
			if(ui.firstData.typeID == trial.typeID)
			{
				OpenDetail(ui);
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds all cards first, then reopens the matching category only if the detail panel is
	/// currently visible at the origin.
	/// </summary>
	public void RefreshType(S_TrialType type)
	{
		UpdateType();

		foreach(UIType ui in m_UITypeList)
		{
			if(ui.firstData.typeID == type.typeID)
			{
				if(m_TrialDetailPanel.transform.localPosition == Vector3.zero)
				{
					OpenDetail(ui);
				}
				break;
			}
		}
	}
}
