/// <summary>
/// Parses the cross-competition leaderboard reply into m_CrossLeaderboardData. After an int result,
/// the group type and the player's own ranking come two counted lists with the same entry layout:
/// king entries into m_KingInfos, then normal entries into m_NormalInfos. Each entry carries fixed
/// fields, a length-prefixed team name and a nested counted list of roles. Because the lists are
/// back to back, the normal count is found only after every king entry has been consumed. Execute
/// shows the leaderboard on result 0 and label 27721 otherwise.
/// </summary>
public class XCMjlmCrossCompetLeaderboard : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Unlike the other cross-competition replies, the result here is read as an int rather than a
    /// short.
    /// </summary>
    int m_Result;

    public XCMjlmCrossCompetLeaderboard()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        ReadInt(bytes, ptr, ref m_Result, out size);
        ptr += size;

        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nGroupType, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nSelfRanking, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nKingCount, out size);
        ptr += size;
        // Cleared before the loop so the list holds only this reply's m_nKingCount entries; zero
        // or a negative count leaves it empty.
        ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_KingInfos.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nKingCount; i++)
        {
            ClientDefine.S_CrossRankingData item = new ClientDefine.S_CrossRankingData();
            ReadInt(bytes, ptr, ref item.m_nRanking, out size);
            ptr += size;
            // The player id is read as unsigned here, while the match and battle record replies
            // read theirs with ReadLong.
            ReadUlong(bytes, ptr, ref item.m_nPlayerId, out size);
            ptr += size;
            ReadShort(bytes, ptr, ref item.m_isRobot, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nTeamLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nBattle, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nVipLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_ServerId, out size);
            ptr += size;
            // One length byte precedes the team name; ReadString then consumes that many units and
            // reports its size to advance ptr.
            byte strLen = 0;
            ReadByte(bytes, ptr, ref strLen, out size);
            ptr += size;
            ReadString(bytes, ptr, ref item.m_TeamName, out size, strLen);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nRoleNum, out size);
            ptr += size;
            // After this clear the list holds exactly the m_nRoleNum roles read below. For an
            // entry with m_nRoleNum 3, the inner loop consumes three (int, short, short) groups
            // before the next entry's ranking is read.
            item.m_nTeamInfos.Clear();
            for (int j = 0; j < item.m_nRoleNum; j++)
            {
                ClientDefine.S_RankingRoleItem teamInfo = new ClientDefine.S_RankingRoleItem();
                ReadInt(bytes, ptr, ref teamInfo.m_nTabId, out size);
                ptr += size;
                ReadShort(bytes, ptr, ref teamInfo.m_nLevel, out size);
                ptr += size;
                ReadShort(bytes, ptr, ref teamInfo.m_nAdvanceLevel, out size);
                ptr += size;
                item.m_nTeamInfos.Add(teamInfo);
            }
            ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_KingInfos.Add(item);
        }
        //普通排行信息
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nCount, out size);
        ptr += size;
        // The normal list is read from where the king list ended; if any king entry consumed a
        // wrong number of bytes, this count and everything after it would be misread.
        ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_NormalInfos.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nCount; i++)
        {
            ClientDefine.S_CrossRankingData item = new ClientDefine.S_CrossRankingData();
            ReadInt(bytes, ptr, ref item.m_nRanking, out size);
            ptr += size;
            ReadUlong(bytes, ptr, ref item.m_nPlayerId, out size);
            ptr += size;
            ReadShort(bytes, ptr, ref item.m_isRobot, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nTeamLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nBattle, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nVipLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_ServerId, out size);
            ptr += size;
            byte strLen = 0;
            ReadByte(bytes, ptr, ref strLen, out size);
            ptr += size;
            ReadString(bytes, ptr, ref item.m_TeamName, out size, strLen);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nRoleNum, out size);
            ptr += size;
            // Same nested role layout as in the king entries, so both loops must change together
            // if the entry format changes.
            item.m_nTeamInfos.Clear();
            for (int j = 0; j < item.m_nRoleNum; j++)
            {
                ClientDefine.S_RankingRoleItem teamInfo = new ClientDefine.S_RankingRoleItem();
                ReadInt(bytes, ptr, ref teamInfo.m_nTabId, out size);
                ptr += size;
                ReadShort(bytes, ptr, ref teamInfo.m_nLevel, out size);
                ptr += size;
                ReadShort(bytes, ptr, ref teamInfo.m_nAdvanceLevel, out size);
                ptr += size;
                item.m_nTeamInfos.Add(teamInfo);
            }
            ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_NormalInfos.Add(item);
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (m_Result == 0)
        {
            if (CrossCompetitionPanel.Instance != null)
            {
                CrossCompetitionPanel.Instance.ShowLeaderboard();
            }
        }
        else
        {
            // Any nonzero result, not just 1, shows label 27721.
            TextLabel.Active.getTextLabel("27721");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossCompetLeaderboard();
    }
}
