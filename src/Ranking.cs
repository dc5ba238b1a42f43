/*
 * Drives a four-tab leaderboard panel (arena, guild, role, power) that shows ten rows per page
 * from lists held in static fields and in ClientDataManager.CurrNewPlayerData. A tab click sends a
 * server request only while its UIMainCity flag is unset, then sets m_MyCurrState and draws that
 * tab's saved page. The prev/next buttons step the page counter of whichever tab is active.
 * playerRefresh, GuildRefresh and RoleRefresh rebuild ten cell objects, sort their list by power
 * descending, redraw the page and set the player's own-rank label. Arena and power cells are
 * clickable: the clicked cell's name yields a row index, a CXMjlmRankPlayerInfo packet asks for
 * that player's detail, and ShowSingleInfo later opens it in the OtherRoleInfo panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class Ranking : BasePanel
{
    /// <summary>
    /// Summary row of the arena list. topHundredPlayer holds these in rank order, showPlayersOfPage
    /// reads ten consecutive entries per page, and ShowPeopleRoleInfo uses isMonster and m_nGuid to
    /// decide whether to ask for detail.
    /// </summary>
    public class RankInfo
    {
		public const int MAX_MJLM_PVP_NUM = 100;
		public const int MAX_MJLM_RANK_ROLE_NUM = 6;
        // 缓存所需内存，当前场景角色排名
        public static int activePlayerRank = 99999;
		
		public int ranking;

        public bool isMonster = false;

        public UInt64 m_nGuid;

        public int teamLvl;

        public int m_nFightPower = 0;

        public int m_teamVipLvl;

        public string name;

        public int m_nRoleNum;

        public List<RankRoleData> m_nRankRoleData = new List<RankRoleData>();
    }

    /// <summary>
    /// Per-role summary carried inside a RankInfo entry.
    /// </summary>
    public class RankRoleData
    {
        public int m_nTableID;

        public int m_nLevel;

        public int m_nExp;

        public int m_nFightPower;

        public int m_nTrainLevel;

        public int m_nAdvanceLevel;
    }

    /// <summary>
    /// Detailed record of one ranked player. ShowSingleInfo receives one, forwards it to
    /// OtherRoleInfo and checks isMonster. ShowPeopleRoleInfo compares m_SingleRankInfo.m_nGuid
    /// with the clicked entry to fill the packet's Shuju flag.
    /// </summary>
    public class SingleRankInfo
    {

        public int ranking;

        public bool isMonster;

        public UInt64 m_nGuid;

        public int teamLvl;

        public int m_nFightPower;

        public string name;

        public int m_nRoleNum;

        public List<SingleRankRoleData> m_nRankRoleData = new List<SingleRankRoleData>();
    }

    /// <summary>
    /// Full per-role detail carried by SingleRankInfo, holding more fields than RankRoleData.
    /// </summary>
    public class SingleRankRoleData
    {
        public int m_nTableID;

        public int m_nLevel;

        public int m_nExp;

        public int m_nFightPower;

        public int m_nTrainLevel;

        public int m_nAdvanceLevel;

        public int m_nMainSkillLevel;

        /// <summary>
        /// Talent levels use ObscuredShort from the anti-cheat library, which keeps the value
        /// encoded in memory and decodes it on read.
        /// </summary>
        public ObscuredShort m_nTalentHPLevel;

        public ObscuredShort m_nTalentGJLevel;

        public ObscuredShort m_nTalentWLFYLevel;

        public ObscuredShort m_nTalentMFFYLevel;

        public List<int> m_nAttr = new List<int>();

        public List<int> m_nWearEquipID = new List<int>();

        public List<int> m_nWearEquipLevel = new List<int>();

        public List<int> m_nWearEquipEnchant1 = new List<int>();

        public List<int> m_nWearEquipEnchant2 = new List<int>();

        public List<int> m_nWearEquipEnchant3 = new List<int>();

        public List<int> m_nBaoShi1 = new List<int>();

        public List<int> m_nBaoShi2 = new List<int>();

        public List<int> m_nBaoShi3 = new List<int>();

        public List<int> m_nBaoShi4 = new List<int>();

        public List<int> m_nBaoShi5 = new List<int>();

        public List<int> m_nSkillLevel = new List<int>();

        public ClientDefine.S_Role m_RoleData = new ClientDefine.S_Role(null, false);
    }

    /// <summary>
    /// Number of cell objects each cell builder creates. The page methods index cells with a
    /// literal 10, so the two values must agree.
    /// </summary>
    const int CELLS_PER_PAGE = 10;

    const int MAX_PAGES = 10;

    /// <summary>
    /// Resources paths. Each prefab is loaded on first use by its builder and kept in the matching
    /// field below.
    /// </summary>
    const string CELL_PREFAB_PATH = "Scene/Arena/RankingCell";
	const string CELL_PREFAB_Guild_Path = "Scene/Rank/GuildRankingCell";
	const string CELL_PREFAB_Role_Path = "Scene/Rank/RoleRankingCell";
	const string CELL_PREFAB_Player_Path = "Scene/Rank/PlayerRankingCell";

    GameObject ArenacellPrefab;
	GameObject GuildcellPrefab;
    GameObject RolecellPrefab;
    GameObject PlayercellPrefab;

    /// <summary>
    /// Selected tab. Update turns it into the title text, and the prev/next handlers use it to
    /// choose which list to page.
    /// </summary>
    public enum RankPanelState
    {
        None,

        Arena,

        Guild,

        RoleCharts,

        PowerCharts,
    }

    /// <summary>
    /// Assigned in Start. The three refresh methods read their page counter through Instance, so
    /// they rely on Start having run.
    /// </summary>
    static Ranking _instance;
    public UILabel m_TitleLabel;
    public UILabel m_Button_PrevLabel;
    public UILabel m_Button_NextLabel;
    public UILabel m_Tab1;
    public UILabel m_Tab2;
    public UILabel m_Tab3;
    public UILabel m_Tab4;
    public RankPanelState m_MyCurrState = RankPanelState.None;

    public static bool openPanelRequest = false;

    /// <summary>
    /// Arena rows shared across panel instances. getRankRequest reports whether this list is
    /// non-empty, and showPlayersOfPage needs (page+1)*10 entries to fill a page.
    /// </summary>
    [HideInInspector]
    public static List<RankInfo> topHundredPlayer = new List<RankInfo>();

    public static SingleRankInfo m_SingleRankInfo = new SingleRankInfo();  //被查看者
    public static SingleRankInfo m_PlayerRankInfo = new SingleRankInfo();  //当前查看者
    public static SingleRankInfo m_RankInfo = new SingleRankInfo();  //查看其他角色信息

    /// <summary>
    /// Cell components are kept in creation order, so index i matches the object named Cell_i. Each
    /// list is rebuilt by its builder method.
    /// </summary>
    List<ArenaRankingCell> cells = new List<ArenaRankingCell>();
    List<GuildRankingCell> Guildcells = new List<GuildRankingCell>();
    List<RoleRankingCell> Rolecells = new List<RoleRankingCell>();
    List<PlayerPowerCell> PlayerPowercells = new List<PlayerPowerCell>();

    public static Ranking Instance
    {
        get { return _instance; }
    }

    public UIGrid contentGrid;
	public UIGrid guildContentGrid;
    public UIGrid roleContentGrid;
    public UIGrid PlayerPowerContentGrid;

    /// <summary>
    /// Zero-based page per tab, kept separately so switching tabs returns to the page last viewed
    /// on that tab. The prev/next handlers keep each value within 0..9.
    /// </summary>
    [HideInInspector]
    public int arenacurrentPage;
    [HideInInspector]
	public int guildcurrentPage;
    [HideInInspector]
    public int rolecurrentPage;
    [HideInInspector]
    public int playercurrentPage;

    public UILabel myArenarank;
    public UILabel ArenapageInfo;

	public UILabel myGuildrank;
    public UILabel GuildpageInfo;

    public UILabel myRolerank;
    public UILabel RolepageInfo;

    public UILabel myPlayerrank;
    public UILabel PlayerpageInfo;


    public UIButton prevPageButton;
    public UIButton nextPageButton;

    public GameObject m_ArenaButton;
    public GameObject m_GuildButton;
    public GameObject m_RoleButton;
    public GameObject m_RolePowerButton;

    [HideInInspector]
    public byte m_nRankingType;


    /// <summary>
    /// When the config for the current server has m_HideRankingButton set to 1, all four tab
    /// buttons are hidden. A missing config leaves them visible.
    /// </summary>
    private void Awake()
    {
        ServerConfig serverConfig = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);
        if (serverConfig != null && serverConfig.m_HideRankingButton == 1)
        {
            if (m_ArenaButton != null)
                m_ArenaButton.SetActive(false);
            if (m_GuildButton != null)
                m_GuildButton.SetActive(false);
            if (m_RoleButton != null)
                m_RoleButton.SetActive(false);
            if (m_RolePowerButton != null)
                m_RolePowerButton.SetActive(false);

        }
    }

    /// <summary>
    /// Updates the arena own-rank label and redraws the current arena page. Any rank above zero,
    /// including the default 99999, is shown after the prefix text; zero or below selects the
    /// alternative message.
    /// </summary>
    public void refresh()
    {
        myArenarank.text = (RankInfo.activePlayerRank > 0 ? (Global.GetErrorString("28356") + RankInfo.activePlayerRank.ToString()) : Global.GetErrorString("3000060"));
        showPlayersOfPage(arenacurrentPage);
    }

    /// <summary>
    /// Steps back one page on the active tab only when that tab is above page 0, so its counter
    /// never goes negative. State None does nothing.
    /// </summary>
    public void previousButtonClicked()
    {
        if (m_MyCurrState == RankPanelState.Arena)
        {
            if (arenacurrentPage > 0)
            {
                showPlayersOfPage(--arenacurrentPage);
            }
        }
        else if (m_MyCurrState == RankPanelState.Guild)
        {
            if (guildcurrentPage > 0)
            {
                showGuildRankOfPage(--guildcurrentPage);
            }
        }
        else if (m_MyCurrState == RankPanelState.RoleCharts)
        {
            if (rolecurrentPage > 0)
            {
                showRoleRankOfPage(--rolecurrentPage);
            }
        }
        else if (m_MyCurrState == RankPanelState.PowerCharts)
        {
            if (playercurrentPage > 0)
            {
                showPlayersPowerOfPage(--playercurrentPage);
            }
        }
    }

    /// <summary>
    /// Steps forward within ten pages (0..9). This bound is fixed and does not depend on the list
    /// size. The guild, role and power draw methods disable the next button themselves at their
    /// last page.
    /// </summary>
    public void nextButtonClicked()
    {
        if (m_MyCurrState == RankPanelState.Arena)
        {
            if (arenacurrentPage < 9)
            {
                showPlayersOfPage(++arenacurrentPage);
            }
        }
        else if (m_MyCurrState == RankPanelState.Guild)
        {
            if (guildcurrentPage < 9)
            {
                showGuildRankOfPage(++guildcurrentPage);
            }
        }
        else if (m_MyCurrState == RankPanelState.RoleCharts)
        {
            if (rolecurrentPage < 9)
            {
                showRoleRankOfPage(++rolecurrentPage);
            }
        }
        else if (m_MyCurrState == RankPanelState.PowerCharts)
        {
            if (playercurrentPage < 9)
            {
                showPlayersPowerOfPage(++playercurrentPage);
            }
        }
    }

    /// <summary>
    /// Draws ten arena rows from topHundredPlayer for a page clamped to 0..9; for example, page 3
    /// shows entries 30..39. It returns early with a warning until ArenaRankingCell has built the
    /// cells, and the page label always reads out of 10.
    /// </summary>
    public void showPlayersOfPage(int page)
    {
        if (cells.Count < 10)
        {
            Debug.LogWarning("cells not spawned!");
            return;
        }
        if (page < 0)
        {
            page = 0;
        }
        if (page > 9)
        {
            page = 9;
        }

        for (int i = 0; i < 10; i++)
        {
            cells[i].show(topHundredPlayer[i + (page * 10)]);
            contentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        // Prev is enabled from page 1 and next up to page 8, matching the 0..9 clamp.
        prevPageButton.isEnabled = page > 0;

        nextPageButton.isEnabled = page < 9;

        ArenapageInfo.text = string.Format("{0}/{1}", page + 1, 10);
    }

    /// <summary>
    /// Draws up to ten guild rows for a page and hides unused cells. The rank given to each cell is
    /// the list index plus one, so the list must already be sorted; GuildRefresh sorts it before
    /// calling this.
    /// </summary>
    public void showGuildRankOfPage(int page)
    {
        int total = 0;
        int nMjlmGuildChartsInfo = 0;
        total = ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo.Count;
        // Rows on this page are 10 on page 0 of a long list, the remainder on later pages, or the
        // whole list when it has ten or fewer. For example, 23 guilds on page 2 gives 23 - 20 = 3.
        // Values above 10 are capped further down.
        if (total > 10 && page == 0)
        {
            nMjlmGuildChartsInfo = 10;
        }
        else if (total > 10 && page > 0)
        {
            nMjlmGuildChartsInfo = total - 10 * page;
        }
        else
        {
            nMjlmGuildChartsInfo = total;
        }

        // The page count is ceil(total / 10), computed as a decimal and kept as a string, then
        // parsed wherever it is compared. A total of 23 gives 3 and a total of 0 gives 0.
        string iMjlmTotalPage = Math.Ceiling(Convert.ToDecimal(total / 10.0)).ToString();
        if (Guildcells.Count == 0)
        {
            Debug.LogWarning("cells not spawned!");
            return;
        }
        if (page < 0)
        {
            page = 0;
        }
        if (page > 9)
        {
            page = 9;
        }

        if (nMjlmGuildChartsInfo > 10)
            nMjlmGuildChartsInfo = 10;

        // Entry index is page * 10 + i. With 3 rows on page 2, the cells show entries 20..22 with
        // ranks 21..23.
        for (int i = 0; i < nMjlmGuildChartsInfo; i++)
        {
            Guildcells[i].ShowGuildRank(ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo[i + (page * 10)], i + (page * 10) + 1);
        }

        // On the last page, when it has fewer than ten rows, cells past the row count are hidden;
        // 3 rows hides cells 3..9. An empty list has 0 pages, so it falls to the next branch and
        // all ten cells are hidden. Otherwise all ten are activated.
        if (page + 1 == int.Parse(iMjlmTotalPage) && nMjlmGuildChartsInfo < 10)
        {
            for (int i = nMjlmGuildChartsInfo; i < 10; i++)
            {
                Guildcells[i].gameObject.SetActive(false);
            }
        }
        else if (nMjlmGuildChartsInfo == 0)
        {
            for (int i = 0; i < 10; i++)
            {
                Guildcells[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                Guildcells[i].gameObject.SetActive(true);
            }
        }

        guildContentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        prevPageButton.isEnabled = page > 0;

        // Next stays enabled until the last page: with 3 pages it is on for pages 0 and 1. With an
        // empty list it is always off.
        nextPageButton.isEnabled = page < Int32.Parse(iMjlmTotalPage) - 1;
        // An empty page shows 0/0 instead of a page number.
        if (nMjlmGuildChartsInfo == 0)
        {
            GuildpageInfo.text = string.Format("{0}/{1}", 0, 0);
        }
        else
        {
            GuildpageInfo.text = string.Format("{0}/{1}", page + 1, Int32.Parse(iMjlmTotalPage));
        }
    }

    /// <summary>
    /// Applies the same paging, hiding and label rules as showGuildRankOfPage to the role list, the
    /// role cells and RolepageInfo. Ranks shown are list position plus one.
    /// </summary>
    public void showRoleRankOfPage(int page)
    {
        int total = 0;
        int nMjlmRoleChartsInfo = 0;
        total = ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo.Count;
        if (total > 10 && page == 0)
        {
            nMjlmRoleChartsInfo = 10;
        }
        else if (total > 10 && page > 0)
        {
            nMjlmRoleChartsInfo = total - 10 * page;
        }
        else
        {
            nMjlmRoleChartsInfo = total;
        }

        string iMjlmTotalPage = Math.Ceiling(Convert.ToDecimal(total / 10.0)).ToString();
        if (Rolecells.Count == 0)
        {
            Debug.LogWarning("cells not spawned!");
            return;
        }
        if (page < 0)
        {
            page = 0;
        }
        if (page > 9)
        {
            page = 9;
        }

        if (nMjlmRoleChartsInfo > 10)
            nMjlmRoleChartsInfo = 10;

        for (int i = 0; i < nMjlmRoleChartsInfo; i++)
        {
            Rolecells[i].ShowRoleRank(ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo[i + (page * 10)], i + (page * 10) + 1);
        }

        if (page + 1 == int.Parse(iMjlmTotalPage) && nMjlmRoleChartsInfo < 10)
        {
            for (int i = nMjlmRoleChartsInfo; i < 10; i++)
            {
                Rolecells[i].gameObject.SetActive(false);
            }
        }
        else if (nMjlmRoleChartsInfo == 0)
        {
            for (int i = 0; i < 10; i++)
            {
                Rolecells[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                Rolecells[i].gameObject.SetActive(true);
            }
        }

        roleContentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        prevPageButton.isEnabled = page > 0;

        nextPageButton.isEnabled = page < Int32.Parse(iMjlmTotalPage) - 1;
        if (nMjlmRoleChartsInfo == 0)
        {
            RolepageInfo.text = string.Format("{0}/{1}", 0, 0);
        }
        else
        {
            RolepageInfo.text = string.Format("{0}/{1}", page + 1, Int32.Parse(iMjlmTotalPage));
        }
    }

    /// <summary>
    /// Applies the same paging rules as showGuildRankOfPage to the power list, which playerRefresh
    /// sorts before drawing. Unlike the role cells, these cells carry click handlers that open a
    /// player's detail.
    /// </summary>
    public void showPlayersPowerOfPage(int page)
    {
        int total = 0;
        int nMjlmRoleChartsInfo = 0;
        total = ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer.Count;
        if (total > 10 && page == 0)
        {
            nMjlmRoleChartsInfo = 10;
        }
        else if (total > 10 && page > 0)
        {
            nMjlmRoleChartsInfo = total - 10 * page;
        }
        else
        {
            nMjlmRoleChartsInfo = total;
        }

        string iMjlmTotalPage = Math.Ceiling(Convert.ToDecimal(total / 10.0)).ToString();
        if (PlayerPowercells.Count == 0)
        {
            Debug.LogWarning("cells not spawned!");
            return;
        }
        if (page < 0)
        {
            page = 0;
        }
        if (page > 9)
        {
            page = 9;
        }

        if (nMjlmRoleChartsInfo > 10)
            nMjlmRoleChartsInfo = 10;

        for (int i = 0; i < nMjlmRoleChartsInfo; i++)
        {
            PlayerPowercells[i].show(ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer[i + (page * 10)], i + (page * 10) + 1);
        }

        if (page + 1 == int.Parse(iMjlmTotalPage) && nMjlmRoleChartsInfo < 10)
        {
            for (int i = nMjlmRoleChartsInfo; i < 10; i++)
            {
                PlayerPowercells[i].gameObject.SetActive(false);
            }
        }
        else if (nMjlmRoleChartsInfo == 0)
        {
            for (int i = 0; i < 10; i++)
            {
                PlayerPowercells[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                PlayerPowercells[i].gameObject.SetActive(true);
            }
        }

        PlayerPowerContentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        prevPageButton.isEnabled = page > 0;

        nextPageButton.isEnabled = page < Int32.Parse(iMjlmTotalPage) - 1;
        if (nMjlmRoleChartsInfo == 0)
        {
            PlayerpageInfo.text = string.Format("{0}/{1}", 0, 0);
        }
        else
        {
            PlayerpageInfo.text = string.Format("{0}/{1}", page + 1, Int32.Parse(iMjlmTotalPage));
        }
    }

    public override bool hasReceivedMsg()
    {
        return msgReceived;
    }

    /// <summary>
    /// Registers the instance, fills the fixed button and tab labels from string ids, and binds the
    /// four tab buttons to their click handlers. The guild, role and power own-rank labels start
    /// empty until their refresh runs.
    /// </summary>
    void Start()
    {
        _instance = this;
        

        m_Button_PrevLabel.text = Global.GetErrorString("28084");
        m_Button_NextLabel.text = Global.GetErrorString("28085");

        m_Tab1.text = Global.GetErrorString("28348");
        m_Tab2.text = Global.GetErrorString("28349");
        m_Tab3.text = Global.GetErrorString("28350");
        m_Tab4.text = Global.GetErrorString("28351");

        UIEventListener.Get(m_ArenaButton).onClick = ArenaBtnOnClick;
        UIEventListener.Get(m_GuildButton).onClick = GuildBtnOnClick;
        UIEventListener.Get(m_RoleButton).onClick = RoleBtnOnClick;
        UIEventListener.Get(m_RolePowerButton).onClick = m_RolePowerBtnOnClick;

        myGuildrank.text = string.Empty;
        myRolerank.text = string.Empty;
        myPlayerrank.text = string.Empty;
    }

    /// <summary>
    /// Sets the title every frame from m_MyCurrState, with a separate string for None or any other
    /// value.
    /// </summary>
    void Update()
    {
        string tmpstr = string.Empty;
        switch (m_MyCurrState)
        {
            case RankPanelState.Arena:
                tmpstr = Global.GetErrorString("28343");
                break;
            case RankPanelState.Guild:
                tmpstr = Global.GetErrorString("28344");
                break;
            case RankPanelState.RoleCharts:
                tmpstr = Global.GetErrorString("28345");
                break;
            case RankPanelState.PowerCharts:
                tmpstr = Global.GetErrorString("28346");
                break;
            default:
                tmpstr = Global.GetErrorString("28347");
                break;
        }
        m_TitleLabel.text = tmpstr;
    }

    /// <summary>
    /// Rebuilds the power cells, sorts the power list by fight power descending in place, redraws
    /// the saved page and sets the own-rank label. Cells are built first because the draw returns
    /// early while the cell list is empty.
    /// </summary>
    public void playerRefresh()
    {
        PlayerCell();
        PlayerSort(ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer);

        showPlayersPowerOfPage(Instance.playercurrentPage);
        myPlayerRank();
    }

    /// <summary>
    /// Runs the same sequence as playerRefresh for guilds, sorted by guild power.
    /// </summary>
    public void GuildRefresh()
    {
        GuildCell();
        GuildSort(ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo);

        showGuildRankOfPage(Instance.guildcurrentPage);
        myGuildRank();
    }

    /// <summary>
    /// Runs the same sequence for roles, sorted by m_nPower.
    /// </summary>
    public void RoleRefresh()
    {
        RoleCell();
        RoleSort(ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo);

        showRoleRankOfPage(Instance.rolecurrentPage);
        myRoleRank();
    }

    /// <summary>
    /// Finds the player's guid in the sorted power list and shows its position plus one. Each
    /// non-matching entry sets the not-ranked text, so a missing player ends on that text. An empty
    /// list leaves the label unchanged.
    /// </summary>
    public void myPlayerRank()
    {

        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer.Count; i++)
        {
            if (player.m_guid == ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer[i].m_nGuid)
            {
                myPlayerrank.text = Global.GetErrorString("28356") + (i + 1);
                return;
            }

            myPlayerrank.text = Global.GetErrorString("28357");

        }
    }

    /// <summary>
    /// Chooses one of four texts: one for an empty chart list, one for a player with guild id 0,
    /// one for a matched guild (shown with its index plus one), and a not-ranked text when no entry
    /// matches. The guild-id check sits inside the loop, so it applies only when the list has
    /// entries.
    /// </summary>
    public void myGuildRank()
    {
        UInt64 guildId = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID;

        int guildCount = ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo.Count;

        if (guildCount == 0)
        {
            myGuildrank.text = Global.GetErrorString("28360");
            return;
        }

        for (int i = 0; i < guildCount; i++)
        {
            if (guildId == 0)
            {
                myGuildrank.text = Global.GetErrorString("28359");
                return;
            }
            if (guildId == ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo[i].m_nGuildID)
            {
                myGuildrank.text = Global.GetErrorString("28358") + (i + 1);
                return;
            }

            myGuildrank.text = Global.GetErrorString("28357");
        }
    }

    /// <summary>
    /// Uses the same lookup as myPlayerRank, matching the player's guid against each role entry's
    /// m_nPlayerID.
    /// </summary>
    public void myRoleRank()
    {
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo.Count; i++)
        {
            if (player.m_guid == ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo[i].m_nPlayerID)
            {
                myRolerank.text = Global.GetErrorString("28356") + (i + 1);
                return;
            }

            myRolerank.text = Global.GetErrorString("28357");
        }
    }

    /// <summary>
    /// Replaces every child of the arena grid with ten fresh cells from the prefab.
    /// ShowPeopleRoleInfo parses the names Cell_0..Cell_9 back to find the row, so this naming must
    /// stay; each cell gets that handler on click.
    /// </summary>
    public void ArenaRankingCell()
    {
        UIGrid grid = contentGrid.GetComponent<UIGrid>();

        // Unity defers Destroy until later in the frame, so the child count stays stable while
        // this loop runs.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject childObject = grid.transform.GetChild(i).gameObject;
            Destroy(childObject);
        }

        cells.Clear();

        if (ArenacellPrefab == null)
        {
            ArenacellPrefab = Resources.Load<GameObject>(CELL_PREFAB_PATH);
        }

        for (int i = 0; i < CELLS_PER_PAGE; i++)
        {
            GameObject newCell = NGUITools.AddChild(contentGrid.gameObject, ArenacellPrefab);
            newCell.name = "Cell_" + i.ToString();
            cells.Add(newCell.GetComponent<ArenaRankingCell>());

            UIEventListener.Get(newCell).onClick += ShowPeopleRoleInfo;
        }
        // Layout is deferred to the end of the frame so the grid sees the new children.
        repositioncontent();
    }

	/// <summary>
	/// Performs the same rebuild as ArenaRankingCell for the guild grid. Guild cells get no click
	/// handler.
	/// </summary>
	public void GuildCell()
	{
		UIGrid grid = guildContentGrid.GetComponent<UIGrid>();
		
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			GameObject childObject = grid.transform.GetChild(i).gameObject;
			Destroy(childObject);
		}
		
		Guildcells.Clear();
		
		if (GuildcellPrefab == null)
		{
			GuildcellPrefab = Resources.Load<GameObject>(CELL_PREFAB_Guild_Path);
		}
		
		for (int i = 0; i < CELLS_PER_PAGE; i++)
		{
			GameObject newCell = NGUITools.AddChild(guildContentGrid.gameObject, GuildcellPrefab);
			newCell.name = "Cell_" + i.ToString();
			Guildcells.Add(newCell.GetComponent<GuildRankingCell>());
		}
		repositionGuild();
	}

    /// <summary>
    /// Performs the same rebuild for the role grid, also without click handlers.
    /// </summary>
    public void RoleCell()
    {
        UIGrid grid = roleContentGrid.GetComponent<UIGrid>();

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject childObject = grid.transform.GetChild(i).gameObject;
            Destroy(childObject);
        }

        Rolecells.Clear();

        if (RolecellPrefab == null)
        {
            RolecellPrefab = Resources.Load<GameObject>(CELL_PREFAB_Role_Path);
        }

        for (int i = 0; i < CELLS_PER_PAGE; i++)
        {
            GameObject newCell = NGUITools.AddChild(roleContentGrid.gameObject, RolecellPrefab);
            newCell.name = "Cell_" + i.ToString();
            Rolecells.Add(newCell.GetComponent<RoleRankingCell>());
        }
        repositionRole();
    }

    /// <summary>
    /// Performs the same rebuild for the power grid. Each cell opens player detail through
    /// ShowPlayerRoleInfo, which parses the Cell_ name.
    /// </summary>
    public void PlayerCell()
    {
        UIGrid grid = PlayerPowerContentGrid.GetComponent<UIGrid>();

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject childObject = grid.transform.GetChild(i).gameObject;
            Destroy(childObject);
        }

        PlayerPowercells.Clear();

        if (PlayercellPrefab == null)
        {
            PlayercellPrefab = Resources.Load<GameObject>(CELL_PREFAB_Player_Path);
        }

        for (int i = 0; i < CELLS_PER_PAGE; i++)
        {
            GameObject newCell = NGUITools.AddChild(PlayerPowerContentGrid.gameObject, PlayercellPrefab);
            newCell.name = "Cell_" + i.ToString();
            PlayerPowercells.Add(newCell.GetComponent<PlayerPowerCell>());

            UIEventListener.Get(newCell).onClick += ShowPlayerRoleInfo;
        }
        repositionPlayer();
    }

    /// <summary>
    /// Sends the arena request only while UIMainCity.Active.isArenaSendMsg is false, then switches
    /// the tab and redraws from the data already held. With no main city active, nothing is
    /// requested.
    /// </summary>
    void ArenaBtnOnClick(GameObject obj)
    {
        if (UIMainCity.Active != null && !UIMainCity.Active.isArenaSendMsg)
        {
            getRankRequest();
            UIMainCity.Active.isArenaSendMsg = true;
        }
        m_MyCurrState = RankPanelState.Arena;
        showPlayersOfPage(arenacurrentPage);
    }

    /// <summary>
    /// The guild tab follows the same once-only request rule through isGuildSendMsg.
    /// </summary>
    void GuildBtnOnClick(GameObject obj)
    {
        if (UIMainCity.Active != null && !UIMainCity.Active.isGuildSendMsg)
        {
            GetGuildChartsData();
            UIMainCity.Active.isGuildSendMsg = true;
        }
        m_MyCurrState = RankPanelState.Guild;
        showGuildRankOfPage(guildcurrentPage);
    }

    /// <summary>
    /// The role tab is gated the same way by isRoleSendMsg.
    /// </summary>
    void RoleBtnOnClick(GameObject obj)
    {
        if (UIMainCity.Active != null && !UIMainCity.Active.isRoleSendMsg)
        {
            GetRoleChartsData();
            UIMainCity.Active.isRoleSendMsg = true;
        }
        m_MyCurrState = RankPanelState.RoleCharts;
        showRoleRankOfPage(rolecurrentPage);
    }

    /// <summary>
    /// On the power tab's first click, it asks UIMainCity for power chart data and also sends the
    /// arena rank request, gated by isPlayerSendMsg.
    /// </summary>
    void m_RolePowerBtnOnClick(GameObject obj)
    {
        if (UIMainCity.Active != null && !UIMainCity.Active.isPlayerSendMsg)
        {
            UIMainCity.Active.GetPowerChartsData();
            getRankRequest();
            UIMainCity.Active.isPlayerSendMsg = true;
        }
        m_MyCurrState = RankPanelState.PowerCharts;
        showPlayersPowerOfPage(playercurrentPage);
    }

    /// <summary>
    /// Maps a clicked arena cell to its row: Cell_3 on page 2 gives index 23. The index is stored
    /// in m_OtherPeopleIndex before the lookup. Monster rows show a message and send nothing; other
    /// rows request the player's detail.
    /// </summary>
    void ShowPeopleRoleInfo(GameObject Btn)
    {
        int CelIndex = int.Parse(Btn.name.Replace("Cell_", string.Empty));

        int index = arenacurrentPage * 10 + CelIndex;

        ClientDataManager.CurrNewPlayerData.m_OtherPeopleIndex = index;

        RankInfo info = topHundredPlayer[ClientDataManager.CurrNewPlayerData.m_OtherPeopleIndex];

        if (info.isMonster)
        {
            TextLabel.Active.getTextLabel("2000015");
            return;
        }

        CXMjlmRankPlayerInfo packet = new CXMjlmRankPlayerInfo();
        packet.PlayerGUID = info.m_nGuid;
        int shuju = 0;
        // Shuju is 0 only when m_SingleRankInfo already holds the same guid, otherwise 1.
        if (m_SingleRankInfo == null)
            shuju = 1;
        else if (m_SingleRankInfo.m_nGuid == info.m_nGuid)
            shuju = 0;
        else
            shuju = 1;

        packet.Shuju = shuju;
        packet.RankType = 1; //排名类型  1=竞技场 2=战力榜
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// Power-list counterpart of ShowPeopleRoleInfo, using rank type 2. It has no monster check and
    /// always sends Shuju 0.
    /// </summary>
    void ShowPlayerRoleInfo(GameObject Btn)
    {
        int CelIndex = int.Parse(Btn.name.Replace("Cell_", string.Empty));

        int index = playercurrentPage * 10 + CelIndex;

        ClientDataManager.CurrNewPlayerData.m_OtherPeopleIndex = index;

        ClientDefine.SMjlmPowerChartsPlayerData info = ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer[ClientDataManager.CurrNewPlayerData.m_OtherPeopleIndex];

        CXMjlmRankPlayerInfo packet = new CXMjlmRankPlayerInfo();
        packet.PlayerGUID = info.m_nGuid;
        int shuju = 0;
        packet.Shuju = shuju;
        packet.RankType = 2; //排名类型  1=竞技场 2=战力榜
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// The parameter hides the static m_RankInfo field of the same name, and only the argument is
    /// used. It is handed to OtherRoleInfo when that panel exists, starting at role 0. Monster
    /// records only show a message; other records close the other-role panel and reopen it after
    /// 0.3 seconds through ShowPanel.
    /// </summary>
    public void ShowSingleInfo(SingleRankInfo m_RankInfo)
    {
        if (OtherRoleInfo.Active != null)
        {
            OtherRoleInfo.Active.m_RankInfo = m_RankInfo;
            OtherRoleInfo.Active.m_currRoleIndex = 0;
        }
        if (m_RankInfo.isMonster)
        {
            TextLabel.Active.getTextLabel("2000015");
        }
        else
        {
            CloseOtherRolePanel();
            StartCoroutine(ShowPanel(0.3f));
        }
    }

    /// <summary>
    /// Waits the given delay, then, if a panel manager is active, calls SetIndexPanel and opens the
    /// OtherRoleInfo panel.
    /// </summary>
    IEnumerator ShowPanel(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        if (UIPanelManager.Active)
        {
            UIPanelManager.Active.SetIndexPanel();
            UIPanelManager.Active.OpenPanel(UIPanelManager.EPanelType.OtherRoleInfo, true, false);
        }
    }

    /// <summary>
    /// Static so it can be called without the panel. The flag sent reflects whether
    /// topHundredPlayer already has rows.
    /// </summary>
    public static void getRankRequest()
    {
        CXArenaGetRank packet = new CXArenaGetRank();

        int shuju = 0;
        if (topHundredPlayer.Count > 0)
        {
            shuju = 1;          //客户端是否有服务端的数据  0=没有 1=有
        }
        else
        {
            shuju = 0;
        }
        packet.ShuJu = shuju;
        packet.SetHeaderData();

        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// Guild and role requests carry only the header, with no flag about cached data.
    /// </summary>
    public void GetGuildChartsData()
    {
        CXGuildGetRank packet = new CXGuildGetRank();
        
        packet.SetHeaderData();
        
        ClientDataManager.SendGamePacket(packet);
    }
    public void GetRoleChartsData()
    {
        CXRoleGetRank packet = new CXRoleGetRank();

        packet.SetHeaderData();

        ClientDataManager.SendGamePacket(packet);
    }



    /// <summary>
    /// Coroutines cannot be started on an inactive GameObject, so the reposition is skipped while
    /// the panel is hidden.
    /// </summary>
    void repositionPlayer()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionPlayer());
        }
    }

    /// <summary>
    /// Sets repositionNow after the frame ends, so the grid lays out the cells added this frame.
    /// </summary>
    IEnumerator delayedRepositionPlayer()
    {
        yield return new WaitForEndOfFrame();
        PlayerPowerContentGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    void repositioncontent()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositioncontent());
        }
    }

    IEnumerator delayedRepositioncontent()
    {
        yield return new WaitForEndOfFrame();
        contentGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    void repositionGuild()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionGuild());
        }
    }

    IEnumerator delayedRepositionGuild()
    {
        yield return new WaitForEndOfFrame();
        guildContentGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    void repositionRole()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(delayedRepositionRole());
        }
    }

    IEnumerator delayedRepositionRole()
    {
        yield return new WaitForEndOfFrame();
        roleContentGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    //玩家排行榜排序

    public void PlayerSort(List<ClientDefine.SMjlmPowerChartsPlayerData> item)
    {
        // Bubble sort, descending by fight power and in place. Each pass walks from the end and
        // swaps a neighbouring pair when the later one is strictly greater, so equal powers keep
        // their order. Example [5, 9, 7]: pass one gives [9, 5, 7] and pass two gives [9, 7, 5].
        // It always runs Count passes.
        if (item.Count >= 2)
        {
            for (int j = 0; j < item.Count; j++)
            {
                ClientDefine.SMjlmPowerChartsPlayerData temp;
                for (int i = item.Count - 1; i > 0; i--)
                {
                    if (item[i].m_nFightPower > item[i - 1].m_nFightPower)
                    {
                        temp = item[i];
                        item[i] = item[i - 1];
                        item[i - 1] = temp;
                    }
                }
            }
        }
    }

    //公会排序

    public void GuildSort(List<ClientDefine.SMjlmGuildChartsInfoData> item)
    {
        // Same descending bubble sort keyed on m_nGuildPower. The resulting order is the rank used
        // by showGuildRankOfPage and myGuildRank.
        if (item.Count >= 2)
        {
            for (int j = 0; j < item.Count; j++)
            {
                ClientDefine.SMjlmGuildChartsInfoData temp;
                for (int i = item.Count - 1; i > 0; i--)
                {
                    if (item[i].m_nGuildPower > item[i - 1].m_nGuildPower)
                    {
                        temp = item[i];
                        item[i] = item[i - 1];
                        item[i - 1] = temp;
                    }
                }
            }
        }
    }

    //角色排序

    public void RoleSort(List<ClientDefine.SMjlmRoleChartsInfoData> item)
    {
        // Same sort keyed on m_nPower for the role list, which gives the order used by
        // showRoleRankOfPage and myRoleRank.
        if (item.Count >= 2)
        {
            for (int j = 0; j < item.Count; j++)
            {
                ClientDefine.SMjlmRoleChartsInfoData temp;
                for (int i = item.Count - 1; i > 0; i--)
                {
                    if (item[i].m_nPower > item[i - 1].m_nPower)
                    {
                        temp = item[i];
                        item[i] = item[i - 1];
                        item[i - 1] = temp;
                    }
                }
            }
        }

    }
}
