/*
 * Drives the quest panel. Each time the panel opens it rebuilds clickable rows for main and side
 * quests from the player's server quest list and picks which quest's details to show. While the
 * panel stays open it refreshes the action button caption and the red-point badges every frame.
 * The shared quest list in ClientDataManager is reordered in place so that entries ready to turn
 * in come first. Rows are named by their 1-based position, so a click turns the name back into the
 * index that InitCurrentData expects. GetAwardID links the detail view to the action button, the
 * reward tooltips and the caption refresh, and the action button either walks the player to an NPC
 * or location or sends a reward request.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;
using System;

/// <summary>
/// 任务
/// </summary>
public class Mission : BasePanel
{
    /// <summary>
    ///  任务资源描述
    /// </summary>
    [System.Serializable]
    public class  MissionObj
    {
        public GameObject MissionBtn;
        /// <summary>
        /// Holds whether this tab button is in its toggled state. MissionBtnClick flips it and
        /// collapses any other toggled tab by replaying that tab's UIPlayTween. Update plays the
        /// tween for any flag set during the first frame of an opening.
        /// </summary>
        public bool IsOnclick;
    };
    /// <summary>
    /// One reward slot in the detail view. Slot 0 shows m_Item1_Award and slot 1 shows
    /// m_Item2_Award, and Hover maps the "AwardN" object name back to the same slot number.
    /// </summary>
    [System.Serializable]
    public class Awards
    {
        public GameObject ItemObj;
        public UISprite ColorBaxk;
        public UISprite ColorFrame;
        public UITexture Icon;
    };
    /// <summary>
    /// Detail view container. It is hidden when nothing can be selected and shown again by
    /// InitCurrentData once a matching quest is found.
    /// </summary>
    public GameObject XiangqingObj;
    public UILabel MissionDes;  //任务描述Title
    public UILabel MissionMuBiao;  //任务目标
    public UILabel MissionAwardExp;  //任务奖励经验
    public UILabel MissionName; //任务名称
    public GameObject m_TweenObjMain;  //主线任务
    public GameObject m_TweenObjBranch;  //支线任务
    public GameObject GetAward;
    /// <summary>
    /// Quest ID of the quest shown in the detail view. InitCurrentData sets it, and the action
    /// button, the reward tooltips and RefreshGetAwardLabel each search the quest list for it.
    /// </summary>
    private int GetAwardID;
    public UILabel m_GetAwardAndGo;
    public GameObject m_RedPoint;
    public List<MissionObj> m_MissionBtn = new List<MissionObj>(); // 主支线任务按钮集合
    public List<Awards> m_Awards = new List<Awards>();  //任务奖励Item集合
    /// <summary>
    /// Starts at -1, meaning no tab has been chosen yet, so InitCurrentData fills nothing until a
    /// tab or row selects 0 or 1.
    /// </summary>
    private int CurrentMissionIndex = -1;  //选中状态：0为主线，1为支线
    public QuestData m_CurrentQuestData;
    private GameObject MissionProfab;  //侧边Prefab
    public UIScrollView ScrollView;  //可滚动的ToolBar
    public TweenScale MainTweenScale;  //用于添加主线TWEEN效果
    public TweenScale BranchTweenScale;
    public UISprite m_Frame;  //物品栏
    public UITexture m_Icon;  //物品图片
    public UISprite m_BG;  //物品BG
    public UILabel m_Num;  //物品数量
    public GameObject m_BranchItem;  //支线任务物品栏
    /// <summary>
    /// 1-based row number of the first side quest ready to turn in, or 0 when there is none.
    /// UpdateMissionClass sets it and InitData reads it to decide which tab opens.
    /// </summary>
    private int m_iBranchRedIndex = 0;
    /// <summary>
    /// While true, Update replays the main and side scale tweens forward on every open frame.
    /// Update clears it whenever the panel is not open.
    /// </summary>
    public bool IsCanRefreshTweenScale = true;
    /// <summary>
    /// Reset to true whenever the panel is not open, so the next opening rebuilds the rows and
    /// reselects a quest exactly once.
    /// </summary>
    private bool b_IsFirstShowView = true;
    /// <summary>
    /// Rows created for the current opening, here and in m_BranchObj. Both lists are destroyed and
    /// cleared before each rebuild, so rows never pile up.
    /// </summary>
    private List<GameObject> m_MainObj = new List<GameObject>();  //存放主线任务的GAMEOBJ
    private List<GameObject> m_BranchObj = new List<GameObject>();  //存放支线任务的GAMEOBJ

    public UILabel m_Title;
    public UILabel m_MainMission;
    public UILabel m_BranchMission;
    public UILabel m_Mission_explain;
    public UILabel m_Mission_target;
    public UILabel m_Mission_award;

    /// <summary>
    /// Set when BranchMission requests a side-quest reward. BranchGetAwardTalk returns a dialog
    /// only while this is true.
    /// </summary>
    public bool m_IsBranch;

    /// <summary>
    /// The numeric order matters because this class compares statuses with &lt;=. "At most HASGET"
    /// covers empty, acceptable and accepted quests, and "at most CANAWARD" covers every quest not
    /// yet turned in.
    /// </summary>
    public enum E_MJLM_QUEST_STATUS  //对应服务器发过来的STATUS
    {
        E_MJLM_QUEST_STATUS_NULL = 0, // 空任务
        E_MJLM_QUEST_STATUS_CANGET = 1, // 可接
        E_MJLM_QUEST_STATUS_HASGET = 2, // 已接
        E_MJLM_QUEST_STATUS_CANAWARD = 3, // 可提交
        E_MJLM_QUEST_STATUS_HASAWARD = 4, // 已提交
        E_MJLM_QUEST_STATUS_MAX = 5, // 边界值
    };

    /// <summary>
    /// The first instance to wake becomes the shared instance, and later instances leave it
    /// unchanged.
    /// </summary>
    public static Mission Active = null;
    private void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }

    }
    public override bool hasReceivedMsg()
    {
        return true;
    }
    private int m_NormalTalkID;
    /// <summary>
    /// Wires both tab buttons, the action button and every reward slot to their handlers, then
    /// fills the fixed captions from the localized string table. Reward slots attach Hover with +=
    /// so that other press handlers stay in place.
    /// </summary>
    void Start ()
    {
        for (int i = 0; i < m_MissionBtn.Count; i++)  //绑定任务主线和支线点击
        {
            UIEventListener.Get(m_MissionBtn[i].MissionBtn).onClick = MissionBtnClick;
        }
        UIEventListener.Get(GetAward).onClick=GetAwardClick;
        foreach (Awards item in m_Awards)
        {
            UIEventListener.Get(item.ItemObj).onClick = this.AwardsItemClick;
            UIEventListener.Get(item.ItemObj).onPress += this.Hover;
        }
        m_Title.text = Global.GetErrorString("28029");
        m_MainMission.text = Global.GetErrorString("28030");
        m_BranchMission.text = Global.GetErrorString("28031");
        m_Mission_explain.text = Global.GetErrorString("27995");
        m_Mission_target.text = Global.GetErrorString("3000058");
        m_Mission_award.text = Global.GetErrorString("3000040");
    }
        /// <summary>
        /// The rebuild and selection run only on the first frame the panel is open. After that,
        /// only the tweens, the button caption and the red points are refreshed, once per frame.
        /// Leaving the open state re-arms the first-frame work.
        /// </summary>
        void Update()
    {
        if (m_currState == EState.Open)
        {
            if (b_IsFirstShowView)  //判断是否是打开时候调用一次
            {
                // Rows have to be built before InitData, because InitData relies on
                // m_iBranchRedIndex and m_BranchObj, which are filled here.
                UpdateMissionClass();
                InitData();
                bool MissionIsFinish = false;
                bool MainMissionIsFinish = false;
                // Both flags start false because isMissionFinish only ever sets them to true.
                isMissionFinish(ref MainMissionIsFinish, ref MissionIsFinish);
                if (MissionIsFinish)  //如果支线任务已经完成，则将界面显示到支线界面
                {
                    // When a side quest can be turned in, this simulates a click on the side-quest
                    // tab. The click toggles the tab's IsOnclick flag, so the loop below plays its
                    // tween.
                    MissionBtnClick(m_MissionBtn[1].MissionBtn);
                }
                b_IsFirstShowView = false;
                // A programmatic click does not play the tab's tween. Any tab marked as toggled is
                // therefore played here, and its flag is cleared.
                for (int i = 0; i < m_MissionBtn.Count; i++)
                {
                    if (m_MissionBtn[i].IsOnclick)
                    {
                        UIPlayTween sc = m_MissionBtn[i].MissionBtn.GetComponent<UIPlayTween>();
                        sc.Play(true);
                        m_MissionBtn[i].IsOnclick = false;
                    }
                }                
            }
            if (IsCanRefreshTweenScale) //转场情况下不刷新
            {
                if (MainTweenScale != null)
                {
                    MainTweenScale.PlayForward();
                }
                if (BranchTweenScale != null)
                {
                    BranchTweenScale.PlayForward();
                }
            }
            // Refreshed every frame so that status changes in the shared quest list reach the
            // caption and badges without reopening the panel.
            RefreshGetAwardLabel();
            CheckBranchRedPoint(); //检查主支线是否提交，有则显示小红点
        }
        else
        {
            // Outside the open state the scale tweens stop being replayed, and the first-frame
            // setup is re-armed for the next opening.
            IsCanRefreshTweenScale = false;
            b_IsFirstShowView = true;
        }
	}

    /// <summary>
    /// The tab index follows the "Missionbutton" prefix in the button name, so "Missionbutton1"
    /// gives 1, the side-quest tab. The clicked tab's flag is toggled, and any other toggled tab is
    /// cleared and its tween replayed, so at most one tab stays flagged. A name without a numeric
    /// suffix makes int.Parse throw.
    /// </summary>
    private void MissionBtnClick(GameObject Button)
    {
        int Index = int.Parse(Button.name.Replace("Missionbutton", string.Empty));
        CurrentMissionIndex = Index;
        for (int i = 0; i < m_MissionBtn.Count; i++)
        {            
            if (i == Index)
            {
                if (m_MissionBtn[i].IsOnclick)
                {
                    m_MissionBtn[i].IsOnclick = false;
                }
                else
                {
                    m_MissionBtn[i].IsOnclick = true;
                }
            }
            if ((i != Index) && (m_MissionBtn[i].IsOnclick))
            {
                m_MissionBtn[i].IsOnclick = false;
                UIPlayTween sc = m_MissionBtn[i].MissionBtn.GetComponent<UIPlayTween>();
                sc.Play(true);
            }
        }
    }
    public void MissionMainAndBranch()
    { 
    }

    /// <summary>
    /// Main quests get a row only while accepted or ready to turn in. Side quests get a row for
    /// every status except empty and turned in. Each row is named with its 1-based position within
    /// its own list, which is the Index that InitCurrentData counts to when that row is clicked.
    /// </summary>
    public void UpdateMissionClass()
    {
        int LeftNum = 0;
        int RightNum = 0;
        m_iBranchRedIndex = 0;
        for (int i = 0; i < m_MainObj.Count; i++) //清空面板
        {
            UnityEngine.Object.Destroy(m_MainObj[i]);
        }
        for (int i = 0; i < m_BranchObj.Count; i++)
        {
            UnityEngine.Object.Destroy(m_BranchObj[i]);
        }
        m_MainObj.Clear();
        m_BranchObj.Clear();
        // Sorting first moves quests ready to turn in to the top. If any side quest can be turned
        // in, the first side row is one of them and m_iBranchRedIndex ends up 1.
        SortItemWithRedPoint();
        //进行判断，当玩家接到任务且已完成为可提交状态时候，则显示任务。
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++) //用服务器传来的总数来判断
        {
            // The quest table lookup is used without a null check, so every quest ID in the server
            // list must exist in the quest table.
            QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (m_QuestD.m_Type == 0)  //传来任务为主线任务
            {
                if ((ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASGET) || 
                    (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD))  //判断为任务已接或者已经完成
                {                    
                    LeftNum++;
                    // Each row is a new instance of the same prefab, parented under the main-quest
                    // container. The prefab needs a child named Label, and side rows also need a
                    // child named RedPoint.
                    GameObject Go = NGUITools.AddChild(m_TweenObjMain, (GameObject)Resources.Load("UI/UIRoot/Mission/MissionClass"));
                    Go.name = LeftNum.ToString();
                    // Rows step down by 52 units from -25. For the third row, y = -(3-1)*52-25 =
                    // -129.
                    float y = -(LeftNum - 1) * 52f - 25f;  //Y轴为 -(个数-1)*52-25
                    Go.transform.localPosition = new Vector3(4f, y, 0);
                    UIEventListener.Get(Go).onClick = this.MainMissionXiangQingClick;  //主线任务文字点击代理
                    Go.transform.FindChild("Label").GetComponent<UILabel>().text= Global.GetString(m_QuestD.m_QuestName);
                    m_MainObj.Add(Go);
                }                
            }
            if (m_QuestD.m_Type == 1)  //传来任务为支线任务
            {
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASAWARD ||  //不显示已经提交的支线任务
                    ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_NULL)
                {
                    continue;
                }
                RightNum++;
                GameObject Go = NGUITools.AddChild(m_TweenObjBranch, (GameObject)Resources.Load("UI/UIRoot/Mission/MissionClass"));

                Go.name = RightNum.ToString();
                float y = -(RightNum - 1) * 52f - 25f;  //Y轴为 -(个数-1)*52-25
                Go.transform.localPosition = new Vector3(4f, y, 0);
                UIEventListener.Get(Go).onClick = this.BranchMissionXiangQingClick;  //支线任务文字点击代理
                Go.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetString(m_QuestD.m_QuestName);
                // Only side rows light a red point. The first lit row fixes m_iBranchRedIndex,
                // because later rows skip the assignment once it is nonzero.
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD)
                {
                    Go.transform.FindChild("RedPoint").gameObject.SetActive(true);
                    if (m_iBranchRedIndex == 0)
                    {
                        m_iBranchRedIndex = RightNum;
                    }
                }
                else
                {
                    Go.transform.FindChild("RedPoint").gameObject.SetActive(false);
                }
                m_BranchObj.Add(Go);
            }
        }
        // The scroll view is reset after the rows are replaced, so its position matches the new
        // content.
        ScrollView.ResetPosition();  //设置定位重置
    }
    /// <summary>
    /// The row name is the row's 1-based position among main rows. It is saved in
    /// m_markMissionIndex so that Recover can reopen the same entry.
    /// </summary>
    private void MainMissionXiangQingClick(GameObject button)  //主线的详细按钮事件
    {
        CurrentMissionIndex = 0;
        int Index = int.Parse(button.name);
        ClientDataManager.CurrNewPlayerData.m_markMissionIndex = Index;
        InitCurrentData(Index);
     }
    /// <summary>
    /// Works like the main handler but selects the side-quest tab, so InitCurrentData counts only
    /// listed side entries. The saved index is what Recover reuses.
    /// </summary>
    private void BranchMissionXiangQingClick(GameObject button)  //支线的详细按钮事件
    {
        CurrentMissionIndex = 1;
        int Index = int.Parse(button.name);
        ClientDataManager.CurrNewPlayerData.m_markMissionIndex = Index;
        InitCurrentData(Index);
    }

    /// <summary>
    /// Splits the shared quest list in place: entries ready to turn in move to the front,
    /// everything else follows, and each group keeps its original order. Statuses [2,3,1,3] become
    /// [3,3,2,1]. Null entries are dropped, and an empty list is left untouched.
    /// </summary>
    private void SortItemWithRedPoint()
    {
        int num = ClientDataManager.CurrNewPlayerData.m_sQuestData.Count;
        if (num > 0)
        {
            List<S_QuestData> list_a = new List<S_QuestData>();
            List<S_QuestData> list_b = new List<S_QuestData>();
            for (int i = 0; i < num; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i] != null)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus != (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD)  //将可提交的任务放置前方
                    {                        
                        list_a.Add(ClientDataManager.CurrNewPlayerData.m_sQuestData[i]);
                    }
                    else
                    {
                        list_b.Add(ClientDataManager.CurrNewPlayerData.m_sQuestData[i]);
                    }
                }
            }
            ClientDataManager.CurrNewPlayerData.m_sQuestData.Clear();
            ClientDataManager.CurrNewPlayerData.m_sQuestData.AddRange(list_b);
            ClientDataManager.CurrNewPlayerData.m_sQuestData.AddRange(list_a);
        }
    }

    /// <summary>
    /// Chooses the tab and detail shown on opening. If a main quest is accepted or ready, the main
    /// tab opens at row 1, but only when no side quest is ready to turn in. Otherwise the side tab
    /// opens at the first ready side row and scrolls it into view, or opens at row 1.
    /// </summary>
    private void InitData()  //初始化选择状态
    {
        bool FlagMain=true;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
        {
            QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (m_QuestD.m_Type == 0)  //传来任务为主线任务
            {   
                bool FlagStatus = ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASGET ||
                                  ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD;
                // m_iBranchRedIndex comes from UpdateMissionClass, which must run before this
                // method.
                bool IsBranchRedPoint = m_iBranchRedIndex <= 0;
                if (FlagStatus && IsBranchRedPoint)  //当为已领取或者可提交
                {
                    XiangqingObj.SetActive(true);
                    CurrentMissionIndex = 0;
                    FlagMain = false;
                    InitCurrentData(1);  //初始化
                    break;
                }
                else
                {
                    XiangqingObj.SetActive(false);
                }
            }
        }
        //在没有主线任务时，定位到支线任务
        if (FlagMain)
        {
            // Reached when no main quest was selected. The first side-type entry of any status
            // enables the side tab. If no side-type entry exists, the detail view stays hidden.
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
            {
                QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                if (m_QuestD.m_Type == 1) //寻找支线任务
                {
                    XiangqingObj.SetActive(true);
                    CurrentMissionIndex = 1;
                    FlagMain = false;
                    if (m_iBranchRedIndex > 0)
                    {
                        InitCurrentData(m_iBranchRedIndex);
                        // Scrolls the list so the ready side row at m_iBranchRedIndex is in view,
                        // passing the side row count plus two.
                        Utility.showGridContentInScrollView(ScrollView, 46, m_iBranchRedIndex, m_BranchObj.Count + 2);
                    }
                    else
                    {
                        InitCurrentData(1);
                    }
                    break;
                }
                // 支线任务不存在
                else
                {
                    XiangqingObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Index is 1-based, and CurrentMissionIndex chooses whether main or side entries are counted.
    /// When the Index-th entry is found, its texts, rewards and quest ID are copied into the detail
    /// view. If no entry matches, the previous contents stay as they were. The button caption is
    /// refreshed last so it matches the new GetAwardID.
    /// </summary>
    public void InitCurrentData(int Index)  //初始化详细界面
    {
        XiangqingObj.SetActive(true);  //激活详细界面
        if (CurrentMissionIndex == 0)
        {
            // Counts every main-type entry, whatever its status, one per step until the Index-th
            // is reached.
            int btnCount = 0;
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
            {
                QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                if (m_QuestD.m_Type != 0)
                {
                    continue;
                }
                btnCount++;
                if (m_QuestD.m_Type == 0 && btnCount == Index)  //寻找到的任务为主线任务，则将后台内容替换前台
                {
                    MissionName.text = Global.GetString(m_QuestD.m_QuestName);  //任务名称
                    MissionDes.text = Global.CheckStringEnter(Global.GetString(m_QuestD.m_QuestExplain));   //任务详细
                    MissionMuBiao.text = Global.GetString(m_QuestD.m_QusetTargetExplain);  //任务目标
                    MissionAwardExp.text = m_QuestD.m_Exp_Award.ToString();  //任务奖励经验
                    m_BranchItem.SetActive(false); //主线任务没有目标物品
                    m_CurrentQuestData = m_QuestD;
                    GetAwardID = ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID;  //领取奖励跳转的NPC需要用到
                   
                    // Only the first two slots are filled, from m_Item1_Award and m_Item2_Award.
                    // An ID of zero or less hides the slot, and slots beyond the second are left
                    // as they are.
                    for (int Num = 0; Num < m_Awards.Count; Num++)  //这一段是专门用于判断奖励物品。
                    {
                        switch (Num)
                        {
                            case 0:
                                if (m_QuestD.m_Item1_Award > 0)
                                {
                                    m_Awards[Num].ItemObj.SetActive(true);
                                     //任务奖励物品表中要求必须为经验丹，否则可能因空抛异常
                                    ItemData m_ItemD = DataTables.GetItemData(m_QuestD.m_Item1_Award);
                                    m_Awards[Num].ColorFrame.spriteName = MailCell.frameNameFromQuality(m_ItemD.m_Quality, m_ItemD.m_ClassValue1, m_ItemD.m_Type);
                                    m_Awards[Num].ColorBaxk.spriteName = UIGlobal.BGNameFromQuality(m_ItemD.m_Quality);
                                    ABLoader.setItemIcon(m_Awards[Num].Icon, m_ItemD.m_Icon);
                                }
                                else
                                {
                                    m_Awards[Num].ItemObj.SetActive(false);
                                }
                                break;
                            case 1:
                                if (m_QuestD.m_Item2_Award > 0)
                                {
                                    m_Awards[Num].ItemObj.SetActive(true);
                                    ItemData m_ItemD2 = DataTables.GetItemData(m_QuestD.m_Item2_Award);
                                    m_Awards[Num].ColorFrame.spriteName = MailCell.frameNameFromQuality(m_ItemD2.m_Quality, m_ItemD2.m_ClassValue1, m_ItemD2.m_Type);
                                    m_Awards[Num].ColorBaxk.spriteName = UIGlobal.BGNameFromQuality(m_ItemD2.m_Quality);
                                    ABLoader.setItemIcon(m_Awards[Num].Icon, m_ItemD2.m_Icon);
                                }
                                else
                                {
                                    m_Awards[Num].ItemObj.SetActive(false);
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    break;
                }
            }
        }
        if (CurrentMissionIndex == 1) //支线任务界面在这里显示
        {
            // The detail view is hidden first and shown again only when an eligible side quest is
            // seen. It therefore stays hidden when every side quest is empty or turned in.
            XiangqingObj.SetActive(false);
            int btnCount = 0;
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
            {
                QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                if (m_QuestD.m_Type != (int)MissionType.Branch)
                {
                    continue;
                }
                // Turned-in and empty side quests are skipped, so they do not use up a row number.
                if(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASAWARD ||
                   ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_NULL)
                {
                    continue;
                }
                XiangqingObj.SetActive(true);
                btnCount++;
                if (m_QuestD.m_Type == (int)MissionType.Branch && btnCount == Index)  //寻找到的任务为支线，则将后台内容替换前台
                {
                    MissionName.text = Global.GetString(m_QuestD.m_QuestName);  //任务名称
                    MissionDes.text = Global.CheckStringEnter(Global.GetString(m_QuestD.m_QuestExplain));   //任务详细
                    string Str = Global.GetString(m_QuestD.m_QusetTargetExplain);  //任务目标

                    // The target text uses two placeholders. {QuestItemName} is replaced only when
                    // m_TargetValue1 names a known item, while {QuestItemNum} always becomes
                    // m_TargetValue2; a target of 5 gives "5".
                    ItemData itemData = DataTables.GetItemData(m_QuestD.m_TargetValue1);
                    if (itemData != null)
                    {
                        Str = Str.Replace("{QuestItemName}", Global.GetString(itemData.m_Name));
                    }
                    Str = Str.Replace("{QuestItemNum}", m_QuestD.m_TargetValue2.ToString());
                    MissionMuBiao.text = Str;
                    MissionAwardExp.text = m_QuestD.m_Exp_Award.ToString();  //任务奖励经验
                    
                    if (itemData != null)
                    {
                        // Frame, background and icon are updated only for a known item; otherwise
                        // they keep whatever the previous quest set.
                        m_Frame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                        m_BG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);                        
                        ABLoader.setItemIcon(m_Icon, itemData.m_Icon);
                    }
                    else
                    { 
                        
                    }
                    S_Item itemInBag = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_QuestD.m_TargetValue1); ;
                    m_BranchItem.SetActive(true); //显示支线任务物品
                    // The required-item box stays visible only for collect-item targets.
                    if (!shouldShowItem(m_QuestD))
                        m_BranchItem.SetActive(false);
                    
                    m_CurrentQuestData = m_QuestD;
                    // m_CurrentQuestData must be assigned before refreshItemNum runs, because
                    // refreshItemNum reads its target values.
                    refreshItemNum();
                    GetAwardID = ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID;
                    for (int Num = 0; Num < m_Awards.Count; Num++)
                    {
                        switch (Num)
                        {
                            case 0:
                                if (m_QuestD.m_Item1_Award > 0)
                                {
                                    m_Awards[Num].ItemObj.SetActive(true);
                                    ItemData m_ItemD = DataTables.GetItemData(m_QuestD.m_Item1_Award);
                                    m_Awards[Num].ColorFrame.spriteName = MailCell.frameNameFromQuality(m_ItemD.m_Quality, m_ItemD.m_ClassValue1, m_ItemD.m_Type);
                                    m_Awards[Num].ColorBaxk.spriteName = UIGlobal.BGNameFromQuality(m_ItemD.m_Quality);
                                    ABLoader.setItemIcon(m_Awards[Num].Icon, m_ItemD.m_Icon);
                                }
                                else
                                {
                                    m_Awards[Num].ItemObj.SetActive(false);
                                }
                                break;
                            case 1:
                                if (m_QuestD.m_Item2_Award > 0)
                                {
                                    m_Awards[Num].ItemObj.SetActive(true);
                                    ItemData m_ItemD2 = DataTables.GetItemData(m_QuestD.m_Item2_Award);
                                    m_Awards[Num].ColorFrame.spriteName = MailCell.frameNameFromQuality(m_ItemD2.m_Quality, m_ItemD2.m_ClassValue1, m_ItemD2.m_Type);
                                    m_Awards[Num].ColorBaxk.spriteName = UIGlobal.BGNameFromQuality(m_ItemD2.m_Quality);
                                    ABLoader.setItemIcon(m_Awards[Num].Icon, m_ItemD2.m_Icon);
                                }
                                else
                                {
                                    m_Awards[Num].ItemObj.SetActive(false);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                }

            }
        }
        RefreshGetAwardLabel();
    }
    
    /// <summary>
    /// 刷新界面上的Label
    /// </summary>
    void RefreshGetAwardLabel()
    {
        // Chooses the caption from the current quest's status. A status of at most HASGET uses one
        // string, CANAWARD uses another, and a turned-in quest leaves the caption unchanged.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
        {
            if (GetAwardID == ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID)
            {
                QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);  //当前任务
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus <= (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASGET)
                {
                    m_GetAwardAndGo.text = Global.GetErrorString("3000056");                    
                }
                else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD)
                {
                    m_GetAwardAndGo.text = Global.GetErrorString("3000057");
                }
            }
        }
    }

    /// <summary>
    /// Returns true only for collect-item targets. Every other target type hides the item box in
    /// InitCurrentData.
    /// </summary>
    private bool shouldShowItem(QuestData itemData)
    {
        if (itemData.m_TargetType == (int)QuestTargetType.QTT_COLLECT_ITEM)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Acts on the quest shown in the detail view. For a main quest not yet turned in, it closes
    /// the current panel and walks to the NPC that matches the status: the accepting NPC when
    /// acceptable, the target when accepted, and the completing NPC when ready. Side quests go to
    /// BranchMission. For a turned-in entry it sends the reward request.
    /// </summary>
    private void GetAwardClick(GameObject Button)
    {
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
        {
            if (GetAwardID == ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID)
            { 
                QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);  //当前任务
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus <= (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD)
                {
                    if (m_QuestD.m_Type == (int)MissionType.Main)
                    {
                        if (UIPanelManager.Active)
                        {
                            UIPanelManager.Active.CloseCurrPanel();
                        }
                        switch (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus)
                        {
                            case (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANGET:
                                MainCityScene.Active.m_NpcIndex=m_QuestD.m_AcceptNpcIndex;
                                // When the destination object is named "BatteleEnterPos", two
                                // flags on UIMainCity are set before moving. The NPC index also
                                // indexes m_NPCTalk, so it must lie within that array.
                                if (UIMainCity.Active.m_NPCTalk[m_QuestD.m_AcceptNpcIndex].NPCObj.name == "BatteleEnterPos")  //如果是战神通道
                                {
                                    UIMainCity.Active.IsBook = true;
                                    UIMainCity.Active.CilckInMissionUI = true;
                                }
                                MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[m_QuestD.m_AcceptNpcIndex].NPCObj);
                                UIMainCity.Active.m_TargetNameLabel.text = Global.GetString(m_QuestD.m_AcceptNpcName);
                                
                                break;
                            case (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASGET:
                                MainCityScene.Active.m_NpcIndex=m_QuestD.m_TargetIndex;
                                if (UIMainCity.Active.m_NPCTalk[m_QuestD.m_TargetIndex].NPCObj.name == "BatteleEnterPos")  //如果是战神通道
                                {
                                    UIMainCity.Active.IsBook = true;
                                    UIMainCity.Active.CilckInMissionUI = true;
                                }
                                MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[m_QuestD.m_TargetIndex].NPCObj);
                                UIMainCity.Active.m_TargetNameLabel.text = Global.GetString(m_QuestD.m_TargetName);
                                break;
                            case (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD:
                                MainCityScene.Active.m_NpcIndex=m_QuestD.m_CompletNpcIndex;
                                if (UIMainCity.Active.m_NPCTalk[m_QuestD.m_CompletNpcIndex].NPCObj.name == "BatteleEnterPos")  //如果是战神通道
                                {
                                    UIMainCity.Active.IsBook = true;
                                    UIMainCity.Active.CilckInMissionUI = true;
                                }
                                MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[m_QuestD.m_CompletNpcIndex].NPCObj);
                                UIMainCity.Active.m_TargetNameLabel.text = Global.GetString(m_QuestD.m_CompletNpcName);
                                break;
                            // An empty-status quest passes the check above but lands here, so the
                            // only effect is the panel close.
                            default:
                                break;
                        }
                    }
                    else if (m_QuestD.m_Type == (int)MissionType.Branch)
                    {
                        BranchMission(ClientDataManager.CurrNewPlayerData.m_sQuestData[i]);                        
                    }
                }
                else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASAWARD)
                {
                    // Sends the reward request for GetAwardID and stops the scan.
                    CXMjlmGetQuestAward cmd = new CXMjlmGetQuestAward();
                    cmd.QuestID = GetAwardID;
                    cmd.SetHeaderData();
                    ClientDataManager.SendGamePacket(cmd);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 支线任务囊括了普通与击杀的分类，点击后会有不同的显示
    /// </summary>
    /// <param name="m_QuestD"></param>
    void BranchMission(S_QuestData m_QuestD)
    {
        // An unknown quest ID returns without doing anything. A side quest at most accepted closes
        // the panel and moves the player to the book location. A quest ready to turn in sets
        // m_IsBranch and requests the reward using GetAwardID, which the caller matched to this
        // entry.
        QuestData curData = DataTables.GetQuestData(m_QuestD.m_nQuestID);
        if (curData == null)
            return;

        S_Item itemInBag = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)curData.m_TargetValue1);
        if (m_QuestD.m_nStatus <= (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_HASGET)
        {
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.CloseCurrPanel();
            }
            MainCityScene.Active.MoveToBook();
        }
        else
        {
            m_IsBranch = true;
            SendGetAwardMessage();
        }  
    }

    private void AwardsItemClick(GameObject Btn)
    { 

    }

    /// <summary>
    /// 侦测鼠标悬停事件,显示TIPS
    /// </summary>
    private void Hover(GameObject Btn, bool IsOver)
    {
        // Attached to onPress, so IsOver is true on press and false on release, which closes the
        // tooltip. The name "Award1" yields index 1 and shows the tip for m_Item2_Award. Other
        // indexes, and item IDs missing from the table, show nothing.
        if (IsOver)
        {
            int index=int.Parse(Btn.name.Replace("Award",string.Empty));
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
            {
                if (GetAwardID == ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID)
                {
                    QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                    switch(index)
                    {
                        case 0:
                            {
                                ItemData _Item = DataTables.GetItemData(m_QuestD.m_Item1_Award);
                                if (_Item != null)
                                {
                                    ItemToolTips.Active.ShowTips(Btn, _Item);
                                }
                                break;
                            }
                        case 1:
                            {
                                ItemData _Item = DataTables.GetItemData(m_QuestD.m_Item2_Award);
                                if (_Item != null)
                                {
                                    ItemToolTips.Active.ShowTips(Btn, _Item);
                                }
                                break;
                            }
                    }
                }
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
    //打开后调用，主要用于隔段发送任务提交协议和移动时候继续刷新任务显示界面
    public void Recover()
    { 
        // Reopens the side-quest tab at the row saved in m_markMissionIndex by the last row click.
        // It plays the tab tween directly because no real click happens. If the drop panel exists,
        // it then opens that panel for the saved material ID.
        UIMainCity.Active.HideButtonList();       
        m_MissionBtn[1].IsOnclick = true;  //将支线任务标志位打开
        UIPlayTween sc = m_MissionBtn[1].MissionBtn.GetComponent<UIPlayTween>();
        sc.Play(true);
        CurrentMissionIndex = 1;
        InitCurrentData(ClientDataManager.CurrNewPlayerData.m_markMissionIndex);
        if (UIInstanceItemDrop.Active)
        {
            //过本 & 材料不足 & 材料在掉落表
            UIInstanceItemDrop.Active.OpenInstanceItemDropFromMission(ClientDataManager.CurrNewPlayerData.m_markMissionMaterialID);
        }
    }
    /// <summary>
    /// Returns the dialog for m_NormalTalkID only after BranchMission has requested a side-quest
    /// reward; otherwise returns null.
    /// </summary>
    public TalkGroupData BranchGetAwardTalk()
    {
        TalkGroupData TalkDialog=null;
        if (m_IsBranch)
        {
            TalkDialog=DataTables.GetTalkGroupData(m_NormalTalkID);
        }
        return TalkDialog;
    }
    /// <summary>
    /// QuestID is set from GetAwardID before SetHeaderData and the send, so GetAwardID must already
    /// point at the quest in the detail view.
    /// </summary>
    public void SendGetAwardMessage()
    {
        CXMjlmGetQuestAward cmd = new CXMjlmGetQuestAward();
        cmd.QuestID = GetAwardID;
        cmd.SetHeaderData();
        ClientDataManager.SendGamePacket(cmd);
    }
    /// <summary>
    /// Side-quest readiness alone drives this panel's tab badge, while either kind of readiness
    /// drives the main-city quest icon. Afterwards, the panel manager, when present, is asked to
    /// refresh its own red points.
    /// </summary>
    public void CheckBranchRedPoint()
    {
        bool IsRedPoint = false;
        bool IsMainRedPoint = false;
        isMissionFinish(ref IsMainRedPoint,ref IsRedPoint);
            m_RedPoint.SetActive(IsRedPoint);
        if (IsMainRedPoint || IsRedPoint)
        {
            UIMainCity.Active.MissionNewIcon.SetActive(true);
        }
        else
        {
            UIMainCity.Active.MissionNewIcon.SetActive(false);
        }
        if (UIPanelManager.Active != null)  //在主城，显示小红点
        {
            UIPanelManager.Active.ShowRedPoint();
        }
    }
    /// <summary>
    /// Only ever sets flags to true, so callers pass them in as false. Entries with no quest data
    /// are skipped. The scan stops at the first side quest ready to turn in, so IsMainRedPoint
    /// reflects only the entries before it.
    /// </summary>
    private void isMissionFinish(ref bool IsMainRedPoint, ref bool IsRedPoint)
    {
        //检测支线任务可提交
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)  //用服务器传来的总数来判断
        {
            QuestData m_QuestD = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (m_QuestD != null)
            {
                if (m_QuestD.m_Type == (int)MissionType.Main && ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD)  //判断为任务可领取
                {
                    IsMainRedPoint = true;
                }
                if (m_QuestD.m_Type == (int)MissionType.Branch && ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)E_MJLM_QUEST_STATUS.E_MJLM_QUEST_STATUS_CANAWARD)  //判断为任务可领取
                {
                    IsRedPoint = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// For equipment-level targets it shows the team level over m_TargetValue1, for example
    /// "12/20". Otherwise it shows the bag count of item m_TargetValue1 over m_TargetValue2, for
    /// example "3/10", or a blank when the item is not in the bag. m_CurrentQuestData must be set
    /// first, and the method ends by refreshing the button caption.
    /// </summary>
    public void refreshItemNum()
    {
        S_Item itemInBag = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_CurrentQuestData.m_TargetValue1);
        if (m_CurrentQuestData.m_TargetType == (int)QuestTargetType.QTT_EQUIP_LEVEL)
        {
            S_Player thePlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            m_Num.text = thePlayer.m_teamLevel + "/" + m_CurrentQuestData.m_TargetValue1.ToString();
        }
        else
        {
            if (itemInBag == null)
                m_Num.text = string.Empty;
            else
                m_Num.text = itemInBag.m_num.ToString() + "/" + m_CurrentQuestData.m_TargetValue2.ToString();
        }

        RefreshGetAwardLabel();
    }

}
