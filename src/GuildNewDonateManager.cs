/*
 * Runs a two-tab guild donation panel. One tab lists donation entries held in the player's shared
 * data; the other lists table rows whose level requirement equals the guild's level. Start
 * localizes the labels, wires the buttons, builds both grids through GuildDonateRefresh and picks
 * the opening tab from the player's launch-collection count. Before the donation grid is built,
 * DonateSort reorders the shared list in place, so the new order stays for later readers.
 * RefreshOneData and MyHaveNum update one donation cell found in cells1 by its donation ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ClientDefine;
using System.Linq;
using System;

public class GuildNewDonateManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start; any later instance leaves it pointing at the first
    /// one.
    /// </summary>
    public static GuildNewDonateManager Active = null;

    /// <summary>
    /// Cells of the donation tab, searched by donation ID in RefreshOneData and MyHaveNum; cleared
    /// when that grid is rebuilt.
    /// </summary>
    private readonly List<JuanZengCell> cells1 = new List<JuanZengCell>();
    /// <summary>
    /// Cells of the second tab, built from table rows; cleared when that grid is rebuilt.
    /// </summary>
    private readonly List<MuJuanCell> cells2 = new List<MuJuanCell>();
    public GameObject m_RuleBtn;
    public GameObject m_RuleObj;
    public GameObject m_RuleClose;
    public GameObject m_JuanZengBtn;
    public GameObject m_MuJuanBtn;
    public GameObject m_JuanZengContent;
    public GameObject m_MuJuanContent;
    public GameObject m_JuanZengGrid;
    private GameObject m_JuanZengPrefab;
    public GameObject m_CloseBtn;
    public GameObject m_MuJuanGrid;
    private GameObject m_MuJuanPrefab;
    public UILabel m_allMedal;
    public UILabel m_MuJuanTimeLimit;
    public UILabel n_GetMedalLimit;
    public GameObject m_MujuanRedPointObj;
    public bool m_MujuanRedPoint = false;

    public UILabel m_Title;
    public UILabel m_JuanZeng;
    public UILabel m_MuJuan;
    public UILabel m_Rule;
    public UILabel m_RuleTitle;
    public UILabel m_RuleDes;

    /// <summary>
    /// Static, so every panel instance shares the last bag count read by getAllMedal.
    /// </summary>
    private static int GuildMedal;

    void Start()
    {
        if (Active == null)
        {
            Active = this;
        }
        // The labels are localized only when all six are assigned; if any one is missing, none of
        // them is changed.
        if (m_Title != null && m_JuanZeng != null && m_MuJuan != null && m_Rule != null && m_RuleTitle != null && m_RuleDes != null)
        {
            m_Title.text = Global.GetErrorString("28305");
            m_JuanZeng.text = Global.GetErrorString("28306");
            m_MuJuan.text = Global.GetErrorString("28307");
            m_Rule.text = Global.GetErrorString("28308");
            m_RuleTitle.text = Global.GetErrorString("28317");
            m_RuleDes.text = Global.GetErrorString("28318");
        }
        UIEventListener.Get(m_CloseBtn).onClick = CloseOnClick;
        UIEventListener.Get(m_RuleBtn).onClick = RuleOnClick;
        UIEventListener.Get(m_RuleClose).onClick = RuleOnClose;

        // Builds both grids before the tab toggle below is set, so the selected tab already has
        // content.
        GuildDonateRefresh();

        // A nonzero launch-collection count opens the second tab and shows its time-limit label;
        // zero opens the donation tab and shows the medal-limit label instead.
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nLaunchCollectionNum != 0)
        {
            m_MuJuanBtn.gameObject.GetComponent<UIToggle>().value = true;
            m_MuJuanTimeLimit.gameObject.SetActive(true);
            n_GetMedalLimit.gameObject.SetActive(false);
        }
        else
        {
            m_JuanZengBtn.gameObject.GetComponent<UIToggle>().value = true;
            m_MuJuanTimeLimit.gameObject.SetActive(false);
            n_GetMedalLimit.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 刷新军团捐赠的数据
    /// </summary>
    public void GuildDonateRefresh()
    {
        getAllMedal();
        ShowAllGuildDonateJuanZeng();
        ShowAllGuildDonateMuJuan();
    }
    /// <summary>
    /// 刷新单个捐赠数据
    /// </summary>
    /// <param name="m_DonateNumber">数量</param>
    /// <param name="DonateID">捐赠ID</param>
    /// <param name="BuyTime">领取次数</param>
    public void RefreshOneData(int m_DonateNumber, ulong DonateID, int BuyTime)
    {
        ClientDefine.S_MjlmGuildDonateListData datas1 = DataTables.GetDonateDataListData(DonateID);
        DonateChangeData datas2 = DataTables.GetDonateChangeData(datas1.m_nTabID);
        JuanZengCell cell = cells1.Find((JuanZengCell item) => item.m_Donateid == DonateID);

        // Updates the cell's counts before the limit check, so a cell that has just reached its
        // limit still shows its final numbers.
        cell.DoanteCount(m_DonateNumber, datas2.m_Number, BuyTime);

        // Once BuyTime reaches or passes the table's limit, the cell is locked: gray sprite,
        // finished text, donated count hidden, collider off. Below the limit the button is left as
        // it is.
        if (BuyTime >= datas2.m_TimeLimit)
        {
            cell.m_HaveNum.text = string.Format(Global.GetErrorString("28271"), datas2.m_TimeLimit);
            cell.m_Btn.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28311");
            cell.m_Btn.GetComponent<UISprite>().spriteName = "Button-Gray";
            cell.m_DonatedCount.gameObject.SetActive(false);
            cell.m_Btn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void MyHaveNum(ulong Donateid, int m_BuyTimes)
    {
        JuanZengCell cell = cells1.Find((JuanZengCell item) => item.m_Donateid == Donateid);
        cell.HaveNum(Donateid, m_BuyTimes);
    }

    /// <summary>
    /// 显示列表
    /// </summary>
    public void ShowAllGuildDonateJuanZeng()
    {
        UIGrid grid1 = m_JuanZengGrid.GetComponent<UIGrid>();
        for (int i = 0; i < grid1.transform.childCount; ++i)
        {
            GameObject del = grid1.transform.GetChild(i).gameObject;
            GameObject.Destroy(del);
        }
        cells1.Clear();
        
        // Reorders the shared list in place before building, so the cells are created in the
        // sorted order.
        DonateSort(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData);
        for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Count; j++)
        {
            // The numbers passed to the cell come from this table lookup by donation ID, not from
            // the list entry itself.
            ClientDefine.S_MjlmGuildDonateListData datas = DataTables.GetDonateDataListData(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[j].m_nDonateID);

            if (ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[j] == null)
            {
                continue;
            }

            if (m_JuanZengPrefab == null)
            {
                m_JuanZengPrefab = Resources.Load("UI/Guild/JuanZengCell") as GameObject;
            }
            // NGUITools.AddChild parents the new cell under the grid object, so the clearing loop
            // above finds it on the next rebuild.
            GameObject go = NGUITools.AddChild(m_JuanZengGrid, m_JuanZengPrefab);
            JuanZengCell cell = go.GetComponent<JuanZengCell>();
            go.name = ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[j].m_nDonateID.ToString();
            cell.RefreshData(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[j].m_nDonateID, datas.m_nDonateNumber, datas.m_nBuyTimes);
            cells1.Add(cell);
            repositionJ();
        }
    }
    /// <summary>
    /// 更具奖励时间列表
    /// </summary>
    /// <param name="list"></param>
    private void DonateSort(List<S_MjlmGuildDonateListData> list)
    {
        // Helper lists for the passes below. The names do not match what they end up holding:
        // finishList1 receives other players' system-type entries, and noFinishList2 receives
        // other players' player-type entries.
        List<S_MjlmGuildDonateListData> playerList = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> noFinishList1 = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> noFinishList2 = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> finishList1 = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> finishList2 = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> noFinishList = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> finishList = new List<S_MjlmGuildDonateListData>();
        List<S_MjlmGuildDonateListData> systemNoFinishList = new List<S_MjlmGuildDonateListData>();

        // Puts the current player's own entries in playerList and everyone else's in
        // noFinishList1.
        SetListData(list, playerList, noFinishList1);
        // Sorts other players' entries by type. Entries whose type is neither DT_SYSTEM nor
        // DT_PLAYER go to neither list, so they are left out of the rebuilt result.
        SetListValue(noFinishList1, noFinishList2, finishList1);
        ListAddValue(noFinishList1, noFinishList2, finishList1, true);

        // Splits other players' player-type entries into unclaimed (noFinishList) and used up
        // (finishList2).
        SetFinishData(noFinishList2, noFinishList, finishList2);
        // Splits system-type entries the same way, into systemNoFinishList and finishList.
        SetFinishData(finishList1, systemNoFinishList, finishList);

        // Only the unclaimed player-type entries are ordered by donation time; every other group
        // keeps its original relative order.
        SetListByTime(noFinishList);

        // Final order: own entries, unclaimed player-type entries (oldest first), unclaimed system
        // entries, used-up player-type entries, used-up system entries.
        list.Clear();
        AddToList(list, playerList);
        ListAddValue(list, noFinishList, systemNoFinishList, false);
        ListAddValue(list, finishList2, finishList, false);
    }

    /// <summary>
    /// 分出玩家和系统捐赠的数据
    /// </summary>
    /// <param name="list"></param>
    /// <param name="myplayerList"></param>
    /// <param name="otherplayerList"></param>
    private void SetListData(List<S_MjlmGuildDonateListData> list, List<S_MjlmGuildDonateListData> myplayerList, List<S_MjlmGuildDonateListData> otherplayerList)
    {
        S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        for (int i = 0; i < list.Count; i++)
        {
            // Compares the entry's player GUID with the logged-in player's; a match means the
            // player's own donation.
            if (player.m_guid == list[i].m_PlayerGuid)
            {
                myplayerList.Add(list[i]);
            }
            else
            {
                otherplayerList.Add(list[i]);
            }
        }
    }

    /// <summary>
    /// 分出其他玩家和自己第一次捐赠和其他人捐赠  不排除已经领取
    /// </summary>
    /// <param name="list"></param>
    /// <param name="playerList"></param>
    /// <param name="systemList"></param>
    private void SetListValue(List<S_MjlmGuildDonateListData> list, List<S_MjlmGuildDonateListData> playerList, List<S_MjlmGuildDonateListData> systemList)
    {
        S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        for (int i = 0; i < list.Count; i++)
        {
            // Both branches require a foreign GUID, so the player's own entries can never reach
            // these lists.
            if ((list[i].m_Type == (int)DonateType.DT_SYSTEM) && player.m_guid != list[i].m_PlayerGuid)
            {
                systemList.Add(list[i]);
            }
            else if ((list[i].m_Type == (int)DonateType.DT_PLAYER) && player.m_guid != list[i].m_PlayerGuid)
            {
                playerList.Add(list[i]);
            }
        }
    }
    /// <summary>
    /// 筛选出完成和未完成领取的数据列表
    /// </summary>
    /// <param name="list"></param>
    /// <param name="noFinishList"></param>
    /// <param name="finishList"></param>
    private void SetFinishData(List<S_MjlmGuildDonateListData> list, List<S_MjlmGuildDonateListData> noFinishList, List<S_MjlmGuildDonateListData> finishList)
    {
        for (int i = 0; i < list.Count; i++)
        {
            DonateChangeData datas = DataTables.GetDonateChangeData(list[i].m_nTabID);
            // Used up only when the difference is exactly zero: with a limit of 3, a count of 3
            // goes to finishList and 2 goes to noFinishList. A count above the limit gives a
            // negative difference and is also treated as not used up.
            if (datas.m_TimeLimit - list[i].m_nBuyTimes == 0)//已领取
            {
                finishList.Add(list[i]);
            }
            else
            {
                noFinishList.Add(list[i]);
            }
        }
    }
    /// <summary>
    /// 排序未领取列表的时间，从小到大大排序
    /// </summary>
    /// <param name="list"></param>
    private void SetListByTime(List<S_MjlmGuildDonateListData> list)
    {
        // Bubble sort, ascending by m_DonateTime, with one full pass per element. It swaps only on
        // strictly greater, so equal times keep their order.
        for (int pass = 0; pass < list.Count; pass++)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Stops before comparing the last element with a nonexistent next one.
                if (i + 1 == list.Count)
                {
                    break;
                }
                if (list[i].m_DonateTime > list[i + 1].m_DonateTime)
                {
                    S_MjlmGuildDonateListData temp = list[i];
                    list[i] = list[i + 1];
                    list[i + 1] = temp;
                }
            }
        }
    }
    /// <summary>
    /// 将数据相加
    /// </summary>
    /// <param name="list"></param>
    /// <param name="fontList"></param>
    /// <param name="backList"></param>
    /// <param name="isClear"></param>
    private void ListAddValue(List<S_MjlmGuildDonateListData> list, List<S_MjlmGuildDonateListData> fontList, List<S_MjlmGuildDonateListData> backList, bool isClear)
    {
        // With isClear the target is emptied first; otherwise the two lists are appended after
        // what it already holds.
        if (isClear)
        {
            list.Clear();
        }
        // fontList is appended before backList, which fixes the relative order of the two groups.
        AddToList(list, fontList);
        AddToList(list, backList);
    }
    /// <summary>
    /// 将每个详情数据相加
    /// </summary>
    /// <param name="list"></param>
    /// <param name="childList"></param>
    private void AddToList(List<S_MjlmGuildDonateListData> list, List<S_MjlmGuildDonateListData> childList)
    {
        for (int i = 0; i < childList.Count; i++)
        {
            list.Add(childList[i]);
        }
    }

    /// <summary>
    /// 新聚宝盆数据显示
    /// </summary>
    public void ShowAllGuildDonateMuJuan()
    {
        UIGrid grid = m_MuJuanGrid.GetComponent<UIGrid>();
        for (int i = 0; i < grid.transform.childCount; ++i)
        {
            GameObject del = grid.transform.GetChild(i).gameObject;
            GameObject.Destroy(del);
        }
        cells2.Clear();
        List<DonateChangeData> ListData = new List<DonateChangeData>();
        // If the table is not loaded, the grid stays empty after the clear, and the red point and
        // time-limit label are not updated.
        if (DataTables.DonateChangeTable != null)
        {
            List<DonateChangeData> allList = new List<DonateChangeData>(DataTables.DonateChangeTable.Values);
            for (int i = 0; i < allList.Count; i++)
            {
                // Keeps only rows whose level limit equals the guild level exactly, so a level-3
                // guild sees only rows marked 3.
                if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel == allList[i].m_LevelLimit)
                {
                    ListData.Add(allList[i]);
                }
            }
            for (int i = 0; i < ListData.Count; i++)
            {
                 if (ListData[i] == null)
                 {
                     continue;
                 }
                 if (m_MuJuanPrefab == null)
                 {
                     m_MuJuanPrefab = Resources.Load("UI/Guild/MuJuanCell") as GameObject;
                 }
                 GameObject go = NGUITools.AddChild(m_MuJuanGrid, m_MuJuanPrefab);
                 MuJuanCell cell = go.GetComponent<MuJuanCell>();
                 go.name = ListData[i].m_ID.ToString();
                 cell.RefreshData(ListData[i].m_ID);
                 cells2.Add(cell);
                 repositionM();
            }
            // Only runs the red-point check when the HasSocial instance exists.
            if (HasSocial.Active)
            {
                HasSocial.Active.CheckGuildDonateTime(m_MujuanRedPointObj);
            }
            // The format receives the player's launch-collection count and the constant 1.
            m_MuJuanTimeLimit.text = string.Format(Global.GetErrorString("28569"),ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nLaunchCollectionNum,1);
        }     
    }

    /// <summary>
    /// 获取聚宝盆数量
    /// </summary>
    public void getAllMedal()
    {
        ClientDefine.S_Item i = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(861);//从背包中判断是否有军团聚宝盆
        // With no such item in the bag the count is 0.
        if (i != null)
        {
            GuildMedal = i.m_num;
        }
        else
        {
            GuildMedal = 0;
        }
        m_allMedal.text = GuildMedal.ToString();

        // Guild levels 1 to 4 each have their own limit, and level 5 or above uses the fifth one.
        // Any other level leaves the limit at 0.
        int limit = 0;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel == 1)
        {
            limit = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit1;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel == 2)
        {
            limit = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit2;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel == 3)
        {
            limit = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit3;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel == 4)
        {
            limit = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit4;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel >= 5)
        {
            limit = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit5;
        }
        // Writes the clamped value back into the shared player data. For example, a level-3 guild
        // with a count of 120 and a level-3 limit of 100 stores 100, and the label then shows 100
        // against 100.
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nDonateMedalNum > limit)
        {
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nDonateMedalNum = limit;
        }
        n_GetMedalLimit.text = string.Format(Global.GetErrorString("28570"), ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nDonateMedalNum, limit);
    }

    IEnumerator delayedRepositionM()//新聚宝盆
    {
        // Waits until the end of the frame, so the destroyed and new cells are settled before the
        // grid lays them out again.
        yield return new WaitForEndOfFrame();
        m_MuJuanGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// 刷新新聚宝盆
    /// </summary>
    void repositionM()
    {
        // Unity cannot start a coroutine on an inactive object, so the relayout is skipped while
        // the panel is hidden.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionM());
        }
    }
    /// <summary>
    /// Reposition
    /// </summary>
    IEnumerator delayedRepositionJ()
    {
        yield return new WaitForEndOfFrame();
        m_JuanZengGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Reposition
    /// </summary>
    void repositionJ()
    {
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionJ());
        }
    }
    void RuleOnClick(GameObject obj)
    {
        // Only toggles the rule object's visibility; the rule texts were set once in Start.
        m_RuleObj.gameObject.SetActive(true);
    }
    void RuleOnClose(GameObject obj)
    {
        m_RuleObj.gameObject.SetActive(false);
    }
    void CloseOnClick(GameObject obj)
    {
        // Hides the panel without destroying it, so Active and both cell lists stay valid.
        this.gameObject.SetActive(false);
    }
}
