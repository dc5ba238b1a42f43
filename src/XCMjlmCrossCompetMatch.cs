/// <summary>
/// Handles the reply to a cross-competition matchmaking request. Recv writes into the same
/// m_CrossBaseWinData as the main window reply, but with a shorter field set. It refreshes ranking,
/// group, cooling time, promotion and the opponent list m_matchRoles that XCMjlmCrossFightStart
/// later searches. Execute updates the competition panel on result 0 and shows label 28461 on 1. On
/// any other result it shows label 28744 and restarts the panel's cold time.
/// </summary>
public class XCMjlmCrossCompetMatch : UnityNetwork.MessageStruct
{
    short m_Result;

    //剩余钻石
    int m_CurDiamond;

    //鼓舞类型
    short m_InspireType;

    //血量加成
    float m_LifeScaling;

    //属性加成
    float m_RewardScaling;
    public XCMjlmCrossCompetMatch()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        // The result is stored in the shared m_nResult as well as m_Result, so the shared value
        // reflects whichever of this reply or the main window reply arrived last.
        ReadShort(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nResult, out size);
        ptr += size;
        m_Result = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nResult;
        
        ReadLong(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPlayerId, out size);
        ptr += size;
        // Ranking comes before group in this reply, the reverse of the main window reply, and the
        // reads must follow the order the server sends.
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime, out size);
        ptr += size;
		// As in the overview reply, the countdown to the next match starts from the server value.
		ClientDataManager.CurrNewPlayerData.m_ColdTimer = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime;
        ReadShort(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPromotion, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount, out size);
        ptr += size;
        // The opponent list is replaced rather than merged; entries use the same layout as in the
        // main window reply.
        ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount; i++)
        {
            ClientDefine.S_CrossMatchRoleData item = new ClientDefine.S_CrossMatchRoleData();
            ReadLong(bytes, ptr, ref item.m_nPlayerId, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_isAI, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nTabId, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nAdvancedLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nPower, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nPlayerLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nGroup, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nRanking, out size);
            ptr += size;
            byte temLen = 0;
            ReadByte(bytes, ptr, ref temLen, out size);
            ptr += size;
            ReadString(bytes, ptr, ref item.m_PlayerName, out size, temLen);
            ptr += size;

            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Add(item);
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (m_Result == 0)
        {
            if (CrossCompetitionPanel.Instance != null)
            {
                // Both panel calls run after Recv has replaced the shared opponent list and
                // cooling time.
                CrossCompetitionPanel.Instance.XCMatch();
                CrossCompetitionPanel.Instance.MatchUpdateWin();
            }
        }
        else if (m_Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else
        {
            // Every result other than 0 and 1, including negative ones, takes this branch.
            TextLabel.Active.getTextLabel("28744");

			// m_ColdTimer holds this reply's cooling time when BeginColdTime is called, so the
			// panel's cold time starts from the server value on this path.
			ClientDataManager.CurrNewPlayerData.m_ColdTimer = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime;
			if (CrossCompetitionPanel.Instance != null)
			{
				CrossCompetitionPanel.Instance.BeginColdTime();
			}
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossCompetMatch();
    }
}
