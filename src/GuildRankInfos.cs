/*
 * Drives a leaderboard window with four modes chosen by GPVPRANK: guild ranking, guild point
 * ranking, personal ranking and combat log. SetRanks stores the mode and calls BornRankToken.
 * BornRankToken clears both grids, copies the matching ranking data from
 * ClientDataManager.CurrNewPlayerData into a fresh token list, sets the title, shows a panel and
 * asks a grid to build one row per token through CreateItem. CreateItem dispatches on the stored
 * mode to a Logic method, which instantiates a row prefab from Resources and passes that token's
 * fields to the row's SetRankTokenInfo. Row clicks either send a guild score request or open a
 * paid challenge popup.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;

public class GuildRankInfos : MonoBehaviour
{
    /// <summary>
    /// Grid 0 holds guild ranking rows and grid 1 is shared by the point, personal and combat
    /// modes; BornRankToken indexes both, so the list needs at least two entries.
    /// </summary>
    public List<TGGrid> m_GridArr;
    /// <summary>
    /// Entry 0 is the guild panel and entry 1 is the panel shared by the other three modes.
    /// </summary>
    public List<GameObject> m_Objs;
    public GameObject m_CloseObj;
    public GameObject m_MyGuidObj;
    public UILabel m_RankTitle;
    /// <summary>
    /// Panel shown by the last BornRankToken call; it is hidden at the start of the next call
    /// before another panel is chosen.
    /// </summary>
    GameObject m_CurObj = null;

    // my info
    public UILabel m_MyRank;
    public UILabel m_MyName;
    public UILabel m_MyPoint;

    public UILabel m_Item1Num;
    public UILabel m_Item2Num;
    public UITexture m_Item1Icon;
    public UITexture m_Item2Icon;

    // guild own description
    public UILabel m_DescRank;
    public UILabel m_DescGuildName;
    public UILabel m_DescPoint;
    public UILabel m_DescAward;

    // bottom description
    public UILabel m_DescMyGuild;
    public UILabel m_DescServerName;


    /// <summary>
    /// Mode read by CreateItem each time a grid asks for a row.
    /// </summary>
    GPVPRANK m_CurRankEnum;

    // rank win path
    string m_Path_GUILD = "UI/GuildPVPUI/Rank_Guild";
    /// <summary>
    /// Resources paths of the row prefabs, one per mode, loaded by the matching Logic method.
    /// </summary>
    string m_Path_POINT = "UI/GuildPVPUI/Rank_Point";
    string m_Path_PERSONAL = "UI/GuildPVPUI/Rank_Person";
    string m_Path_COMBAT = "UI/GuildPVPUI/Rank_Combat";
    // Use this for initialization
    void Start()
    {
        // Wires the close and my-guild buttons, then fills the static captions from localized
        // strings; each widget is null-checked so an unassigned one is simply skipped.
        if (null != m_CloseObj)
        {
            UIEventListener.Get(m_CloseObj).onClick = CloseRankWin;
        }

        if (null != m_MyGuidObj)
        {
            UIEventListener.Get(m_MyGuidObj).onClick = ShowMyGuildPoint;
        }

        if (null != m_DescRank)
        {
          m_DescRank.text = Global.GetErrorString("28487");
        }
        if (null != m_DescGuildName)
        {
          m_DescGuildName.text = Global.GetErrorString("28290");
        }
        if (null != m_DescPoint)
        {
          m_DescPoint.text = Global.GetErrorString("28641");
        }
        if (null != m_DescAward)
        {
          m_DescAward.text = Global.GetErrorString("28644");
        }
        if (null != m_DescMyGuild)
        {
          m_DescMyGuild.text = Global.GetErrorString("28643") + ":";
        }
        if (null != m_DescServerName)
        {
          m_DescServerName.text = Global.GetErrorString("28777");
        }
    }

    /// <summary>
    /// 点击查看公会积分当前积分
    /// </summary>
    /// <param name="btn"></param>
    public void ShowMyGuildPoint(GameObject btn)
    {
        // Requests the guild score ranking for the player's own guild; SetHeaderData is called
        // before sending, as in ClickGuildRankToken.
        CXMJLMGUILDSCORERANKING packet = new CXMJLMGUILDSCORERANKING();
        packet.m_GuildID = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildID;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    void UpdateMyGuildInfo()
    {
        // Shows the player's own guild row and its reward from the ranking data already stored in
        // m_GuildRankingArr.
        int ranking = ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nSelfRanking;
        int score = ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nSelfScore;

        // A rank of zero or below is treated as unranked, and the my-guild button is hidden.
        if (ranking <= 0)
        {
            if (null != m_MyGuidObj)
                m_MyGuidObj.SetActive(false);
        }
        else
        {
            if (null != m_MyGuidObj)
                m_MyGuidObj.SetActive(true);
        }

        if (null != m_MyRank)
        {
            // Ranks past 30 collapse to "30" plus a localized suffix: rank 45 shows "30" followed
            // by that suffix, while rank 12 shows "12".
            if (ranking > 30)
                m_MyRank.text = "30" + Global.GetErrorString("28650");
            else
                m_MyRank.text = ranking.ToString();
        }
        if (null != m_MyName)
        {
            m_MyName.text = ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nGuildName;
        }
        if (null != m_MyPoint)
        {
            m_MyPoint.text = score.ToString();
        }

        // Same value as ranking; the reward row for that rank gives both item counts and item
        // icons.
        int rank = ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nSelfRanking;
        GuildWarRewardData warRewardData = DataTables.GetGuildWarRankdingRewardDataWithRank(rank);
        // With no reward row for the rank, the four reward widgets keep whatever they showed
        // before.
        if (warRewardData != null)
        {
            if (null != m_Item1Num)
            {
                m_Item1Num.text = warRewardData.m_Item1Num.ToString();
            }
            if (null != m_Item2Num)
            {
                m_Item2Num.text = warRewardData.m_Item2Num.ToString();
            }
            if (null != m_Item1Icon)
            {
                ItemData item1Data = DataTables.GetItemData(warRewardData.m_Item1ID);
                ABLoader.setItemIcon(m_Item1Icon, item1Data.m_Icon);

            }
            if (null != m_Item2Icon)
            {
                ItemData item2Data = DataTables.GetItemData(warRewardData.m_Item2ID);
                ABLoader.setItemIcon(m_Item2Icon, item2Data.m_Icon);
            }
        }
    }

    public void SetRanks(GPVPRANK _type)
    {
        // The window is activated before it is filled, so a call from a closed window reopens it.
        if (this.gameObject.activeInHierarchy != true)
        {
            this.gameObject.SetActive(true);
        }

        // The mode is stored before BornRankToken because the grid builds its rows through
        // CreateItem, which reads m_CurRankEnum.
        m_CurRankEnum = _type;
        BornRankToken(_type);
    }

    /// <summary>
    /// Grid callback that returns the transform of a new row for the given index, or null.
    /// </summary>
    Transform CreateItem(int index)
    {
        GameObject tmp = null;
        switch(m_CurRankEnum)
        {
            case GPVPRANK.GUILD:
                LogicGuildRank(out tmp, index);
                break;
            case GPVPRANK.POINT:
                LogicGuildPoint(out tmp, index);
                break;
            case GPVPRANK.PERSONAL:
                LogicGuildPersonal(out tmp, index);
                break;
            case GPVPRANK.COMBAT:
                LogicGuildCombat(out tmp, index);
                break;
        }

        // Null when the chosen Logic method made no object, as LogicGuildCombat does for a result
        // of 0, or when the mode matches no case.
        if (null == tmp)
        {
            return null;
        }

        return tmp.transform;
    }
    void BornRankToken(GPVPRANK _pvpRank)
    {
        // Hides the previous panel and destroys every row in both grids, so switching modes never
        // leaves old rows behind.
        if (null != m_CurObj)
        {
            m_CurObj.SetActive(false);
        }

        ///////////////////////////////////
        // clear my guid
        for (int i = 0; i < m_GridArr[0].transform.childCount; i++)
        {
            GameObject go = m_GridArr[0].transform.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }

        // clear my personal
        for (int i = 0; i < m_GridArr[1].transform.childCount; i++)
        {
            GameObject go = m_GridArr[1].transform.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }

        switch (_pvpRank)
        {
            case GPVPRANK.GUILD:
                // Rebuilds m_GuildRanks from the server ranking list, adding the per-rank reward
                // items and counts from the reward table to each token.
                int nGuildRankNums = ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_RankingDatas.Count;
                ClientDataManager.CurrNewPlayerData.m_GuildRanks.Clear();
                for (int i = 0; i < nGuildRankNums; i++ )
                {
                    GuildCompetRankingData data = ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_RankingDatas[i];
                    S_GuildRank token = new S_GuildRank();
                    token.m_rank = data.m_nRanking;
                    token.m_guildName = data.m_guildName;
                    token.m_point = data.m_nScore;
                    token.m_guildUId = data.m_nGuildID;
                    GuildWarRewardData warRewardData = DataTables.GetGuildWarRankdingRewardDataWithRank(data.m_nRanking);
                    token.m_awardIconId1 = warRewardData.m_Item1ID;
                    token.m_awardNum1 = warRewardData.m_Item1Num;
                    token.m_awardIconId2 = warRewardData.m_Item2ID;
                    token.m_awardNum2 = warRewardData.m_Item2Num;
                    token.m_serverId = data.m_ServerId;

                    ClientDataManager.CurrNewPlayerData.m_GuildRanks.Add(token);
                }

                if (null != m_RankTitle)
                {
                    m_RankTitle.text = Global.GetErrorString("28612");
                }
                // Guild mode is the only one that uses panel 0 and grid 0, and the only one that
                // refreshes the player's own guild info.
                m_CurObj = m_Objs[0];
                m_CurObj.SetActive(true);
                int count = ClientDataManager.CurrNewPlayerData.m_GuildRanks.Count;
                UpdateMyGuildInfo();
                m_GridArr[0].InitGrid(count, CreateItem);
                break;
            case GPVPRANK.POINT:
                // Rebuilds m_GuildPointRanks, one token per member score entry, then shows panel
                // 1.
                int nGuildPointCount = ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_GuildScoreRanks.Count;
                ClientDataManager.CurrNewPlayerData.m_GuildPointRanks.Clear();
                for (int i = 0; i < nGuildPointCount; i++)
                {
                    GuildScoreRankingData data = ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_GuildScoreRanks[i];
                    S_GuildPointRank token = new S_GuildPointRank();
                    token.m_rank = data.m_nRanking;
                    token.m_roleLv = data.m_nPlayerLv;
                    token.m_roleName = data.m_PlayerName;
                    token.m_battle = data.m_nPower;
                    token.m_point = data.m_nScore;
                    token.m_personPointRank = data.m_nScoreRanking;
                    token.m_roleId = data.m_nTabId;
                    token.m_promoteLv = data.m_nAdvancedLv;

                    ClientDataManager.CurrNewPlayerData.m_GuildPointRanks.Add(token);
                }
                if (null != m_RankTitle)
                {
                    m_RankTitle.text = Global.GetErrorString("28613");
                }
                m_CurObj = m_Objs[1];
                m_CurObj.SetActive(true);
                int GuildPointRankCount = ClientDataManager.CurrNewPlayerData.m_GuildPointRanks.Count;
                m_GridArr[1].InitGrid(GuildPointRankCount, CreateItem);
                break;
            case GPVPRANK.PERSONAL:
                int nPersonalCount = ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_CompetPlayerRanking.Count;
                ClientDataManager.CurrNewPlayerData.m_PersonRanks.Clear();
                // The challenge cost is a single value for the whole list, copied into every
                // personal token.
                int needDiamond = ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nNeedDiamond;
                for (int i = 0; i < nPersonalCount; i++ )
                {
                    GuildCompetPlayerRankingData data = ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_CompetPlayerRanking[i];
                    S_PersonalRank token = new S_PersonalRank();
                    token.m_playerId = data.m_nPlayerid;
                    token.m_rank = data.m_nRanking;
                    token.m_roleLv = data.m_nPlayerLvl;
                    token.m_name = data.m_PlayerName;
                    token.m_battle = data.m_nPower;
                    token.m_point = data.m_nScore;
                    token.m_winPoint = data.m_nSuccess;
                    token.m_losePoint = data.m_nFailed;
                    token.m_needDiamond = needDiamond;
                    token.m_roleId = data.m_nTabid;
                    token.m_rolePromoteLv = data.m_nAdvancelvl;
                    token.m_serverId = data.m_nServerId;
                    
                    ClientDataManager.CurrNewPlayerData.m_PersonRanks.Add(token);
                }

                if (null != m_RankTitle)
                {
                    m_RankTitle.text = Global.GetErrorString("28614");
                }
                // Personal mode reuses panel 1 and grid 1, the same as the point and combat modes.
                m_CurObj = m_Objs[1];
                m_CurObj.SetActive(true);
                int personalCount = ClientDataManager.CurrNewPlayerData.m_PersonRanks.Count;
                m_GridArr[1].InitGrid(personalCount, CreateItem);
                break;
            case GPVPRANK.COMBAT:
                int nCombatCount = ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_GuildFightLogs.Count;
                ClientDataManager.CurrNewPlayerData.m_CombatRanks.Clear();
                S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
                // Every combat token carries the player's own header role and team level; only the
                // enemy fields vary per log entry.
                int roleId = player.m_HeaderTabID;
                // 先找到佣兵
                int headerPromoteLv = 0;
                // Finds the promote level of the header role by matching its table ID; it stays 0
                // if no role with data matches.
                for(int i = 0; i < roleList.Count; i++)
                {
                    S_Role role = roleList[i];
                    if(role.m_data != null && role.m_tableID == player.m_HeaderTabID)
                    {
                        headerPromoteLv = (int)role.m_nAdvanceLevel;
                        break;
                    }
                }

                // Rebuilds m_CombatRanks in server order; LogicGuildCombat reads it back to front.
                for (int i = 0; i < nCombatCount; i++ )
                {
                    GuildFightLogData data = ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_GuildFightLogs[i];
                    S_CombatRecordRank token = new S_CombatRecordRank();
                    token.m_result = data.m_nFightResult; 
                    token.m_resTime = data.m_nDiffTime;
                    token.m_UpDownVal = data.m_nScore;
                    token.m_roleLv = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
                    token.m_roleId = roleId;
                    token.m_rolePromoteLv = headerPromoteLv;
                    token.m_home = data.m_isAttacker;
                    token.m_enemyLv = data.m_nPlayerLv;
                    token.m_enemyId = data.m_nTabId;
                    token.m_enemyName = data.m_PlayerName;
                    token.m_enemyBattle = data.m_nPower;
                    token.m_enemyPromoteLv = data.m_nAdvancedLv;
                    token.m_serverId = data.m_nServerId;

                    ClientDataManager.CurrNewPlayerData.m_CombatRanks.Add(token);
                }

                if (null != m_RankTitle)
                {
                    m_RankTitle.text = Global.GetErrorString("28615");
                }
                m_CurObj = m_Objs[1];
                m_CurObj.SetActive(true);
                int cCount = ClientDataManager.CurrNewPlayerData.m_CombatRanks.Count;
                m_GridArr[1].InitGrid(cCount, CreateItem);
                break;
        }
    }

    // 此公会更新位置的回调函数
    void ClickGuildRankToken(GameObject btn)
    {
        // The row's name was set to its index in LogicGuildRank and is parsed back here; if
        // parsing fails, TryParse leaves 0 and the first guild is used.
        int index = 0;
        int.TryParse(btn.name, out index);
        S_GuildRank info = ClientDataManager.CurrNewPlayerData.m_GuildRanks[index];
        ulong guildUId = info.m_guildUId;
        // Sends the same score ranking request as ShowMyGuildPoint, but for the clicked guild's
        // ID.
        CXMJLMGUILDSCORERANKING packet = new CXMJLMGUILDSCORERANKING();
        packet.m_GuildID = guildUId;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    void ShowBuyPopWin(int _cost)
    {
      // Formats the localized prompt with the challenge cost and the player's current diamonds,
      // then opens the challenge message box.
      string desc = string.Format(Global.GetErrorString("28658"), _cost, ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond);
      MsgBox.Active.SetMsgBox(desc, MsgBox.MsgBoxType.GuildPersonChallenge);
    }

    void QuestBattleFromLeaderboard(GuildRank_PERSONAL _info)
    {
        // Records the fight type, index and target player before the popup opens, so whatever
        // handles the popup's confirm can read them.
        int cost = _info.Money;
        ClientDataManager.CurrNewPlayerData.m_GuildFightType = 2;
        ClientDataManager.CurrNewPlayerData.m_GuildFightIndex = 0;
        ClientDataManager.CurrNewPlayerData.m_GuildFightId = _info.PlayerUid;
        ShowBuyPopWin(cost);
    }
    // logic of  guild
    void LogicGuildRank(out GameObject tmp, int index)
    {
        // Each row is a fresh instance of the guild prefab, named after its index so
        // ClickGuildRankToken can find its token.
        GameObject orginObj = (GameObject)Resources.Load(m_Path_GUILD);
        tmp = (GameObject)GameObject.Instantiate(orginObj);
        tmp.name = index.ToString();
        UIEventListener.Get(tmp).onClick = ClickGuildRankToken;

        GuildRank_GUILD info = tmp.GetComponent<GuildRank_GUILD>();
        S_GuildRank token = ClientDataManager.CurrNewPlayerData.m_GuildRanks[index];
        int rank = token.m_rank;
        string guildName = token.m_guildName;
        int point = token.m_point;
        int awardNum1 = token.m_awardNum1;
        int awardIconId1 = token.m_awardIconId1;
        int awardNum2 = token.m_awardNum2;
        int awardIconId2 = token.m_awardIconId2;
        ulong guildUId = token.m_guildUId;
        int serverId = token.m_serverId;
        // The argument order must match the order in which GuildRank_GUILD.SetRankTokenInfo reads
        // its parameters.
        info.SetRankTokenInfo(rank, guildName, point, awardNum1, awardIconId1, awardNum2, awardIconId2, guildUId, serverId);
    }

    // logic of guild point leader board
    void LogicGuildPoint(out GameObject tmp, int index)
    {
        // Point rows get no click handler; they only display the member's data.
        GameObject orginObj = (GameObject)Resources.Load(m_Path_POINT);
        tmp = (GameObject)GameObject.Instantiate(orginObj);

        GuildRank_POINT info = tmp.GetComponent<GuildRank_POINT>();
        S_GuildPointRank token = ClientDataManager.CurrNewPlayerData.m_GuildPointRanks[index];
        int rank = token.m_rank;
        int roleLv = token.m_roleLv;
        int battle = token.m_battle;
        int point = token.m_point;
        int personPointRank = token.m_personPointRank;
        int roleId = token.m_roleId;
        int promoteLv = token.m_promoteLv;
        string roleName = token.m_roleName;

        // The argument order must match the order in which GuildRank_POINT.SetRankTokenInfo reads
        // its parameters.
        info.SetRankTokenInfo(rank, roleLv, roleName, battle, point, personPointRank, roleId, promoteLv);
    }

    // logic of personal leader board
    void LogicGuildPersonal(out GameObject tmp, int index)
    {
        GameObject orginObj = (GameObject)Resources.Load(m_Path_PERSONAL);
        tmp = (GameObject)GameObject.Instantiate(orginObj);

        GuildRank_PERSONAL info = tmp.GetComponent<GuildRank_PERSONAL>();
        // Each personal row raises OnClickToBattle into QuestBattleFromLeaderboard to start a
        // challenge.
        info.OnClickToBattle += this.QuestBattleFromLeaderboard;
        S_PersonalRank token = ClientDataManager.CurrNewPlayerData.m_PersonRanks[index];
        long playerid = token.m_playerId;
        int rank = token.m_rank;
        int roleLv = token.m_roleLv;
        string name = token.m_name;
        int battle = token.m_battle;
        int point = token.m_point;
        int winPoint = token.m_winPoint;
        int losePoint = token.m_losePoint;
        int needDiamond = token.m_needDiamond;
        int roleId = token.m_roleId;
        int promoteLv = token.m_rolePromoteLv;
        int serverId = token.m_serverId;
        
        // The argument order must match the order in which GuildRank_PERSONAL.SetRankTokenInfo
        // reads its parameters.
        info.SetRankTokenInfo(playerid, rank, roleLv, name, battle, point, winPoint, losePoint, needDiamond, roleId, promoteLv, serverId);
    }

    // logic of guild combat log
    void LogicGuildCombat(out GameObject tmp, int index)
    {
        int count = ClientDataManager.CurrNewPlayerData.m_CombatRanks.Count;
        // Rows are shown in reverse order: with 5 logs, grid index 0 reads entry 4 and index 4
        // reads entry 0.
        int trueIndex = count - index - 1;
        S_CombatRecordRank token = ClientDataManager.CurrNewPlayerData.m_CombatRanks[trueIndex];
        int result = token.m_result;
        // A result of 0 creates no row, so CreateItem returns null for that index.
        if (result == 0)
        {
            tmp = null;
            return;
        }
        GameObject orginObj = (GameObject)Resources.Load(m_Path_COMBAT);
        tmp = (GameObject)GameObject.Instantiate(orginObj);

        GuildRank_COMBAT info = tmp.GetComponent<GuildRank_COMBAT>();
        int resTime = token.m_resTime;
        int updownVal = token.m_UpDownVal;
        int roleLv = token.m_roleLv;
        int roleId = token.m_roleId;
        int rolePromoteLv = token.m_rolePromoteLv;
        int isHome = token.m_home;
        int enemyLv = token.m_enemyLv;
        int enemyId = token.m_enemyId;
        string enemyName = token.m_enemyName;
        int enemyBattle = token.m_enemyBattle;
        int enemyPromoteLv = token.m_enemyPromoteLv;
        int serverId = token.m_serverId;
        // The argument order must match the order in which GuildRank_COMBAT.SetRankTokenInfo reads
        // its parameters.
        info.SetRankTokenInfo(result, resTime, updownVal, roleLv, roleId, rolePromoteLv, isHome, enemyLv, enemyId, enemyName, enemyBattle, enemyPromoteLv, serverId);
    }

    // close win rank
    void CloseRankWin(GameObject btn)
    {
        // Closing only deactivates the window; rows and token lists stay until the next
        // BornRankToken.
        this.gameObject.SetActive(false);
    }
}
