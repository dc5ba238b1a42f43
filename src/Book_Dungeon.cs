/*
 * Drives the dungeon page of the book. It shows a detail panel for one selected instance (title,
 * experience, gold, illustration and drop items), builds and updates the list of instance rows for
 * a chapter, and starts fights or opens the sweep window. The instance shown is the player's
 * InstanceID unless the static BoxInstanceID holds a positive ID, and Refresh, delayedCheckFinger,
 * StartFight and both list builders all read that same pair of values. RefreshInstance creates the
 * row objects and records them in m_InstanceData. OnlyRefreshInstanceData later rewrites the texts
 * of those recorded rows in place, so it has nothing to update until RefreshInstance has run.
 * Scrolling and the tutorial finger are applied by coroutines after a delay, once the list layout
 * has settled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Book_Dungeon : PageBase {
    /// <summary>
    /// One drop-item slot in the detail panel. The frame's GameObject is toggled to show or hide
    /// the whole slot, and m_ItemNum, m_CurrNum and m_Need are handed together to
    /// UIGlobal.DropItemNum.
    /// </summary>
    [Serializable]
    public class UIItem
    {
        public UISprite         frame;
        public UITexture        icon;
        public UISprite         iconBG;
        public GameObject       m_ItemNum;
        public UILabel          m_CurrNum;
        public UILabel          m_Need;
    }

    /// <summary>
    /// 再来一次使用，标识召唤的副本ID
    /// </summary>
    public static int BoxInstanceID = 0;

    //active
    public static new Book_Dungeon Active = null;
    public void EnterMainMapPage()
    {
        PageManager.CloseBookAndChangePage(BookPageManager.BookPageType.MainMap);
    }

    public void EnterArenaPage()
    {
        PageManager.CloseBookAndChangePage(BookPageManager.BookPageType.Arena);
    }

    /// <summary>
    /// Rebuilds the detail panel for the chosen instance. It returns early, leaving the previous
    /// texts in place, when the instance, its main-plot row or its dungeon row is missing. The
    /// sweep button and the fight button colour are reset before those checks, so they change even
    /// then.
    /// </summary>
    public void Refresh()
    {
		HideCleanInstance();
		m_Fight.GetComponent<UIButton>().ResetDefaultColor();
        // 根据ID刷新副本详细
		int ID = ClientDataManager.CurrNewPlayerData.InstanceID;


        //if 选择的副本类型和副本不匹配就置成0
        if(BoxInstanceID < 5000 && Book_Dungeon.m_FightType == Book_Dungeon.FightType.Elite)
        {
            // A BoxInstanceID from the other mode is dropped, since elite IDs lie above 5000 and
            // normal IDs below it. For example, 5003 while in Normal mode resets to 0 and the
            // player's InstanceID is used. A value of exactly 5000 passes both checks.
            BoxInstanceID = 0;
        }
        else if(BoxInstanceID > 5000 && Book_Dungeon.m_FightType == Book_Dungeon.FightType.Normal)
        {
            BoxInstanceID = 0;
        }

        if (BoxInstanceID > 0)
        {
            ID = BoxInstanceID;
        }

        // 获得副本
        ClientDefine.S_Instance instance = ClientDataManager.CurrNewPlayerData.GetInstance(ID);
        if (instance == null)
        {
            return;
        }
        // 获得主线表
        MainPlotData mainPlotData = DataTables.GetMainPlotData(ID);
        // 获得副本表
        if (mainPlotData == null)
        {
            return;
        }
        DungeonsData dungeonsData = DataTables.GetDungeonsData((int)mainPlotData.m_DungeonID);
        if (dungeonsData == null)
        {
            return;
        }

        // 标题
		int Chapter = 0;
        if (Book_Dungeon.m_FightType == Book_Dungeon.FightType.Normal)
        {
            Chapter = (int)instance.m_plotData.m_Chapter;
        }
        else if (Book_Dungeon.m_FightType == Book_Dungeon.FightType.Elite)
        {
            // Elite chapters are numbered 50 above their normal counterparts (Book_MainMap adds 50
            // when one is selected), so elite chapter 53 is titled as chapter 3.
            Chapter = (int)instance.m_plotData.m_Chapter - 50;
        }
		string chapter = string.Format(Global.GetErrorString("ChapterNum"), Chapter);
        if (Book_Dungeon.m_FightType == Book_Dungeon.FightType.Normal)
        {
            m_ChapterName.text = chapter + "  " + Global.GetString((int)mainPlotData.m_ChapterName);
        }
        else if (Book_Dungeon.m_FightType == Book_Dungeon.FightType.Elite)
        {
            // Elite titles get an extra localized marker between the chapter number and the
            // chapter name; Book_MainMap prefixes the same string to elite chapter buttons.
            m_ChapterName.text = chapter + "  " + Global.GetErrorString("28137") + Global.GetString((int)mainPlotData.m_ChapterName);
        }
        // 获得经验
        m_TeamExp.text = dungeonsData.m_TeamExp.ToString();
        // 获得金钱
        m_Gold.text = dungeonsData.m_AchievePoint.ToString();
        // 场景介绍
        m_SceneExplain.text = Global.GetString((int)mainPlotData.m_Explain);
        // 场景图片
		NGUITools.SetActive(m_Illustration.gameObject, false);
		// The illustration stays hidden until the asset named Guan_ plus the plot's illustration
		// value has loaded. The callback re-shows it only if the texture object still exists,
		// since the page may be gone by the time loading finishes.
		ABLoader abLoder = new ABLoader();
		Utility.CoroutineContainer.StartCoroutine(abLoder.
		     loadIllustration("Guan_" + mainPlotData.m_Illustration.ToString(),
		                 delegate(ABLoader asyncLoader, UITexture tex)
		                 {
		    tex.mainTexture = asyncLoader.loadedTexture;
		    if(m_Illustration!=null&&m_Illustration.gameObject!=null)
		    {
		    	NGUITools.SetActive(m_Illustration.gameObject,true);
		    }
		}, m_Illustration));

        // m_ItemList needs at least as many slots as the drop list; unused slots are hidden
        // below.
        for (int i = 0; i < dungeonsData.m_ItemIDList.Count; i++)
        {
            // Slot i shows drop i. An ID with no item row hides its slot instead of stopping the
            // loop.
            int ItemID = (int)dungeonsData.m_ItemIDList[i];
            ItemData itemData = DataTables.GetItemData(ItemID);
            if (itemData != null)
            {
                m_ItemList[i].frame.gameObject.SetActive(true);
                //加载抬头
                ABLoader.setItemIcon(m_ItemList[i].icon, itemData.m_Icon);
                m_ItemList[i].frame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                m_ItemList[i].iconBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                UIGlobal.DropItemNum(itemData, m_ItemList[i].m_ItemNum, m_ItemList[i].m_CurrNum, m_ItemList[i].m_Need);
                //加载副本掉落物品
            }
            else
            {
                m_ItemList[i].frame.gameObject.SetActive(false);
            }
        }

        // Slots past the end of the drop list are hidden; for example, 3 drops with 5 slots hide
        // slots 3 and 4.
        for (int i = dungeonsData.m_ItemIDList.Count; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].frame.gameObject.SetActive(false);
        }

        // Row texts are refreshed here as well, so the list shows the same data as the detail
        // panel; this call does nothing unless the Dungeons page is current.
        OnlyRefreshInstanceData();

        // 决定副本上的手指
        Utility.CoroutineContainer.StartCoroutine(delayedCheckFinger());
    }

    /// <summary>
    /// After the delay, re-resolves the shown instance as Refresh does, but without the fight-type
    /// check. It then turns the click prompt on only when the shown instance is the player's last
    /// instance in chapter 1 and no tutorial is running. A missing instance or plot row leaves the
    /// prompt flag unchanged.
    /// </summary>
    System.Collections.IEnumerator delayedCheckFinger()
    {
        // 延迟100毫秒，因为List需要时间创建（不然list.Count当中拿到的总数量不对，scroll bar的移动比例计算不对）
        yield return new WaitForSeconds(0.1f);
		int ID = ClientDataManager.CurrNewPlayerData.InstanceID;
		
		
		if (BoxInstanceID > 0)
		{
			ID = BoxInstanceID;
		}
		
		// 获得副本
		ClientDefine.S_Instance instance = ClientDataManager.CurrNewPlayerData.GetInstance(ID);
		if (instance == null)
		{
			yield break;
		}
		// 获得主线表
		MainPlotData mainPlotData = DataTables.GetMainPlotData(ID);
		// 获得副本表
		if (mainPlotData == null)
		{
			yield break;
		}
        // 暂时处理，只在第一章进行判断，这样吸附上去的手指就只在第一章下显示了
        BookInstanceClickPrompt.isActive = ((int)mainPlotData.m_Chapter == 1 && ID == ClientDataManager.CurrNewPlayerData.GetLastInstanceID() && !TutorialManager.isActive);

    }

	/// <summary>
	/// Public entry to the same delayed prompt check, for callers other than Refresh.
	/// </summary>
	public void CheckFinger()
	{
		Utility.CoroutineContainer.StartCoroutine(delayedCheckFinger());
    }

    /// <summary>
    /// Requests the four listed tutorial steps in this order, and only when no tutorial is
    /// currently active.
    /// </summary>
    public void CheckTutorial()
    {
        if (!TutorialManager.isActive)
        {
            TutorialManager.showStep(306);
            TutorialManager.showStep(312);
            TutorialManager.showStep(313);
            TutorialManager.showStep(314);
        }
    }

    public UILabel      m_ChapterName;      // 章节名称
    public UITexture    m_Illustration;     // 章节图
    public UILabel      m_SceneExplain;     // 场景介绍
    /// <summary>
    /// Drop slots, filled by index from the dungeon's item list; Awake wires each frame's click and
    /// press handlers.
    /// </summary>
    public List<UIItem> m_ItemList;
    public UILabel      m_Gold;
    public UILabel      m_TeamExp;
    public GameObject   m_Fight;            // 战斗按钮
    public GameObject   m_InstanceScrollview;   // 副本列表
    public GameObject   m_InstanceGrid;     // 副本列表
    /// <summary>
    /// Sweep button. HideCleanInstance shows or hides it, and Awake binds it to SweepFight.
    /// </summary>
    public GameObject   m_SweepFight;
	public UILabel		m_DropLabel;//掉落物品lab
	public UILabel		m_CombatPKSweepLabel;//lab
	public UILabel      m_CombatPKLabel;


    /******************************************************************************
        mono function:
     ------------------------------------------------*/
    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns>void</returns>
    /// <param name="void">
    /// </param>
    /// ------------------------------------------------*/
    void Awake()
    {
            // The first page instance to wake becomes Active; later ones leave it unchanged.
            if (null == Active)
            {
                    Active = this;
            }

            UIEventListener.Get(m_Fight).onClick = StartFight;
            UIEventListener.Get(m_SweepFight).onClick = SweepFight;
            foreach (UIItem item in m_ItemList)
            {
                // Each slot frame gets a click handler and, added with +=, a press handler that
                // Hover uses to show and close the item tooltip.
                UIEventListener.Get(item.frame.gameObject).onClick = ItemBtnClick;
                UIEventListener impend = UIEventListener.Get(item.frame.gameObject);
                impend.onPress += Hover;
            }
    }
    void Start()
    {
        base.PageInit();
        Refresh();
		m_DropLabel.text = Global.GetErrorString("28138");
		m_CombatPKSweepLabel.text = Global.GetErrorString("28158");
		m_CombatPKLabel.text = Global.GetErrorString("28148");
    }

    /// <summary>
    /// Sends a CXCanInstance request for the instance to fight, after resetting the player's fight
    /// type to None. A positive BoxInstanceID that differs from InstanceID is used as is, skipping
    /// the elite check. Otherwise an elite instance is allowed only if the normal instance 5000
    /// below it exists and has a star or is battle type 4; for example, elite 5012 needs normal 12.
    /// A non-positive InstanceID only logs.
    /// </summary>
    private void StartFight(GameObject clickObj)
    {
        TutorialManager.finishStep(1173,false);

        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.None;

        // 副本ID
        int instanceID = ClientDataManager.CurrNewPlayerData.InstanceID;

        if (instanceID > 0)
        {
            if (BoxInstanceID > 0 && BoxInstanceID != instanceID)
            {
                instanceID = BoxInstanceID;
            }
            else
            {
                if (m_FightType == FightType.Elite)
                {
                    int normalID = instanceID - 5000;
                    if (ClientDataManager.CurrNewPlayerData.GetInstance(normalID) == null)
                    {
						TextLabel.Active.getTextLabel("2000030");
                        return;
                    }
                    // The star requirement is waived for a normal instance whose battle type is 4.
                    if (ClientDataManager.CurrNewPlayerData.GetInstance(normalID).m_stars <= 0 && (int)ClientDataManager.CurrNewPlayerData.GetInstance(normalID).m_plotData.m_BattleType != 4)
                    {
						TextLabel.Active.getTextLabel("2000030");
                        return;
                    }
                }
            }

            //发起战斗信息
            CXCanInstance go = new CXCanInstance();
            go.InstanceID = instanceID;
            // Header data and role IDs are filled before the packet is sent.
            go.SetHeaderData();
            go.FillRoleObjID();
            ClientDataManager.SendGamePacket(go);
            DataTables.BagHeroData();
        }
        else
        {
            Debug.Log("please select Instance then press fight button!!!");
        }
    }

    /// <summary>
    /// Sweep unlocks at team level 10 or at VIP level 1, so only a player below both gets the
    /// message and stays on this page. It then opens the Sweep window for the player's InstanceID,
    /// first showing the main city's bag object when a main city scene is active.
    /// </summary>
    private void SweepFight(GameObject clickObj)
    {
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (player.m_teamLevel < 10 && player.m_vip < 1)
        {
            TextLabel.Active.getTextLabel("2000014");
            return;
        }

        DataTables.BagHeroData();
        int instanceId = ClientDataManager.CurrNewPlayerData.InstanceID;

        if (null != MainCityScene.Active)
        {
            MainCityScene.Active.setBagObjActive(true);
        }
        Sweep.Active.MainObj.SetActive(true);
        Sweep.Active.RefreshUI(instanceId);
        Sweep.Active.Open();
    }

    /// <summary>
    /// 刷新副本显示列表（章节不变、当前章仅副本增加,章节增加）
    /// </summary>
    public void RefreshInstance()
    {
        // Rebuilds the chapter's instance rows from scratch. A missing grid or scroll view
        // component stops it before anything is destroyed.
        UIGrid grid = m_InstanceGrid.GetComponent<UIGrid>();
        UIScrollView scrollview = m_InstanceScrollview.GetComponent<UIScrollView>();
        if(grid == null || scrollview == null)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs and every existing row is reached.
        for (int i = 0; i < m_InstanceGrid.transform.childCount; i++)
        {
            GameObject go = m_InstanceGrid.transform.GetChild(i).gameObject;
            Destroy(go);
            grid.Reposition();
        }

        scrollview.ResetPosition();


        // 当前章节
        ClientDefine.S_Chapter chapter = ClientDataManager.CurrNewPlayerData.GetCurrChapter();
        // With no current chapter, chapter 1 is used; if that is also missing, nothing is rebuilt.
        if (chapter == null)
        {
            chapter = ClientDataManager.CurrNewPlayerData.GetChapter(1);
            if (chapter == null)
            {
                return;
            }
        }

        ClientDefine.S_Chapter nextChapter = ClientDataManager.CurrNewPlayerData.GetChapter(2); 
        // While the player is in chapter 1 and chapter 2 does not exist, InstanceID is raised to
        // the highest key in chapter 1 that exceeds it. Each larger key found raises the bar
        // again, so the loop ends on the maximum; for example, InstanceID 3 with keys 1 to 6
        // becomes 6.
        if (ClientDataManager.CurrNewPlayerData.ChapterID == 1 && nextChapter == null)
        {
            foreach (KeyValuePair<int, ClientDefine.S_Instance> var in chapter.m_instanceMap)
            {
                if (var.Key > ClientDataManager.CurrNewPlayerData.InstanceID)
                {
                    ClientDataManager.CurrNewPlayerData.InstanceID = (int)var.Key;
                }
            }
        }

        bool isChapterComplete = ClientDataManager.CurrNewPlayerData.IsChapterComplete(ClientDataManager.CurrNewPlayerData.ChapterID);
        bool isDiscoveryComplete = ClientDataManager.CurrNewPlayerData.IsDiscoveryComplete(ClientDataManager.CurrNewPlayerData.ChapterID);
        bool isChapterActive = ClientDataManager.CurrNewPlayerData.IsChapterActive(ClientDataManager.CurrNewPlayerData.ChapterID);

        // A replay instance switches the displayed chapter, and its three status flags, to the
        // chapter that instance belongs to. A non-positive chapter value keeps the current
        // chapter.
        if (BoxInstanceID > 0)
        {
            int BoxChapter = (int)DataTables.GetMainPlotData(BoxInstanceID).m_Chapter;
            if (BoxChapter > 0)
            {
                chapter = ClientDataManager.CurrNewPlayerData.GetChapter(BoxChapter);
                isChapterComplete = ClientDataManager.CurrNewPlayerData.IsChapterComplete(BoxChapter);
                isDiscoveryComplete = ClientDataManager.CurrNewPlayerData.IsDiscoveryComplete(BoxChapter);
                isChapterActive = ClientDataManager.CurrNewPlayerData.IsChapterActive(BoxChapter);
            }
        }

        int completeInstanceCount = 0;
        // Each instance in the chapter gets a row named by its instance ID; entries without plot
        // data are skipped and get no row.
        foreach (KeyValuePair<int, ClientDefine.S_Instance> var in chapter.m_instanceMap)
        {
            if (var.Value == null || var.Value.m_plotData == null)
            {
                continue;
            }
            // 实例化button
            GameObject instance = NGUITools.AddChild(m_InstanceGrid, (GameObject)Resources.Load("UI/UIControl/Book/Instance"));

            instance.name = var.Key.ToString();
            InstanceData instanceData = instance.GetComponent<InstanceData>();
            instanceData.DayLimited.text = var.Value.m_todayTimes.ToString() + "/" + var.Value.m_plotData.m_DayLimited.ToString();
            instanceData.InstanceIcon.spriteName = "Guanka_icon_" + var.Value.m_plotData.m_BattleType.ToString();
			// Battle type 6 rows use the new-role background and other rows the normal one, but in
			// elite mode every row uses the new-role background.
			if ((int)var.Value.m_plotData.m_BattleType == 6) {
				instanceData.BackGround.mainTexture = (Texture2D)Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D));
			} else {
				instanceData.BackGround.mainTexture = (Texture2D)Resources.Load("UI/UITexture/Book/Guanka_Normal", typeof(Texture2D));
			}
            if (Book_Dungeon.m_FightType == Book_Dungeon.FightType.Elite)
            {
				instanceData.BackGround.mainTexture = (Texture2D)Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D));
            }
            // A battle-type-4 instance in an active chapter adds an extra InstanceButton row after
            // it. When both the chapter and its discovery are complete, the instance row itself is
            // hidden. If that row was selected, the selection moves to the previous instance ID,
            // whose row is looked up in m_InstanceData.
            if ((int)var.Value.m_plotData.m_BattleType == 4 && isChapterActive == true)
            {
                GameObject boss = NGUITools.AddChild(m_InstanceGrid, (GameObject)Resources.Load("UI/UIControl/Book/InstanceButton"));
                if (isChapterComplete == true)
                {
                    if (isDiscoveryComplete == true)
                    {
                        NGUITools.SetActive(instance, false);
                        if (var.Key == ClientDataManager.CurrNewPlayerData.InstanceID)
                        {
                            ClientDataManager.CurrNewPlayerData.InstanceID--;
                            m_InstanceData[ClientDataManager.CurrNewPlayerData.InstanceID].GetComponent<UIToggle>().value = true;
						}
                    }
                    else
                    {
                        NGUITools.SetActive(instance, true);
                    }
                }
                else
                {
                    NGUITools.SetActive(instance, true);
                }
            }

            // The replay instance takes the toggle when it is in this chapter; otherwise the
            // player's InstanceID does.
            if (BoxInstanceID > 0 && var.Key == BoxInstanceID)
            {
                instance.GetComponent<UIToggle>().value = true;
            }
            else if (var.Key == ClientDataManager.CurrNewPlayerData.InstanceID)
			{
				instance.GetComponent<UIToggle>().value = true;
			}
			// Instances with IDs below the player's InstanceID count as completed when the scroll
			// position is worked out.
			if (var.Key < ClientDataManager.CurrNewPlayerData.InstanceID)
			{
				completeInstanceCount ++;
			}

            DungeonsData dungeonsData = DataTables.GetDungeonsData((int)var.Value.m_plotData.m_DungeonID);
            if (dungeonsData != null)
            {
                instanceData.InstanceName.text = Global.GetString((int)dungeonsData.m_Name);
                instanceData.ConsumeStrength.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_stamina.ToString() + "/" + dungeonsData.m_ConsumeStrength.ToString();
            }
            // Rows are recorded by instance ID so OnlyRefreshInstanceData can update them without
            // a rebuild; an existing entry for the same ID is overwritten.
            m_InstanceData[var.Key] = instance;
        }
        // The grid lays out its new children on a later update rather than immediately.
        grid.repositionNow = true;

        // 滚动到正确的地方
        if (chapter.m_instanceMap.Count >= 5)
        {
            // With 5 or more instances, the bar moves to (completed + 1) / count; for example, 3
            // completed of 10 gives 0.4. Shorter lists scroll to 0.01, near the start.
            float moveRate = (float)(completeInstanceCount + 1) / (float)chapter.m_instanceMap.Count;
            Utility.CoroutineContainer.StartCoroutine(MoveScrollBar(moveRate));
        }
        else
        {
            Utility.CoroutineContainer.StartCoroutine(MoveScrollBar(0.01f));
        }
    }
    /// <summary>
    /// Maps each instance ID to its row object; RefreshInstance fills it and
    /// OnlyRefreshInstanceData reads it.
    /// </summary>
    Dictionary<int, GameObject> m_InstanceData = new Dictionary<int, GameObject>();
    // 刷新各个包含数值的内容
    public void OnlyRefreshInstanceData()
    {
        // 只在副本界面更新副本信息，其它界面会发来刷新指令
        if (BookPageManager.Active.CurrentBookPageType != BookPageManager.BookPageType.Dungeons)
        {
            return;
        }

        // 当前章节
        ClientDefine.S_Chapter chapter = ClientDataManager.CurrNewPlayerData.GetCurrChapter();
        // Chooses the chapter as RefreshInstance does, except that a missing current chapter ends
        // the update instead of falling back to chapter 1.
        if (chapter == null)
        {
            return;
        }

        // 如果有再来一次的副本ID，就用那个副本所在的章节
        if (BoxInstanceID > 0)
        {
            chapter = ClientDataManager.CurrNewPlayerData.GetChapter((int)DataTables.GetMainPlotData(BoxInstanceID).m_Chapter);
        }


        int completeInstanceCount = 0;

        foreach (KeyValuePair<int, ClientDefine.S_Instance> var in chapter.m_instanceMap)
        {
            if (var.Value == null)
            {
                continue;
            }


            if (var.Value.m_plotData == null)
            {
                continue;
            }

            // Only rows recorded by RefreshInstance are updated. Instances without a row, or whose
            // row object has been destroyed, are skipped.
            if (!m_InstanceData.ContainsKey(var.Key))
            {
                continue;
            }

            GameObject instance = m_InstanceData[var.Key];
            if (instance == null)
            {
                continue;
            }

            // Selection, label and background rules repeat those in RefreshInstance for the rows
            // that already exist.
            if (BoxInstanceID > 0 && var.Key == BoxInstanceID)
            {
                instance.GetComponent<UIToggle>().value = true;
            }
            else if (var.Key == ClientDataManager.CurrNewPlayerData.InstanceID)
            {
                instance.GetComponent<UIToggle>().value = true;
            }
            if (var.Key < ClientDataManager.CurrNewPlayerData.InstanceID)
            {
                completeInstanceCount++;
            }
            InstanceData instanceData = instance.GetComponent<InstanceData>();
            instanceData.DayLimited.text = var.Value.m_todayTimes.ToString() + "/" + var.Value.m_plotData.m_DayLimited.ToString();
            instanceData.InstanceIcon.spriteName = "Guanka_icon_" + var.Value.m_plotData.m_BattleType.ToString();
			if ((int)var.Value.m_plotData.m_BattleType == 6) {
				instanceData.BackGround.mainTexture = (Texture2D)Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D));
			} else {
				instanceData.BackGround.mainTexture = (Texture2D)Resources.Load("UI/UITexture/Book/Guanka_Normal", typeof(Texture2D));
			}
            if (Book_Dungeon.m_FightType == Book_Dungeon.FightType.Elite)
            {
				instanceData.BackGround.mainTexture = (Texture2D)Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D));
            }

            DungeonsData dungeonsData = DataTables.GetDungeonsData((int)var.Value.m_plotData.m_DungeonID);
            if (dungeonsData != null)
            {
                instanceData.InstanceName.text = Global.GetString((int)dungeonsData.m_Name);
                instanceData.ConsumeStrength.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_stamina.ToString() + "/" + dungeonsData.m_ConsumeStrength.ToString();
            }
        }
    }

    // 更改滚动条的值
    IEnumerator MoveScrollBar( float moveRate)
    {
        // 滚动到正确的地方
        yield return new WaitForEndOfFrame();
        // Waiting for two end-of-frame points gives the grid, flagged with repositionNow, time to
        // lay out its rows before the scroll bar's value is set.
        yield return new WaitForEndOfFrame();
        UIScrollView scrollview = m_InstanceScrollview.GetComponent<UIScrollView>();
        // A scroll view without a vertical bar is left where it was.
        if (scrollview.verticalScrollBar != null)
        {
            scrollview.verticalScrollBar.value = moveRate;
        }

    }

    /// <summary>
    /// 道具悬浮查看
    /// </summary>
    /// <param name="itemObj"></param>
    /// <param name="IsOver"></param>
    void Hover(GameObject itemObj, bool IsOver)
    {
        // The handler is bound to onPress, so IsOver is true on press and false on release:
        // pressing shows the tooltip and releasing closes it.
        if (IsOver)
        {
            //获得物品ID
            int index = int.Parse(itemObj.name.Replace("SpoilsPropsBorder_", string.Empty));
            // The drop list is resolved from the player's InstanceID.
            int ID = ClientDataManager.CurrNewPlayerData.InstanceID;
            MainPlotData mainPlotData = DataTables.GetMainPlotData(ID);
            if (mainPlotData == null)
            {
                return;
            }
            DungeonsData dungeonsData = DataTables.GetDungeonsData((int)mainPlotData.m_DungeonID);
            if (dungeonsData == null)
            {
                return;
            }
            int itemId = (int)dungeonsData.m_ItemIDList[index];
            ItemData itemData = DataTables.GetItemData(itemId);

            if (itemData != null)
            {
                ItemToolTips.Active.ShowTips(itemObj, itemData);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
    //点击显示界面
    void ItemBtnClick(GameObject itemObj)
    {

    }

    /// <summary>
    /// 如果显示宝箱没开，则不显示扫荡
    /// </summary>
    void HideCleanInstance()
    {
        // With no instance for the current InstanceID, the sweep button is hidden. Otherwise it is
        // shown only with 3 or more stars. The team-level check runs last, so below team level 10
        // the button is shown whatever the stars.
        if (ClientDataManager.CurrNewPlayerData.GetInstance(ClientDataManager.CurrNewPlayerData.InstanceID) == null)
        {
            m_SweepFight.SetActive(false);
            return;
        }
        if (ClientDataManager.CurrNewPlayerData.GetInstance(ClientDataManager.CurrNewPlayerData.InstanceID).m_stars < 3)
        {
            m_SweepFight.SetActive(false);
        }
        else
        {
            m_SweepFight.SetActive(true);
        }
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (player.m_teamLevel < 10)
        {
            m_SweepFight.SetActive(true);
            return;
        }
    }

    void CanCleanInstance()
    {
        if (Global.LevelAndPass(10,ClientDataManager.CurrNewPlayerData.InstanceID))
        {
            return;
        }
    }
}
