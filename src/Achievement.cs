/*
 * Shows the continuous-login achievement cells of an achievement panel, keeps them in step with
 * the player's achievement entries, and sends award claims to the server. showLoginAchievements
 * rebuilds every cell from ClientDataManager.CurrNewPlayerData.m_sAchievement, and
 * updateLoginAchievementCell patches, adds or removes one cell when a single entry changes. Each
 * cell's GameObject is named after its table ID, so the click and press handlers parse the ID back
 * from the name. checkShouldShowNewAchievementPrompt scans all entries for Finished status per
 * type, stores three static flags, and pushes them to the registered panel's red-point markers.
 * Start applies those flags again for a panel created later. GoToUI turns a table row's m_GotoUI
 * code into a panel, scene or dialog jump.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Achievement : BasePanel
{
    /// <summary>
    /// Set to the first instance that runs Awake; later instances never replace it, and nothing
    /// here clears it. Static code such as checkShouldShowNewAchievementPrompt and Everyday's
    /// button handler reach the panel through it.
    /// </summary>
    public static Achievement Active = null;
    private UIGrid _loginGrid;
    private UIScrollView _loginscroll;
    /// <summary>
    /// Spawned login cells, one per shown entry. showLoginAchievements clears and refills it, and
    /// updateLoginAchievementCell searches it by achievementID.
    /// </summary>
    private readonly List<DailyData> cells = new List<DailyData>();
    public UIButton background;
    public GameObject hasLoginReward;
    public GameObject hasDailyReward;
    public GameObject hasAchievementReward;
    public GameObject hasNewReward;
    private bool isShow;
    /// <summary>
    /// Loaded from Resources the first time a cell is needed and reused for every later cell.
    /// </summary>
    private GameObject loginCellPrefab;
    public GameObject loginCellsGridObject;
    public GameObject loginCellsScrollViewObject;
    public UILabel m_TitleName;
    public UILabel m_EnterLabel;
    public UILabel m_AccumulativeLabel;
    public UILabel m_EverydayLable;
    /// <summary>
    /// Results of the last checkShouldShowNewAchievementPrompt run. They are static so a panel
    /// created afterwards can apply them in Start. Each flag is true when at least one entry of the
    /// matching type (ContinuousLogin, Daily, Alltime) is Finished.
    /// </summary>
    private static bool shouldShow, shouldShowDaily, shouldShowAchieves;
    private int ShowOneItenKey = -1;

    /// <summary>
    /// Looked up from loginCellsGridObject on first read and cached in _loginGrid after that.
    /// </summary>
    private UIGrid loginGrid
    {
        get
        {
            if (_loginGrid == null)
            {
                _loginGrid = loginCellsGridObject.GetComponent<UIGrid>();
            }

            return _loginGrid;
        }
    }

    /// <summary>
    /// Resolved the same way as loginGrid, from loginCellsScrollViewObject on first read.
    /// </summary>
    private UIScrollView loginScrollView
    {
        get
        {
            if (_loginscroll == null)
            {
                _loginscroll = loginCellsScrollViewObject.GetComponent<UIScrollView>();
            }

            return _loginscroll;
        }
    }

    public override bool hasReceivedMsg()
    {
        return msgReceived;
    }

    private void Awake()
    {
        if (Active == null)
            Active = this;
    }

    private void Start()
    {
        // Cells are built first, and then the stored flags are applied. Before any prompt check
        // has run, all three static flags are false, so every red point starts hidden.
        showLoginAchievements();
        setRedPoints(shouldShow, shouldShowDaily, shouldShowAchieves);
        //设置文字
        m_TitleName.text = Global.GetErrorString("28032");
        m_EnterLabel.text = Global.GetErrorString("28033");

        m_AccumulativeLabel.text = Global.GetErrorString("28034");
        m_EverydayLable.text = Global.GetErrorString("28035");
    }

    private void addAchievementCell(AchievementData tableData, ClientDefine.S_AchievementData achievementValue)
    {
        // Callers load loginCellPrefab before calling this. The object name becomes the table ID,
        // which Hover and loginCellOnClick later parse back with int.Parse.
        var go = NGUITools.AddChild(loginCellsGridObject, loginCellPrefab);
        go.name = tableData.m_ID.ToString();
        var buttonEvent = UIEventListener.Get(go);
        buttonEvent.onPress += Hover;
        var cell = go.GetComponent<DailyData>();
        if (cell != null)
        {
            cell.showAchievementInfo(tableData);
            cell.status = (Status) achievementValue.m_nStatus;
            // Only a cell that is already Finished gets its button enabled and the click handler.
            // The cell joins the cells list whatever its status.
            if (achievementValue.m_nStatus == (int) Status.Finished)
            {
                var button = go.GetComponent<UIButton>();
                button.enabled = true;
                UIEventListener.Get(button.gameObject).onClick += loginCellOnClick;
            }
        }

        cells.Add(cell);
    }

    public void showLoginAchievements()
    {
        // Unity defers Destroy to the end of the frame, so the old objects can stay in the grid
        // for this frame. The list is cleared at once so lookups only see the new cells.
        foreach (var obj in cells) Destroy(obj.gameObject);

        cells.Clear();

        var playerAchieveData = ClientDataManager.CurrNewPlayerData.m_sAchievement;
        foreach (var item in playerAchieveData)
        {
            var tableData = DataTables.GetAchievementData(item.Value.m_nTableID);
            // An entry is skipped when its table row is missing, its type is not ContinuousLogin,
            // or its status is None. Every other status gets a cell, Taken included. For example,
            // login entries that are Finished, Taken and None give two cells: one glowing and
            // clickable, and one greyed with a checkmark.
            if (tableData == null || tableData.m_Type != (int) Type.ContinuousLogin ||
                item.Value.m_nStatus == (int) Status.None)
                continue;
            if (loginCellPrefab == null)
                loginCellPrefab = Resources.Load("UI/Achiev/DailyData") as GameObject;
            addAchievementCell(tableData, item.Value);
        }

        // The grid is flagged once, after all cells are added, rather than once per cell.
        loginGrid.repositionNow = true;
    }

    public void updateLoginAchievementCell(int achievementID)
    {
        // Matches on DailyData.achievementID, which showAchievementInfo sets from the table row's
        // m_ID.
        var cell = cells.Find(obj => obj.achievementID == achievementID);
        if (cell != null)
        {
            // The status is read again from the live entry, so achievementID must be a key in
            // m_sAchievement.
            cell.status = (Status) ClientDataManager.CurrNewPlayerData.m_sAchievement[achievementID].m_nStatus;
            var button = cell.GetComponent<UIButton>();
            if (button != null)
            {
                button.enabled = cell.status == Status.Finished;
                // Re-registers the click handler on every update. Any earlier subscription is
                // removed first, so a cell runs loginCellOnClick once per click; the Finished
                // check in that handler keeps a Taken entry from sending.
                UIEventListener.Get(button.gameObject).onClick -= loginCellOnClick;
                UIEventListener.Get(button.gameObject).onClick += loginCellOnClick;
            }

            // A None status means the entry no longer shows, so the cell leaves both the list and
            // the scene, and the grid closes the gap.
            if (cell.status == Status.None)
            {
                cells.Remove(cell);
                Destroy(cell.gameObject);

                loginGrid.repositionNow = true;
            }
        }
        else
        {
            var playerData = ClientDataManager.CurrNewPlayerData.m_sAchievement[achievementID];
            var tableData = DataTables.GetAchievementData(playerData.m_nTableID);
            // Here a cell is added whenever the entry's table type is ContinuousLogin. It is then
            // laid out by the reposition request that follows.
            if (tableData.m_Type == (int) Type.ContinuousLogin)
            {
                if (loginCellPrefab == null)
                    loginCellPrefab = Resources.Load("UI/Achiev/DailyData") as GameObject;
                addAchievementCell(tableData, playerData);

                loginGrid.repositionNow = true;
            }
        }
    }

    public void loginCellOnClick(GameObject go)
    {
        // The ID comes from the GameObject name set in addAchievementCell. The live status is
        // checked again, so a click on a cell that is no longer Finished sends nothing.
        var achievementID = int.Parse(go.name);

        if (ClientDataManager.CurrNewPlayerData.m_sAchievement[achievementID].m_nStatus == (int) Status.Finished)
            getAchievementAward(achievementID);
    }

    public static void getAchievementAward(int achievementID)
    {
        // Fills the packet with the table ID and its header, then sends it. No local state changes
        // here. Everyday also calls this static method for daily rows.
        var msg = new CXGetAchievementAward();
        msg.m_TabID = achievementID;
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }

    private void ShowTipsClick(GameObject Btn)
    {
    }

    private void Hover(GameObject Button, bool IsOver)
    {
        // IsOver is the pressed state from onPress. Pressing a cell shows a tooltip for its first
        // reward item, but only while the entry is not Finished. Releasing the press closes the
        // tooltip whatever the status.
        if (IsOver == true)
        {
            var key = int.Parse(Button.name);
            var achievement = ClientDataManager.CurrNewPlayerData.m_sAchievement;
            var info = DataTables.GetAchievementData(achievement[key].m_nTableID);
            var aInfo = DataTables.GetItemData(info.m_Reward1);
            if (aInfo != null)
                if (achievement[key].m_nStatus != (int) Status.Finished)
                    ItemToolTips.Active.ShowTips(Button, aInfo);
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// Values are compared with AchievementData.m_Type. Everyday checks the Daily type against the
    /// literal 2.
    /// </summary>
    public enum Type
    {
        ContinuousLogin = 3,
        Alltime = 1,
        Daily = 2
    }

    /// <summary>
    /// Stored as an int in m_nStatus: None 0, Unfinished 1, Finished 2, Taken 3, Close 4. Undone is
    /// an alias with the same value as Unfinished, 1.
    /// </summary>
    public enum Status
    {
        None = 0,
        Unfinished,
        Finished,
        Taken,
        Close,
        Undone = Unfinished,
    }

    public static bool checkShouldShowNewAchievementPrompt()
    {
        var achievements = ClientDataManager.CurrNewPlayerData.m_sAchievement;
        // All three flags are reset before the scan. Once a flag is set, it stays true for the
        // rest of the scan. Its false check only skips further table lookups for that type.
        shouldShow = false;
        shouldShowDaily = false;
        shouldShowAchieves = false;
        foreach (var item in achievements)
        {
            if (shouldShow == false && DataTables.GetAchievementData(item.Value.m_nTableID).m_Type ==
                (int) Type.ContinuousLogin && item.Value.m_nStatus == (int) Status.Finished)
            {
                shouldShow = true;
            }

            if (shouldShowDaily == false &&
                DataTables.GetAchievementData(item.Value.m_nTableID).m_Type == (int) Type.Daily &&
                item.Value.m_nStatus == (int) Status.Finished)
                shouldShowDaily = true;

            if (shouldShowAchieves == false &&
                DataTables.GetAchievementData(item.Value.m_nTableID).m_Type == (int) Type.Alltime &&
                item.Value.m_nStatus == (int) Status.Finished)
                shouldShowAchieves = true;
        }

        // Without a live panel, the flags stay in the statics, and the next panel's Start applies
        // them. Example: one Daily entry Finished and all others Unfinished gives false, true,
        // false, and the method returns true.
        if (Active != null)
            Active.setRedPoints(shouldShow, shouldShowDaily, shouldShowAchieves);
        return shouldShow || shouldShowDaily || shouldShowAchieves;
    }

    public void setRedPoints(bool shouldShowLogin, bool shouldShowDaily, bool shouldShowAlltimeAchievements)
    {
        // Each marker is optional, and an unassigned one is skipped. hasNewReward is not changed
        // here.
        if (hasLoginReward != null) hasLoginReward.SetActive(shouldShowLogin);
        if (hasDailyReward != null) hasDailyReward.SetActive(shouldShowDaily);
        if (hasAchievementReward != null) hasAchievementReward.SetActive(shouldShowAlltimeAchievements);
    }


    /// <summary>
    /// 成就的跳转界面方法
    /// </summary>
    public void GoToUI(int achievementID)
    {
        var achievement = DataTables.GetAchievementData(achievementID);
        // A code of 0 or less does nothing. Any positive code first closes the current panel, even
        // a code with no case below, such as 19. Most cases then call SetIndexPanel, open a panel
        // through UIPanelManager, and hide the main city's button list.
        if (achievement.m_GotoUI > 0)
        {
            if (UIPanelManager.Active)
                UIPanelManager.Active.CloseCurrPanel();
            switch (achievement.m_GotoUI)
            {
                case 1: //关卡界面，选中第二个关卡
                    if (UIMainCity.Active)
                        UIMainCity.Active.HideButtonList();
                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(0, true, false);
                    }

                    break;
                case 2: //关卡界面选中技能按钮
                    if (UIPanelManager.Active)
                    {
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(0, true, false);
                        if (RoleInfo.Active)
                            RoleInfo.Active.showSkillPanel();
                    }

                    break;
                case 3: //关卡界面选中奇门天赋
                    if (UIPanelManager.Active)
                    {
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(0, true, false);
                        if (RoleInfo.Active)
                            RoleInfo.Active.ShowTalentPanel();
                    }

                    break;
                case 4: //关卡界面选中任务按钮
                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(9, true, false);
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
                case 5: //竞技场
                    if (UIPanelManager.Active)
                    {
                        // The arena is opened through a request call rather than through
                        // OpenPanel.
                        ArenaInfo.infoRequest(true);
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
                case 6: //跳转到招募的场景
                    // The current city position is recorded before the scene is switched to the
                    // recruit scene.
                    MainCityScene.Active.MarkLastPosition();
                    LoadScene.GotoScene("RecruitScene", false);
                    break;
                // Codes 7, 8 and 9 all call MoveToBook in the same way.
                case 7: //跳转到装备界面
                    if (MainCityScene.Active != null)
                        MainCityScene.Active.MoveToBook();
                    break;
                case 8: //跳转到宝物界面
                    if (MainCityScene.Active != null)
                        MainCityScene.Active.MoveToBook();
                    break;
                case 9: //跳转到神器界面
                    if (MainCityScene.Active != null)
                        MainCityScene.Active.MoveToBook();
                    break;
                case 10: //跳转到伏羲试练界面
                    // When Global.LevelAndPass returns true, the jump stops here. By then the
                    // current panel has already been closed. Codes 11, 14, 15 and 18 use the same
                    // check with their own level and pass fields.
                    if (
                        Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialLevel,
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialPass)) return;

                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(14, true, false);
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
                case 11: //跳转到潘多拉界面
                    if (
                        Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengeLevel,
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengePass)) return;
                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(16, true, false);
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
                case 12: //跳转到成就界面
                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(17, true, false);
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
                case 13: //跳转到VIP界面
                    VIPPanel.ShowPanel();
                    break;
                case 14: //跳转到秘库（盗取）
                    if (
                        Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxLevel,
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxPass)) return;

                    MainCityScene.Active.setShopObjActive(true);
                    ShopPanel.instance.openGate();
                    ShopPanel.instance.deactivateMainCamera(Camera.main);

                    break;
                case 15: //跳转到商店界面
                    if (
                        Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenLevel,
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenPass)) return;

                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.createPanel(10);
                        if (SecretShop.Active != null)
                            SecretShop.Active.b_IsCanDestryQuestAndTalk = true;

                        SecretShop.Active.m_ShopType = 0;

                        // Once the shop panel is created, the contents for shop type 0 are
                        // requested from the server.
                        var msg_sendMsg = new CXMjlmShopInfo();
                        msg_sendMsg.m_ShopType = SecretShop.Active.m_ShopType;
                        msg_sendMsg.SetHeaderData();
                        ClientDataManager.SendGamePacket(msg_sendMsg);

                        // After this jump ShopTopIcon is stored as 0. When the key is missing or
                        // holds 1, the top icon animation is stopped and recalculated. Any other
                        // stored value leaves the icon as it is.
                        if (PlayerPrefs.HasKey("ShopTopIcon"))
                        {
                            if (PlayerPrefs.GetInt("ShopTopIcon") == 1)
                            {
                                PlayerPrefs.SetInt("ShopTopIcon", 0);
                                TopIconScaleGoods.IsShowingAnimate = false;
                                TopIconScaleGoods.recalculateTopIcon();
                            }
                        }
                        else
                        {
                            TopIconScaleGoods.IsShowingAnimate = false;
                            TopIconScaleGoods.recalculateTopIcon();
                            PlayerPrefs.SetInt("ShopTopIcon", 0);
                        }


                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
                case 16: //立即购买体力
                    var pInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                    // The VIP table is indexed by the player's VIP level and supplies the purchase
                    // limit shown in the message.
                    var vLvInfo = VipInfo.VipLevels[(int) pInfo.m_vip];
                    // The cost is taken from the list by the number of purchases made so far.
                    // Example: with three listed costs and two purchases, index 2 is used. At
                    // three or more purchases, the else branch shows the last cost, index 2,
                    // again.
                    if (pInfo.m_CurrentTiLiBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count)
                    {
                        MsgBox.Active.SetMsgBoxNew(
                            string.Format(Global.GetErrorString("1000003"),
                                ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[
                                    pInfo.m_CurrentTiLiBuyNum].ToString(),
                                ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(),
                                pInfo.m_CurrentTiLiBuyNum.ToString(), vLvInfo.buyStaminaLimit.ToString()),
                            MsgBox.MsgBoxType.TiLi,
                            MsgBox.CostType.Diamond,
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[
                                pInfo.m_CurrentTiLiBuyNum].ToString(),
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
                    }
                    else
                    {
                        MsgBox.Active.SetMsgBoxNew(
                            string.Format(Global.GetErrorString("1000003"),
                                ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[
                                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1]
                                    .ToString(),
                                ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(),
                                pInfo.m_CurrentTiLiBuyNum.ToString(), vLvInfo.buyStaminaLimit.ToString()),
                            MsgBox.MsgBoxType.TiLi,
                            MsgBox.CostType.Diamond,
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[
                                    ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1]
                                .ToString(),
                            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
                    }

                    break;
                case 17: //政务繁多
                    if (UIPanelManager.Active)
                    {
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(0, true, false);
                        if (RoleInfo.Active)
                            RoleInfo.Active.ShowMyTalentPanel();
                    }

                    break;
                case 18: //神机奇门
                    if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLevel,
                        ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentPass)) return;
                    if (UIPanelManager.Active)
                    {
                        UIPanelManager.Active.SetIndexPanel();
                        UIPanelManager.Active.OpenPanel(20, true, false);
                        if (UIMainCity.Active)
                            UIMainCity.Active.HideButtonList();
                    }

                    break;
            }
        }
    }
}
