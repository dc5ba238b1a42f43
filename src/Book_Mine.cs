/*
 * Runs the mine exploration page. A static list of regions is drawn as one grid cell per region,
 * and the selected region's enemy and reward details appear in labels. Start draws the cached
 * regions if they exist; otherwise it only sends a request for all regions. The selected cell's
 * zero-based index is kept in currentIndex, and the challenge, refresh and fight-result requests
 * send it as a one-based positionIndex. MineRegion holds the data for one region, plus static
 * refresh-cost settings that the refresh button reads.
 */
using System.Collections.Generic;
using UnityEngine;
using static ClientDefine;
using ProtoBuf;
using System;

public class Book_Mine : PageBase
{
    /// <summary>
    /// Resources path of the cell prefab; regionCellPrefab loads it on first use.
    /// </summary>
    const string REGION_CELL_PATH = "UI/Book/mineExploreCell";
    /// <summary>
    /// When a region's rewardItemID equals this id, the diamond income row is shown.
    /// </summary>
    const int DIAMOND_REWARD_ID = 802;

    public UILabel EnemyNameLabel;
    public UILabel EnemyPowerLabel;
    public UILabel EnemyLeveLabel;
    public UILabel GoldIncomeLabel;
    public UILabel DiamondIncomeLabel;
    public GameObject GoldIncomeObject;
    public GameObject DiamondIncomeObject;

    public UIGrid RegionsGrid;
    public UIGrid RewardGrid;

    /// <summary>
    /// Static, so region data outlives the page; Start skips the all-regions request when it is
    /// already set. It needs at least MAX_REGION_COUNT entries before showRegions runs, because
    /// cells index it 0 to 14.
    /// </summary>
    public static List<MineRegion> regions;

    /// <summary>
    /// Zero-based index of the shown cell within cells, or -1 before any region is shown; request
    /// methods send currentIndex + 1.
    /// </summary>
    public static int currentIndex = -1;

    private List<MineExploreCell> cells = new List<MineExploreCell>();
    private static GameObject _cellPrefab;
    /// <summary>
    /// The first get loads the prefab and stores it in _cellPrefab, and later gets return the
    /// stored reference.
    /// </summary>
    private static GameObject regionCellPrefab
    {
        get
        {
            var t = _cellPrefab;
            if (t == null)
            {
                t = Resources.Load<GameObject>(REGION_CELL_PATH);
                _cellPrefab = t;
            }

            return t;
        }
    }

    /// <summary>
    /// Assigned in Start; MineExploreCell.OnCellClicked calls showSingleRegion through it.
    /// </summary>
    public static Book_Mine Instance { get; private set; }

    public static List<S_Role> mineEnemies;

    void Start()
    {
        base.PageInit();
        Instance = this;

        if (regions != null)
        {
            showRegions();
        }
        else
        {
            allCellsRequest();
        }
    }

    public void gotoPVEBattle()
    {
        BookMenu.GetInMine = true;
       
        TutorialManager.finishStep(TutorialManager.Step.MineFight);
       
        MainCityScene.Active.MarkLastPosition();
        BattleSceneMine.isPvP = false;
        BattleSceneMine.isFightBack = false;
        LoadScene.GotoScene("DynamicMine");
    }

    public static void pveResultReceived()
    {
        UIMountain.Active.UIRootMountain.SetActive(false);
        UIMountain.Active.UIRootResult.SetActive(true);

        Debug.Log("mine fight result reply received, success");
        UIFightResult.Active.WinUI(0);
    }

    public void OnChallengeButtonClicked()
    {
        challengeRequest();
    }

    public void OnRefreshButtonClicked()
    {
        var me = ClientDataManager.CurrNewPlayerData.m_sPlayer;
        VipInfo.VIPLevel vl = VipInfo.VipLevels[(int)me.m_vip];

        // Cost grows linearly with refreshes already used; with initialRefreshCost 10,
        // refreshCostStep 5 and mineRefreshCount 2 it is 10 + 2 * 5 = 20.
        var currentCost = MineRegion.initialRefreshCost + MineRegion.mineRefreshCount * MineRegion.refreshCostStep;

        // If diamonds fall short, the recharge UI opens; otherwise a MineRefresh message box shows
        // the cost, refreshes used and the VIP limit. No request is sent here.
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond < currentCost)
        {
            GoRecharge.Active.RefreshUI();
        }
        else
        {
            
            MsgBox.Active.SetMsgBox
                (
                string.Format(Global.GetErrorString("mine_refresh_cost"), currentCost, MineRegion.mineRefreshCount, vl.mineRefreshLimit), 
                MsgBox.MsgBoxType.MineRefresh
                );
        }
    }

    public void showRegions()
    {
        // Existing cells are destroyed first so repeated calls do not stack duplicates in the
        // grid.
        foreach (MineExploreCell mec in cells)
        {
            Destroy(mec.gameObject);
        }
        cells.Clear();

        // Cells are created in region order, so cells[i] shows regions[i]; updateSingleRegion and
        // currentIndex depend on this alignment.
        for (int i = 0; i < MineRegion.MAX_REGION_COUNT; i++)
        {
            var g = NGUITools.AddChild(RegionsGrid.gameObject, regionCellPrefab);
            var cell = g.GetComponent<MineExploreCell>();
            cell.RegionData = regions[i];
            cells.Add(cell);
        }

        RegionsGrid.repositionNow = true;

        showFirstUnfinishedCell();
    }

    public void updateSingleRegion(MineRegion r)
    {
        // r.positionIndex is used directly as an index into cells, so it must lie in 0 to 14 and
        // showRegions must already have run.
        var cell = cells[r.positionIndex];
        cell.RegionData = r;

        showFirstUnfinishedCell();
    }

    void showFirstUnfinishedCell()
    {
        // Find returns the first cell in grid order whose region is Shown, or null if none is.
        var target = cells.Find(delegate(MineExploreCell cell)
        {
            return cell.RegionData.status == MineRegion.Status.Shown;
        });

        if (target != null)
        {
            showSingleRegion(target);
        }
        else
        {
            showSingleRegion(cells[14]);
        }
    }

    public void showSingleRegion(MineExploreCell cell)
    {
        // The isSelected setter moves the glow off the previously selected cell.
        cell.isSelected = true;
        // Sets the index that challengeRequest, refreshRequest and PvEFightResultRequest send.
        currentIndex = cells.IndexOf(cell);

        EnemyNameLabel.text = cell.RegionData.enemyTeamName;
        EnemyLeveLabel.text = string.Format("Lv.{0}", cell.RegionData.enemyTeamLevel);
        EnemyPowerLabel.text = cell.RegionData.enemyFightPower.ToString();
        GoldIncomeLabel.text = cell.RegionData.goldRewardCount.ToString();

        if (cell.RegionData.rewardItemID == DIAMOND_REWARD_ID)
        {
            DiamondIncomeObject.SetActive(true);
            DiamondIncomeLabel.text = cell.RegionData.rewardItemCount.ToString();
        }
        else
        {
            DiamondIncomeObject.SetActive(false);
        }

        // Flags the grid for relayout after the diamond row may have been toggled.
        RewardGrid.repositionNow = true;
    }

    #region requests

    public static void allCellsRequest()
    {
        CXMineAllRegionInfo xmink = new CXMineAllRegionInfo();

        xmink.SetHeaderData();
        ClientDataManager.SendGamePacket(xmink);
    }

    public static void singleRegionInfoRequest(int regionIndex)
    {
        CXMineRegionInfo xmink = new CXMineRegionInfo();

        // Positions on the wire are one-based; regionIndex 0 is sent as 1.
        xmink.positionIndex = regionIndex + 1;

        xmink.SetHeaderData();
        ClientDataManager.SendGamePacket(xmink);
    }

    public static void challengeRequest()
    {
        CXMineFight xmink = new CXMineFight();
        xmink.positionIndex = Book_Mine.currentIndex + 1;
 
        xmink.SetHeaderData();
        ClientDataManager.SendGamePacket(xmink);
    }

    public static void refreshRequest()
    {
        CXMineRefreshRegion xmink = new CXMineRefreshRegion();
        xmink.positionIndex = Book_Mine.currentIndex + 1;

        xmink.SetHeaderData();
        ClientDataManager.SendGamePacket(xmink);
    }
    
    public static void PvEFightResultRequest(bool won)
    {
        CXMineFightResult xmink = new CXMineFightResult();
        xmink.positionIndex = currentIndex + 1;
        // The result is encoded as 1 for a win and 0 for a loss.
        xmink.won = won ? 1 : 0;
 
        xmink.SetHeaderData();
        ClientDataManager.SendGamePacket(xmink);
    }

    #endregion
}

/// <summary>
/// Data for one mine region, plus static refresh-cost settings shared by every region.
/// </summary>
public class MineRegion
{
    public enum Status
    {
        Hidden,
        Shown,
        Finished
    }

    public enum RewardType
    {
        Gold,
        Diamond,
        GoldKey,
        DiamondKey
    }

    /// <summary>
    /// Number of cells that showRegions builds.
    /// </summary>
    public const int MAX_REGION_COUNT = 15;

    public const int MAX_SINGLE_MINE_ENEMY_AMOUNT = 5;

    public const int MAX_MINE_FIGHT_COUNT = 10;

    public int positionIndex;
    public string enemyTeamName;
    public int enemyTeamLevel;
    public int enemyFightPower;
    public int goldRewardCount;
    public int rewardItemID;
    public int rewardItemCount;
    public int isMonster;
    public ulong enemyGUID;
    public RewardType reward;
    public Status status;

    /// <summary>
    /// Refreshes already used; it multiplies refreshCostStep in the refresh cost.
    /// </summary>
    public static int mineRefreshCount = 0;
    public static int initialRefreshCost;
    public static int refreshCostStep;

    public static bool allRegionsPassed
    {
        get { 
            // True only when regions is loaded and no region is Hidden or Shown, so every region
            // is Finished; false while regions is null, and true for an empty list.
            return Book_Mine.regions != null && 
                    Book_Mine.regions.Find(delegate(MineRegion region) {
                    return region.status == Status.Hidden || region.status == Status.Shown;
                }) == null;
        }
    }

}
