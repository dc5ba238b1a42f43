/*
 * Drives the arena panel and its outgoing requests. ArenaInfo sends arena packets through
 * ClientDataManager and holds the data types. Assigning Arena.info redraws the panel through the
 * static _instance that Start records. Arena passes those updates on to its child controls for
 * player info, opponents, formations and achievement progress. startFight switches to the arena
 * scene after saving the current instance ID, which ArenaInfo.fightResult restores.
 */
using System.Collections.Generic;
using UnityEngine;

public class Arena : BasePanel
{
    [HideInInspector]
    public static bool opponentIsPlayer;
    private static Arena _instance;
    public UILabel m_TitleLabel;

    public UILabel m_Label_RankPrefix;

    public UILabel m_Label_PowerPrefix;

    public UILabel m_Label_ChallangePrompt;

    public UILabel m_VictoryTitle;

    public UILabel m_RankTitle;

    public UILabel m_DefendTitle;

    public UILabel m_VictoryProgressPrefix;

    public UILabel m_RankProgressPrefix;

    public UILabel m_DefendProgressPrefix;

    public UILabel m_VictoryRewardPrefix;

    public UILabel m_RankRewardPrefix;

    public UILabel m_DefendRewardPrefix;

    public UILabel m_ApplyLabel;

    /// <summary>
    /// Shared across panel instances. The info getter creates it lazily, but refreshDisplay and
    /// refreshAchievementDisplay read this field directly, so info must have been read or assigned
    /// before they run.
    /// </summary>
    private static ArenaInfo.PVPInfo _info;
    public static List<ClientDefine.S_Role> enemyList = new List<ClientDefine.S_Role>();
    public ArenaPlayerInfo playerInfo;
    public ArenaOpponents opponentsList;
    public ArenaFormation formationControl;
    public ArenaProgress progressControl;
    public static List<ArenaInfo.AchievementInfo> allAchievements = new List<ArenaInfo.AchievementInfo>();

    public static Arena Instance 
    {
        get
        {
            return _instance;
        }
    }

    public static ArenaInfo.PVPInfo info
    {
        get
        {
            if (_info == null)
            {
                _info = new ArenaInfo.PVPInfo();
            }
            return _info;
        }
        set
        {
            _info = value;
            // Assigning info before the panel's Start only stores the data; Start then calls
            // refreshDisplay itself.
            if (_instance != null)
            {
                _instance.refreshDisplay();
            }
        }
    }

    public override bool hasReceivedMsg()
    {
        return msgReceived;
    }

    private void Start()
    {
        // Recording the instance here is what lets later info assignments redraw this panel.
        _instance = this;
        refreshDisplay();

        this.m_TitleLabel.text = Global.GetErrorString("28088");
        this.m_Label_RankPrefix.text = Global.GetErrorString("28089");
        this.m_Label_PowerPrefix.text = Global.GetErrorString("28090");
        this.m_Label_ChallangePrompt.text = Global.GetErrorString("28091");

        this.m_VictoryTitle.text = Global.GetErrorString("28092");
        this.m_RankTitle.text = Global.GetErrorString("28093");
        this.m_DefendTitle.text = Global.GetErrorString("28094");

        this.m_VictoryProgressPrefix.text = Global.GetErrorString("28095");
        this.m_RankProgressPrefix.text = Global.GetErrorString("28096");
        this.m_DefendProgressPrefix.text = Global.GetErrorString("28097");

        this.m_VictoryRewardPrefix.text = Global.GetErrorString("28098");
        this.m_RankRewardPrefix.text = Global.GetErrorString("28098");
        this.m_DefendRewardPrefix.text = Global.GetErrorString("28098");

        this.m_ApplyLabel.text = Global.GetErrorString("28208");
    }

    public override void EnterState(PanelState state)
    {
        base.EnterState(state);
        switch (state)
        {
            case PanelState.NormalDisplay:
                // Re-syncs the displayed formation with the stored one each time the panel returns
                // to normal display.
                formationControl.currentFormationIndex = info.currentFormation;
                break;
        }
    }

    private void refreshDisplay()
    {
        // Pushes ranking, formation and the opponent list to the child controls, and sets the
        // stored formation as both active and current.
        playerInfo.updateDisplay(_info.ranking);
        formationControl.activeFormationIndex = _info.currentFormation;
        formationControl.currentFormationIndex = _info.currentFormation;
        opponentsList.showOpponents(_info.opponents);
        opponentsList.challengeAdded(_info.fightsRemaining);
    }

    public void refreshOpponents(List<ArenaInfo.PlayerInfo> newOpponents)
    {
        opponentsList.swapOpponents(newOpponents);
    }

    public void challengeCountAdded(int num)
    {
        opponentsList.challengeAdded(num);
    }

    public void awardGot(int tableID)
    {
        progressControl.awardGot(tableID);
    }

    public void formationSet(int formationIndex)
    {
        // Writes through the info getter, so it creates the data if none exists. It then marks the
        // new formation as both selected and active.
        info.currentFormation = (short)formationIndex;
        formationControl.currentFormationIndex = formationIndex;
        formationControl.activeFormationIndex = formationIndex;
    }

    public void refreshAchievementDisplay()
    {
        if (progressControl != null)
        {
            // Progress is fed the victory count, ranking and defence count from the shared info.
            progressControl.update(_info.victoryCount, _info.ranking, _info.defCount);
        }
    }

    public void startFight()
    {
        Debug.Log("Start Fight");
        TutorialManager.finishStep(1208, true);
        // Order matters here: the current instance ID is saved in m_markInstanceID before it is
        // overwritten with 101. This lets fightResult restore it when the fight type is Arena.
        ClientDataManager.CurrNewPlayerData.m_markInstanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
        ClientDataManager.CurrNewPlayerData.InstanceID = 101;
        BookMenu.GetInArena = true;
        MainCityScene.Active.MarkLastPosition();
        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.Arena;
        LoadScene.GotoScene("DynamicArena", false);
    }

    public static void fightResultReceived()
    {
        // Hides the mountain UI root and shows the result root before calling WinUI.
        UIMountain.Active.UIRootMountain.SetActive(false);
        UIMountain.Active.UIRootResult.SetActive(true);
        Debug.Log("fight result reply received, success");
        UIFightResult.Active.WinUI((int)GuildFightResult.Success);
        
    }
}



public class ArenaInfo
{
    /// <summary>
    /// Records whether the pending info request should open the panel once it is answered, as the
    /// comment in infoRequest states.
    /// </summary>
    public static bool openPanelRequest = false;

    public static void infoRequest(bool isOpenRequest = false)
    {
        //请求后等回应再开锦标界面
        openPanelRequest = isOpenRequest;
        // The flag is set before the packet is sent, so it is already in place when any reply
        // arrives.
        CXArenaRankInfo packet = new CXArenaRankInfo();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);

    }

    public static void refreshEnemiesRequest()
    {
        CXArenaRefreshRank packet = new CXArenaRefreshRank();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void addChallengeCountRequest()
    {
        // Index is the next purchase number capped at 10: 3 bought gives refreshCost[4], and 10 or
        // more gives refreshCost[10]. refreshCost[0] is shown alongside as a second value.
        int index = 0;
        if (Arena.info.fightsBoughtToday >= 10)
        {
            index = 10;
        }
        else
        {
            index = (Arena.info.fightsBoughtToday + 1);
        }

        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // player.m_vip indexes VipLevels directly, so it must lie within that list.
        VipInfo.VIPLevel vip = VipInfo.VipLevels[(int)player.m_vip];
        // This method only opens a confirmation box; it sends no packet.
        MsgBox.Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000006"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.refreshCost[index], ClientDataManager.CurrNewPlayerData.m_sGameInfo.refreshCost[0],Arena.info.fightsBoughtToday, vip.buyPVPLimit),
            MsgBox.MsgBoxType.ArenaCount, MsgBox.CostType.Diamond, ClientDataManager.CurrNewPlayerData.m_sGameInfo.refreshCost[index].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.refreshCost[0].ToString());

    }

    public static void getRankAwardRequest(int tableID)
    {
        CXArenaGetRankAward packet = new CXArenaGetRankAward();
        packet.tableID = tableID;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void setArenaFormation(int index)
    {
        CXArenaSetFormation packet = new CXArenaSetFormation();
        packet.formationIndex = (short)index;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void startFight(int index)
    {
        Debug.Log("startfight");
        CXArenaStartRankFight packet = new CXArenaStartRankFight();
        // Opponent indices go out 1-based, so list index 0 is sent as 1. fightResult applies the
        // same offset, so both packets name the same opponent.
        packet.opponentIndex = (short)(index + 1);
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void fightResult(int index, bool won)
    {
        // Undoes the InstanceID change made by Arena.startFight, and does so only for arena
        // fights.
        if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Arena)
        {
            ClientDataManager.CurrNewPlayerData.InstanceID = ClientDataManager.CurrNewPlayerData.m_markInstanceID;
        }
        CXArenaRankFightResult packet = new CXArenaRankFightResult();
        packet.opponentIndex = (short)(index + 1);
        packet.result = (short)(won ? 1 : 0);
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void GuildFightResult(bool win)
    {
        CXMjlmOrdGuildFightResult packet = new CXMjlmOrdGuildFightResult();
        // Reports the result of the guild member challenge against the stored player ID.
        // FightResult below reports the other guild fight by m_CurrentIndex instead.
        packet.m_PlayerID = ClientDataManager.CurrNewPlayerData.m_GuildMemberChallagePlayerID;
        packet.m_IsWin = (short)(win ? 1 : 0);
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void FightResult(bool IsWin)
    {
        CXMjlmGuildFightResult packet = new CXMjlmGuildFightResult();
        packet.m_Index = ClientDataManager.CurrNewPlayerData.m_CurrentIndex;
        packet.m_IsWin = IsWin ? 1 : 0;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public const int MAX_MJLM_FIGHT_NUM = 4;
    public const int MAX_CHAR_NAME_UTF8 = 90;
    public const int MAX_MJLM_RANK_ROLE_NUM = 6;
    public const int MAX_MJLM_RANK_ACHIEVEMENT_NUM = 200;

    public enum AchievementType
    {
        /// <summary>
        /// Achievement types start at 1, so Rank is 2 and Defend is 3.
        /// </summary>
        Victory = 1,
        Rank,
        Defend,
    }

    /// <summary>
    /// Success is 0 in each result enum, and the other members follow as 1, 2 and so on.
    /// </summary>
    public enum AddFightNumResult
    {
        Success = 0,
        Fail,
        Money,
        Num,
    }

    public enum GetAwardResult
    {
        Success = 0,
        Fail,
    }

    public enum SetFormationResult
    {
        Success = 0,
        Fail,
    }

    public enum StartFightResult
    {
        Success = 0,
        Fail,
    }


    public class PlayerInfo
    {
        public int rank;
        public bool isMonster;
        public ulong guid;
        public int level;
        public string playerTeamName;

        public List<int> tableIDList;
        public List<int> tableEnemyLvlList;

        public int strength;

        public List<int> m_nAdvanceLevel;
    }

    public class PVPInfo
    {
        public int ranking;
        public int m_nMaxRanking;
        public short currentFormation;
        public short fightsRemaining;
        public short fightsBoughtToday;
        public int victoryCount;
        public int defCount;

        public List<ArenaInfo.PlayerInfo> opponents = new List<ArenaInfo.PlayerInfo>();
        public int[] refreshCost = new int[11];
    }

    public class AchievementInfo
    {
        public int tableID;
        public Status status;

        public AchievementInfo(int tID, short s)
        {
            tableID = tID;
            // The short is cast without a range check, so an unknown value becomes an unnamed
            // Status.
            status = (Status)s;
        }

        public bool completed()
        {
            // Both Finished and Taken count as completed; Unfinished, Max and out-of-range values
            // do not.
            return (status == Status.Finished || status == Status.Taken);
        }

        public enum Status
        {
            Unfinished = 0,
            Finished = 1,
            Taken = 2,
            Max = 3,
        }
    }
}
