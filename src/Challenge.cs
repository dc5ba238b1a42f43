/*
 * Runs a panel for choosing and starting trials. UpdateType builds one entry per trial type from
 * the player data, and clicking an entry calls OpenDetail, which rebuilds the list of that type's
 * trials. Choosing a trial goes through ChooseTrial to UpdateTrial, which fills the detail area
 * with the suggested formation, stamina cost and drop items. m_currTrial, the three UI lists and
 * the player's remembered trial index (m_mycurrChallengIndex) are shared across these calls.
 * BeginFight, FastSweep and AddTimes all read m_currTrial, so OpenDetail must have chosen a trial
 * before they are used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;

public class Challenge : BasePanel
{
    public UIGrid m_UITypeGrid;
    public GameObject m_TrialDetailPanel;
    public UILabel m_Title;
    public UILabel m_Times;
    public UILabel m_Tili;
    public UIButton m_TimesBtn;
    public UIButton m_TiliBtn;
	/// <summary>
	/// OpenDetail's MoveScrollBar coroutine sets this to 1 when the remembered or shown trial count
	/// is five or more.
	/// </summary>
	public UIScrollBar m_myScrollBar;
    public UIGrid m_UITrialGrid;
    /// <summary>
    /// Only ChooseTrial sets this; BeginFight, FastSweep and AddTimes read it without a null check.
    /// </summary>
    public S_Trial m_currTrial;

    //currTrial
    public UILabel m_SuggestForamtion;
    public UILabel m_CostTili;
    public Transform m_DarkBGTrans;

    /// <summary>
    /// UpdateType gives this material to types whose first trial needs a higher team level than the
    /// player has, and m_NormalIconMaterial to all others.
    /// </summary>
    public Material m_GrayIconMaterial;
    public Material m_NormalIconMaterial;

    /// <summary>
    /// UpdateType rebuilds this list, and ClickType, Recover and the Refresh methods use it to map
    /// a panel or type id back to its data.
    /// </summary>
    public List<UIType> m_UITypeList = new List<UIType>();
    /// <summary>
    /// UpdateTrial rebuilds this list on every call, and PressRewardItem searches it to find the
    /// item behind a pressed slot.
    /// </summary>
    public List<UIItem> m_ItemList = new List<UIItem>();
    /// <summary>
    /// OpenDetail rebuilds this list, and it holds only the trial entries shown, so locked trials
    /// after the first locked one are not in it.
    /// </summary>
    public List<UITrial> m_UITrialList = new List<UITrial>();

    public UILabel m_TitleLabel;
    public UILabel m_TimesLabel;
    public UILabel m_DropItemTimesLabel;
    public UILabel m_ChangeFormationLabel;
    public UILabel m_FightLabel;
    public UILabel m_FastSweepLabel;

    /// <summary>
    /// Awake sets this only when it is still null, so the first instance to wake keeps it; nothing
    /// here clears it.
    /// </summary>
    public static Challenge Active = null;

    [System.Serializable]
    public class UIItem
    {
        public GameObject panel;
        public UISprite frame;
        public UISprite bg;
        public UITexture icon;	    
        public ItemData data;
    }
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
        public UILabel name;		//difficulty
        public S_Trial data;


        public GameObject xingXingObj;
        public List<GameObject> m_starBrightList=new List<GameObject>();
        public List<GameObject> m_starDarkList=new List<GameObject>();
        
    }
	void Awake()
	{
		if(Active == null)
		{
			Active = this;
		}
        // The type grid's parent is expected to carry the scroll view; if it does not, the pivot
        // is simply left unchanged.
        UIScrollView scrollDel = m_UITypeGrid.transform.parent.GetComponent<UIScrollView>();
        if (scrollDel != null)
        {
            scrollDel.contentPivot = UIWidget.Pivot.Left;
        }
        // Assigning with = replaces any handler already on these buttons instead of adding a
        // second one.
        UIEventListener.Get(m_TimesBtn.gameObject).onClick = ClickAddTimes;
        UIEventListener.Get(m_TiliBtn.gameObject).onClick = ClickAddTili;
	}
	
    void Start()
    {
        // The static label texts are filled once from keyed strings; only counts and names change
        // afterwards.
        m_TitleLabel.text = Global.GetErrorString("28081");
        m_TimesLabel.text = Global.GetErrorString("28077");
        m_DropItemTimesLabel.text = Global.GetErrorString("28078");
        m_ChangeFormationLabel.text = Global.GetErrorString("28079");
        m_FightLabel.text = Global.GetErrorString("28080");
        m_FastSweepLabel.text = Global.GetErrorString("28550");
    }

	void Update () 
	{
	
	}

    /// <summary>
    /// Only Enter rebuilds the type list. Back leaves the entries and the detail panel as they
    /// were, so a return from another panel keeps the current view. The base call comes after the
    /// rebuild.
    /// </summary>
    public override void EnterState(PanelState state)
    {
        
        if(state==PanelState.Enter)
        {
            UpdateType();
        }
        else if(state==PanelState.Back)
        {
        }
        base.EnterState(state);

    }


    /// <summary>
    /// Fills the detail area for one trial. ChooseTrial calls it, and it should not be called on
    /// its own, because m_currTrial would then not match the detail shown.
    /// </summary>
    public void UpdateTrial(S_Trial trial)
    {
        m_SuggestForamtion.text = Global.GetString(trial.tableData.m_SuggestedFormation);
        m_CostTili.text = trial.tableData.m_TiliCost.ToString();
        m_ItemList.Clear();
        for (int i = 0; i < trial.tableData.m_ShowDropItemList.Count; ++i)
        {
            // Slots are found by position (Item0, Item1, ...), one for each listed drop id, so the
            // detail panel needs a child for every index in m_ShowDropItemList.
            string path = "Functional/DropItem/Item" + i.ToString();
            UIItem clickItem = new UIItem();
            var item = m_TrialDetailPanel.transform.FindChild(path);
            clickItem.panel = item.gameObject;
            // Assigning with = on every refresh keeps a single press handler per slot, however
            // often the trial changes.
            UIEventListener.Get(clickItem.panel).onPress = PressRewardItem;
            clickItem.frame = item.FindChild("Frame").GetComponent<UISprite>();
            clickItem.bg = item.FindChild("Bg").GetComponent<UISprite>();
            clickItem.icon = item.FindChild("Icon").GetComponent<UITexture>();
            int itemID = (int)trial.tableData.m_ShowDropItemList[i];
            ItemData data = DataTables.GetItemData(itemID);
            clickItem.data = data;
            // A slot is shown only for a known item, a positive id and index 0 to 3. With six ids,
            // slots 4 and 5 are hidden but still added to m_ItemList.
            if (data != null && i < 4 && itemID>0)
            {
                NGUITools.SetActive(clickItem.panel, true);
                clickItem.frame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality,data.m_ClassValue1,data.m_Type);
                clickItem.bg.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
                ABLoader.setItemIcon(clickItem.icon, data.m_Icon);
            }
            else
            {
                NGUITools.SetActive(clickItem.panel, false);
            }
            m_ItemList.Add(clickItem);
        }
        // Matches by reference against the entries OpenDetail built; if the trial is not among
        // them, no toggle changes.
        foreach (UITrial data in m_UITrialList)
        {
            if (data.data == trial)
            {
                data.toggle.value = true;
                break;
            }
        }
    }
    /// <summary>
    /// Shows one trial type's detail panel and rebuilds its trial list, then chooses either the
    /// remembered trial or the last unlocked one.
    /// </summary>
    public void OpenDetail(UIType uiType,bool animation=true)
    {
        
        // A type that is not open only shows its first trial's start description (when a TextLabel
        // exists) and leaves the panel untouched.
        if (uiType.status != TRIAL_STATUS.TRIAL_OPEN)
        {
            if (TextLabel.Active)
            {
                TextLabel.Active.SetTextLabel(Global.GetString(uiType.firstData.tableData.m_StartDesc));
            }
            return;
        }
        // The panel counts as hidden when it is off the origin (HideTrialDetail moves it to y
        // 2200). Only then is it snapped back and, if animation is set, scaled from zero to one
        // over 0.2 s with easeOutBack. A panel already shown is refreshed in place.
        if (m_TrialDetailPanel.transform.localPosition != Vector3.zero)
        {
            m_TrialDetailPanel.transform.localPosition = Vector3.zero;
            
            if (animation)
            {
                m_TrialDetailPanel.transform.localScale = Vector3.zero;
                Hashtable hashTable = new Hashtable();
                hashTable["scale"] = Vector3.one;
                hashTable["islocal"] = true;
                hashTable["easetype"] = iTween.EaseType.easeOutBack;
                hashTable["time"] = 0.2f;
                iTween.ScaleTo(m_TrialDetailPanel, hashTable);
            }
            
        }
        m_Title.text = Global.GetString(uiType.firstData.tableData.m_Name);
        // Shows today's runs against the limit, for example 2/5.
        m_Times.text = uiType.firstData.todayTime.ToString() + "/" + uiType.firstData.tableData.m_TimesLimit.ToString();
		S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;

		// Shows stamina against the maximum for the team level; RefreshTili writes the same
		// format.
		m_Tili.text = player.m_stamina.ToString () + "/" + DataTables.GetMaxEnerty (player.m_teamLevel).ToString ();
        // Destroy takes effect at the end of the frame, so old children are still in the grid
        // until then; the grid repositions later.
        List<Transform> all = m_UITrialGrid.GetChildList();
        foreach (Transform ch in all)
        {
            UnityEngine.Object.Destroy(ch.gameObject);
        }
        // result starts as the type's first trial and is replaced by each unlocked trial in turn,
        // so it ends on the last unlocked trial in list order.
        int resultIndex = 0;
        S_Trial result = uiType.firstData;
        m_UITrialList.Clear();
        GameObject templateObj = (GameObject)Resources.Load("UI/Trial/Trial");
        int disableCount = 0;
        foreach (S_Trial trial in uiType.data.trialDataList)
        {
            // Only the first locked trial is shown, and only if it follows unlocked ones. With
            // team level 20 and limits 10, 20, 30, 40, entries appear for 10 and 20, 30 appears
            // locked, and 40 is skipped.
            if(player.m_teamLevel < trial.tableData.m_LevelLimit && disableCount>=1)
            {
                continue;
            }
            // The index counts positions in the full trialDataList, not in the shown list. It
            // becomes the panel name, and ClickTrial parses it back.
            int index = uiType.data.trialDataList.IndexOf(trial);
            UITrial uiTrial = new UITrial();
            uiTrial.data = trial;
            uiTrial.panel = NGUITools.AddChild(m_UITrialGrid.gameObject, templateObj);
			UIEventListener.Get(uiTrial.panel).onClick += ClickTrial;
            uiTrial.toggle = uiTrial.panel.GetComponent<UIToggle>();
            uiTrial.panel.name = index.ToString();
            var enableObj = uiTrial.panel.transform.FindChild("Enable");
            var disableObj = uiTrial.panel.transform.FindChild("Disable");
            uiTrial.enableObj = enableObj.gameObject;
            uiTrial.disableObj = disableObj.gameObject;
            uiTrial.icon1 = enableObj.FindChild("Icon1").GetComponent<UISprite>();
            uiTrial.icon1Bg = enableObj.FindChild("Icon1BG").GetComponent<UISprite>();
            uiTrial.icon2 = enableObj.FindChild("Icon2").GetComponent<UISprite>();
            uiTrial.icon3 = enableObj.FindChild("Icon3").GetComponent<UISprite>();

            uiTrial.lockTips = disableObj.FindChild("LockTips").GetComponent<UILabel>();

            uiTrial.name = uiTrial.panel.transform.FindChild("Name").GetComponent<UILabel>();

            
            uiTrial.xingXingObj = uiTrial.panel.transform.FindChild("Star").gameObject;
            // Creates three bright and three dark stars at x -23, 2 and 27; each bright/dark pair
            // shares one position.
            for (int i = 0; i < 3; i++)
            {
                GameObject obj=NGUITools.AddChild(uiTrial.xingXingObj, (GameObject)Resources.Load("UI/UIControl/StarBright"));
                obj.name = "StarBright " + i;
                obj.transform.localPosition = new Vector3(-23 + 25 * i, -24, 0);
                uiTrial.m_starBrightList.Add(obj);

                GameObject obj2=  NGUITools.AddChild(uiTrial.xingXingObj, (GameObject)Resources.Load("UI/UIControl/StarDark"));
                obj2.name = "StarDark" + i;
                obj2.transform.localPosition = new Vector3(-23 + 25 * i, -24, 0);
                uiTrial.m_starDarkList.Add(obj2);
            }
            

            // An unlocked trial shows its enabled view and stars and gets tier icons from its
            // difficulty. A locked one shows its level limit followed by a keyed suffix.
            if (player.m_teamLevel >= trial.tableData.m_LevelLimit)
            {
                NGUITools.SetActive(uiTrial.enableObj, true);
                NGUITools.SetActive(uiTrial.disableObj, false);
                NGUITools.SetActive(uiTrial.xingXingObj, true);
                result = trial;
                resultIndex = index;
                RefreshIcon((int)trial.tableData.m_Difficulty, uiTrial.icon1, uiTrial.icon1Bg, uiTrial.icon2, uiTrial.icon3);
            }
            else
            {
                disableCount++;
                NGUITools.SetActive(uiTrial.enableObj, false);
                NGUITools.SetActive(uiTrial.disableObj, true);
                NGUITools.SetActive(uiTrial.xingXingObj, false);
                uiTrial.lockTips.text = trial.tableData.m_LevelLimit.ToString() + Global.GetErrorString("2000002");
            }

            // Shows the first TrialStar bright stars and hides the rest, so the code expects
            // TrialStar from 0 to 3. For example, TrialStar 2 leaves bright stars 0 and 1 active
            // and hides 2.
            for (int i = 0; i < uiTrial.data.TrialStar; i++)
            {
                uiTrial.m_starBrightList[i].SetActive(true);
            }
            for (int i = uiTrial.data.TrialStar; i < 3; i++)
            {
                uiTrial.m_starBrightList[i].SetActive(false);
            }

            uiTrial.name.text = Global.GetString(trial.tableData.m_Name);
            // RefreshLabel appends to the name, so the name must be set first, as on the line
            // above.
            RefreshLabel((int)trial.tableData.m_Difficulty, uiTrial.name);
            

            m_UITrialList.Add(uiTrial);
        }

        // A remembered index from ClickTrial takes priority over the last unlocked trial and
        // indexes this type's full trialDataList. forceRefresh makes the detail refresh even when
        // the trial is unchanged.
        if(ClientDataManager.CurrNewPlayerData.m_mycurrChallengIndex!=-1)
        {
            ChooseTrial(uiType.data.trialDataList[ClientDataManager.CurrNewPlayerData.m_mycurrChallengIndex],true);

        }
        else
        {
            ChooseTrial(result, true);
        }
        
        // The grid repositions on its next update, after the destroyed children are gone.
        m_UITrialGrid.repositionNow = true;

		StartCoroutine (MoveScrollBar());
    }


    /// <summary>
    /// Appends a Roman numeral for difficulties 1 to 9; any other value leaves the name unchanged.
    /// </summary>
    public void RefreshLabel(int diff,UILabel nameLabel)
    {
        switch(diff)
        {
            case 1:nameLabel.text += "Ⅰ";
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
    /// Picks the tier from the difficulty range: 1 to 3 bronze, 4 to 6 silver, 7 to 9 gold, and any
    /// other value gold as well.
    /// </summary>
    public void RefreshIcon(int diff,UISprite icon1,UISprite icon1Bg,UISprite icon2,UISprite icon3)
    {
        if (diff >= 1 && diff <= 3)
        {
            icon1.spriteName = "skull_bronze";
            icon1Bg.spriteName = "frame_bronze";
        }
        else if (diff >= 4 && diff <= 6)
        {
            icon1.spriteName = "skull_silver";
            icon1Bg.spriteName = "frame_silver";
        }
        else if (diff >= 7 && diff <= 9)
        {
            icon1.spriteName = "skull_gold";
            icon1Bg.spriteName = "frame_gold";
        }
        else
        {
            icon1.spriteName = "skull_gold";
            icon1Bg.spriteName = "frame_gold";
        }

        // The remainder decides how many extra icons show: 1 shows only icon1, 2 adds icon2, and 0
        // adds icon2 and icon3. For example, difficulty 5 is silver with icon2, and 9 is gold with
        // all three.
        if(diff%3==1)
        {
            NGUITools.SetActive(icon2.gameObject, false);
            NGUITools.SetActive(icon3.gameObject, false);
        }
        else if(diff%3==2)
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
	/// Waits 0.1 s so the grid reposition requested by OpenDetail runs before the scroll view is
	/// reset.
	/// </summary>
	IEnumerator MoveScrollBar()
	{
		yield return new WaitForSeconds (0.1f);
        int countorIndex = 0;
        UIScrollView scrollview = m_UITrialGrid.transform.parent.GetComponent<UIScrollView>();
        if (ClientDataManager.CurrNewPlayerData.m_mycurrChallengIndex != -1)
        {
            countorIndex = ClientDataManager.CurrNewPlayerData.m_mycurrChallengIndex;

        }
        else
        {
            // With no remembered index, the number of shown entries is used instead.
            countorIndex = m_UITrialList.Count;
        }

		// From five up, the view is reset and the scrollbar moved to the end (value 1); below five
		// it is only reset. For example, index 6 scrolls to the end, and 3 stays at the start.
		if (countorIndex >= 5)
        {
            scrollview.ResetPosition();
            m_myScrollBar.value = 1;
            


        }
        else
        {
            scrollview.ResetPosition();

        }
	}

    /// <summary>
    /// Skips the refresh when the trial is unchanged unless forced; every call in this class passes
    /// true.
    /// </summary>
    void ChooseTrial(S_Trial trial, bool forceRefresh = false)
    {
        if(forceRefresh || m_currTrial!=trial)
        {
            UpdateTrial(trial);
            m_currTrial = trial;
        }
    }

    /// <summary>
    /// Maps the clicked panel back to its UIType by reference; a click on any other object does
    /// nothing.
    /// </summary>
    public void ClickType(GameObject clickObj)
    {
        
        foreach (UIType data in m_UITypeList)
        {
            if (data.panel== clickObj)
            {
                
                OpenDetail(data,true); 
                
                break;
            }
        }
    }
    /// <summary>
    /// Besides choosing the trial, this stores it and its full-list index in the player data, so
    /// later OpenDetail and MoveScrollBar calls select it again.
    /// </summary>
    public void ClickTrial(GameObject clickObj)
    {
        foreach (UITrial data in m_UITrialList)
        {
            if (data.panel == clickObj)
            {
                ChooseTrial(data.data, true);
                ClientDataManager.CurrNewPlayerData.m_mycurrChallengdata = data.data;
                // The parse relies on OpenDetail having named the panel after its index.
                ClientDataManager.CurrNewPlayerData.m_mycurrChallengIndex = int.Parse(clickObj.name);
                break;
            }
        }
    }
    /// <summary>
    /// Rebuilds the type list from the player's sorted trial types. Types with an id below 10000
    /// and types whose status is NOT_EXIST get no entry.
    /// </summary>
    public void UpdateType()
    {
        List<Transform> all = m_UITypeGrid.GetChildList();
        foreach (Transform ch in all)
        {
            UnityEngine.Object.Destroy(ch.gameObject);
        }

        S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // Sorting first makes entry order follow SortTypeTrial; the index in the panel name is
        // taken from the sorted list.
        ClientDataManager.CurrNewPlayerData.SortTypeTrial();
        m_UITypeList.Clear();
        GameObject templateObj = (GameObject)Resources.Load("UI/Challenge/ChallengeType");

        foreach (S_TrialType trialType in ClientDataManager.CurrNewPlayerData.m_sAllTrail)
        {
            int index = ClientDataManager.CurrNewPlayerData.m_sAllTrail.IndexOf(trialType);
            TRIAL_STATUS status = ClientDataManager.CurrNewPlayerData.GetTypeStatus(trialType);
            if (trialType.typeID < 10000)
                continue;
            if(status==TRIAL_STATUS.NOT_EXIST)
            {
                continue;
            }
            UIType uitype = new UIType();
            uitype.data = trialType;
            uitype.firstData = ClientDataManager.CurrNewPlayerData.GetFirstTrialData(trialType);
            uitype.panel = NGUITools.AddChild(m_UITypeGrid.gameObject, templateObj);
            uitype.panel.name = "TrialType" + index;
            uitype.status = status;
            UIEventListener.Get(uitype.panel).onClick = ClickType;
            uitype.icon = uitype.panel.transform.FindChild("Icon").GetComponent<UITexture>();
            uitype.icon.mainTexture = Resources.Load("TrialTypeIcon/" + uitype.firstData.tableData.m_Pic, typeof(Texture)) as Texture;
            uitype.name = uitype.panel.transform.FindChild("Name").GetComponent<UILabel>();
            uitype.name.text = Global.GetString(uitype.firstData.tableData.m_Name);


            // A type locked by level is greyed and shows its required level in the openlvl label.
            // Its collider is disabled, so clicks never reach ClickType. Unlocked types leave
            // openlvl as the template has it.
            if (uitype.firstData.tableData.m_LevelLimit > player.m_teamLevel)
            {
                uitype.icon.material = m_GrayIconMaterial;
                uitype.panel.transform.FindChild("openlvl").GetComponent<UILabel>().gameObject.SetActive(true);
                uitype.panel.transform.FindChild("openlvl").GetComponent<UILabel>().text = string.Format(Global.GetErrorString("278627"), uitype.firstData.tableData.m_LevelLimit);
                uitype.panel.GetComponent<BoxCollider>().enabled = false;

            }
            else
            {
                uitype.icon.material = m_NormalIconMaterial;
            }
            m_UITypeList.Add(uitype);
        }

        m_UITypeGrid.repositionNow = true;
        // Starts a coroutine that pins the scroll view to the left one frame later, after the grid
        // has repositioned.
        StartCoroutine(delayedReposition(m_UITypeGrid));
    }

    /// <summary>
    /// Waits for the end of the frame, then sets the grid's scroll view to its left pivot; nothing
    /// happens without a scroll view.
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
    /// Hides the panel by moving it rather than deactivating it. OpenDetail and RefreshType rely on
    /// this, since they treat a panel at the origin as shown.
    /// </summary>
    public void HideTrialDetail()
    {
        m_TrialDetailPanel.transform.localPosition = new Vector3(0, 2200, 0);

    }

    /// <summary>
    /// Checks the level limit again before sending; when the player is below it, only the limit and
    /// a keyed suffix are shown.
    /// </summary>
    public void BeginFight()
    {
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < m_currTrial.tableData.m_LevelLimit)
        {
            string stringShow = m_currTrial.tableData.m_LevelLimit.ToString() + Global.GetErrorString("2000002");
            TextLabel.Active.SetTextLabel(stringShow);
            return;
        }

        // The packet names the trial and type; role ids and header are filled before the manager
        // sends it.
        CXTrialFight packet = new CXTrialFight();
        packet.m_TrialID = m_currTrial.trialID;
        packet.m_TypeID = m_currTrial.typeID;
        packet.FillRoleObjID();

        packet.SetHeaderData();
        ClientDataManager.NetManager.SendGamePacket(packet);
        
    }

    /// <summary>
    /// Set to true when the formation panel opens; nothing in this class reads it.
    /// </summary>
    public bool m_enterFormation=false;
    /// <summary>
    /// Swaps the TrialLineup panel for the Formation panel; nothing happens when no panel manager
    /// is active.
    /// </summary>
    public void ChangeFormation()
    {
        if (UIPanelManager.Active)
        {
            m_enterFormation = true;
            UIPanelManager.Active.ClosePanel(System.Convert.ToInt32(PanelValue.TrialLineup));
            UIPanelManager.Active.OpenPanel(System.Convert.ToInt32(PanelValue.Formation));
        }
    }

    /// <summary>
    /// Reopens the detail for m_currTrial's type, matched by type id, so its trial list is rebuilt
    /// with the remembered selection.
    /// </summary>
    public void RecoverFromFomation()
    {
        foreach (UIType data in m_UITypeList)
        {
            if (data.data.typeID == m_currTrial.typeID)
            {

                OpenDetail(data,true);

                break;
            }
        }
    }

    /// <summary>
    /// Reopens the detail for the type id marked in the player data, with optional animation.
    /// </summary>
    public void Recover(bool animation=true)
    {
        foreach (UIType data in m_UITypeList)
        {
            if (data.data.typeID == (int)ClientDataManager.CurrNewPlayerData.m_markTrialTypeID)
            {
                OpenDetail(data,animation);
                
                break;
            }
        }
    }

    void ClickAddTimes(GameObject clickObj)
    {
        AddTimes();
    }

    /// <summary>
    /// Only opens a confirmation box showing the reset price, today's purchases and the VIP limit;
    /// no packet is sent here.
    /// </summary>
    public void AddTimes()
    {
        S_Player player = ClientDataManager.CurrNewPlayerData.m_sPlayer;
        // The VIP level is used directly as an index into VipLevels.
        VipInfo.VIPLevel myvip = VipInfo.VipLevels[(int)player.m_vip];

        int count = m_currTrial.todayBuyTime;

        // The price index is capped at the last entry. For example, with costs 10, 20, 50 and
        // todayBuyTime 5, the index becomes 2 and the price 50.
        if (count >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost.Count - 1)
        {
            count = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost.Count - 1;
        }

        int num = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost[count];

        MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("1000005"), num.ToString(), m_currTrial.todayBuyTime.ToString(), myvip.buyTrialLimit.ToString()), MsgBox.MsgBoxType.ResetTrial);
    }

    public void ClickAddTili(GameObject clickObj)
    {
        AddChallengeTili();
    }

    /// <summary>
    /// Opens the stamina purchase box. The price is m_BuyTiliCost at the player's purchase count
    /// while inside the list, otherwise its last entry; for example, costs 50, 100, 200 after four
    /// purchases give 200.
    /// </summary>
    public void AddChallengeTili()
    {
        if (UIPanelManager.Active)
        {
            S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            VipInfo.VIPLevel myvip = VipInfo.VipLevels[(int)player.m_vip];

            if (player.m_CurrentTiLiBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count)
            {
                // Formats price, amount, purchases so far and VIP limit into the text; price and
                // amount are also passed separately with the diamond cost type.
                MsgBox.Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000002"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[player.m_CurrentTiLiBuyNum].ToString(),
                       ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(), player.m_CurrentTiLiBuyNum.ToString(), myvip.buyStaminaLimit.ToString()), MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[player.m_CurrentTiLiBuyNum].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
            }
            else
            {
                MsgBox.Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000002"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1].ToString(),
                       ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(), player.m_CurrentTiLiBuyNum.ToString(), myvip.buyStaminaLimit.ToString()), MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond, 
                       ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
            }
            
        }
        else
        {
            Debug.Log("this panel is not exist!");
        }
    }
    
    /// <summary>
    /// On press shows the tooltip for the slot's item data; on release closes it.
    /// </summary>
    void PressRewardItem(GameObject clickObj, bool IsOver)
    {
        if (IsOver)
        {
            int i = -1;
            foreach (UIItem data in m_ItemList)
            {
                if (data.panel == clickObj)
                {
                    ItemToolTips.Active.ShowTips(clickObj, data.data);
                    break;
                }
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }


    /// <summary>
    /// Rewrites the stamina label in the same current/max format that OpenDetail uses.
    /// </summary>
    public void RefreshTili()
    {
        S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        m_Tili.text = player.m_stamina.ToString() + "/" + DataTables.GetMaxEnerty(player.m_teamLevel).ToString(); 
        
    }

    /// <summary>
    /// Only shows a keyed message when any listed type matches the id; no labels are changed.
    /// </summary>
    public void RefreshTimes(int typeID)
    {
        foreach(UIType data in m_UITypeList)
        {
            if(data.firstData.typeID==typeID)
            {
                TextLabel.Active.SetTextLabel(Global.GetErrorString("28562"));
                break;
            }
        }
    }
	/// <summary>
	/// Reopens the detail for the trial's type, which rebuilds the trial list and restores the
	/// selection.
	/// </summary>
	public void RefreshTrial(S_Trial trial)
	{
        foreach (UIType data in m_UITypeList)
        {
            if (data.firstData.typeID == trial.typeID)
            {
                OpenDetail(data, true);
                break;
            }
        }
	}

	/// <summary>
	/// Rebuilds all type entries first, so earlier UIType references no longer point at live
	/// panels. The detail is reopened only if it was shown at the origin.
	/// </summary>
	public void RefreshType(S_TrialType type)
	{
            UpdateType(); 
            foreach (UIType data in m_UITypeList)
            {
                if (data.firstData.typeID == type.typeID)
                {
                    if (m_TrialDetailPanel.transform.localPosition == Vector3.zero)
                    {
                        OpenDetail(data, true);
                    }
                    break;
                }
            }

	}
    

    /// <summary>
    /// Sweeps only when the level limit is met, Global.LevelAndVip passes for the auto-sweep team
    /// and VIP levels, and the trial already has three stars.
    /// </summary>
    public void FastSweep()
    {
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < m_currTrial.tableData.m_LevelLimit)
        {
            string stringShow = m_currTrial.tableData.m_LevelLimit.ToString() + Global.GetErrorString("2000002");
            TextLabel.Active.SetTextLabel(stringShow);
            return;
        }

        if (!Global.LevelAndVip(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TrialAutoTeamLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TrialAutoVipLevel))
        {
            return;
        }

        if (m_currTrial.TrialStar >=3)
        {
            CXTrialAutoResult packet = new CXTrialAutoResult();
            packet.m_TrialID = m_currTrial.trialID;
            packet.m_TypeID = m_currTrial.typeID;
            // The packet always reports three stars, which the check above guarantees the trial
            // has.
            packet.m_Star = 3;
            packet.FillRoleObjID();
            packet.SetHeaderData();
            ClientDataManager.SendGamePacket(packet);
            
        }
        else
        {
            TextLabel.Active.getTextLabel("28549");
            return;
        }
        
    }


}
