/*
 * Drives the guild panel and supplies the virtualized list it uses. SocialRoom reads the player's
 * guild state from ClientDataManager.CurrNewPlayerData, fills labels, icons and the level progress
 * bar, rebuilds the log list, and hands the member count plus its CreateCell callback to a TGGrid.
 * TGGrid sits inside a TGScrollView and creates cells through that callback only for lines
 * entering the panel's clip region; it caches them by index and hides lines that leave. InitGrid
 * must run first: it measures cell 0, sizes the content bounds and passes them to TGScrollView,
 * whose bounds property returns them instead of measuring children.
 */
using UnityEngine;
using System.Collections.Generic;

//社团基本实体类型
public class SocialRoom : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static SocialRoom Active = null;  

	public GameObject m_Close; //关闭按钮对象
	//page1
	public UITexture m_SocialIconShade;//遮罩图片
	public UITexture m_SocialIconPic;//社团图标
	public UILabel m_SocialLevel; //社团等级
	public UILabel m_SocialID;//社团ID
	public UILabel m_SocialCurrentNum;//当前社员数
	public UILabel m_SocialTotalNum;//社员总数
    public TGScrollView m_ScrollView; //社员列表
	public TGGrid m_Grid;
	public UILabel m_SocialName; //社团名字
	public UILabel m_Notice; //公会公告文字
	public UILabel m_TotalActivityNum;//总活跃度
	public UIProgressBar m_ProgressBar;//升级进度条
	public GameObject m_LevelUpRule;//等级升级规则按钮
	public UILabel m_LevelUpLabel;//升级规则说明
	public GameObject m_OutSocial;//退出社团的按钮
	public GameObject m_SocialManger; //社团管理
	//social open
	public UILabel m_Title;//社团标签
	public UILabel m_SocialNameLabel;//社团名字
	public UILabel m_SocailID;//社团Id
	public UILabel m_Activity;//活跃度
	public UILabel m_People;//人数
	public UILabel m_LevelRuleLab;//等级规则
	public UILabel m_OutSocialLabel;//退出社团
	public UILabel m_NoticeLabel;//公会公告
	public UILabel m_Sociallog;//社团日志
	public UILabel m_SocialManagerLabel;//社团管理
	public UILabel m_LevelRuleTitle;//等级规则
	public UILabel m_LevelRuleDes;//等级规则
	public UILabel m_NumDes;//最大人数规则

    /// <summary>
    /// Member cell prefab, loaded from Resources on the first refreshMemberCell call and reused
    /// afterwards.
    /// </summary>
    private GameObject m_Prefab; //cell
    /// <summary>
    /// CreateCell starts the toggle active on the cell whose index equals this value.
    /// </summary>
    private int m_MemberCurrentIndex; //点击的社员下标


    public GameObject m_SocialRuleUpObj;//升级规则面板
    public GameObject m_CloseSocialRule; //关闭升级规则面板按钮
    public GameObject m_SocialMangeObj; //管理对象
    public GameObject m_CloseDisSocial; 
    public UIScrollView m_LogScrollView; //日志列表
    public UIGrid m_LogGrid; 
    /// <summary>
    /// Log row prefab, loaded lazily by RefreshLog.
    /// </summary>
    private GameObject logPrefab;//日志

    private void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }
	/// <summary>
	/// Button handlers are bound here. Each group of text labels is filled only when every label in
	/// that group is assigned; otherwise the group keeps its authored text.
	/// </summary>
	void Start () {
		UIEventListener.Get(m_Close).onClick = CloseClick; //关闭按钮的响应
		UIEventListener.Get(m_LevelUpRule).onClick = LevelUpRuleClick; //升级规则响应
		UIEventListener.Get(m_OutSocial).onClick = OutSocialClick; //退出公会的响应
		UIEventListener.Get(m_SocialManger).onClick = SocialMangerClick; //社团管理
		UIEventListener.Get(m_CloseSocialRule).onClick = CloseLevelUpRule; //关闭升级规则界面
		UIEventListener.Get(m_CloseDisSocial).onClick = CloseDisSocial; //关闭解散界面
        if (m_NumDes != null)
        {
            m_NumDes.text = Global.GetErrorString("28366");
        }
        if (m_LevelRuleTitle != null && m_LevelRuleDes != null)
        {
            m_LevelRuleTitle.text = Global.GetErrorString("28319");
            m_LevelRuleDes.text = Global.GetErrorString("28320");
        }
		if(m_Title != null && m_SocialNameLabel != null && m_SocailID != null && m_Activity != null && m_People != null && m_LevelRuleLab != null
		   && m_OutSocialLabel != null && m_NoticeLabel != null && m_Sociallog != null && m_SocialManagerLabel != null){
			m_Title.text = Global.GetErrorString("28289");
			m_SocialNameLabel.text = Global.GetErrorString("28290");
			m_SocailID.text = Global.GetErrorString("28291");
			m_Activity.text = Global.GetErrorString("28292");
			m_People.text = Global.GetErrorString("28293");
			m_LevelRuleLab.text = Global.GetErrorString("28294");
			m_OutSocialLabel.text = Global.GetErrorString("28295");
			m_NoticeLabel.text = Global.GetErrorString("28296");
			m_Sociallog.text = Global.GetErrorString("28297");
			m_SocialManagerLabel.text = Global.GetErrorString("28298");
		}
	}

	void Update() {


	}

	//刷新面板
	public void RefreshUI() {
		// Icon IDs come from the shared guild state. A missing table entry makes shadeData or
		// picData null, and dereferencing it below throws, so both IDs must exist in the icon
		// table.
		GuildIconData shadeData = DataTables.GetGuildIconData (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_ShadeID);
		GuildIconData picData = DataTables.GetGuildIconData (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_PicID);
		ABLoader.setGuildIcon (m_SocialIconShade ,shadeData.m_Icon); //更换遮罩图片
		ABLoader.setGuildIcon (m_SocialIconPic ,picData.m_Icon); //更换公会图标
        // Progress is measured within the current level. OldActivity is the previous level's
        // activity limit, or 0 at level 1 or when that level has no table entry.
        int OldActivity = 0;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel > 1)
        {
            GuildUpgradeData OldData = DataTables.GetGuildUpgradeData(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel-1);
            if (OldData != null)
            {
                OldActivity = OldData.m_ActivityLimit;
            }
        }
        GuildUpgradeData Newdata = DataTables.GetGuildUpgradeData(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel);
        if (Newdata != null)
        {
            // Example: previous limit 1000, current limit 3000 and guild activity 1800 give (1800
            // - 1000) / (3000 - 1000) = 0.4. Only negative results are clamped here.
            float Value = (float)(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nGuildEnliven - OldActivity) / (float)(Newdata.m_ActivityLimit - OldActivity);
            if (Value < 0)
            {
                Value = 0;
            }
            m_ProgressBar.value = Value;
        }
		m_SocialLevel.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel.ToString (); //更换公会等级
		m_SocialID.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildID.ToString (); //更换公会ID
		m_SocialCurrentNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum.ToString (); //当前人数
		m_SocialTotalNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_TotalPeopleNum.ToString (); //总人数
		m_Notice.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Notice; //公会公告

		// This total comes from the player's own guild record (m_GuildplayerInfo), not from the
		// guild's shared info.
		m_TotalActivityNum.text = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nAllEnliven.ToString(); //总的活跃度
		m_SocialName.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildName; //公会名字
        // The manage button is visible only for guild grade 1; OutSocialClick uses the same test
        // to choose its prompt.
        RefreshMangerButton(ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade == 1);
		// The log list is rebuilt from scratch here, and the member grid is rebuilt when there is
		// at least one member.
		RefreshLog();

		refreshMemberCell ();
	}

	//刷新社员cell
	public void refreshMemberCell(){
		// Sorts the shared member list in place by today's activity, highest first. Cell indices
		// and ChallengeOtherClick both index this sorted list, so its order must stay the same
		// between building cells and a challenge click.
		ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Sort (delegate (ClientDefine.S_MemberData S_MemberDataData1, ClientDefine.S_MemberData S_MemberDataData2) { if (S_MemberDataData1.m_nTodayEnliven > S_MemberDataData2.m_nTodayEnliven) { return -1; } return 1; });
			m_SocialCurrentNum.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum.ToString ();
			if (m_Prefab == null) {
				// CreateCell instantiates this prefab, so it must be loaded before InitGrid calls
				// back.
				m_Prefab = (GameObject)Resources.Load ("UI/Social/SocialMemberCell"); 
			}
			// InitGrid runs only when the list is non-empty; an empty list leaves the grid as it
			// is.
			if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count > 0) {
				// CreateCell is called right away for index 0, then from TGGrid.Update for each
				// further index as it scrolls into view.
				m_Grid.InitGrid (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count, CreateCell); //调用初始化生成cell 扔给CreateCell
			}
	}

	//刷新管理按钮
	public void RefreshMangerButton(bool IsHuizhang){
		m_SocialManger.SetActive (IsHuizhang);
	}
    
	//刷新社团名称
	public void refreshGuildName(){
		m_SocialName.text = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildName;
	}

	//刷新遮罩和图片
	public void RefreshShadeAndPic(){
		GuildIconData shadeData = DataTables.GetGuildIconData (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_ShadeID);
		GuildIconData picData = DataTables.GetGuildIconData (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_PicID);
		ABLoader.setGuildIcon (m_SocialIconShade ,shadeData.m_Icon); //更换遮罩图片
		ABLoader.setGuildIcon (m_SocialIconPic ,picData.m_Icon); //更换公会图标
	}

	//创建社员cell
	private Transform CreateCell(int index) {
		if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count <= index) {
			return null;
		}
		ClientDefine.S_MemberData MemberDataData = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[index];
		if (MemberDataData == null) {
			return null;
		}
		GameObject go = (GameObject)Instantiate (m_Prefab);
		// The object name stores the list index. ChallengeOtherClick parses it back from the
		// button's parent, so the challenge button must be a direct child of the cell root.
		go.name = index.ToString ();
        SocialMemberCell smc = go.GetComponent<SocialMemberCell>();
        BaseAttributeData BaseData = DataTables.GetBaseAttributeData(MemberDataData.m_HeroTableID);
		// A member whose hero ID has no base attribute entry gets no cell, and the fresh instance
		// is destroyed so it isn't left at the scene root.
		if (BaseData == null) {
			Destroy (go);
			return null;
		}
        ABLoader.setPortrait(smc.m_Icon, BaseData.m_HeadIcon);
        smc.m_Frame.spriteName = UIGlobal.RoleQuality(BaseData.m_Quality);
        smc.m_Left.spriteName = UIGlobal.RoleQualityLeft(MemberDataData.m_nAdvanceLevel);
		smc.m_SocialName.text = MemberDataData.m_TeamName;
		smc.m_Profession.text = MemberDataData.m_Position;
		smc.m_TodayActivityNum.text = MemberDataData.m_nTodayEnliven.ToString();
		smc.m_LoginTime.text = UIGlobal.CaculateTimeDelay (MemberDataData.m_nLoginTime);
		smc.m_FightValue.text = MemberDataData.m_nPower.ToString();
		smc.m_Level.text = MemberDataData.m_HeroLevel.ToString();
        ClientDefine.S_Player data_own_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		// Only the local player's own row hides the challenge button; every other row shows it.
		if (MemberDataData.m_nPlayerID == data_own_player.m_guid) {  //判断是不是自己，如果是自己挑战不可点击
			smc.m_ChallageBtn.SetActive(false);
		} else {
			smc.m_ChallageBtn.SetActive(true);
		}
		// Every cell's button shares this one handler, which tells rows apart only by the cell's
		// name.
		UIEventListener.Get (smc.m_ChallageBtn).onClick = ChallengeOtherClick; //给cell上面的按钮添加响应事件 挑战
		if (index == m_MemberCurrentIndex) {
			smc.toggle.startsActive=true;
		}
		return go.transform;
	}
          
    
	private void ChallengeOtherClick(GameObject btn){ //挑战响应
		// Example: a click in the cell named "3" challenges m_SingleMember[3] of the currently
		// sorted list.
		int index = int.Parse (btn.transform.parent.name); //挑战的社员下标
		ClientDefine.S_MemberData MemberDataData = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember [index];
		CXMjlmOrdGuildFight cxCXMjlmOrdGuildFight = new CXMjlmOrdGuildFight ();
		cxCXMjlmOrdGuildFight.m_PlayerID = MemberDataData.m_nPlayerID; //挑战的ID
		cxCXMjlmOrdGuildFight.SetHeaderData ();
		ClientDataManager.SendGamePacket (cxCXMjlmOrdGuildFight); //发送挑战战斗
		ClientDataManager.CurrNewPlayerData.m_GuildMemberChallagePlayerID = MemberDataData.m_nPlayerID;
	}

	public void CloseClick(GameObject btn){ //关闭社团面板
		// Only hides the panel; Active still points to this instance, and its fields keep their
		// values for the next opening.
		gameObject.SetActive (false);
	}

	private void LevelUpRuleClick(GameObject btn){ //升级规则
        m_SocialRuleUpObj.SetActive(true);
		// The panel is shown, and its text is reset from the keyed string on every open.
		m_LevelUpLabel.text = Global.GetErrorString ("3000001"); 
	}

	private void OutSocialClick(GameObject btn){ //退出社团
		// Both branches open the same SocialOut message box type; only the message key differs by
		// guild grade.
		if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade == 1) {
			MsgBox.Active.getMsgBox ("1000010", MsgBox.MsgBoxType.SocialOut); //如果身份是会长  解散公会
		} else {
			MsgBox.Active.getMsgBox ("1000011", MsgBox.MsgBoxType.SocialOut); // 提示如果你退出了
		}
	}
	private void SocialMangerClick(GameObject btn){  //管理
        m_SocialMangeObj.SetActive(true);
	}
    void CloseLevelUpRule(GameObject btn)
    {
        m_SocialRuleUpObj.SetActive(false);
    }
    public void CloseDisSocial(GameObject btn)
    {
        m_SocialMangeObj.SetActive(false);
    }
    public void RefreshNotice(string Des) //刷新社团公告
    {
        m_Notice.text = Des;
    }

    /// <summary>
    /// Rebuilds the log list: clears old rows, sorts entries newest first, then adds one LogCell
    /// per entry with date, time and text.
    /// </summary>
    void RefreshLog() //刷新社团日志
    {
        if (logPrefab == null)
        {
            logPrefab = (GameObject)Resources.Load("UI/Social/LogCell");
        }
        // Destroy is deferred to the end of the frame, so childCount stays fixed and GetChild(i)
        // reaches every old row during this loop.
        for (int i = 0; i < m_LogGrid.transform.childCount; i++)
        {
            GameObject GrumTrueofBattle = m_LogGrid.transform.GetChild(i).gameObject;
            Destroy(GrumTrueofBattle);
        }
        m_LogGrid.Reposition();
        // The scroll position goes back to its start before new rows are added.
        m_LogScrollView.ResetPosition();
        sortLog();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log.Count; i++)
        {
            GameObject logCell = NGUITools.AddChild(m_LogGrid.gameObject, logPrefab);
            LogCell lc = logCell.GetComponent<LogCell>();
            System.DateTime t = Utility.DateTimeFromUnixTime(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[i].m_Time);
            string date = "";
            // The date is month, a keyed separator, day, then a keyed suffix.
            date += t.Month.ToString();
            date += Global.GetErrorString("3000023");
            date += t.Day.ToString();
            date += Global.GetErrorString("3000024");
            lc.m_Date.text = date;
            string time = "";
            // Hour and minute use plain ToString() with no padding, so 9:05 is shown as 9:5.
            time += t.Hour.ToString();
            time += ":";
            time += t.Minute.ToString();
            lc.m_Time.text = time;
            // Each log text is prefixed with the same fixed leading string.
            string log = "　　　";
            log += ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[i].m_Text;
            lc.m_Log.text = log;
        }
        // New rows are laid out by the grid on its next update rather than immediately.
        m_LogGrid.repositionNow = true;
       
    }
    /// <summary>
    /// Sorts the shared log list in place, newest m_Time first. Each slot is compared with every
    /// later one and swapped when the later entry is newer. Example: times [5, 9, 7] become [9, 5,
    /// 7] after i = 0 and [9, 7, 5] after i = 1. Cost grows quadratically with the log count.
    /// </summary>
    void sortLog()
    {
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log.Count; i++)
        {
            ClientDefine.S_Log temp = new ClientDefine.S_Log();
            for (int j = i + 1; j < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log.Count; j++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[i].m_Time < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[j].m_Time)
                {
                    temp = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[i];
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[i] = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[j];
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log[j] = temp;

                }
            }
        }
    }

}
/// <summary>
/// Grid for TGScrollView.
/// 支持TGScrollView回弹和惯性滑动;改进了UIWrap回弹的缺陷;
/// 支持横向和纵向滚动;支持两端的Grid显示在边上
/// </summary>
public class TGGrid : UIGrid
{
    /// <summary>
    /// Returns the cell Transform for an index, or null. The grid parents, positions and caches
    /// whatever is returned.
    /// </summary>
    public delegate Transform CreateCell(int index);

    TGScrollView m_scrollview;
    CreateCell m_createFn;
    /// <summary>
    /// Cells created so far, keyed by cell index. They are hidden and reshown, never destroyed,
    /// until InitGrid clears the grid.
    /// </summary>
    Dictionary<int, Transform> m_caches = new Dictionary<int, Transform>();
    int m_cellCount;
    /// <summary>
    /// Bounds of cell 0 relative to the grid, used as the size of every cell.
    /// </summary>
    Bounds m_cellBounds;

    /// <summary>
    /// A float.MaxValue height can't match a real clip region, so the first Update after InitGrid
    /// always runs.
    /// </summary>
    Vector4 m_lastClipRegion = new Vector4(0, 0, 0, float.MaxValue);
    /// <summary>
    /// The MaxValue/MinValue pair makes both culling loops in Update skip on the first pass, since
    /// no lines were shown yet.
    /// </summary>
    int m_lastMin = int.MaxValue;   // 上次缓存的最小下标
    int m_lastMax = int.MinValue;   // 上次缓存的最大下标
    /// <summary>
    /// -1 matches no pivot, so Reposition recomputes the alignment once after each InitGrid.
    /// </summary>
    int m_lastPivot = -1;   // 上次的边界类型

    /// <summary>
    /// Looks up the TGScrollView among the parents and checks that scrolling runs across the
    /// arrangement: Horizontal needs vertical movement, Vertical needs horizontal. A mismatch is
    /// only logged, and initialization still completes.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        /// check scrollview
        m_scrollview = NGUITools.FindInParents<TGScrollView>(this.gameObject);
        if (m_scrollview == null)
        {
            Debug.LogError("can not find TGScrollView in parents.");
            return;
        }

        if ((arrangement == Arrangement.Horizontal && m_scrollview.movement == UIScrollView.Movement.Vertical) ||
            (arrangement == Arrangement.Vertical && m_scrollview.movement == UIScrollView.Movement.Horizontal))
        {
            //do nothing
        }
        else
        {
            if (arrangement == Arrangement.Horizontal)
            {
                Debug.LogError("TGScrollView movement should be Vertical");
            }
            else if (arrangement == Arrangement.Vertical)
            {
                Debug.LogError("TGScrollView movement should be Horizontal");
            }
            else
            {
                Debug.LogError("arrangement should be Horizontal or Vertical");
            }
        }
    }

    /// <summary>
    /// Replaces UIGrid's update. On frames where the clip region changed, it maps the clip
    /// rectangle into grid space and finds the first and last line (row or column) overlapping it.
    /// It then creates or reshows cells on those lines and hides lines that dropped out.
    /// </summary>
    protected override void Update()
    {
        if (!mInitDone || m_cellCount == 0)
            return;

        // An unchanged clip region means nothing scrolled, so the rest is skipped.
        if (m_lastClipRegion == mPanel.finalClipRegion)
            return;

        m_lastClipRegion.Set(mPanel.finalClipRegion.x, mPanel.finalClipRegion.y, mPanel.finalClipRegion.z, mPanel.finalClipRegion.w);
        Vector4 v = mPanel.finalClipRegion;
        var halfW = v.z * 0.5f;
        var halfH = v.w * 0.5f;
        var lb = new Vector3(v.x - halfW, v.y - halfH);     // clip区域左下角
        var rt = new Vector3(v.x + halfW, v.y + halfH);     // clip区域右上角

        // 转换到grid的空间
        var lb1 = transform.InverseTransformPoint(mPanel.transform.TransformPoint(lb));
        var rt1 = transform.InverseTransformPoint(mPanel.transform.TransformPoint(rt));

        int cur_min;    // 显示范围内的最小下标
        int cur_max;    // 显示范围内的最大下标
        if (arrangement == Arrangement.Horizontal)
        {
            // Rows go downward at -cellHeight * i. Example: cellHeight 100, cell y range [-50, 50]
            // and clip top rt1.y = -230 give min = 180, so cur_min = ceil(1.8) = 2, because row 1
            // spans [-150, -50] and lies wholly above the clip.
            var min = (rt1.y - m_cellBounds.min.y) * -1.0f; // 从下边界开始，到最后一个cell头部的距离
            // With the clip bottom at lb1.y = -630, max = 680 and cur_max = floor(6.8) = 6: row
            // 6's top at -550 is inside the clip, and row 7's top at -650 is below it.
            var max = (lb1.y - m_cellBounds.max.y) * -1.0f; // 从下边界开始，到第一个cell头部的距离
            cur_min = min < 0 ? 0 : Mathf.CeilToInt(min / cellHeight);
            // A negative max means even row 0 lies below the clip, so the range becomes empty.
            cur_max = max < 0 ? -1 : Mathf.FloorToInt(max / cellHeight);
        }
        else
        {
            // Columns go right at cellWidth * i. The same ceil/floor test finds the first column
            // whose right edge reaches the clip's left side and the last whose left edge is within
            // its right side.
            var min = lb1.x - m_cellBounds.max.x;   // 从左边界开始,到第一个cell尾部的距离
            var max = rt1.x - m_cellBounds.min.x;   // 从左边界开始,到最后一个cell头部的距离
            cur_min = min < 0 ? 0 : Mathf.CeilToInt(min / cellWidth);
            cur_max = max < 0 ? -1 : Mathf.FloorToInt(max / cellWidth);
        }

        // The same visible line range as last time means there are no cells to add or hide.
        if (cur_min == m_lastMin && cur_max == m_lastMax)
            return;

        // 生成新出现的cell
        var end = false;
        for (int i = cur_min; i <= cur_max; i++)
        {
            var beg = i * maxPerLine;
            for (int j = 0; j < maxPerLine; j++)
            {
                var k = beg + j;
                // cur_max can run past the data; the first index at or beyond m_cellCount ends
                // both loops.
                if (k >= m_cellCount)
                {
                    end = true;
                    break;
                }

                if (m_caches.ContainsKey(k))
                {
                    m_caches[k].gameObject.SetActive(true);
                    continue;
                }
                else
                {
                    // A null from the callback is replaced by an empty GameObject, so the slot is
                    // still cached and positioned and is not requested again.
                    var go = m_createFn(k);
                    if (go == null)
                    {
                        go = new GameObject().transform;
                    }
                    go.parent = transform;
                    go.localRotation = Quaternion.identity;
                    go.localScale = Vector3.one;
                    if (arrangement == Arrangement.Horizontal)
                    {
                        // Horizontal: j steps along the row in x and i steps rows down in y;
                        // Vertical swaps the two roles.
                        go.localPosition = new Vector3(cellWidth * j, -cellHeight * i, 0);
                    }
                    else
                    {
                        go.localPosition = new Vector3(cellWidth * i, -cellHeight * j, 0);
                    }
                    go.gameObject.SetActive(true);
                    m_caches[k] = go;
                }
            }

            if (end)
            {
                break;
            }
        }

        // 剔除离开显示范围的cell(左边或上边的)
        end = false;
        // Hides whole lines from the old first line up to the new first one, covering lines that
        // left at the top or left. When the range jumps past old lines, those never created are
        // simply not found in the cache.
        while (m_lastMin < cur_min)
        {
            var l_beg = m_lastMin * maxPerLine;

            for (int i = 0; i < maxPerLine; i++)
            {
                var l_end = l_beg + i;
                // Reaching past m_cellCount stops the loop without advancing m_lastMin; the
                // assignment after both loops sets it anyway.
                if (l_end >= m_cellCount)
                {
                    end = true;
                    break;
                }

                Transform old;
                if (m_caches.TryGetValue(l_end, out old))
                {
                    old.gameObject.SetActive(false);
                }
            }

            if (end)
            {
                break;
            }

            m_lastMin++;
        }

        // 剔除离开显示范围的cell(右边或下边的)
        end = false;
        // Mirror of the loop above for lines that left at the bottom or right, walking down from
        // the old last line.
        while (m_lastMax > cur_max)
        {
            var l_beg = m_lastMax * maxPerLine;
            for (int i = 0; i < maxPerLine; i++)
            {
                var l_end = l_beg + i;
                if (l_end >= m_cellCount)
                {
                    end = true;
                    break;
                }

                Transform old;
                if (m_caches.TryGetValue(l_end, out old))
                {
                    old.gameObject.SetActive(false);
                }
            }

            if (end)
            {
                break;
            }
            m_lastMax--;
        }

        // Stored only after culling, because both loops above start from the previous values.
        m_lastMin = cur_min;
        m_lastMax = cur_max;
    }

    /// <summary>
    /// Replaces UIGrid.Start without calling the base version; only Init runs here.
    /// </summary>
    protected override void Start()
    {
        if (!mInitDone)
        {
            Init();
        }
    }

    /// <summary>
    /// Editor callback when inspector values change. It calls Reposition only when cells exist, and
    /// Reposition does work only if the pivot changed.
    /// </summary>
    void OnValidate()
    {
        if (m_cellCount > 0)
        {
            Reposition();
        }
    }

    // Override of UIGrid.Reposition()
    public override void Reposition()
    {
        // 如果边界类型没有改变，那么就不需要重新计算了，这个可以减少GC
        if (m_lastPivot != (int)pivot)
        {
            // clip区域lb,rt在mgrid空间的坐标
            Vector4 v = mPanel.finalClipRegion;
            var halfW = v.z * 0.5f;
            var halfH = v.w * 0.5f;
            var lb = new Vector3(v.x - halfW, v.y - halfH);
            var rt = new Vector3(v.x + halfW, v.y + halfH);
            var lb1 = transform.InverseTransformPoint(mPanel.transform.TransformPoint(lb));
            var rt1 = transform.InverseTransformPoint(mPanel.transform.TransformPoint(rt));

            // The grid moves only when one whole line fits inside the clip. The line is then
            // aligned to the clip's left, centre or right (top, centre or bottom) by pivot; any
            // other pivot leaves offset at zero, so the grid stays put.
            Vector3 offset = new Vector3(0, 0, 0);
            if (arrangement == Arrangement.Horizontal)
            {
                var width = Mathf.Abs(rt1.x - lb1.x);
                // Example: maxPerLine 3, cellWidth 100 and a cell 80 wide give 280. In a 400-wide
                // clip, Center adds (400 - 280) / 2 = 60 after aligning cell 0's left edge with
                // the clip's left.
                var contentWidth = (maxPerLine - 1) * cellWidth + m_cellBounds.size.x;  // 内容总长度
                if (width > contentWidth)
                {
                    if (pivot == UIWidget.Pivot.Left)
                    {
                        offset.x = lb1.x + Mathf.Abs(m_cellBounds.min.x);
                    }
                    else if (pivot == UIWidget.Pivot.Center)
                    {
                        offset.x = lb1.x + Mathf.Abs(m_cellBounds.min.x) + (width - contentWidth) / 2;
                    }
                    else if (pivot == UIWidget.Pivot.Right)
                    {
                        offset.x = lb1.x + Mathf.Abs(m_cellBounds.min.x) + width - contentWidth;
                    }
                    // The offset is in grid space. Converting it to the parent's space and keeping
                    // the current y and z moves the grid only along x.
                    var newpos = transform.parent.InverseTransformPoint(transform.TransformPoint(offset));
                    newpos.y = transform.localPosition.y;
                    newpos.z = transform.localPosition.z;
                    transform.localPosition = newpos;
                }
            }
            else
            {
                var height = Mathf.Abs(rt1.y - lb1.y);
                // The vertical case works the same way with heights: Top aligns cell 0's top with
                // the clip top, and Center and Bottom push the column down by half or all of the
                // spare height.
                var contentHeight = (maxPerLine - 1) * cellHeight + m_cellBounds.size.y;// 内容总高度
                if (height > contentHeight)
                {
                    if (pivot == UIWidget.Pivot.Top)
                    {
                        offset.y = rt1.y - Mathf.Abs(m_cellBounds.max.y);
                    }
                    else if (pivot == UIWidget.Pivot.Center)
                    {
                        offset.y = rt1.y - Mathf.Abs(m_cellBounds.max.y) - (height - contentHeight) / 2;
                    }
                    else if (pivot == UIWidget.Pivot.Bottom)
                    {
                        offset.y = rt1.y - Mathf.Abs(m_cellBounds.max.y) - (height - contentHeight);
                    }
                    var newpos = transform.parent.InverseTransformPoint(transform.TransformPoint(offset));
                    newpos.x = transform.localPosition.x;
                    newpos.z = transform.localPosition.z;
                    transform.localPosition = newpos;
                }
            }

            // Recorded so later calls with the same pivot skip the calculation.
            m_lastPivot = (int)pivot;
        }
    }

    // 计算每行的cell数量
    void CalculatePerLine()
    {
        Vector4 v = mPanel.finalClipRegion;
        var halfW = v.z * 0.5f;
        var halfH = v.w * 0.5f;
        var lb = new Vector3(v.x - halfW, v.y - halfH);
        var rt = new Vector3(v.x + halfW, v.y + halfH);
        var lb1 = transform.InverseTransformPoint(mPanel.transform.TransformPoint(lb));
        var rt1 = transform.InverseTransformPoint(mPanel.transform.TransformPoint(rt));

        if (arrangement == Arrangement.Horizontal)
        {
            // The first cell takes a full cell width and each further one takes cellWidth.
            // Example: a clip 400 wide with cells 80 wide and cellWidth 100 gives floor(320 / 100)
            // + 1 = 4; a clip narrower than one cell still gets 1.
            var width = Mathf.Abs(rt1.x - lb1.x);
            width = width - m_cellBounds.size.x;
            if (width > 0f)
                maxPerLine = Mathf.FloorToInt(width / cellWidth) + 1;
            else
                maxPerLine = 1;
        }
        else
        {
            var height = Mathf.Abs(rt1.y - lb1.y);
            height = height - m_cellBounds.size.y;
            if (height > 0f)
                maxPerLine = Mathf.FloorToInt(height / cellHeight) + 1;
            else
                maxPerLine = 1;
        }
    }

    /// <summary>
    /// Resets the grid for count cells built by create_fn; the grid shows nothing until this is
    /// called. It destroys all children, clears the cache and sentinels, and creates cell 0 to
    /// measure cell bounds. It then sets maxPerLine if that is 0, gives the scroll view bounds
    /// covering every line and aligns the grid.
    /// </summary>
    public void InitGrid(int count, CreateCell create_fn)
    {
        if (!mInitDone)
        {
            Init();
        }

        while (transform.childCount > 0)
        {
            var child = transform.GetChild(0);
            child.gameObject.SetActive(false);
            // Detaching is needed because Destroy is deferred: without it childCount would not
            // drop and the loop would never end.
            child.parent = null;
            Destroy(child.gameObject);
        }

        m_cellCount = count;
        m_createFn = create_fn;
        m_lastClipRegion = new Vector4(0, 0, 0, float.MaxValue);
        m_lastMin = int.MaxValue;
        m_lastMax = int.MinValue;
        m_lastPivot = -1;
        m_caches.Clear();

        // With zero cells the scroll view gets empty bounds, and Update stays idle because
        // m_cellCount is 0.
        if (m_cellCount == 0)
        {
            var emptyb = new Bounds(Vector3.zero, Vector3.zero);
            m_scrollview.Init(emptyb);
            m_scrollview.ResetPosition();
            return;
        }

        var newcell = m_createFn(0);
        if (newcell == null)
        {
            var emptyb = new Bounds(Vector3.zero, Vector3.zero);
            m_scrollview.Init(emptyb);
            m_scrollview.ResetPosition();
            // A null cell 0 leaves no size to measure, so the grid is treated as empty.
            m_cellCount = 0;
            Debug.LogError("index 0 cell should not be null.");
            return;
        }
        newcell.parent = transform;
        newcell.localRotation = Quaternion.identity;
        newcell.localScale = Vector3.one;
        newcell.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        newcell.gameObject.SetActive(true);
        m_caches[0] = newcell;
        m_cellBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, newcell);

        // A maxPerLine set in the inspector is kept; only 0 is replaced with the value that fits
        // the clip.
        if (maxPerLine == 0)
        {
            CalculatePerLine();
        }

        // calculate bounds
        var arr = count % maxPerLine;
        var line = count / maxPerLine;
        if (arr == 0)
            line--;

        Vector3 min;    // bounds min
        Vector3 max;    // bounds max
        if (arrangement == Arrangement.Horizontal)
        {
            // Horizontal bounds run from cell 0 down to the last row and across maxPerLine
            // columns. Vertical bounds span maxPerLine rows down and line + 1 columns across.
            min = new Vector3(m_cellBounds.min.x, line * -cellHeight + m_cellBounds.min.y, 0.0f);
            max = new Vector3((maxPerLine - 1) * cellWidth + m_cellBounds.max.x, m_cellBounds.max.y, 0.0f);
        }
        else
        {
            min = new Vector3(m_cellBounds.min.x, (maxPerLine - 1) * -cellHeight + m_cellBounds.min.y, 0.0f);
            max = new Vector3(line * cellWidth + m_cellBounds.max.x, m_cellBounds.max.y, 0.0f);
        }

        // Corners are moved into scroll view space because TGScrollView.bounds returns them
        // exactly as given.
        var v1 = m_scrollview.transform.InverseTransformPoint(transform.TransformPoint(min));
        var v2 = m_scrollview.transform.InverseTransformPoint(transform.TransformPoint(max));

        //产生scrollview的bounds
        var b = new Bounds(v1, Vector3.zero);
        b.Encapsulate(v2);

        m_scrollview.Init(b);
        m_scrollview.ResetPosition();

        if (mPanel != null)
        {
            // Pulls the grid within the new bounds immediately rather than over later frames.
            mPanel.ConstrainTargetToBounds(transform, ref b, true);
        }
        

        // m_lastPivot was reset to -1 above, so this call always recomputes the alignment.
        Reposition();
    }
}

/// <summary>
/// Scroll view whose content bounds come from TGGrid through Init instead of being measured from
/// child widgets, so cells not yet created still count toward scrolling.
/// </summary>
public class TGScrollView : UIScrollView
{
    Bounds m_containerBounds;
    public override Bounds bounds
    {
        get
        {
            // The stored bounds are copied in only when the base class marks its cache stale, so a
            // new Init shows up once mCalculatedBounds is cleared.
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = m_containerBounds;
            }
            return mBounds;
        }
    }

    public void Init(Bounds bounds)
    {
        m_containerBounds = bounds;
    }
}
