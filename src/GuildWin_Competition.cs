/*
 * Shows a guild competition window: a grid of opponent entries, today's remaining challenge count,
 * a rule panel and a challenge button. OpenWin activates the window and calls InitInfo. InitInfo
 * copies the server's competition data into m_GuildCombat, rebuilds the history list and picks the
 * entry to fight, then rebuilds the grid through BornRankToken and CreateItem. The challenge
 * button sends a fight-start packet for the index and UID that InitInfo chose, and
 * UpdateCompetitionInfo can later rewrite the first token from opponent-change data. The single
 * instance is reached through Active, which loads the prefab on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildWin_Competition : MonoBehaviour
{
    /// <summary>
    /// Cached instance behind Active; null until the prefab is first loaded.
    /// </summary>
    public static GuildWin_Competition m_Active;

    public UILabel m_TodayTimesDesc;//今日可挑战次数：
    public UILabel m_RuleDesc;//活动规则
    public UILabel m_BattleDesc;//挑战
    public UILabel m_RuleTitle;//标题
    public UILabel m_RuleContent;//内容
    public UILabel m_TodeyTimes;

    public GameObject m_RuleObj;//规则按钮
    public GameObject m_BattleObj;//挑战按钮
    public GameObject m_CloseRuleObj;//关闭规则按钮
    public GameObject m_RuleOBJ;//规则界面物件

    public TGGrid m_grid;//网格

    /// <summary>
    /// One-based index of the entry to challenge, set by InitInfo; it stays 0 until an entry
    /// qualifies and keeps its previous value when none does.
    /// </summary>
    private int m_iAbleBattleIndex;
    /// <summary>
    /// Player id of the challenge target, set by InitInfo and overwritten by UpdateCompetitionInfo.
    /// </summary>
    private long m_iAbleBattleUID;

    static string m_path = "UI/GuildPVPUI/ContestWin";
   public static GuildWin_Competition Active
    {
        get
        {
            // Loads and instantiates the prefab only on first access. It parents the prefab under
            // the GuildPVPRank window and resets local position, rotation and scale so it sits at
            // the parent's origin at unit size.
            if (m_Active == null)
            {
                GameObject go = (GameObject)Resources.Load(m_path);
                var WinObj = (GameObject)GameObject.Instantiate(go);
                WinObj.transform.parent = GuildPVPRank.Active.transform;
                WinObj.transform.localPosition = Vector3.zero;
                WinObj.transform.localRotation = Quaternion.identity;
                WinObj.transform.localScale = Vector3.one;

                m_Active = WinObj.GetComponent<GuildWin_Competition>();
            }
            return m_Active;
        }
    }
    /// <summary>
    /// Prefab for one grid row, loaded again for every row by CreateItem.
    /// </summary>
    private string m_Path_COMPETITION = "UI/GuildPVPUI/Rank_Competition";
    /// <summary>
    /// Tokens in the order CreateItem made them; Battle treats an empty list as nothing to fight,
    /// and UpdateCompetitionInfo writes only element 0.
    /// </summary>
    List<GuildRank_GuildCompetition> m_GuildCopetitionArr = new List<GuildRank_GuildCompetition>();

    // Use this for initialization
    void Start()
    {
        if (m_TodayTimesDesc != null)
            m_TodayTimesDesc.text = Global.GetErrorString("28077");
        if (m_RuleDesc != null)
            m_RuleDesc.text = Global.GetErrorString("28630");
        if (m_BattleDesc != null)
            m_BattleDesc.text = Global.GetErrorString("28408");
        if (m_RuleTitle != null)
            m_RuleTitle.text = Global.GetErrorString("28637");

        if (m_RuleContent != null)
        {
            // Hours are whole numbers padded to two digits, so 9 gives "09:00" and 21 gives
            // "21:00". The start hour is the end hour minus 24, clamped at 0, so an end of 22
            // gives -2, then 0, then "00:00". The open time fills both the first and last
            // placeholders of the rule text.
            int iEnterOpenTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarOpenTime;
            string strOpenTime = iEnterOpenTime < 10 ? ("0" + iEnterOpenTime.ToString() + ":00") : (iEnterOpenTime.ToString() + ":00");
            int iEnterEndTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarEndTime;
            string strEndTime = iEnterEndTime < 10 ? ("0" + iEnterEndTime.ToString() + ":00") : (iEnterEndTime.ToString() + ":00");
            int iStartTime = iEnterEndTime - 24;
            iStartTime = iStartTime < 0 ? 0 : iStartTime;
            string strStartTime = iStartTime < 10 ? ("0" + iStartTime.ToString() + ":00") : (iStartTime.ToString() + ":00");
            m_RuleContent.text = string.Format(Global.GetErrorString("28638"), strOpenTime, strEndTime, strStartTime, strOpenTime);
        }

        // Clicks are bound only here, once, when Unity first runs Start on the object.
        if (m_RuleObj != null)
            UIEventListener.Get(m_RuleObj).onClick = ShowRule;
        if (m_BattleObj != null)
            UIEventListener.Get(m_BattleObj).onClick = Battle;
        if (m_CloseRuleObj != null)
            UIEventListener.Get(m_CloseRuleObj).onClick = CloseRule;
    }

    private void BornRankToken(int _count)
    {
        // Clears old tokens before the grid refills the list through CreateItem; with a count of 0
        // the grid is not built and the list stays empty.
        if (m_GuildCopetitionArr.Count > 0)
            m_GuildCopetitionArr.Clear();
        if (_count > 0)
            m_grid.InitGrid(_count,CreateItem);
    }

    private Transform CreateItem(int index)
    {
        GameObject go = null;
        GameObject obj = (GameObject)Resources.Load(m_Path_COMPETITION);
        go = (GameObject)GameObject.Instantiate(obj);
        GuildRank_GuildCompetition comTokenarr = go.GetComponent<GuildRank_GuildCompetition>();
        // Rows are built from the end of the history: with 5 entries, index 0 reads entry 4 and
        // index 4 reads entry 0, so index must stay below the history count.
        int iMax = ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_historyArray.Count;
        int iStart = iMax - index -1;
        ClientDefine.GuildCombatInfo info = ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_historyArray[iStart];
        int m_res = info.m_res;//攻击结果
        int m_enemyLv = info.m_enemyLv;//敌人等级
        string m_enemyName = info.m_enemyName;//敌人名字
        int m_ememyBattle = info.m_ememyBattle;//敌人战力
        int m_enemyId = info.m_enemyId;
        int m_promoteLv = info.m_promoteLv;
        int m_winPoint = info.m_winPoint;
        int m_lostPoint = info.m_lostPoint;
        int m_money = info.m_money;
        int m_infoIndex = info.m_infoIndex;
        long m_playerId = info.m_playerId;
        int m_serverId = info.m_serverId;
        // Every history field goes to the row unchanged, including the one-based m_infoIndex that
        // InitInfo assigned.
        comTokenarr.SetRankTokenInfo(m_res, m_enemyLv, m_enemyName, m_ememyBattle, m_enemyId, m_promoteLv, m_winPoint, m_lostPoint, m_money, m_infoIndex,m_playerId,m_serverId);
        m_GuildCopetitionArr.Add(comTokenarr);
        return go.transform;
    }

    public void UpdateCompetitionInfo()
    {
        // Runs only when tokens exist and the opponent-change data carries a fight index of at
        // least 1; the new opponent's fields then replace those of the first token.
        if (m_GuildCopetitionArr.Count > 0 && ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nFightIndex >= 1)
        {
            if(m_GuildCopetitionArr[0] != null)
            {
                GuildRank_GuildCompetition comTokenarr = m_GuildCopetitionArr[0];
                int m_res = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nFightRet;
                int m_enemyLv = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nPlayerLvl;
                string m_enemyName = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_playerName;
                int m_ememyBattle = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nPower;
                int m_enemyId = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nTabid;
                int m_promoteLv = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nAdvancelvl;
                int m_winPoint = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nSuccess;
                int m_lostPoint = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nFailed;
                int m_money = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nNeedDiamond;
                int m_infoIndex = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nFightIndex;
                long m_playerId = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nPlayerid;
                int m_serverId = ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nServerId;
                // Only the target UID is refreshed here; m_iAbleBattleIndex stays as InitInfo set
                // it, so Battle pairs that index with this player id.
                m_iAbleBattleUID = m_playerId;
                comTokenarr.SetRankTokenInfo(m_res, m_enemyLv, m_enemyName, m_ememyBattle, m_enemyId, m_promoteLv, m_winPoint, m_lostPoint, m_money, m_infoIndex, m_playerId, m_serverId);
            }
        }
    }

    private void CloseRule(GameObject btn)
    {
        if (m_RuleOBJ != null)
            m_RuleOBJ.SetActive(false);
    }

    private void ShowRule(GameObject btn)
    {
        if (m_RuleOBJ != null)
            m_RuleOBJ.SetActive(true);
    }

    private void Battle(GameObject btn)
    {
        // An empty token list means InitInfo built no rows, so no packet is sent.
        if (m_GuildCopetitionArr.Count == 0)
        {
            Debug.Log("m_GuildCopetitionArr count = 0");
            return;
        }
        // Stops once the finished count has reached the daily maximum, for example 5 of 5 used,
        // and shows a text label instead.
        if (ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_finishTimes >= ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_maxTimes)
        {
            TextLabel.Active.getTextLabel("28661");
            return;
        }

        // Fight type 1, with the chosen index and UID, goes into the packet and is also stored on
        // player data before the header is set and the packet is sent.
        CXMJLMCOMPETFIGHTSTART tempData = new CXMJLMCOMPETFIGHTSTART();
        tempData.m_FightType = 1;
        tempData.m_FightIndex = (short)m_iAbleBattleIndex;
        tempData.m_FightGuid = (long)m_iAbleBattleUID;
        ClientDataManager.CurrNewPlayerData.m_GuildFightType = 1;
        ClientDataManager.CurrNewPlayerData.m_GuildFightIndex = (short)m_iAbleBattleIndex;
        ClientDataManager.CurrNewPlayerData.m_GuildFightId = (long)m_iAbleBattleUID;
        tempData.SetHeaderData();
        ClientDataManager.SendGamePacket(tempData);
    }

    public void InitInfo()
    {
        // Copies the day's counts into m_GuildCombat first, because Battle checks those fields and
        // not the competition data.
        ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_finishTimes = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nFightTimes;
        ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_maxTimes = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nMaxFightTimes;
        if(m_TodeyTimes != null)
        {
            // Shows remaining over maximum, with the remaining part in a colour tag; a maximum of
            // 5 with 2 done gives "[69FFFD]3[-]/5".
            m_TodeyTimes.text = "[69FFFD]" + (ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_maxTimes - ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_finishTimes).ToString() + "[-]/" + (ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_maxTimes).ToString();
        }

        // The history is rebuilt from scratch each time the window opens.
        ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_historyArray.Clear();

        int iEnemyCount = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_MjlmGuildCompetPlayers.Count;
        // i runs from 1 so m_infoIndex is one-based, while iStart is the zero-based list index.
        for(int i = 1;i<=iEnemyCount;i++)
        {
            ClientDefine.GuildCombatInfo info = new ClientDefine.GuildCombatInfo();
            int iStart = i - 1;
            ClientDefine.GuildCompetitionPlayerData curdata = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_MjlmGuildCompetPlayers[iStart];
            info.m_playerId = curdata.m_nPlayerid;
            info.m_enemyLv = curdata.m_nPlayerLvl;
            info.m_enemyId = curdata.m_nTabid;
            info.m_promoteLv = curdata.m_nAdvancelvl;
            info.m_enemyName = curdata.m_playerName;
            info.m_ememyBattle = curdata.m_nPower;
            info.m_winPoint = curdata.m_nSuccess;
            info.m_lostPoint = curdata.m_nFailed;
            info.m_res = curdata.m_nFightRet;
            info.m_money = curdata.m_nNeedDiamond;
            info.m_infoIndex = i;
            info.m_serverId = curdata.m_nServerId;
            // A result of 0 marks an unfought entry. Only the last entry may stay 0 and become the
            // target; any earlier 0 is turned into 1. With results [2,0,0], entry 2 becomes 1, and
            // entry 3 stays 0 and supplies index 3 and its player id for Battle.
            if (info.m_res == 0)
            {
                if (i < iEnemyCount)
                    info.m_res = 1;
                else
                {
                    m_iAbleBattleIndex = i;
                    m_iAbleBattleUID = info.m_playerId;
                }
            }
            ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_historyArray.Add(info);
        }

        int _MaxCount = ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_historyArray.Count;
        //清空
        for (int i = 0; i < m_grid.transform.childCount; i++)
        {
            // Old rows are destroyed before the new grid is made; Unity's Destroy takes effect at
            // the end of the frame, not at once.
            GameObject obj = m_grid.transform.GetChild(i).gameObject;
            Destroy(obj);
        }
        BornRankToken(_MaxCount);
    }

    public void OpenWin()
    {
        gameObject.SetActive(true);
        InitInfo();
    }

    public void HideWin()
    {
        gameObject.SetActive(false);
    }
}
