using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using static ClientDefine;
using UnityEngine;

public class UIMainCity : MonoBehaviour
{
    /// <summary>
    /// Buttons whose GameObject names have the form "MenuItem N"; Awake routes each one to
    /// MenuBtnClick, which parses N from the name to choose what to open, so renaming one of these
    /// objects changes or breaks its action.
    /// </summary>
    public List<GameObject> m_BottomBtnList;
    /// <summary>
    /// Bottom-bar tweens: ShowButtonList activates them and plays them forward, and HideButtonList
    /// plays them in reverse after adding a one-shot callback that deactivates each object when its
    /// reverse tween finishes.
    /// </summary>
    public TweenPosition[] Btns;
    public GameObject m_Fold;
    /// <summary>
    /// Menu tweens toggled together by FoldBtnClick. When the first-charge reward is already taken,
    /// unfolding hides element 11, so that path needs at least 12 entries here.
    /// </summary>
    public TweenPosition[] m_TweenPos;
    /// <summary>
    /// Rotation tweens that FoldBtnClick toggles with their own StateR flag, separate from the
    /// position tweens.
    /// </summary>
    public TweenRotation[] m_TweenRot;
    public UILabel m_TeamName;
    public UILabel m_TeamLevel;
    public UIProgressBar m_TeamExp;
    public UILabel m_FightValue;
    public UILabel m_GoldNum;
    public UILabel m_DiamondNum;
    public UILabel m_StaminaNum;
    /// <summary>
    /// Shows DataTables.GetMaxEnerty for the current team level, set in UpdateTeamData.
    /// </summary>
    public UILabel m_MaxTiliLabel;
    /// <summary>
    /// ResIconClick tells the three resource buttons apart by comparing the clicked object against
    /// these references, so each must point at the object that owns its listener.
    /// </summary>
    public GameObject m_GoldButton;
    public GameObject m_DiamondButton;
    public GameObject m_StaminuaButton;
    public GameObject m_VipObj;
    public UILabel m_VipLevel;
    public UILabel m_FightValueLabel;
    public GameObject fluoduo;
    public GameObject ChatBtn;
    public TweenPosition ChatShow;
    public TweenPosition ChatIcon;
    public GameObject ChatMessageMeau;
    public GameObject ChatBackGround;
    public TweenPosition ChatRecord;
    public GameObject TargetHeadIcon;
    public GameObject HeadIcon;
    public GameObject OnLinerewardsIcon;
    public UITexture activityTex;
    public GameObject m_NewActivity;
    public GameObject m_Countdown;
    public GameObject m_redIcon;
    public GameObject m_Ranklist;
    public GameObject m_TempleRed;
    public GameObject m_ActivityObj;
    public GameObject m_FaceBook;
    public GameObject m_AddressBook;
    public GameObject m_CrossServerBtn;
    public GameObject m_TurnBtn;
    /// <summary>
    /// Start fills each menu label from Global.GetErrorString with a fixed key; there is no label
    /// numbered 6 in this set.
    /// </summary>
    public UILabel m_MenuItemLabel0;
    public UILabel m_MenuItemLabel1;
    public UILabel m_MenuItemLabel2;
    public UILabel m_MenuItemLabel3;
    public UILabel m_MenuItemLabel4;
    public UILabel m_MenuItemLabel5;
    public UILabel m_MenuItemLabel7;
    public UILabel m_MenuItemLabel8;
    public UILabel m_MenuItemLabel9;
    public UILabel m_MenuItemLabel10;
    public UILabel m_MenuItemLabel11;
    public UILabel m_CountdownLabel;
    public UILabel m_RankLabel;
    public UILabel m_ActivityLabel;
    public UILabel m_TurnLabel;
    public UILabel m_CrossServer;
    /// <summary>
    /// Shown and hidden through the sprite's enabled flag (see checkVipRedPoint), not by
    /// deactivating its GameObject.
    /// </summary>
    public UISprite m_VipRedPoint;
    /// <summary>
    /// Serialized with an empty default so an unassigned Inspector field still yields an empty
    /// list.
    /// </summary>
    public List<GameObject> m_PromoteObj = new List<GameObject>();
    /// <summary>
    /// Walk targets indexed by a quest's target, accept or complete NPC index; Awake replaces
    /// element 0 with a scene object found by path, so the list needs at least one entry.
    /// </summary>
    public List<UIMainCity.NPCTalk> m_NPCTalk = new List<UIMainCity.NPCTalk>();

    /// <summary>
    /// Only the first Awake assigns this, and nothing in this class resets it, so a second instance
    /// leaves it pointing at the first one.
    /// </summary>
    public static UIMainCity Active = null;

    void Awake()
    {
        if (Active == null)
            Active = this;
        
		// Every bottom menu button shares MenuBtnClick; the handler works out which button fired
		// from the button's name.
		int count =  this.m_BottomBtnList.Count;
	    for (int i = 0;i < count;i ++)
	    {
		    GameObject go = this.m_BottomBtnList[i];
		    UIEventListener.Get(go).onClick = MenuBtnClick;
	    }
        // Looks up the per-server config by the player's server ID; when its m_HideRankingButton
        // is 1 the ranking button is faded to alpha 0, and because Start only attaches
        // OnRankListClick when alpha is exactly 1, a hidden button also gets no click handler.
        ServerConfig currServerConfig = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);
        if (currServerConfig!=null && currServerConfig.m_HideRankingButton == 1 && m_Ranklist != null)
        {
            m_Ranklist.GetComponent<UIWidget>().alpha = 0;
        }

        // The m_FaceBook button is faded out when Launcher.openSocial is false, but Start still
        // attaches ShowFaceBook to it whatever its alpha.
        if (!Launcher.openSocial() && m_FaceBook != null)
        {
            m_FaceBook.GetComponent<UIWidget>().alpha = 0;
        }

        // The fold, gold, diamond and stamina buttons are wired here in Awake, ahead of the other
        // handlers that Start attaches.
        UIEventListener.Get(m_Fold).onClick = FoldBtnClick;
        UIEventListener.Get(m_GoldButton).onClick = ResIconClick;
        UIEventListener.Get(m_DiamondButton).onClick = ResIconClick;
        UIEventListener.Get(m_StaminuaButton).onClick = ResIconClick;

        // Registers this HUD object with the scene controller so MainCityScene can reach it.
        MainCityScene.Active.MainCityUI = this.gameObject;
        // Slot 0 of m_NPCTalk is always the scene's "BatteleEnterPos" object found by absolute
        // path; Press and TargetHeadIconClick compare NPC object names against that name to set
        // IsBook.
        m_NPCTalk[0].NPCObj = GameObject.Find("/MaincityElements/BatteleEnterPos");
    }

	/// <summary>
	/// True means the next FoldBtnClick plays the position tweens forward; false means it plays
	/// them in reverse. StateR does the same for the rotation tweens.
	/// </summary>
	private bool StateP = true;
	private bool StateR = true;
    /// <summary>
    /// EventDelegate.Add with oneShot true removes the callback after it fires once, so each
    /// HideButtonList call adds exactly one deactivation per tween, triggered when that reverse
    /// play finishes.
    /// </summary>
    void SetButtonCallback(TweenPosition obj)
    {
        EventDelegate.Add(obj.onFinished, () =>
        {
            obj.gameObject.SetActive(false);
        }, true);
    }

    void Start()
    {
        // Each label text is read from the string table by a fixed key, so changing a key here
        // changes which string appears.
        m_MenuItemLabel0.text = Global.GetErrorString("28174");
        m_MenuItemLabel1.text = Global.GetErrorString("28175");
        m_MenuItemLabel2.text = Global.GetErrorString("28181");
        m_MenuItemLabel3.text = Global.GetErrorString("28176");
        m_MenuItemLabel4.text = Global.GetErrorString("28179");
		m_MenuItemLabel5.text = Global.GetErrorString("28182");
        m_MenuItemLabel7.text = Global.GetErrorString("28178");
        m_MenuItemLabel8.text = Global.GetErrorString("28180");
        m_MenuItemLabel9.text = Global.GetErrorString("28556");
        m_MenuItemLabel10.text = Global.GetErrorString("28183");
        m_FightValueLabel.text = Global.GetErrorString("28100");
        m_MenuItemLabel11.text = Global.GetErrorString("28217");
        m_CountdownLabel.text = Global.GetErrorString("3000040");//在线奖励
        m_RankLabel.text = Global.GetErrorString("28342");
        m_ActivityLabel.text = Global.GetErrorString("28184");
        m_CrossServer.text = Global.GetErrorString("28673");
        m_TurnLabel.text = Global.GetErrorString("28741");
		

        UIEventListener.Get(EnterGMButton).onClick = EnterGMButtonClick;
        UIEventListener.Get(GMButton).onClick = GMButtonClick;
        UIEventListener.Get(GMBack).onClick = GMBackClick;
        
        UIEventListener.Get(ChatBtn).onClick = ChatBtnClick;

        UIEventListener.Get(TargetHeadIcon).onClick = TargetHeadIconClick;
         UIEventListener.Get(m_NewActivity).onClick = NewActivityClick;
         UIEventListener.Get(m_Countdown).onClick = CountdownClick;

         UIEventListener.Get(m_ActivityObj).onClick = ShowActivity;
         UIEventListener.Get(m_FaceBook).onClick = ShowFaceBook;
         UIEventListener.Get(m_AddressBook).onClick = ShowAddressBook;
         UIEventListener.Get(m_CrossServerBtn).onClick = ShowCrossCompetition;
         UIEventListener.Get(m_TurnBtn).onClick = ShowTurn;

        // The alpha check pairs with Awake: a ranking button faded to 0 for this server gets no
        // click handler at all.
        if (m_Ranklist.GetComponent<UIWidget>().alpha == 1)
        {
            UIEventListener.Get(m_Ranklist).onClick = OnRankListClick;
        }
        
		// The press handler is added with += so it stacks onto whatever onPress already holds
		// rather than replacing it.
		UIEventListener Event = UIEventListener.Get(TargetHeadIcon);
        Event.onPress += Press;
		
        UIEventListener.Get(HeadIcon).onClick = TeamInfoClick;
        UIEventListener.Get(TeamInfoAndSystem).onClick = TeamInfoAndSystemClick;
        UIEventListener.Get(m_EquipClose).onClick = CloseEquipMenu;

        // Shows the GM entry button only when Launcher.openGM returns true.
        EnterGMButton.SetActive(Launcher.openGM());

		// Initial refresh pass: team data first, then each icon check, so every red dot matches
		// the player data at scene start.
		UpdateTeamData();
		CheckActivitiesNewIcon();
        CheckMissionNewIcon();
        checkNewAchievementIcon();
        checkNewMailIcon();
        checkFreeChestIcon();
        checkFaceBookNewIcon();
        // The server's red-point counter is turned into a bool: any value above 0 shows the
        // cross-server dot.
        CheckCrossWarRedPoint(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_CrossWarRedPoint>0?true:false);
        
		// Both coroutines are started on Utility.CoroutineContainer rather than on this component.
		Utility.CoroutineContainer.StartCoroutine(tutorialStartCoroutine());
		// loadPanels has no yield before Instantiate, so the panel-manager prefab is created
		// during this StartCoroutine call, before the next line runs.
		Utility.CoroutineContainer.StartCoroutine(loadPanels());

        // Hides the panel manager's GameObject right after the prefab is created; later menu
        // clicks go through UIPanelManager.Active.OpenPanel.
        UIPanelManager.Active.gameObject.SetActive(false);
		
		// Cleared first so the checks below re-add the keys of the groups they evaluate.
		m_CheckRecordList.Clear();
		// The growth checks are chained on NewEquipIcon: once one of them lights the icon through
		// DecideRedShow, the ones after it are skipped, so their m_ShowRedDic entries keep their
		// earlier values or stay missing.
		if(!NewEquipIcon.activeSelf)
        CheckEquipStrengthenRed();
		if (NewEquipIcon != null)
		{
			CheckEquipRed();
		}
		if (!NewEquipIcon.activeSelf)
		CheckGemRed();
		if (!NewEquipIcon.activeSelf)
		{
			CheckPromoteRed();
		}
		if (!NewEquipIcon.activeSelf)
		CheckSkillRed();
		if (!NewEquipIcon.activeSelf)
		CheckTalentRed();
        if (UIPanelManager.Active != null)
            UIPanelManager.Active.ShowRedPoint();
	    // Starts the delayed three-second check that decides whether the click prompt should
	    // appear.
	    CheckFinger();

        // The chat dot mirrors the stored m_ChatRedPoint flag; HideButtonList applies the same
        // flag again.
        chatRedPoint.SetActive(ClientDataManager.CurrNewPlayerData.m_ChatRedPoint);
        
		CheckTempleRed();
		updateRedPacketRed();
        ShowNewActivity();
        ShowChatMsg();
		// Loads a fixed default portrait into the target head; UpdataMissionIcon replaces it on
		// the next frame if a main quest is active.
		ABLoader.setPortrait(m_Headmonster, "UI/UITexture/HeadIcon/3000003");
		m_TargetNameLabel.text = Global.GetString(60012);

        UpdateVipState();

        // ClientDefine.m_IsOpen of 1 shows the turn button and 0 hides it by alpha; any other
        // value leaves the alpha as authored.
        if (ClientDefine.m_IsOpen == 1)
            m_TurnBtn.GetComponent<UIWidget>().alpha = 1f;
        else if (ClientDefine.m_IsOpen == 0)
            m_TurnBtn.GetComponent<UIWidget>().alpha = 0;

        // Resets the global time scale to UIMountain.m_GameBaseSpeed when the city UI starts.
        Time.timeScale = UIMountain.m_GameBaseSpeed;
    }
    /// <summary>
    /// Shows m_NewActivity only when the new-activity data exists, its m_Num is above 0 and the
    /// player's team level is at least m_ActivityPointLevel; the first time it is shown outside a
    /// tutorial it clears m_IsFirstNewActivity and refreshes the newActivity UI once.
    /// </summary>
    void ShowNewActivity()
    {

        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (ClientDataManager.CurrNewPlayerData.m_AllNewActivity != null)
        {
            // For example, with m_ActivityPointLevel 20, a level-19 team keeps the button hidden
            // even when activities exist.
            if (ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_Num > 0 && ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityPointLevel <= player.m_teamLevel)
            {
                m_NewActivity.SetActive(true);
                if (!TutorialManager.isActive)
                {
                    // The first-time flag lives on the shared player data, so the automatic
                    // RefreshUI happens once per value of that flag, not once per call.
                    if (ClientDataManager.CurrNewPlayerData.m_IsFirstNewActivity)
                    {
                        ClientDataManager.CurrNewPlayerData.m_IsFirstNewActivity = false;
                        newActivity.Active.RefreshUI();
                    }
                }
            }
            else
            {
                m_NewActivity.SetActive(false);
            }
        }
        else
        {
            m_NewActivity.SetActive(false);
        }
    }

	/// <summary>
	/// NGUI press callback on the target head: the bool is true on press and false on release. It
	/// only acts when some main quest (type 0) has status 2, and that quest's target data drives
	/// the tooltip and the walk.
	/// </summary>
	void Press(GameObject Obj,bool IsOver)
	{
		// Holds the last looked-up row; after the break it is the first main quest with status 2,
		// which the code below uses.
		QuestData quest = null;
        bool isHave = false;
		for(int i =0;i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count;i ++)
		{
			quest = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
			if(quest != null)
			{
				if(quest.m_Type == 0)
				{
					if(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 2)
					{
						isHave = true;
						break;
					}
				}
			}
		}
		// With no main quest at status 2, a press does nothing, so no tooltip appears and no walk
		// starts.
		if(!isHave)
		{
			return;
		}
		// On press the actor state is reset and the tooltip shows the quest's target text anchored
		// to the pressed object.
		if(IsOver)
		{
			if(MainCityScene.Active.MainActor != null)
			{
				MainCityScene.Active.MainActor.SetActorState();
			}
			DesTips.Active.ShowDesTips(Obj,Global.GetString(quest.m_QusetTargetExplain));
		}
		else
		{						
			// On release the tooltip closes, the scene's NPC index is set to the quest target, and
			// the actor walks to the m_NPCTalk entry at that index.
			DesTips.Active.Close();
			MainCityScene.Active.m_NpcIndex = quest.m_TargetIndex;
			// IsBook is set true when the target is the slot-0 object that Awake filled in;
			// nothing in this class sets it back to false.
			if(m_NPCTalk[quest.m_TargetIndex]!=null)
			{
				if(m_NPCTalk[quest.m_TargetIndex].NPCObj.name == "BatteleEnterPos")
				{
					IsBook = true;
				}
			}
			MainCityScene.Active.MissionMove( m_NPCTalk[quest.m_TargetIndex].NPCObj);
			m_TargetNameLabel.text = Global.GetString(quest.m_TargetName);
		}
	}

    /// <summary>
    /// Picks the arena panel-manager prefab when the loaded scene's name contains "DJC" and the
    /// normal one otherwise, then creates it at the origin from Resources; a missing prefab is
    /// skipped without error.
    /// </summary>
    IEnumerator loadPanels()
    {
        string targetPanelName = Application.loadedLevelName.Contains("DJC") ? "UI Root Arena PanelManager (3D)" : ("UI Root PanelManager (3D)");

        GameObject prefab = Resources.Load<GameObject>(string.Format("UI/UIRoot/{0}", targetPanelName));
        if (prefab != null)
            Instantiate(prefab, Vector3.zero, Quaternion.identity);
        yield break;
    }

    /// <summary>
    /// Waits half a second, then asks TutorialManager to show each step in the listed order; the
    /// list order is the order the requests are made.
    /// </summary>
    IEnumerator tutorialStartCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        TutorialManager.showStep(200);
		TutorialManager.showStep(215);
		TutorialManager.showStep(201);
        TutorialManager.showStep(300);
        TutorialManager.showStep(304);
        TutorialManager.showStep(307);
        TutorialManager.showStep(308);
        TutorialManager.showStep(315);
        TutorialManager.showStep(316);
        TutorialManager.showStep(317);
        TutorialManager.showStep(500);
        TutorialManager.showStep(600);
        TutorialManager.showStep(605);
        TutorialManager.showStep(700);
        TutorialManager.showStep(710);
        TutorialManager.showStep(800);
        TutorialManager.showStep(805);
        TutorialManager.showStep(900);
		TutorialManager.showStep(1000);
        TutorialManager.showStep(1050);
		TutorialManager.showStep(1180);
		TutorialManager.showStep(1200);
		TutorialManager.showStep(1201);
		TutorialManager.showStep(1170);
		
    }

    /// <summary>
    /// Per-frame work: quest target portrait, team-info close timer, online-reward countdown,
    /// social red dot and the address-book hint.
    /// </summary>
    void Update()
    {
        UpdataMissionIcon();
        UpdateTeamInfo();
        CountDownTime();
        updateSocialDelegationRed();
        m_addressBookNewIcon.SetActive(CheckAddressBookNewHint());
    }

    /// <summary>
    /// Refreshes the team header from PlayerInfo; any call after a change to gold, level or VIP
    /// brings the labels up to date.
    /// </summary>
    public void UpdateTeamData()
    {
        ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;

        // The max-energy label is read from the team level before the null check below.
        m_MaxTiliLabel.text = DataTables.GetMaxEnerty(playerInfo.m_teamLevel).ToString();

        if (playerInfo != null)
        {
            // VIP 0 hides the VIP badge; any positive level shows it with the number.
            if (playerInfo.m_vip > 0)
            {
                m_VipObj.SetActive(true);
                m_VipLevel.text = playerInfo.m_vip.ToString();

                
            }
            else
            {
                m_VipObj.SetActive(false);
            }


            m_TeamName.text = playerInfo.m_charName;
            m_TeamLevel.text = playerInfo.m_teamLevel.ToString();
            // The experience bar is current experience over the level's threshold, for example 450
            // / 1000 gives 0.45.
            float currLevellimit = DataTables.GetTeamLevelData(playerInfo.m_teamLevel);
            m_TeamExp.value = playerInfo.m_teamExp / currLevellimit;

            m_FightValue.text = ClientDataManager.CurrNewPlayerData.GetFightValue().ToString();

            // Values above 999999 are shown as whole units of 10000 with a "W" suffix, truncated:
            // 1234567 gold becomes "123W", while 999999 is still shown in full.
            if (playerInfo.m_gold > 999999)
            {
                // Gold is divided first and then cast to int; diamonds and stamina below use
                // integer division directly.
                int k = (int)(playerInfo.m_gold / 10000);
                m_GoldNum.text = k.ToString() + "W";
            }
            else
                m_GoldNum.text = playerInfo.m_gold.ToString();

            if (playerInfo.m_Diamond > 999999)
            {
                int k = playerInfo.m_Diamond / 10000;
                m_DiamondNum.text = k.ToString() + "W";
            }
            else
                m_DiamondNum.text = playerInfo.m_Diamond.ToString();

            if (playerInfo.m_stamina > 999999)
            {
                int k = playerInfo.m_stamina / 10000;
                m_StaminaNum.text = k.ToString() + "W";
            }
            else
                m_StaminaNum.text = playerInfo.m_stamina.ToString();
        }

        // Portrait comes from the role whose table ID matches m_HeaderTabID; when there is no such
        // role the portrait and m_refreshTeamData are left unchanged.
        ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(playerInfo.m_HeaderTabID);
        
        if( role != null )
        {
            ABLoader.setPortrait(m_Headhero, role.m_data.m_HeadIcon);
            m_refreshTeamData = true;
        }
    }
	
	/// <summary>
	/// Deactivates every menu item whose tween was last played Forward, so items moved away by
	/// folding do not stay active.
	/// </summary>
	public void MenuItemHideTweenOver()
	{
		int count = m_TweenPos.Length;
		for (int i = 0;i < count;++ i)
		{
			if (m_TweenPos[i].direction == AnimationOrTween.Direction.Forward)
			{
				NGUITools.SetActive(m_TweenPos[i].gameObject,false);
			}
		}
	}

	/// <summary>
	/// Toggles the menu between folded and unfolded by playing every position and rotation tween
	/// forward or in reverse; each tween is enabled first so PlayForward runs even if the component
	/// was disabled.
	/// </summary>
	void FoldBtnClick(GameObject button)
	{
		if (StateP)
		{
			for (int i = 0; i < m_TweenPos.Length; i++)
			{
                m_TweenPos[i].GetComponent<TweenPosition>().enabled = true;
				m_TweenPos[i].PlayForward();
			}
			StateP = false;
		}
		else
		{

			// Unfolding reactivates only the items whose tween start is not Vector3.zero before
			// reversing; items whose start is zero are not reactivated here.
			for (int i = 0; i < m_TweenPos.Length; i++)
			{
				if (m_TweenPos[i].from != Vector3.zero)
				{
					NGUITools.SetActive(m_TweenPos[i].gameObject, true);
				}
				
				m_TweenPos[i].PlayReverse();
			}
			StateP = true;

			// After unfolding, the item at index 11 is hidden again when the first-charge status
			// is Taken.
			S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			if(playerInfo.firstCharge==FirstChargeStatus.Taken){
				NGUITools.SetActive(m_TweenPos[11].gameObject, false);
			}
		}
		// Rotation state is tracked in StateR, separately from StateP, so the two sets flip on
		// every click independently of each other.
		if (StateR)
		{
			for (int i = 0; i < m_TweenRot.Length; i++)
			{
                m_TweenRot[i].GetComponent<TweenRotation>().enabled = true;
				m_TweenRot[i].PlayForward();
			}
			StateR = false;
		}
		else
		{

			for (int i = 0; i < m_TweenRot.Length; i++)
			{
				NGUITools.SetActive(m_TweenRot[i].gameObject, true);
				m_TweenRot[i].PlayReverse();
			}
			StateR = true;
		}
	}

	/// <summary>
	/// Shared handler for the bottom menu: it completes several tutorial steps, reads the button
	/// number from its name and either opens a special view or asks UIPanelManager to open the
	/// panel with that number.
	/// </summary>
	void MenuBtnClick(GameObject button)
	{
		// Marks these tutorial steps finished on any menu click, whichever button it was.
		TutorialManager.finishStep(300);
		TutorialManager.finishStep(500);
		TutorialManager.finishStep(600);
		TutorialManager.finishStep(800);
		TutorialManager.finishStep(900);
		TutorialManager.finishStep(1000);
		TutorialManager.finishStep(1180);

		// "MenuItem 7" gives 7; a name that does not match this pattern makes int.Parse throw.
		int Index = int.Parse(button.name.Replace("MenuItem ", string.Empty));
		DataTables.BagHeroData();

        // Index 3 returns early when Global.LevelAndPass returns true for the guild level and
        // pass; otherwise it falls through to the generic OpenPanel path.
        if (Index == 3 && Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildPass))
        {
            return;
        }

        // Index 5 is gated the same way by the treasure-box level and pass, and otherwise opens
        // the shop object and hands the main camera to ShopPanel instead of using a panel.
        if (Index == 5)
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxPass))
            {
                return;
            }

            MainCityScene.Active.setShopObjActive(true);
            ShopPanel.instance.openGate();
            ShopPanel.instance.deactivateMainCamera(Camera.main);
            return;
        }

        // Index 9 opens panel 21 with false as the third argument, unlike the generic path below,
        // and hides the bar only when the panel opens.
        if (Index == 9)
        {
            if (UIPanelManager.Active.OpenPanel(21, true, false))
            {
                HideButtonList();
            }
            
            return;
        }
		if(Index == 10)
		{
			VIPPanel.ShowPanel ();
			return;
		}
		if(Index == 11)
		{
			VIPPanel.ShowFirstChargePanel();
			return;
		}


        if (UIPanelManager.Active)
        {
            // Before panel 0 opens, the player data marks its default actor.
            if (Index == 0)
            {
                ClientDataManager.CurrNewPlayerData.MarkDefaultActor();
            }


            // The button number is also the panel number on this path, so panel numbers must line
            // up with button names.
            if (UIPanelManager.Active.OpenPanel(Index, true, true))
            {
                HideButtonList();
            }
        }
        else
            Debug.Log("this panel is not exist!");
	}

    /// <summary>
    /// Reactivates the bottom bar and plays each tween forward; at element 4 it also queues the
    /// chat scroll reset. It then rechecks the activity icon if it is not already lit, the finger
    /// prompt and the new-activity button.
    /// </summary>
    public void ShowButtonList()
    {
        for (int i = 0; i < Btns.Length; i++)
        {
            Btns[i].gameObject.SetActive(true);
            Btns[i].GetComponent<TweenPosition>().enabled = true;
            Btns[i].PlayForward();
            if (i == 4)
            {
                Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());
            }
        }
        if (!IsActivitiesIcon)
        {
            CheckActivitiesNewIcon();
        }
        CheckFinger();
        ShowNewActivity();
    }

    /// <summary>
    /// Same follow-up refresh as ShowButtonList, without touching the bar tweens.
    /// </summary>
    public void NoBtnsList()
    {
        if (!IsActivitiesIcon)
        {
            CheckActivitiesNewIcon();
        }
        CheckFinger();
        ShowNewActivity();
    }

	/// <summary>
	/// After three seconds, enables the click prompt only when the last instance ID is strictly
	/// between 101 and 500 and no tutorial is active; for example 102 through 499 qualify, while
	/// 101 and 500 do not.
	/// </summary>
	IEnumerator delayedCheckFinger()
	{
		yield return new WaitForSeconds(3.0f);
		if (ClientDataManager.CurrNewPlayerData.GetLastInstanceID() > 101 && ClientDataManager.CurrNewPlayerData.GetLastInstanceID() < 500 && !TutorialManager.isActive)
		{
			UIMainCityClickPrompt.isActive = true;
		}
		else
		{
			UIMainCityClickPrompt.isActive = false;
		}
	}

    /// <summary>
    /// Each call starts its own delayed check, so several quick calls produce several checks and
    /// the last one to finish decides the prompt.
    /// </summary>
    public void CheckFinger()
    {
		Utility.CoroutineContainer.StartCoroutine(delayedCheckFinger());		
    }

    /// <summary>
    /// Slides the bottom bar away: each tween is activated, given a one-shot deactivate callback
    /// and played in reverse, and the click prompt is turned off.
    /// </summary>
    public void HideButtonList()
    {
        for (int i = 0; i < Btns.Length; i++)
        {
            NGUITools.SetActive(Btns[i].transform.gameObject, true);
            // The chat red point is refreshed inside the loop, so it is set once per button with
            // the same value.
            chatRedPoint.SetActive(ClientDataManager.CurrNewPlayerData.m_ChatRedPoint);
            SetButtonCallback(Btns[i]);
            Btns[i].PlayReverse();
            UIMainCityClickPrompt.isActive = false;
        }
    }

    void EnterGMButtonClick(GameObject Button)
    {
        GMuiRoot.SetActive(true);
    }

    /// <summary>
    /// Sends the typed GM text to the server as a command, except that the exact text "logout"
    /// starts a logout through FenriVio.SDK instead.
    /// </summary>
    void GMButtonClick(GameObject Button)
    {
        if (GMLabel.text == "logout")
        {
			FenriVio.SDK.current.StartLogout();
        }
        else
        {
            CXCommand pack = new CXCommand();
            pack.m_Command = GMLabel.text;
            // The size field is a byte, so the length wraps for commands longer than 255
            // characters; for example 300 characters are stored as 44.
            pack.m_CommandSize = (byte)pack.m_Command.Length;
            pack.SetHeaderData();

            ClientDataManager.SendGamePacket(pack);
        }
    }

    void GMBackClick(GameObject Button)
    {
        GMuiRoot.SetActive(false);
    }

    void ChatBtnClick(GameObject Btn)
    {
        ChatButton();
    }

    /// <summary>
    /// Opens the chat menu: each call adds a new ChatMenu prefab under ChatMessageMeau, slides
    /// ChatShow in, plays the icon and record tweens in reverse, and configures ChatMsg.Active to
    /// stay alive with its background visible.
    /// </summary>
    public void ChatButton()
    {
        NGUITools.AddChild(this.ChatMessageMeau, Resources.Load("UI/UIRoot/chat/ChatMenu") as GameObject);

        ChatShow.GetComponent<TweenPosition>().enabled = true;
        ChatShow.PlayForward();


        ChatIcon.GetComponent<TweenPosition>().enabled = true;
        ChatIcon.PlayReverse();

        ChatRecord.GetComponent<TweenPosition>().enabled = true;
        ChatRecord.PlayReverse();

        ChatMsg.Active.ShowChatMsg();

        ChatMsg.Active.SleepDestroySelfTime = 0.6f;
        ChatMsg.Active.BackVisiable = true;
        ChatMsg.Active.DestroySelf = false;
    }

    /// <summary>
    /// Sends the actor toward the NPC for each main quest: status 1 walks to the accept NPC and
    /// status 3 to the complete NPC, while statuses 2 and 4 do nothing here. There is no break, so
    /// with several qualifying quests the last one processed sets the final target.
    /// </summary>
    void TargetHeadIconClick(GameObject Button)
    {
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            QuestData quest = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (quest != null)
            {
                if (quest.m_Type == 0)
                {
                    switch (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus)
                    {
                        case 1://接受
                            MainCityScene.Active.SetplayLocationPosition();
                            MainCityScene.Active.m_NpcIndex = quest.m_AcceptNpcIndex;
                            // The IsBook check looks at the quest's target slot, while the walk
                            // below uses the accept slot.
                            if(m_NPCTalk[quest.m_TargetIndex]!=null)
                            {
                                if(m_NPCTalk[quest.m_TargetIndex].NPCObj.name == "BatteleEnterPos")
                                {
                                    IsBook = true;
                                }
                            }
                            MainCityScene.Active.MissionMove(m_NPCTalk[quest.m_AcceptNpcIndex].NPCObj);
                            m_TargetNameLabel.text = Global.GetString(quest.m_AcceptNpcName);
                            break;
                        case 2://完成
                            break;
                        case 3://提交
                            MainCityScene.Active.m_NpcIndex = quest.m_CompletNpcIndex;
                            if(m_NPCTalk[quest.m_TargetIndex]!=null)
                            {
                                if(m_NPCTalk[quest.m_TargetIndex].NPCObj.name == "BatteleEnterPos")
                                {
                                    IsBook = true;
                                }
                            }
                            MainCityScene.Active.MissionMove(m_NPCTalk[quest.m_CompletNpcIndex].NPCObj);
                            m_TargetNameLabel.text = Global.GetString(quest.m_CompletNpcName);
                            break;
                        case 4://已提交
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame and sets the target portrait for each main quest's status: accept NPC
    /// picture for 1, target picture for 2 and complete NPC picture for 3.
    /// </summary>
    void UpdataMissionIcon()
    {
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            QuestData quest = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);

            if (quest != null)
            {
                if (quest.m_Type == 0)
                {
                    switch (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus)
                    {
                        case 1://接受
                            // The portrait is loaded only when the path differs from the cached
                            // m_HeadmonsterIconString or the texture is missing, so an unchanged
                            // quest does not reload it every frame.
                            if (m_HeadmonsterIconString != quest.m_AcceptNpcPic || m_Headmonster.mainTexture == null)
                            {
                                ABLoader.setPortrait(m_Headmonster, quest.m_AcceptNpcPic);
                                m_HeadmonsterIconString = quest.m_AcceptNpcPic;
                            }
                            // The name label is written only while isToggle is false; after the
                            // first write, this method leaves it alone until other code clears
                            // isToggle.
                            if (!isToggle)
                            {
                                m_TargetNameLabel.text = Global.GetString(quest.m_AcceptNpcName);
                                isToggle = true;
                            }
                            break;
                        case 2://完成
                            if (m_HeadmonsterIconString != quest.m_TargetPic || m_Headmonster.mainTexture == null)
                            {
                                ABLoader.setPortrait(m_Headmonster, quest.m_TargetPic);
                                m_HeadmonsterIconString = quest.m_TargetPic;
                            }
                            if (!isToggle)
                            {
                                m_TargetNameLabel.text = Global.GetString(quest.m_TargetName);
                                isToggle = true;
                            }
                            break;
                        case 3://提交
                            if (m_HeadmonsterIconString != quest.m_CompletNpcPic || m_Headmonster.mainTexture == null)
                            {
                                ABLoader.setPortrait(m_Headmonster, quest.m_CompletNpcPic);
                                m_HeadmonsterIconString = quest.m_CompletNpcPic;
                            }
                            if (!isToggle)
                            {
                                m_TargetNameLabel.text = Global.GetString(quest.m_CompletNpcName);
                                isToggle = true;
                            }
                            break;
                        case 4://已提交
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the server request that matches each main quest's status: a get-quest packet for
    /// status 1 and a get-award packet for status 3, one packet per qualifying quest.
    /// </summary>
    public void SendMissionPacketMessage()
    {
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            QuestData quest = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (quest != null)
            {
                if (quest.m_Type == 0)
                {
                    switch (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus)
                    {
                        case 1://接受
                            {
                                CXMjlmGetQuest packet = new CXMjlmGetQuest();
                                packet.QuestID = ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID;
                                packet.SetHeaderData();

                                ClientDataManager.SendGamePacket(packet);
                            }
                            break;
                        case 2://完成
                            break;
                        case 3://提交
                            {
                                CXMjlmGetQuestAward packet = new CXMjlmGetQuestAward();
                                packet.QuestID = ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID;
                                packet.SetHeaderData();

                                ClientDataManager.SendGamePacket(packet);
                            }
                            break;
                        case 4://已提交
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routes the three resource buttons by identity: gold goes to UIGlobal.BuyGold while the panel
    /// manager exists, diamond opens the VIP panel, and stamina opens the buy-stamina dialog.
    /// </summary>
    void ResIconClick(GameObject clickObj)
    {
        if (clickObj == m_GoldButton)
        {
			if (UIPanelManager.Active)
            {
                UIGlobal.BuyGold();
            }
            else
                Debug.Log("this panel is not exist!");
        }
        else if (clickObj == m_DiamondButton)
        {
			VIPPanel.ShowPanel();
        }
        else if (clickObj == m_StaminuaButton)
        {
            AddStaminuaButton();
        }
    }

    /// <summary>
    /// Builds the buy-stamina dialog, with the cost picked from m_BuyTiliCost by how many times the
    /// player has already bought stamina.
    /// </summary>
    public void AddStaminuaButton()
    {
        if (UIPanelManager.Active)
        {
            int index = 0;
            S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            // The purchase count is clamped to the last cost entry: with costs [10, 20, 50], count
            // 1 uses 20 and count 5 uses 50.
            if (player.m_CurrentTiLiBuyNum > ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1)
            {
                index = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1;
            }
            else
            {
                index = player.m_CurrentTiLiBuyNum;
            }
            // The VIP row is indexed directly by the player's VIP level and supplies the purchase
            // limit shown in the message.
            VipInfo.VIPLevel vipLevel = VipInfo.VipLevels[player.m_vip];
            // Both branches pass the same arguments except for the cost index, and because index
            // is already clamped they resolve to the same cost; the message format takes cost,
            // amount, purchases so far and the VIP limit.
            if (player.m_CurrentTiLiBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count)
            {
                MsgBox.Active.SetMsgBoxNew(
                    string.Format(Global.GetErrorString("1000002"),
                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[index],
                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum,
                        player.m_CurrentTiLiBuyNum,
                        vipLevel.buyStaminaLimit), MsgBox.MsgBoxType.TiLi,
                    MsgBox.CostType.Diamond,
                    ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[index].ToString(),
                    ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
            }
            else
            {
                MsgBox.Active.SetMsgBoxNew(
                    string.Format(Global.GetErrorString("1000002"),
                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1],
                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum,
                        player.m_CurrentTiLiBuyNum,
                        vipLevel.buyStaminaLimit),
                    MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond,
                    ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[
                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1]
                        .ToString(),
                    ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
            }
        }
        else
            Debug.Log("this panel is not exist!");

    }

    /// <summary>
    /// Appends one chat cell for the newest message, the last entry of m_sChatMsgList, and adds the
    /// cell and its message to the parallel lists used by ChatMsgCellClick.
    /// </summary>
    public void ShowChatMsgOne()
    {
        GameObject m_ChatRecordCell = null;
        int index = ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count - 1;

        m_ChatRecordCell = NGUITools.AddChild(m_ChatWordContainer, Resources.Load("UI/UIRoot/chat/ChatRecord") as GameObject);
        m_WordChatCellObj.Add(m_ChatRecordCell);
        m_WorldChatMsg.Add(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index]);
        int indexing = ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count - 1;
        // The cell is named after the message's index in the list, for example "4" when the list
        // holds five messages.
        m_ChatRecordCell.name = indexing.ToString();
        UIEventListener.Get(m_ChatRecordCell).onClick = ChatMsgCellClick;
        // For equipment-sharing messages, placeholders are replaced in the stored message itself,
        // so after one pass the text no longer holds them and later rebuilds show the resolved
        // text.
        if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_nEquipShow == 1)
        {
            // The [attrid] and [typeid] replacements sit inside this [itemid] check, so they run
            // only for messages that also contain [itemid].
            if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg.Contains("[itemid]"))
            {
                if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_Item.m_tableID > 0)
                {
                    ItemData item = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_Item.m_tableID);
                    if (item != null)
                    {
                        // The item name is wrapped in the quality colour from Global.colorQuality
                        // and closed with NGUI's "[-]" colour terminator.
                        ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg.Replace("[itemid]", Global.colorQuality(item.m_Quality) + Global.GetString(item.m_Name) + "[-]");
                    }
                }
                if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg.Contains("[attrid]"))
                {
                    AttrEnumData ae = DataTables.GetAttrEnumData((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_attrType);
                    ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg.Replace("[attrid]", Global.GetString(ae.m_EnumExplain));
                }
                if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg.Contains("[typeid]"))
                {
                    string type = string.Empty;
                    // An attribute type of 0 chooses one string key and any other value chooses
                    // the other.
                    if ((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_attrType == 0)
                    {
                        type = Global.GetErrorString("3000079");
                    }
                    else
                    {
                        type = Global.GetErrorString("3000080");
                    }
                    ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg.Replace("[typeid]", type);
                }
            }

            (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = "[00FFE4][" + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_Name + "][-] " + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg;
        }
        else
        {
            (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = "[00FFE4][" + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_Name + "][-] " + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg;
        }
        // Message type 0, 1 or 2 chooses the channel label; type 2 also replaces the description
        // with the bare message, so no coloured sender name appears.
        if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_nMsgType == 0)  //好友
        {
            (m_ChatRecordCell.transform.FindChild("Type")).GetComponent<UILabel>().text = Global.GetErrorString("28054");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_nMsgType == 1)//世界
        {
            (m_ChatRecordCell.transform.FindChild("Type")).GetComponent<UILabel>().text = Global.GetErrorString("28055");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_nMsgType == 2)//系统
        {
            (m_ChatRecordCell.transform.FindChild("Type")).GetComponent<UILabel>().text = Global.GetErrorString("28251");
            (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[index].m_ChatMsg;

        }
        // Asks the table to lay itself out again; the coroutine then moves the scroll view after
        // its delay.
        WordTable.repositionNow = true;
        Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());
    }

    /// <summary>
    /// Destroys every chat cell under WordTable and starts one scroll reset per destroyed child;
    /// Destroy takes effect at the end of the frame, so childCount stays the same while the loop
    /// runs.
    /// </summary>
    public void ClearChatMessage()
    {
        for (int i = 0; i < this.WordTable.transform.childCount; ++i)
        {
            GameObject go = this.WordTable.transform.GetChild(i).gameObject;
            Destroy(go);
            Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());
        }
    }

    /// <summary>
    /// Rebuilds the whole chat list: it destroys the existing cells, then creates one cell per
    /// stored message, formatted the same way as ShowChatMsgOne.
    /// </summary>
    public void ShowChatMsg()
    {
        for (int i = 0; i < this.WordTable.transform.childCount; ++i)
        {
            GameObject go = this.WordTable.transform.GetChild(i).gameObject;
            Destroy(go);
        }

        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count; i++)
        {
            GameObject m_ChatRecordCell = null;

            m_ChatRecordCell = NGUITools.AddChild(m_ChatWordContainer, Resources.Load("UI/UIRoot/chat/ChatRecord") as GameObject);
            // Cells and messages are appended to the parallel lists together, so a cell's position
            // in m_WordChatCellObj is also its message's position in m_WorldChatMsg.
            m_WordChatCellObj.Add(m_ChatRecordCell);
            m_WorldChatMsg.Add(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i]);

            UIEventListener.Get(m_ChatRecordCell).onClick = ChatMsgCellClick;
            int index = ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count - 1;
            if (m_ChatRecordCell.name != null)
            {
                // The cell is named after the message's position in m_sChatMsgList.
                m_ChatRecordCell.name = i.ToString();
            }
            if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nEquipShow == 1)
            {
                if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Contains("[itemid]"))
                {
                    if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Item.m_tableID > 0)
                    {
                        ItemData item = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Item.m_tableID);
                        if (item != null)
                        {
                            ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Replace("[itemid]", Global.colorQuality(item.m_Quality) + Global.GetString(item.m_Name) + "[-]");
                        }
                    }

                    if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Contains("[attrid]"))
                    {
                        AttrEnumData ae = DataTables.GetAttrEnumData((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_attrType);
                        ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.
                            Replace("[attrid]", Global.GetString(ae.m_EnumExplain));
                    }

                    if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Contains("[typeid]"))
                    {
                        string type = string.Empty;
                        if ((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_attrType == 0)
                        {
                            type = Global.GetErrorString("3000079");
                        }
                        else
                        {
                            type = Global.GetErrorString("3000080");
                        }
                        ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.
                            Replace("[typeid]", type);
                    }
                    
                    (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = "[00FFE4][" + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Name + "][-] " + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg;
                }

                else
                {
                    (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = "[00FFE4][" + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Name + "][-] " + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg;
                }
            }
            else
            {
                (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = "[00FFE4][" + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Name + "][-] " + ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg;
            }

            if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nMsgType == 0)  //好友
            {
                (m_ChatRecordCell.transform.FindChild("Type")).GetComponent<UILabel>().text = Global.GetErrorString("28054");
            }
            else if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nMsgType == 1)//世界
            {
                (m_ChatRecordCell.transform.FindChild("Type")).GetComponent<UILabel>().text = Global.GetErrorString("28055");
            }
            else if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nMsgType == 2)//系统
            {
                (m_ChatRecordCell.transform.FindChild("Type")).GetComponent<UILabel>().text = Global.GetErrorString("28251");
                (m_ChatRecordCell.transform.FindChild("Des")).GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg;

            }


        }
        WordTable.repositionNow = true;
        Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());
    }

    /// <summary>
    /// After half a second, and only when more than two cells are recorded, resets the scroll view
    /// and moves the bar to 1, the end of its range.
    /// </summary>
    IEnumerator SetWordNewChatMessage()
    {
        yield return new WaitForSeconds(.5f);
        if (m_WordChatCellObj.Count > 2)
        {
            WordScrollView.ResetPosition();
            m_WordScrollBar.value = 1f;
        }
    }

    /// <summary>
    /// Finds the clicked cell by reference in m_WordChatCellObj and takes the message at the same
    /// position in m_WorldChatMsg; only equipment messages that carry an item open the equipment
    /// menu, and any other click just stops the search.
    /// </summary>
    void ChatMsgCellClick(GameObject m_ChatMsgBtn)
    {
        for (int i = 0; i < m_WordChatCellObj.Count; i++)
        {
            if (m_ChatMsgBtn == m_WordChatCellObj[i])
            {
                S_ChatMsg scm = m_WorldChatMsg[i];
                if (scm.m_nEquipShow == 1 && scm.m_Item != null)
                {
                    m_ChatEquipMenu.SetActive(true);
                    if (ChatEquipMenu.Active != null)
                    {
                        ChatEquipMenu.Active.RefreshUI(scm.m_Item);
                    }
                }
                break;
            }
        }
    }

    void CloseEquipMenu(GameObject m_click)
    {
        m_ChatEquipMenu.SetActive(false);
    }

    public GameObject TeamInfoAndSystem;
    /// <summary>
    /// Cached TeamInfo prefab; TeamInfoClick loads and instantiates it only while this is null, so
    /// the child is created once and reused.
    /// </summary>
    GameObject prefab;
    TeamInfo teamInfoComp;
    /// <summary>
    /// CanRefreshTeamInfo and m_TeamInfoTime form a close timer: a close action sets 0.3 seconds
    /// and UpdateTeamInfo deactivates the panel once it runs out.
    /// </summary>
    bool CanRefreshTeamInfo = false;
    private float m_TeamInfoTime = 0.3f;
    /// <summary>
    /// Opens the team-info panel: it creates the child on first use, sends dynamic-time requests of
    /// type 1 and then type 4, refreshes the UI and plays the scale tween forward.
    /// </summary>
    void TeamInfoClick(GameObject teamInfo)
    {
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("UI/UIRoot/TeamInfoAndSystem/TeamInfo");

            teamInfoComp = NGUITools.AddChild(this.TeamInfoAndSystem, prefab).GetComponent<TeamInfo>();
        }
        CXMjlmDynamicTime CdtPacket = new CXMjlmDynamicTime();
        CdtPacket.TimeType = 1;
        CdtPacket.SetHeaderData();
        ClientDataManager.SendGamePacket(CdtPacket);

        TeamInfoAndSystem.SetActive(true);
        teamInfoComp.RefreshUI();

        TweenScale ts = teamInfoComp.MainScale.GetComponent<TweenScale>();
        ts.enabled = true;
        ts.PlayForward();
        SendDynamicTImeMsg();
    }

    public void SendDynamicTImeMsg()
    {
        CXMjlmDynamicTime CdtPacket = new CXMjlmDynamicTime();
        CdtPacket.TimeType = 4;
        CdtPacket.SetHeaderData();
        ClientDataManager.SendGamePacket(CdtPacket);
    }

    /// <summary>
    /// Starts closing: the scale tween plays in reverse and the 0.3-second timer is armed so the
    /// object is deactivated after the animation.
    /// </summary>
    void TeamInfoAndSystemClick(GameObject teamInfoAndSystem)
    {
        TweenScale ts = teamInfoComp.MainScale.GetComponent<TweenScale>();
        ts.enabled = true;
        ts.PlayReverse();
        CanRefreshTeamInfo = true;
        m_TeamInfoTime = 0.3f;
    }

    /// <summary>
    /// Counts the close timer down by frame time and deactivates TeamInfoAndSystem on the first
    /// frame it reaches 0 or less; at 60 fps that is about 18 frames after closing starts.
    /// </summary>
    void UpdateTeamInfo()
    {
        if (CanRefreshTeamInfo)
        {
            if (m_TeamInfoTime > 0)
            {
                m_TeamInfoTime -= Time.deltaTime;
            }
            else
            {
                CanRefreshTeamInfo = false;
                m_TeamInfoTime = 0;
                TeamInfoAndSystem.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Public form of the same close sequence as TeamInfoAndSystemClick, for callers outside this
    /// class.
    /// </summary>
    public void CloseTeamInfo()
    {
        TweenScale ts = teamInfoComp.MainScale.GetComponent<TweenScale>();
        ts.enabled = true;
        ts.PlayReverse();
        CanRefreshTeamInfo = true;
        m_TeamInfoTime = 0.3f;
    }

    public GameObject mailNewIcon;
    public GameObject achievementNewIcon;
    public GameObject activityNewIcon;
    public GameObject MissionNewIcon;
    public GameObject NewEquipIcon;
    public GameObject freeChestIcon;
    public GameObject chatRedPoint;
    public GameObject firstChargeIcon;
    public GameObject m_FaceBookNewIcon;
    public GameObject m_addressBookNewIcon;
    public GameObject m_CrossRedPoint;

    /// <summary>
    /// The achievement dot follows Achievement.checkShouldShowNewAchievementPrompt, and the panel
    /// manager is then asked to refresh its own red points.
    /// </summary>
    public void checkNewAchievementIcon()
    {
        achievementNewIcon.SetActive(Achievement.checkShouldShowNewAchievementPrompt());
        if (UIPanelManager.Active != null)
            UIPanelManager.Active.ShowRedPoint();
    }


    /// <summary>
    /// Lights the mail icon when any mail has status 1.
    /// </summary>
    public void checkNewMailIcon()
    {
        mailNewIcon.SetActive(ClientDataManager.CurrNewPlayerData.allMails.Find(mail => mail.m_nStatus == 1) != null);
        if (UIPanelManager.Active != null)
            UIPanelManager.Active.ShowRedPoint();
    }

    /// <summary>
    /// When Global.LevelAndPassNoMsg returns false the method returns early and leaves the
    /// free-chest icon as it was; otherwise the icon shows if a free diamond or gold chest exists.
    /// </summary>
    public void checkFreeChestIcon()
    {
        if (!Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxPass))
        {
            return;
        }
        freeChestIcon.SetActive(ShopContent.hasFreeDiamondChest() || ShopContent.hasFreeGoldChest());
	}

    public void checkFirstChargeAvailableIcon()
    {
        // Shows the first-charge icon only while the status is exactly Charged.
        firstChargeIcon.SetActive(ClientDataManager.CurrNewPlayerData.m_sPlayer.firstCharge == FirstChargeStatus.Charged);
    }
	
	/// <summary>
	/// The praise hint is checked first; the share hint is consulted only when the praise hint
	/// leaves the icon inactive, so either one lights it.
	/// </summary>
	public void checkFaceBookNewIcon()
	{
		m_FaceBookNewIcon.SetActive(CheckPraiseRedHint());
		if (m_FaceBookNewIcon.activeSelf == false)
		{
			m_FaceBookNewIcon.SetActive(CheckShareRedHint());
		}
	}
    public void CheckCrossWarRedPoint(bool _show)
    {
        if(m_CrossRedPoint!=null)
            m_CrossRedPoint.SetActive(_show);
    }

    /// <summary>
    /// Returns false when any VIP reward from level 1 up to the player's level, clamped to the last
    /// table level, is not taken, and true otherwise. For example VIP 3 checks levels 1, 2 and 3,
    /// and VIP 0 returns true without checking anything.
    /// </summary>
    public bool isAllToken()
    {
        int minLevel = 1;
        int maxLevel = VipInfo.VipLevels.Count - 1;
        int myLevel = Mathf.Clamp(VipInfo.MyLevel, minLevel, maxLevel);
        if (VipInfo.MyLevel >= minLevel)
        {
            for (int i = minLevel; i <= myLevel; i++)
            {
                VipInfo.VIPLevel vipLevel = VipInfo.VipLevels[i];
                if (!vipLevel.rewardTaken)
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// The VIP dot shows while the PlayerPrefs key "vipopened_DX" is 0 or missing (GetInt defaults
    /// to 0), or while isAllToken finds an unclaimed reward; it hides only when the key is set and
    /// every reward is taken.
    /// </summary>
    public void UpdateVipState()
    {
        int opened = PlayerPrefs.GetInt("vipopened_DX");
        bool neverOpened = opened > 0 ? false : true;
        if (neverOpened)
        {
            // Goes through the static Active instance rather than this one.
            Active.checkVipRedPoint(true);
        }
        else if (isAllToken())
        {
            Active.checkVipRedPoint(false);
        }
        else
        {
            Active.checkVipRedPoint(true);
        }
    }

    public void checkVipRedPoint(bool isShow)
    {
        if (m_VipRedPoint != null)
            m_VipRedPoint.enabled = isShow;
    }

    public GameObject ActivityAnimationIcon;
    Texture m_ActiveBtnTex;
    /// <summary>
    /// Recomputes IsActivitiesIcon: an activity counts when one of its tasks has status 1, its
    /// m_IsSale is 0, and either its m_nOpenType is not 1 or its m_nOpenStatus is 1.
    /// </summary>
    public void CheckActivitiesNewIcon()
    {
        IsActivitiesIcon = false;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; i++)
        {
            if (IsActivitiesIcon)
                break;
            for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData.Count; j++)
            {
                if (IsActivitiesIcon)
                    break;
                // The innermost loop walks a task's reward IDs but tests only task and activity
                // fields, so a task with no reward IDs never counts.
                for (int k = 0; k < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData[j].m_RawardDataID.Count; k++)
                {
                    if (IsActivitiesIcon)
                        break;
                    if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData[j].m_nTaskStatus == 1)
                    {
                        if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_IsSale == 0)
                        {
                            if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nOpenType == 1)
                            {
                                if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nOpenStatus == 1)
                                {
                                    IsActivitiesIcon = true;
                                }
                            }
                            else
                            {
                                IsActivitiesIcon = true;
                            }
                        }
                    }
                }
            }
        }
        // Runs once per value of m_IsFirstLogin: the flag is cleared, then activities with
        // m_IsSale 1, 2, 3 or 5 count too when any of their tasks has status 1.
        if (ClientDataManager.CurrNewPlayerData.m_IsFirstLogin)
        {
            ClientDataManager.CurrNewPlayerData.m_IsFirstLogin = false;
            for (int m = 0; m < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; m++)
            {
                if (IsActivitiesIcon)
                    break;
                if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[m].m_IsSale == 1 || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[m].m_IsSale == 2 ||
                    ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[m].m_IsSale == 3 || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[m].m_IsSale == 5)
                {
                    for (int n = 0; n < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[m].m_aTaskData.Count; n++)
                    {
                        if (IsActivitiesIcon)
                            break;
                        if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[m].m_aTaskData[n].m_nTaskStatus == 1)
                        {
                            IsActivitiesIcon = true;
                            break;
                        }
                    }
                    if (IsActivitiesIcon)
                        break;
                }
            }
        }
        // IsActivitiesIconReapt stops a running wobble from being started again: it is cleared
        // when the icon hides and set by ShowAnimation, so the animation starts only when the icon
        // goes from off to on.
        if (!IsActivitiesIcon)
        {
            activityNewIcon.SetActive(false);
            IsActivitiesIconReapt = false;
        }
        else
        {
            if (!IsActivitiesIconReapt)
            {
                ShowAnimation();
                activityNewIcon.SetActive(true);
            }
        }
    }

    private bool m_MissionNewIcon;
    /// <summary>
    /// Lights MissionNewIcon when any quest record has status 3, then asks the panel manager to
    /// refresh its red points; without an assigned icon it returns at once.
    /// </summary>
    public void CheckMissionNewIcon()
    {
        if (MissionNewIcon == null)
            return;
        m_MissionNewIcon = false;

        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 3)
            {
                m_MissionNewIcon = true;
                break;
            }
            else
            {
            QuestData quest = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (quest != null)
                {
                    if (quest.m_Type == 1 && ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 3)
                    {
                        m_MissionNewIcon = true;
                        break;
                    }
                }
            }
        }

        if (m_MissionNewIcon == true)
        {
            MissionNewIcon.SetActive(true);
        }
        else
        {
            MissionNewIcon.SetActive(false);
        }

        if (UIPanelManager.Active != null)
            UIPanelManager.Active.ShowRedPoint();
    }

    /// <summary>
    /// First step of the activity-icon wobble. Each step rotates the icon over 0.04 seconds and
    /// then has iTween call the next step by method name on this GameObject, so renaming
    /// ShowAnimation0, ShowAnimation1 or ShowAnimation2 breaks the chain.
    /// </summary>
    void ShowAnimation()
    {
        IsActivitiesIconReapt = true;
        Hashtable ht = new Hashtable();
        ht["rotation"] = new Vector3(0, 0, 5);
        ht["islocal"] = true;
        ht["easetype"] = iTween.EaseType.easeInOutQuad;
        ht["time"] = 0.04f;
        ht["oncomplete"] = "ShowAnimation0";
        ht["oncompletetarget"] = gameObject;
        ht["oncompleteparams"] = ActivityAnimationIcon;
        iTween.RotateTo(ActivityAnimationIcon, ht);
    }
    /// <summary>
    /// Second step: swings to -5 degrees on the local Z axis.
    /// </summary>
    void ShowAnimation0(GameObject obj)
    {
        Hashtable ht = new Hashtable();
        ht["rotation"] = new Vector3(0, 0, -5);
        ht["islocal"] = true;
        ht["easetype"] = iTween.EaseType.easeInOutQuad;
        ht["time"] = 0.04f;
        ht["oncomplete"] = "ShowAnimation1";
        ht["oncompletetarget"] = gameObject;
        ht["oncompleteparams"] = ActivityAnimationIcon;
        iTween.RotateTo(ActivityAnimationIcon, ht);
    }
    /// <summary>
    /// Third step: swings back to +5 degrees.
    /// </summary>
    void ShowAnimation1(GameObject obj)
    {
        Hashtable ht = new Hashtable();
        ht["rotation"] = new Vector3(0, 0, 5);
        ht["islocal"] = true;
        ht["easetype"] = iTween.EaseType.easeInOutQuad;
        ht["time"] = 0.04f;
        ht["oncomplete"] = "ShowAnimation2";
        ht["oncompletetarget"] = gameObject;
        ht["oncompleteparams"] = ActivityAnimationIcon;
        iTween.RotateTo(ActivityAnimationIcon, ht);
    }
    /// <summary>
    /// Last step: returns to 0 degrees, the whole wobble taking about 0.16 seconds; if this object
    /// is active it swaps the button texture after 0.2 seconds and schedules another wobble after 1
    /// second.
    /// </summary>
    void ShowAnimation2(GameObject obj)
    {
        Hashtable ht = new Hashtable();
        ht["rotation"] = new Vector3(0, 0, 0);
        ht["islocal"] = true;
        ht["easetype"] = iTween.EaseType.easeInOutQuad;
        ht["time"] = 0.04f;
        iTween.RotateTo(ActivityAnimationIcon, ht);
		// StartCoroutine on a MonoBehaviour fails when its GameObject is inactive, so the
		// follow-ups are skipped in that case and the loop stops.
		if( gameObject.activeInHierarchy )
		{
			StartCoroutine(texture(0.2f));
			StartCoroutine(Repeat(1.0f));
		}
    }
	
	/// <summary>
	/// Loads the activity button texture once, caches it, and hands it to TextureBright.Active
	/// after the delay.
	/// </summary>
	IEnumerator texture(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(m_ActiveBtnTex == null)
		{
			m_ActiveBtnTex = Resources.Load<Texture>("UI/UITexture/Other/ActivityBtn");
		}
		TextureBright.Active.setNewTex(m_ActiveBtnTex);
	}

    /// <summary>
    /// Repeats the wobble only while the icon is still lit and the animation flag is still set, so
    /// hiding the icon ends the loop.
    /// </summary>
    IEnumerator Repeat(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (IsActivitiesIcon && IsActivitiesIconReapt)
        {
            ShowAnimation();
		}
    }


    /// <summary>
    /// Set true by Press and TargetHeadIconClick when the walk target is the slot-0 object; nothing
    /// in this class clears it.
    /// </summary>
    [HideInInspector]
    public bool IsBook;
    [HideInInspector]
    public bool CilckInMissionUI;
    public GameObject GMButton;
    public GameObject GMuiRoot;
    public GameObject GMBack;
    public GameObject EnterGMButton;
    public UILabel GMLabel;
    public UICamera Maincamera;

    /// <summary>
    /// Strengthen check, key 0: true when some formation role has equipment in item slots 301 to
    /// 306 whose level is below the team level and whose next-level cost, taken from
    /// GetCostEquipLevelUp for that level and quality, is at most the player's gold.
    /// </summary>
    public void CheckEquipStrengthenRed()
    {
        bool isRedShow = false;
        bool isCanQualityUP = false;
        S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sRoleList.Count; i++)
        {
            S_Role role = ClientDataManager.CurrNewPlayerData.m_sRoleList[i];
            if (role == null)
                continue;
            // A role counts as being in the formation when it equals one of the unitMap values;
            // the other entries are skipped with continue.
            foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap)
            {
                var currRole = unit.Value;
                if (role == currRole)
                {
                    isRedShow = true;
                }
                else
                {
                    isRedShow = false;
                }
                if (!isRedShow)
                {
                    continue;
                }
                else
                {
                    for (int indexPos = 301; indexPos <= 306; indexPos++)
                    {
                        if (role.m_ItemMap.ContainsKey(indexPos))
                        {
                            S_Item item = role.m_ItemMap[indexPos];
                            if (item.m_equip.m_level < player.m_teamLevel)
                            {
                                // For example, a level-10 item with team level 15 looks up the
                                // cost for level 11 at the item's quality, and the check passes
                                // when that cost is at most the current gold.
                                int need = DataTables.GetCostEquipLevelUp(item.m_equip.m_level + 1, item.m_data.m_Quality);
                                if (need <= player.m_gold)
                                {
                                    isCanQualityUP = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (isCanQualityUP)
                    {
                        break;
                    }
                }
            }
        }
        // The result is stored under key 0 and the key is recorded, then DecideRedShow recombines
        // all seven flags.
        bool oldisCanQualityUP;
        if (m_ShowRedDic.TryGetValue(0, out oldisCanQualityUP))
        {
            m_ShowRedDic[0] = isCanQualityUP;
        }
        else
        {
            m_ShowRedDic.Add(0, isCanQualityUP);
        }
        if (!m_CheckRecordList.Contains(0))
        {
            m_CheckRecordList.Add(0);
        }
        DecideRedShow();
    }

    #region temple 红点计算
    /// <summary>
    /// Lights the temple dot when hero box 1 or 2 is free to open: it needs a positive free cycle
    /// and no remaining timer. Type 1 boxes also need their parameter count to exceed the used
    /// times in m_TempleBoxInfo at index box minus 1, while type 2 boxes are free as soon as the
    /// timer is done.
    /// </summary>
    public void CheckTempleRed()
    {
        bool _isShow = false;
        for (int i = 1; i <= 2; i++)
        {
            TempleHandle handle = new TempleHandle();
            HeroBoxData boxData = DataTables.GetHeroBoxData(i);
            if(boxData!=null)
            {
                handle.NeedItemID = boxData.m_NeedItemID;
                handle.NeedItemNum = boxData.m_NeedItemNum;
                handle.NeedDiamond = boxData.m_DiamondsNum;
                handle.FreeType = boxData.m_FreeType;
                handle.FreeCycle = boxData.m_FreeCycle;
                handle.MaxCount = boxData.m_Parameter;
                SelfTimer timer = TempleBoxTimerHold.Active.GetTimer(i);
                // A box without a timer is treated as having 0 seconds left, which counts as
                // ready.
                if(timer != null)
                    handle.Time = timer.m_CurTime;
                else
                    handle.Time = 0f;
                
                if(handle.FreeCycle>0 && handle.Time<=0)
                {
                    int index = i - 1;
                    if(handle.FreeType==1)//次数免费
                    {
                        if(handle.MaxCount>ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo[index].usedTimes)
                        {
                            _isShow = true; 
                            break;
                        }
                        else
                            _isShow = false;
                    }
                    else if(handle.FreeType==2)//时间免费
                    {
                        _isShow = true;
                        break;
                    }
                }
            }
        }
        if (m_TempleRed != null)
            m_TempleRed.SetActive(_isShow);
    }
    #endregion

    /// <summary>
    /// Combines keys 0 to 6 of m_ShowRedDic: missing keys are added as false and the first true key
    /// lights NewEquipIcon. Because of the break, keys after the first true one are not added on
    /// that call.
    /// </summary>
    void DecideRedShow()
    {
        bool m_IsRedShow = false;
        for (int i = 0; i < 7; i++)
        {
            bool isTrue;
            if (!m_ShowRedDic.TryGetValue(i, out isTrue))
            {
                m_ShowRedDic.Add(i, false);
            }
            else
            {
                if (m_ShowRedDic[i])
                {
                    m_IsRedShow = true;
                    break;
                }
            }
        }
        NewEquipIcon.SetActive(m_IsRedShow);
        if (UIPanelManager.Active != null)
            UIPanelManager.Active.ShowRedPoint();
    }

    /// <summary>
    /// Equip check, key 1: for each formation role and each slot 301 to 306, an empty slot passes
    /// when the bag holds equipment for that part, and a filled slot passes when the bag holds
    /// higher-quality equipment for the same part.
    /// </summary>
    public void CheckEquipRed()
    {
        bool isRedShow = false;
        bool isCanHeroSaleUp = false;
        System.Collections.Generic.List<ClientDefine.S_Role> roles = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (roles == null)
        {
            return;
        }
        for (int m = 0; m < roles.Count; m++)
        {
            S_Role role = roles[m];
            if (role == null)
                continue;
            foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap)
            {
                var currRole = unit.Value;
                if (role == currRole)
                {
                    isRedShow = true;
                }
                else
                {
                    isRedShow = false;
                }
                if (!isRedShow)
                {
                    continue;
                }
                else
                {
                    for (int index = 301; index <= 306; index++)
                    {
                        if (!role.m_ItemMap.ContainsKey(index))
                        {
                            // The slot number minus 301 gives the 0-based index that
                            // UIGlobal.GetPartID turns into a part, for example slot 303 gives
                            // index 2.
                            if (CheckBagEquip(index - 301, role))
                            {
                                isCanHeroSaleUp = true;
                                break;
                            }
                        }
                        else
                        {

                            if (CheckCanChangHighQualityEquip(index - 301, role, index))
                            {
                                isCanHeroSaleUp = true;
                                break;
                            }
                        }
                    }
                    if (isCanHeroSaleUp)
                    {
                        break; ;
                    }
                }
            }
        }
        bool oldisCanHeroSaleUp;
        if (m_ShowRedDic.TryGetValue(1, out oldisCanHeroSaleUp))
        {
            m_ShowRedDic[1] = isCanHeroSaleUp;
        }
        else
        {
            m_ShowRedDic.Add(1, isCanHeroSaleUp);
        }
        if (!m_CheckRecordList.Contains(1))
        {
            m_CheckRecordList.Add(1);
        }
        DecideRedShow();

    }

    /// <summary>
    /// Gem checks: key 2 for inlaying, true when a formation role's quality 3+ equipment has a free
    /// socket and the bag holds a gem usable on that part; key 3 for swapping, true when a better
    /// gem exists for one already socketed.
    /// </summary>
    public void CheckGemRed()
    {
        bool isRedShow = false;
        System.Collections.Generic.List<ClientDefine.S_Role> roles = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        bool isCanHeroSaleUp = false;
        List<S_Item> gemList = null;
        // Gems are the items in bag map type 2 whose class ID is 901; without that map, gemList
        // stays null and both flags end up false.
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(2))
        {
            Dictionary<int, S_Item> dic = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;
            gemList = new List<S_Item>();
            foreach (var item in dic.Values)
            {
                if (item.m_data.m_ClassID == 901)
                {
                    gemList.Add(item);
                }
            }
            if (gemList.Count > 0)
            {
                for (int m = 0; m < roles.Count; m++)
                {
                    S_Role role = roles[m];
                    if (role == null)
                        continue;
                    foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap)
                    {
                        var currRole = unit.Value;
                        if (role == currRole)
                        {
                            isRedShow = true;
                        }
                        else
                        {
                            isRedShow = false;
                        }
                        if (!isRedShow)
                        {
                            continue;
                        }
                        else
                        {
                            for (int indexPos = 301; indexPos <= 306; indexPos++)
                            {
                                if (currRole.m_ItemMap.ContainsKey(indexPos))
                                {
                                    // With team level below 26 the method returns as soon as it
                                    // reaches a filled slot, before keys 2 and 3 are stored or
                                    // DecideRedShow runs, so the previous gem flags stay in place.
                                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < 26)
                                    {
                                        isCanHeroSaleUp = false;
                                        return;
                                    }
                                    S_Item gemPos = currRole.m_ItemMap[indexPos];
                                    if (gemPos.m_data.m_Quality < 3)
                                    {
                                        isCanHeroSaleUp = false;
                                    }
                                    else
                                    {
                                        if (!HasGemPos(gemPos))
                                        {
                                            isCanHeroSaleUp = false;
                                        }
                                        else
                                        {
                                            EquipData equipData = DataTables.GetEquipData(gemPos.m_data.m_ID);
                                            if (equipData != null)
                                            {
                                                for (int i = 0; i < gemList.Count; i++)
                                                {
                                                    GemData gemData = DataTables.GetGemData(gemList[i].m_data.m_ID);
                                                    if (gemData != null)
                                                    {
                                                        // The equipment part chooses which gem field must be
                                                        // positive: parts 1 to 4 use m_Weapon, 5 m_Hat, 6
                                                        // m_Clothes, 7 m_Shoes, 8 m_Ring and 9 m_NeckLace.
                                                        if ((int)equipData.m_Part >= 1 && (int)equipData.m_Part <= 4)
                                                        {
                                                            if (gemData.m_Weapon > 0)
                                                            {
                                                                isCanHeroSaleUp = true;
                                                                break;
                                                            }
                                                        }
                                                        else if ((int)equipData.m_Part == 5)
                                                        {
                                                            if (gemData.m_Hat > 0)
                                                            {
                                                                isCanHeroSaleUp = true;
                                                                break;
                                                            }
                                                        }
                                                        else if ((int)equipData.m_Part == 6)
                                                        {
                                                            if (gemData.m_Clothes > 0)
                                                            {
                                                                isCanHeroSaleUp = true;
                                                                break;
                                                            }
                                                        }
                                                        else if ((int)equipData.m_Part == 7)
                                                        {
                                                            if (gemData.m_Shoes > 0)
                                                            {
                                                                isCanHeroSaleUp = true;
                                                                break;
                                                            }
                                                        }
                                                        else if ((int)equipData.m_Part == 8)
                                                        {
                                                            if (gemData.m_Ring > 0)
                                                            {
                                                                isCanHeroSaleUp = true;
                                                                break;
                                                            }
                                                        }
                                                        else if ((int)equipData.m_Part == 9)
                                                        {
                                                            if (gemData.m_NeckLace > 0)
                                                            {
                                                                isCanHeroSaleUp = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                if (isCanHeroSaleUp)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
        bool oldisCanHeroSaleUp;
        if (m_ShowRedDic.TryGetValue(2, out oldisCanHeroSaleUp))
        {
            m_ShowRedDic[2] = isCanHeroSaleUp;
        }
        else
        {
            m_ShowRedDic.Add(2, isCanHeroSaleUp);
        }
        if (!m_CheckRecordList.Contains(2))
        {
            m_CheckRecordList.Add(2);
        }
        DecideRedShow();


        // Swap check: for each gem already socketed in a formation role's equipment, look for a
        // bag gem whose ID is 1 to 8 higher and whose quality is higher than the socketed gem's
        // item quality.
        bool isCanHeroChangeGem = false;
        if (gemList != null && gemList.Count > 0)
        {
            for (int m = 0; m < roles.Count; m++)
            {
                S_Role role = roles[m];
                foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap)
                {
                    var currRole = unit.Value;
                    if (role == currRole)
                    {
                        isRedShow = true;
                    }
                    else
                    {
                        isRedShow = false;
                    }
                    if (!isRedShow)
                    {
                        continue;
                    }
                    else
                    {
                        for (int indexPos = 301; indexPos <= 306; indexPos++)
                        {
                            if (currRole.m_ItemMap.ContainsKey(indexPos))
                            {
                                S_Item gemPos = currRole.m_ItemMap[indexPos];
                                for (int j = 0; j < gemPos.m_equip.m_nGemTableID.Count; j++)
                                {
                                    if (gemPos.m_equip.m_nGemTableID[j] > 0)
                                    {
                                        for (int k = 0; k < gemList.Count; k++)
                                        {
                                            // For example, socketed gem 5001 against bag gem 5004
                                            // gives a difference of 3, which is in range, so the
                                            // swap counts when the bag gem's quality is higher.
                                            int changeQuality = gemList[k].m_data.m_ID - gemPos.m_equip.m_nGemTableID[j];
                                            ItemData itemData = DataTables.GetItemData(gemPos.m_equip.m_nGemTableID[j]);
                                            if (itemData == null)
                                            {
                                                continue;
                                            }
                                            if (changeQuality > 0 && changeQuality <= 8 && gemList[k].m_data.m_Quality > itemData.m_Quality)
                                            {
                                                isCanHeroChangeGem = true;
                                                break;
                                            }
                                        }
                                        if (isCanHeroChangeGem)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            if (isCanHeroChangeGem)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        bool oldisCanHeroChangeGem;
        if (m_ShowRedDic.TryGetValue(3, out oldisCanHeroChangeGem))
        {
            m_ShowRedDic[3] = isCanHeroChangeGem;
        }
        else
        {
            m_ShowRedDic.Add(3, isCanHeroChangeGem);
        }
        if (!m_CheckRecordList.Contains(3))
        {
            m_CheckRecordList.Add(3);
        }
        DecideRedShow();
    }

    /// <summary>
    /// Returns true when the role can advance: the feature gate passes, the role is below the
    /// maximum advance level, its level meets the grade row's limit, and the player owns enough of
    /// every required item that has an item-table entry.
    /// </summary>
    public bool CheckOneRolePromoteRedPoint(S_Role r)
    {
        if(!Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvancePass))
        {
            return false;
        }
        bool isCanPromote = false;
        int level = 0;
        if (r.m_nAdvanceLevel < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceMaxLevel)
        {
            // The grade row key is table ID times 100 plus the next advance level, capped at the
            // maximum: table ID 12 at advance 3 with a maximum of 10 gives 1204, and at advance 10
            // gives 1210.
            level = (int)r.m_tableID * 100 + (int)r.m_nAdvanceLevel + 1;
        }
        else
        {
            level = (int)r.m_tableID * 100 + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceMaxLevel;
        }
        HeroGradeData heroGrade = DataTables.GetHeroGradeData(level);
        bool resEnough = false;
        for (int i = 0; i < heroGrade.m_ItemID.Count; ++i)
        {
            S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)heroGrade.m_ItemID[i]);
            ItemData itemData = DataTables.GetItemData(heroGrade.m_ItemID[i]);
            if (itemData != null)
            {
                // A missing item or a short count stops the loop with false; if no required item
                // has an item-table entry, resEnough stays false.
                if (item == null)
                {
                    resEnough = false;
                    break;
                }
                else if (item.m_num >= heroGrade.m_ItemNum[i])
                {
                    resEnough = true;
                }
                else
                {
                    resEnough = false;
                    break;
                }
            }
        }
        if (heroGrade.m_Levellimit > r.m_level)
        {
            resEnough = false;
        }
        if (r.m_nAdvanceLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceMaxLevel)
        {
            resEnough = false;
        }
        if (!isCanPromote && resEnough)
        {
            isCanPromote = true;
        }
        return isCanPromote;
    }

    /// <summary>
    /// Promote check, key 4: true as soon as any formation role passes CheckOneRolePromoteRedPoint;
    /// roles are read through GetRole by position.
    /// </summary>
    public void CheckPromoteRed()
    {
        bool isRedShow = false;
        bool isCanPromote = false;
        int allRole = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
        for (int i = 0; i < allRole; i++)
        {
            S_Role r = ClientDataManager.CurrNewPlayerData.GetRole(i);
            foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap)
            {
                var currRole = unit.Value;
                if (r == currRole)
                {
                    isRedShow = true;
                }
                else
                {
                    isRedShow = false;
                }
                if (!isRedShow)
                {
                    continue;
                }
                else
                {
                    isCanPromote = CheckOneRolePromoteRedPoint(r);
                    if (isCanPromote)
                    {
                        break;
                    }
                }
            }
            if (isCanPromote)
            {
                break;
            }
        }
        bool oldisCanPromote;
        if (m_ShowRedDic.TryGetValue(4, out oldisCanPromote))
        {
            m_ShowRedDic[4] = isCanPromote;
        }
        else
        {
            m_ShowRedDic.Add(4, isCanPromote);
        }
        if (!m_CheckRecordList.Contains(4))
        {
            m_CheckRecordList.Add(4);
        }
        DecideRedShow();
    }

    /// <summary>
    /// Returns true when the role's main skill or one of its six unlocked skills can be levelled:
    /// the skill's level is below the role's level and the player's skill points cover the group
    /// cost times the factor for the next level.
    /// </summary>
    public bool CheckOneRoleSkillRedPoint(S_Role r)
    {
        bool isCanSkillUp = false;
        if(!Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillupLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillUpPass))
        {
            return false;
        }

        if (r.m_data != null)
        {
            int skillGroupID = r.m_data.m_SkillGroup;
            HeroSkillGroupData heroSkillGroupData = DataTables.GetHeroSkillGroupData(skillGroupID);
            if (r.m_mainSkillData.m_level < r.m_level)
            {
                float needFactor = DataTables.upgradeCostForSkillLevel(r.m_mainSkillData.m_level + 1);
                int mainCost = heroSkillGroupData.m_MainCostPoint;
                // The cost is truncated after the multiplication: a main cost of 100 with factor
                // 1.5 needs 150 points, and with factor 1.25 it needs 125.
                float needCost = (((float)mainCost) * needFactor);
                int yourCost = (int)needCost;
                int ownCost = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
                if (ownCost >= yourCost)
                {
                    isCanSkillUp = true;
                }
            }
            if (!isCanSkillUp)
            {
                // A skill in slot i counts only when some grade row up to the role's advance level
                // opens that skill; grade rows above 10 all map to key table ID times 100 plus 10.
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 1; j <= r.m_nAdvanceLevel; j++)
                    {
                        int level = 0;
                        if (j < 10)
                        {
                            level = r.m_tableID * 100 + j;
                        }
                        else
                        {
                            level = r.m_tableID * 100 + 10;
                        }
                        HeroGradeData heroGradeData = DataTables.GetHeroGradeData(level);
                        if(heroGradeData==null)
                        {
                            continue;
                        }
                        if (r.m_skillDataList[i] != null && r.m_skillDataList[i].m_data != null)
                        {
                            if (heroGradeData.m_OpenSkillID == (int)r.m_skillDataList[i].m_data.m_ID)
                            {
                                float needFactor = DataTables.upgradeCostForSkillLevel(r.m_skillDataList[i].m_level + 1);
                                // The unlocked skills use their own per-slot cost from
                                // m_CostPointList, indexed like m_skillDataList.
                                int mainCost = heroSkillGroupData.m_CostPointList[i];
                                float needCost = (((float)mainCost) * needFactor);
                                int yourCost = (int)needCost;
                                int ownCost = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_skillPoint;
                                if (r.m_skillDataList[i].m_level < r.m_level && ownCost >= yourCost)
                                {
                                    isCanSkillUp = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (isCanSkillUp)
                    {
                        break;
                    }
                }
            }
        }
        return isCanSkillUp;
    }
    /// <summary>
    /// Skill check, key 5: true as soon as any formation role passes CheckOneRoleSkillRedPoint;
    /// null roles and null formation units are skipped.
    /// </summary>
    public void CheckSkillRed()
    {
        bool isRedShow = false;
        bool isCanSkillUp = false;
        int allRole = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;
        for (int i = 0; i < allRole; i++)
        {
            S_Role r = ClientDataManager.CurrNewPlayerData.GetRole(i);
            if(r!=null)
            {
                foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap.Values)
                {
                    if (unit == null)
                        continue;
                    if (r == unit)
                    {
                        isRedShow = true;
                    }
                    else
                    {
                        isRedShow = false;
                    }
                    if (!isRedShow)
                    {
                        continue;
                    }
                    else
                    {
                        bool _isCanSkillUp = CheckOneRoleSkillRedPoint(r);
                        if (_isCanSkillUp)
                        {
                            isCanSkillUp = true;
                            break;
                        }
                    }
                }
            }
            if (isCanSkillUp)
            {
                break;
            }
        }
        bool oldisCanSkillUp;
        if (m_ShowRedDic.TryGetValue(5, out oldisCanSkillUp))
        {
            m_ShowRedDic[5] = isCanSkillUp;
        }
        else
        {
            m_ShowRedDic.Add(5, isCanSkillUp);
        }
        if (!m_CheckRecordList.Contains(5))
        {
            m_CheckRecordList.Add(5);
        }
        DecideRedShow();
    }

    /// <summary>
    /// Returns true when the role's next HP, attack, physical-defence or magic-defence talent level
    /// has a row whose item costs the player can cover, as judged by hongdian.
    /// </summary>
    public bool CheckOneRoleTalentRedPoint(S_Role r)
    {
        if(!Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentPass))
        {
            return false;
        }
        bool isCanTalentUp = false;
        Dictionary<int, AttributeLvUpData> talentDataDic = DataTables.AttributeLvUpTable;
        AttributeLvUpData talent = new AttributeLvUpData();
        // The role key combines the millions part and the last two digits of the table ID:
        // 12003045 gives 12 * 1000 + 45 = 12045, and talent rows with ID / 1000 equal to that key
        // belong to the role.
        int roleID = (r.m_tableID / 1000000) * 1000 + r.m_tableID % 100;
        // The table is read by keys 0 through Count - 1, so its keys must form that contiguous
        // range.
        for (int i = 0; i < talentDataDic.Count; i++)
        {
            if (talentDataDic[i].m_ID / 1000 == roleID)
            {
                if (talentDataDic[i].m_AttributeEnum == 0 && r.m_nTalentHPLevel + 1 == talentDataDic[i].m_Level)
                {
                    talent = talentDataDic[i];
                    if (hongdian(talent))
                    {
                        isCanTalentUp = true;
                        break;
                    }
                }
                // Weapon type 3 matches the attack talent against attribute 3; every other weapon
                // type uses attribute 2, both with m_nTalentGJLevel.
                if (r.m_data.m_WeaponType == 3)
                {
                    if (talentDataDic[i].m_AttributeEnum == 3 && r.m_nTalentGJLevel + 1 == talentDataDic[i].m_Level)
                    {
                        talent = talentDataDic[i];
                        if (hongdian(talent))
                        {
                            isCanTalentUp = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (talentDataDic[i].m_AttributeEnum == 2 && r.m_nTalentGJLevel + 1 == talentDataDic[i].m_Level)
                    {
                        talent = talentDataDic[i];
                        if (hongdian(talent))
                        {
                            isCanTalentUp = true;
                            break;
                        }
                    }
                }
                if (talentDataDic[i].m_AttributeEnum == 4 && r.m_nTalentWLFYLevel + 1 == talentDataDic[i].m_Level)
                {
                    talent = talentDataDic[i];
                    if (hongdian(talent))
                    {
                        isCanTalentUp = true;
                        break;
                    }
                }
                if (talentDataDic[i].m_AttributeEnum == 5 && r.m_nTalentMFFYLevel + 1 == talentDataDic[i].m_Level)
                {
                    talent = talentDataDic[i];
                    if (hongdian(talent))
                    {
                        isCanTalentUp = true;
                        break;
                    }
                }
            }
        }
        return isCanTalentUp;
    }

    /// <summary>
    /// Talent check, key 6: for each formation role the flag takes the result for that role, and
    /// the role loop stops on the first true.
    /// </summary>
    public void CheckTalentRed()
    {
        bool isRedShow = false;
        bool isCanTalentUp = false;
        System.Collections.Generic.List<ClientDefine.S_Role> roles = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (roles == null)
        {
            return;
        }
        for (int m = 0; m < roles.Count; m++)
        {
            S_Role r = roles[m];
            if (r == null)
                continue;
            foreach (var unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap)
            {
                var currRole = unit.Value;
                if (r == currRole)
                {
                    isRedShow = true;
                }
                else
                {
                    isRedShow = false;
                }
                if (!isRedShow)
                {
                    continue;
                }
                else
                {
                    isCanTalentUp = CheckOneRoleTalentRedPoint(r);
                    if (isCanTalentUp)
                    {
                        isCanTalentUp = true;
                    }
                }
            }
            if (isCanTalentUp)
            {
                break;
            }
        }
        bool oldisCanTalentUp;
        if (m_ShowRedDic.TryGetValue(6, out oldisCanTalentUp))
        {
            m_ShowRedDic[6] = isCanTalentUp;
        }
        else
        {
            m_ShowRedDic.Add(6, isCanTalentUp);
        }
        if (!m_CheckRecordList.Contains(6))
        {
            m_CheckRecordList.Add(6);
        }
        DecideRedShow();
    }

    /// <summary>
    /// Returns true when the player owns enough of every item the talent row requires; item slots
    /// with a zero ID or a zero count are not required.
    /// </summary>
    bool hongdian(AttributeLvUpData m_NeedData)
    {
        bool m_IsFit = false;
        List<int> m_NeedItemID = new List<int>();
        List<int> m_NeedItemNum = new List<int>();
        List<int> m_IsCanUpScore = new List<int>();
        List<int> m_ItemID = new List<int>();
        if (m_NeedData != null)
        {
            if (m_NeedData.m_NeedItemID1 != 0 && m_NeedData.m_NeedItemNum1 != 0)
            {
                m_ItemID.Add(m_NeedData.m_NeedItemID1);
            }
            if (m_NeedData.m_NeedItemID2 != 0 && m_NeedData.m_NeedItemNum2 != 0)
            {
                m_ItemID.Add(m_NeedData.m_NeedItemID2);
            }
            if (m_NeedData.m_NeedItemID3 != 0 && m_NeedData.m_NeedItemNum3 != 0)
            {
                m_ItemID.Add(m_NeedData.m_NeedItemID3);
            }
            m_NeedItemID.Add(m_NeedData.m_NeedItemID1);
            m_NeedItemID.Add(m_NeedData.m_NeedItemID2);
            m_NeedItemID.Add(m_NeedData.m_NeedItemID3);
            m_NeedItemNum.Add(m_NeedData.m_NeedItemNum1);
            m_NeedItemNum.Add(m_NeedData.m_NeedItemNum2);
            m_NeedItemNum.Add(m_NeedData.m_NeedItemNum3);
            if (m_NeedItemID.Count != 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    ItemData itemData = DataTables.GetItemData(m_NeedItemID[i]);
                    if (itemData != null)
                    {
                        if (m_NeedItemNum[i] != 0)
                        {

                            S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemData.m_ID);
                            int ownNum;
                            if (item == null)
                            {
                                ownNum = 0;
                            }
                            else
                            {
                                ownNum = item.m_num;
                            }
                            if (ownNum >= m_NeedItemNum[i])
                            {
                                m_IsCanUpScore.Add(m_NeedItemNum[i]);
                            }
                            // Returns as soon as the number of satisfied items equals the number
                            // of required ones. For example, needs (A, 5), (B, 0) and (C, 2)
                            // require A and C; owning 6 A and 2 C satisfies both at C and returns
                            // true. A required item with no item-table entry is never counted, so
                            // the result is false.
                            if (m_IsCanUpScore.Count == m_ItemID.Count)
                            {
                                m_IsFit = true;
                                return m_IsFit;
                            }
                            else
                            {
                                m_IsFit = false;
                            }
                        }
                    }
                }
            }
        }
        return m_IsFit;
    }

    /// <summary>
    /// Returns true when the equipment has a free gem socket: sockets are 1, 2 or 3 for quality 3,
    /// 4 or 5 (0 otherwise) plus m_ClassValue1, compared with the number of non-zero gem IDs
    /// already set. For example, quality 4 with m_ClassValue1 of 1 gives 3 sockets, so 2 gems leave
    /// one free.
    /// </summary>
    private bool HasGemPos(S_Item GemPos)
    {
        bool isRed = false;
        int equipHadHoles = 0;
        for (int i = 0; i < GemPos.m_equip.m_nGemTableID.Count; i++)
        {
            if (GemPos.m_equip.m_nGemTableID[i] > 0)
            {
                equipHadHoles++;
            }
        }
        int equipCanHolesCount = 0;
        switch (GemPos.m_data.m_Quality)
        {
            case 3:
                equipCanHolesCount += 1;
                break;
            case 4:
                equipCanHolesCount += 2;
                break;
            case 5:
                equipCanHolesCount += 3;
                break;
        }
        equipCanHolesCount += (int)GemPos.m_data.m_ClassValue1;
        if (equipHadHoles >= equipCanHolesCount)
        { isRed = false; }
        else
        {
            isRed = true;
        }
        return isRed;
    }
    

    /// <summary>
    /// Returns true when bag map type 5 holds any equipment whose part equals the part derived from
    /// the slot index and the role's weapon type; the whole bag is scanned without stopping early.
    /// </summary>
    private bool CheckBagEquip(int index, ClientDefine.S_Role role)
    {

        int m_Part = UIGlobal.GetPartID(index, role.m_data.m_WeaponType);
        bool isCanPut = false;
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            Dictionary<int, S_Item> m_SortDic = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
            foreach (var item in m_SortDic)
            {
                if (item.Value.m_equip != null)
                {
                    if (item.Value.m_equip.m_data != null)
                    {
                        if ((int)item.Value.m_equip.m_data.m_Part != m_Part)
                        {
                            continue;
                        }
                        isCanPut = true;
                    }
                }
            }
        }
        return isCanPut;
    }

    /// <summary>
    /// Returns true when bag map type 5 holds equipment for the same part with a higher quality
    /// than the item the role has in slot pos.
    /// </summary>
    private bool CheckCanChangHighQualityEquip(int index, ClientDefine.S_Role role, int pos)
    {
        int m_Part = UIGlobal.GetPartID(index, role.m_data.m_WeaponType);
        bool isCanChang = false;
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            Dictionary<int, S_Item> m_SortDic = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
            foreach (var item in m_SortDic)
            {

                if (item.Value.m_equip != null)
                {
                    if ((int)item.Value.m_equip.m_data.m_Part != m_Part)
                    {
                        continue;
                    }
                    if (item.Value.m_data.m_Quality > role.m_ItemMap[pos].m_data.m_Quality)
                    {
                        isCanChang = true;
                        break;
                    }
                }

            }
        }

        return isCanChang;
    }
    /// <summary>
    /// True when any web-interaction reward status equals 1.
    /// </summary>
    public bool CheckPraiseRedHint()
    {
        bool praiseRed = false;
        //Facebook邀请有奖红点和领取按钮红点
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Count; i++)
        {
            if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[i] == 1)
            {
                praiseRed = true;
                return praiseRed;
            }
        }
        return praiseRed;
    }
    /// <summary>
    /// True when the share type is 0 or 1, and false for any other value.
    /// </summary>
    public bool CheckShareRedHint()
    {
        bool shareRed = false;
        if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 0)//可以进行分享
        {
            shareRed = true;
            return shareRed;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 1)//不可以分享
        {
            shareRed = true;
            return shareRed;
        }
        return false;
    }

    void NewActivityClick(GameObject btn)
    {
        newActivity.Active.RefreshUI();
    }

    /// <summary>
    /// Sends the red-packet request first, then opens panel 18; only when it opens is the bar
    /// hidden and the online-reward info shown.
    /// </summary>
    void CountdownClick(GameObject btn)
    {
        CXMjlmRedPacket packet = new CXMjlmRedPacket();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
        if (UIPanelManager.Active.OpenPanel(18, true, false))
        {
            HideButtonList();
            if (OnlinerewardsManager.Active != null)
                OnlinerewardsManager.Active.ShowOnlineRewardInfo();
        }
    }

    /// <summary>
    /// Requests all chart data, then opens panel 11; the activity icon is rechecked only when the
    /// panel opens, while the activities index is reset to 0 whenever Activities.Active exists.
    /// </summary>
    void ShowActivity(GameObject btn)
    {
        CXGetAllCharts pack = new CXGetAllCharts();
        pack.SetHeaderData();
        ClientDataManager.SendGamePacket(pack);
        
        if (UIPanelManager.Active.OpenPanel(11, true, false))
        {
            CheckActivitiesNewIcon();
            HideButtonList();
        }
        if (Activities.Active)
        {
            Activities.Active.m_CurrentActivitiesIndex = 0;
        }
    }

    /// <summary>
    /// Sends a web-interaction request with type and count 0, then opens panel 22.
    /// </summary>
    void ShowFaceBook(GameObject obj)
    {
        CXMjlmWebInteraction MjlmWebIPacket = new CXMjlmWebInteraction();
        MjlmWebIPacket.m_Type = 0;
        MjlmWebIPacket.m_Count = 0;
        MjlmWebIPacket.SetHeaderData();
        ClientDataManager.SendGamePacket(MjlmWebIPacket);
        if (UIPanelManager.Active.OpenPanel(22, true, false))
        {
            HideButtonList();
        }

    }

    void ShowAddressBook(GameObject obj)
    {
        GetAddressBook();
    }

    /// <summary>
    /// Below m_CrossOpenLv it shows the level-limit text with the required level filled in and
    /// stops; otherwise it requests the base win info and opens panel 26.
    /// </summary>
    void ShowCrossCompetition(GameObject go)
    {
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_CrossOpenLv)
        {
            string info = string.Format(Global.GetErrorString("TrainTeamLevelLimited"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_CrossOpenLv);
            if (TextLabel.Active)
            {
                TextLabel.Active.SetTextLabel(info);
            }
            return;
        }

        QuestCrossWinInfo();
        if (UIPanelManager.Active.OpenPanel(26, true, false))
        {
            HideButtonList();
        }
    }

    public void QuestCrossWinInfo()
    {
        CXMjlmCrossCompetBaseWin pkt = new CXMjlmCrossCompetBaseWin();
        pkt.SetHeaderData();
        ClientDataManager.SendGamePacket(pkt);
    }

    /// <summary>
    /// Opens panel 23 and then requests the address book with player ID 0; the request is sent
    /// whether or not the panel opens.
    /// </summary>
    public void GetAddressBook()
    {
        if (UIPanelManager.Active.OpenPanel(23, true, false))
        {
            HideButtonList();
        }

        CXMjlmGetAddressBook pkt = new CXMjlmGetAddressBook();
        pkt.m_PlayerID = 0;
        pkt.SetHeaderData();
        ClientDataManager.SendGamePacket(pkt);
    }

    void ShowTurn(GameObject obj)
    {
        GetTurn();
    }

    /// <summary>
    /// Opens panel 25; it requests the turntable only when no items are cached and otherwise shows
    /// the cached table, then requests records, asking for all of them when none are cached yet
    /// (isall 1) and otherwise with isall 0.
    /// </summary>
    public void GetTurn()
    {
        if (UIPanelManager.Active.OpenPanel(25, true, false))
        {
            HideButtonList();
        }

        if (ClientDataManager.CurrNewPlayerData.m_TurnGetItemData.m_ItemIDList.Count == 0)
        {
            SendTurnTable();
        }
        else
        {
            if (Turn.Instance != null)
                Turn.Instance.ShowTurnTable();
        }

        if (ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_nRecordCount == 0)
        {
            isall = 1;
        }
        else
        {
            isall = 0;
        }
        SendTurnTableRecord();
    }

    void SendTurnTable()
    {
        CXMjlmTurnTable packet = new CXMjlmTurnTable();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    void SendTurnTableRecord()
    {
        CXMjlmTurnTableRecord packet = new CXMjlmTurnTableRecord();
        packet.m_IsAll = isall;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// Starts at -1 and is set to 0 or 1 by GetTurn before SendTurnTableRecord, its only caller
    /// here, sends it.
    /// </summary>
    private int isall = -1;

    [HideInInspector]
    public bool isArenaSendMsg;
    [HideInInspector]
    public bool isPlayerSendMsg;
    [HideInInspector]
    public bool isGuildSendMsg;
    [HideInInspector]
    public bool isRoleSendMsg;

    /// <summary>
    /// Sets Ranking.openPanelRequest before opening panel 13, selects the power-ranking toggle and
    /// state when the ranking instance exists, and requests power-chart data; isPlayerSendMsg is
    /// the only one of the four flags left true.
    /// </summary>
    void OnRankListClick(GameObject btn)
    {
        if (UIPanelManager.Active)
        {
			Ranking.openPanelRequest = true;
			if (UIPanelManager.Active.OpenPanel(13, true, false))
			{
				UIMainCity.Active.HideButtonList();
			}
			
            isArenaSendMsg = false;
            isPlayerSendMsg = true;
            isGuildSendMsg = false;
            isRoleSendMsg = false;
            if (Ranking.Instance != null)
            {
                Ranking.Instance.m_RolePowerButton.GetComponent<UIToggle>().value = true;
                Ranking.Instance.m_MyCurrState = Ranking.RankPanelState.PowerCharts;
            }
            GetPowerChartsData();
        }
        else
            Debug.Log("this panel is not exist!");
    }



    /// <summary>
    /// Public flag that stops UpdataMissionIcon from rewriting the target name once set; nothing in
    /// this class clears it.
    /// </summary>
    public bool isToggle = false;
    public bool IsActivitiesIcon;
    private bool IsActivitiesIconReapt = false;

    /// <summary>
    /// The last second value shown, so the countdown text is rebuilt only when the seconds change.
    /// </summary>
    private int m_CountDownLaseSecond = -1;

    protected float CountdownTime;

    /// <summary>
    /// 0 while counting down and 1 once the ready state has been applied, so the ready text, red
    /// icon and collider are set only once per expiry.
    /// </summary>
    int state = 0;

    StringBuilder m_CountDownString = new StringBuilder();

    /// <summary>
    /// Formats the online-reward time left as HH:MM:SS each frame, and when it reaches 0 switches
    /// the label to the ready text and shows the red icon.
    /// </summary>
    void CountDownTime()
    {

        CountdownTime = ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime;
        if (CountdownTime > 0)
        {
            // The time is truncated before the division: 3725.4 seconds gives 1 hour, 2 minutes
            // and 5 seconds, shown as "01:02:05"; 100 hours or more show three hour digits.
            int CountdownH = (int)CountdownTime / 3600;
            int CountdownM = (int)CountdownTime % 3600 / 60;
            int CountdownS = (int)CountdownTime % 60;
            if (CountdownS != m_CountDownLaseSecond)
            {
                m_CountDownLaseSecond = CountdownS;
                m_CountDownString.Length = 0;
                if (CountdownH < 10)
                {
                    m_CountDownString.Append("0");
                }
                m_CountDownString.Append(CountdownH);
                m_CountDownString.Append(":");
                if (CountdownM < 10)
                {
                    m_CountDownString.Append("0");
                }
                m_CountDownString.Append(CountdownM);
                m_CountDownString.Append(":");
                if (CountdownS < 10)
                {
                    m_CountDownString.Append("0");
                }
                m_CountDownString.Append(CountdownS);
            }
            m_redIcon.gameObject.SetActive(false);
            // The label is written every frame from the builder, though the builder changes only
            // when the seconds change.
            m_Countdown.transform.FindChild("Label").GetComponent<UILabel>().text = m_CountDownString.ToString();
            state = 0;
        }
        else
        {
            // The ready branch runs only on the first frame after expiry; state goes back to 0
            // once the countdown is positive again.
            if (state == 0)
            {
                m_redIcon.gameObject.SetActive(true);
                m_Countdown.transform.FindChild("Label").GetComponent<UILabel>().text =
                    Global.GetErrorString("28041");
				state = 1;
				m_Countdown.GetComponent<BoxCollider>().enabled = true;
                
            }
        }

        
    }

    /// <summary>
    /// Shows the red-packet dot when any packet has m_nSelfReceive 0 and hides it otherwise; an
    /// empty list leaves the dot as it was.
    /// </summary>
    public void updateRedPacketRed()
    {
        ClientDefine.SMjlmRedPacketList _data = ClientDataManager.CurrNewPlayerData.m_RedPacketListData;
        for (int i = 0; i < _data.m_sMjlmRedPacketInfo.Count; i++)
        {
            if (_data.m_sMjlmRedPacketInfo[i].m_nSelfReceive == 0)
            {
                m_RedPacketRed.gameObject.SetActive(true);
                break;
            }
            else
                m_RedPacketRed.gameObject.SetActive(false);
        }
    }

    public void GetPowerChartsData()
    {
        CXPowerCharts packet = new CXPowerCharts();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }
    /// <summary>
    /// Runs every frame: without a guild (ID 0 or less) the social dot is off; otherwise it is on
    /// when any of delegation, collection, guild-fight or profession sources asks for it, and the
    /// panel manager is then told to refresh its social red point.
    /// </summary>
    private void updateSocialDelegationRed()
    {
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID <= 0)
        {
            m_SocialRed.gameObject.SetActive(false);
        }
        else
        {
            bool hasDelegationRedPoint = SocialDelegation.updateShowRedPoint();
            bool guildCollection = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nLaunchCollectionNum > 0;
            bool fightRedPoint = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint > 0;
            bool professionRedPoint = ProfessionalChallage.updateShowRedPoint();

            if (hasDelegationRedPoint || guildCollection || fightRedPoint || professionRedPoint)
            {
                m_SocialRed.gameObject.SetActive(true);
            }
            else
            {
                m_SocialRed.gameObject.SetActive(false);
            }
        }

        if (UIPanelManager.Active != null)
            UIPanelManager.Active.ShowSocialRedPoint();
    }

    public GameObject m_RedPacketRed;
    public UITexture m_Headhero;
    public UITexture m_Headmonster;
    /// <summary>
    /// Path of the portrait currently loaded into m_Headmonster; UpdataMissionIcon compares against
    /// it to skip redundant loads.
    /// </summary>
    public string m_HeadmonsterIconString;


    public GameObject m_SocialRed;
    public UIScrollView WordScrollView;
    public UIScrollBar m_WordScrollBar;
    public UITable WordTable;
    public GameObject m_ChatWordContainer;

    /// <summary>
    /// Parallel to m_WorldChatMsg: the same position in both lists refers to one cell and its
    /// message.
    /// </summary>
    private List<GameObject> m_WordChatCellObj = new List<GameObject>();

    private List<ClientDefine.S_ChatMsg> m_WorldChatMsg = new List<ClientDefine.S_ChatMsg>();

    public GameObject m_ChatEquipMenu;

    public GameObject m_EquipClose;

    /// <summary>
    /// Keys 0 to 6 hold the strengthen, equip, gem inlay, gem swap, promote, skill and talent flags
    /// that DecideRedShow combines.
    /// </summary>
    public Dictionary<int, bool> m_ShowRedDic = new Dictionary<int, bool>();

    /// <summary>
    /// Records which growth-check keys have been evaluated since Start cleared the list; each key
    /// is added at most once.
    /// </summary>
    public List<int> m_CheckRecordList = new List<int>();

    public UILabel m_TargetNameLabel;

    /// <summary>
    /// Set true when UpdateTeamData loads the hero portrait; this class never reads it.
    /// </summary>
    public bool m_refreshTeamData;

    /// <summary>
    /// True when any stored chat-to-player entry has m_IsHaveRedHint set; an empty dictionary gives
    /// false, and Update feeds the result to the address-book icon every frame.
    /// </summary>
    private bool CheckAddressBookNewHint()
    {
        bool isShow = false;
		foreach(XCMjlmChatToPlayer.ChatToPlayerData p in ClientDefine.m_chattoplayerDic.Values)
		{
            isShow = p.m_IsHaveRedHint;
            if (isShow)
                return isShow;
        }
        return isShow;
    }

    /// <summary>
    /// Serializable so the m_NPCTalk list and its NPC objects can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class NPCTalk
    {
        public GameObject NPCObj;
    }
}
