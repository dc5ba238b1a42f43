/*
 * Runs the tower climb page from the cached m_MjlmClimbTowerInfo in player data. If that info
 * exists, Start builds the milestone reward cells and shows the current floor's rewards, cost and
 * enemy group; otherwise it only sends a tower info request. Every frame, Update refreshes the
 * climb recovery countdown, and Start also asks for the timer while climbs are below the limit.
 * The challenge button marks the fight type as Mine and sends a fight packet for the current floor
 * and monster. The sweep button sends a winning, cleared fight-result packet instead. Enemy head
 * icons fill fixed six-slot arrays, and their grid is laid out at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Book_TrialMine : PageBase
{
    public UILabel      m_FastPlayerName;
    public UILabel      m_FastPlayerLevel;
    public UILabel      m_FastPlayerFightPower;
    public UILabel      m_nFloorNum;
    public UILabel      m_GoldIncomeLabel;   
    public UILabel      m_ExpvalueLabel;
    public UILabel      m_CosStrength;
    public UILabel      m_Diamond;

    /// <summary>
    /// Parallel per-slot arrays; ShowRightData indexes them by position in the enemy group's
    /// m_IDList, so the group may hold at most as many ids as these arrays have slots.
    /// </summary>
    public UITexture[] m_HeadIcon = new UITexture[6];
    public UISprite[]  m_Background = new UISprite[6];
    public UISprite[]  m_LeftQuality = new UISprite[6];
    public UILabel[]   m_Level = new UILabel[6];
	public UIGrid      m_RewardsGrid;
	
	public UIGrid enmyHeadGroup;

    public GameObject  ChallengeBtn;
    public GameObject  Combat_PK_Sweep;
    public GameObject theFastPlayerInfo;

    public UILabel     m_trialmRefreshTime;
    public UILabel    m_ChallengeCount;
    public UILabel    m_refreshTZTimeLabel;
    public Material    m_GrayIconMaterial;
    public Material    m_NormalIconMaterial;
    
	public UILabel m_ChapterName;
	public UILabel m_CombatPKLabel;
	public UILabel m_Combat_PK_SweepLabel;
    private GameObject m_enmyPrefab;
	
    private List<MineRewardsCell> cells = new List<MineRewardsCell>();
    /// <summary>
    /// Head icons in slot order, so m_nMonConsumedHP[i] can pick the material of icon i.
    /// </summary>
    public List<UITexture> mytestList = new List<UITexture>();

    private GameObject CellPrefab;
    /// <summary>
    /// Remaining recovery seconds, copied from player data each frame.
    /// </summary>
    protected float m_recoverSecond;
    public static Book_TrialMine Instance { get; private set; }
    /// <summary>
    /// Active is taken in Awake only while it is null, so the first page instance keeps it;
    /// Instance is overwritten in every Start.
    /// </summary>
    public static Book_TrialMine Active = null;

    public static List<ClientDefine.S_Role> mineEnemies;

    void Start()
    {       
        base.PageInit();
        Instance = this;

        if (ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo != null)
        {
            showRegions();
            ShowRightData(ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum);
        }
        else
        {
            TowerInfoRequest();
        }

        // The recovery timer is only requested while climbs used are below the daily limit.
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_ClimbTowerCount < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClimbTowerCountLimit)
        {
            DynamicTimeRequest();
        }

        ResidueCount(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_ClimbTowerCount, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClimbTowerCountLimit);
		// Fixed captions come from the string table by key.
		m_ChapterName.text = Global.GetErrorString("28147");
		m_CombatPKLabel.text =  Global.GetErrorString("28148");
		m_Combat_PK_SweepLabel.text = Global.GetErrorString("28139");
    }

    /// <summary>
    /// Awake runs before Start, so the click handlers are hooked before any data is shown.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        UIEventListener.Get(ChallengeBtn).onClick = OnChallengeButtonClicked;
        UIEventListener.Get(Combat_PK_Sweep).onClick = OnCombat_PK_Sweep;
    }

    void Update()
    {
        base.Update();
        // Runs every frame, after the base page update.
        RefreshTiLiHuiFuTime();
    }

    public void ShowRightData(int id)
    {
        // Floors above 100 are clamped before the table lookup, so an id of 120 shows floor 100's
        // data.
        if (id > 100)
        { id = 100; }
        // The sweep button is shown only when the tower info's m_nClear is 1.
        if (ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nClear == 1)
        { Combat_PK_Sweep.gameObject.SetActive(true); }
        else { Combat_PK_Sweep.gameObject.SetActive(false); }

        m_nFloorNum.text = string.Format(Global.GetErrorString("278621"),  id);
        TowerData towerdata = DataTables.GetTowerdata(id);
        m_GoldIncomeLabel.text = towerdata.m_Gold.ToString();
        m_ExpvalueLabel.text = towerdata.m_PlayExp.ToString();
        m_Diamond.text = towerdata.m_Rmb.ToString();
        m_CosStrength.text = Global.GetErrorString("278622")+towerdata.m_ConsumeStrength.ToString();
        // The refresh time arrives as Unix time and is shown as year/month/day followed by the
        // short time.
        System.DateTime dt = Utility.DateTimeFromUnixTime(ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nRefreshTime);
        m_trialmRefreshTime.text = Global.GetErrorString("278625")+ dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString() + " " +  dt.ToShortTimeString();

        EnemyGroupData gdata = DataTables.GetEnemyGroupData(ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterID);
        // The advance level derived from the floor's wave level sets every enemy slot's left
        // quality sprite.
        int enemyadvanceLevel = UIGlobal.GetMonsterAdvanceLevel(towerdata.m_WaveLevel);

        mytestList.Clear();
		for (int i = 0; i < gdata.m_IDList.Count; i++)
		{
            // A zero id hides the slot, but the icon is still added to mytestList so indices stay
            // aligned with m_nMonConsumedHP.
            if ((int)gdata.m_IDList[i] == 0)
            {
                m_HeadIcon[i].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_HeadIcon[i].transform.parent.gameObject.SetActive(true);
            }
            mytestList.Add(m_HeadIcon[i]);
            BaseAttributeData bdata = DataTables.GetBaseAttributeData( (int) gdata.m_IDList[i] );
            
            // A slot with no attribute data keeps whatever visuals it already had.
            if (bdata == null)
                continue;
            // Boss enemies are drawn at 1.2 times scale.
            if (bdata.m_BossMark == 1)
            {
                m_HeadIcon[i].transform.parent.transform.localScale = new Vector3(1.2f , 1.2f , 0);
            }
            ABLoader.setPortrait(m_HeadIcon[i], (string)  bdata.m_HeadIcon );
            m_Background[i].spriteName  =  UIGlobal.RoleQuality((int) bdata.m_Quality);
            m_LeftQuality[i].spriteName =  UIGlobal.RoleQualityLeft(enemyadvanceLevel);
            m_Level[i].text             = towerdata.m_WaveLevel.ToString(); 
            m_HeadIcon[i].transform.parent.gameObject.name = bdata.m_ID.ToString();
		}

        reposition();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonConsumedHP.Count; i++)
        {
            // An HP value of -1 gives the icon the gray material; any other value restores the
            // normal one.
            if (ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonConsumedHP[i] == -1)
            {
                mytestList[i].material = m_GrayIconMaterial;
            }
            else
            {
                mytestList[i].material = m_NormalIconMaterial;
            }
        } 
    }

    public void showRegions()
    {
        // Old cells are destroyed first so repeated calls do not duplicate rewards.
        foreach (MineRewardsCell mec in cells)
        {
            Destroy(mec.gameObject);
        }
        cells.Clear();

        List<TowerData> TowerList = new List<TowerData>(DataTables.TowerTable.Values);

        // One cell for every tenth table entry: i = 10, 20 and so on read TowerList[i - 1]. With
        // 35 entries, cells show entries 10, 20 and 30, in the order that the table's Values
        // enumerates them.
        for (int i = 10; i <= TowerList.Count; i= i + 10)
        {
            // The prefab is loaded on the first cell and reused after that.
            if ( CellPrefab == null )
                CellPrefab = Resources.Load("UI/Book/mineRewardsCell") as GameObject;
            var g = NGUITools.AddChild(m_RewardsGrid.gameObject, CellPrefab);
            var cell = g.GetComponent<MineRewardsCell>();
            g.name = TowerList[i - 1].m_ID.ToString();
            cell.ShowRewardsCellData( TowerList[i-1].m_ID );
            cells.Add(cell);
        }
    }

    private void RefreshTiLiHuiFuTime()
    {
        var me = ClientDataManager.CurrNewPlayerData.PlayerInfo;

        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_ClimbTowerCount < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClimbTowerCountLimit)
        {
            m_recoverSecond = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_CurrentTowerHuifuTime;
            // A zero countdown sends a new timer request; this check runs every frame while the
            // value stays zero.
            if (m_recoverSecond == 0)
            {
                DynamicTimeRequest();
            }
            // Seconds become zero-padded mm:ss; 125 seconds gives 2 and 5, shown as "02:05".
            int minutes = (int)m_recoverSecond / 60;
            int seconds = (int)m_recoverSecond % 60;
            string mins = minutes.ToString();
            string secs = seconds.ToString();
            if (minutes < 10)
            {
                mins = "0" + mins;
            }
            if (seconds < 10)
            {
                secs = "0" + secs;
            }
            m_refreshTZTimeLabel.text = "(" + mins + ":" + secs + Global.GetErrorString("27951") ;
        }
        else
        {
            // At or above the limit, a fixed string replaces the countdown.
            m_refreshTZTimeLabel.text = "(" + Global.GetErrorString("27974") + ")";
        }
    }
    public void ResidueCount(int num, int countLimit)
    {
        // The string-table prefix is followed by "used/limit", for example 3/5.
        m_ChallengeCount.text =  Global.GetErrorString("27950")+ string.Format("{0}/{1}",num,countLimit);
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

    public void OnChallengeButtonClicked(GameObject obj)
    {
        challengeRequest();
    }

    public void OnCombat_PK_Sweep(GameObject obj)
    {
        TowerSweepFightResult();
    }
    #region requests

    /// <summary>
    /// Builds the sweep packet: IsWin 1 and the current floor, both passed through Global.XorInt16,
    /// then zeroed monster id and HP entries for each monster in the tower info, and m_IsClear 1.
    /// </summary>
    public void TowerSweepFightResult()
    {
        CXMjlmClimbTowerFightResult xMjlmBossFightResult = new CXMjlmClimbTowerFightResult();
        short win = 1;
        xMjlmBossFightResult.IsWin = Global.XorInt16(win, true);
        xMjlmBossFightResult.FloorNum = Global.XorInt16((short)ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum, true);
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterTID.Count; i++)
        {
            xMjlmBossFightResult.m_nMonsterTID[i] = 0;
            xMjlmBossFightResult.m_nMonConsumedHP[i] = 0;
        }
        xMjlmBossFightResult.m_IsClear = 1;
        xMjlmBossFightResult.SetHeaderData();
        ClientDataManager.SendGamePacket(xMjlmBossFightResult);
    }
    #endregion

    #region requests

    public static void TowerInfoRequest()
    {
        CXMjlmClimbTowerInfo xMjlmBossInfo = new CXMjlmClimbTowerInfo();

        xMjlmBossInfo.SetHeaderData();
        ClientDataManager.SendGamePacket(xMjlmBossInfo);
    }

    public static void DynamicTimeRequest()
    {
        CXMjlmDynamicTime xMjlmDynamicTime = new CXMjlmDynamicTime();
        // Timer type sent as the constant 3.
        xMjlmDynamicTime.TimeType = 3;
        xMjlmDynamicTime.SetHeaderData();
        ClientDataManager.SendGamePacket(xMjlmDynamicTime);
    }
   

    public static void challengeRequest()
    {
        // The fight type is set to Mine before the packet is sent; NGUILabelNumSpin later reads
        // this field. m_MjlmClimbTowerInfo must be non-null here.
        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.Mine;
        CXMjlmClimbTowerFight xMjlmBossFight = new CXMjlmClimbTowerFight();
        xMjlmBossFight.FloorNum = (short)ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum;
        xMjlmBossFight.MonsterID = ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterID;

        xMjlmBossFight.SetHeaderData();
        ClientDataManager.SendGamePacket(xMjlmBossFight);
    }

    #endregion

    #region delayed reposition
    private void reposition()
    {
        // StartCoroutine cannot run on an inactive object, so no relayout is scheduled while the
        // page is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(delayedReposition());
        }
    }

    private IEnumerator delayedReposition()
    {
        // Waiting for the end of the frame lets slots toggled this frame count in the grid layout.
        yield return new WaitForEndOfFrame();
        enmyHeadGroup.repositionNow = true;
    }
    #endregion
}
