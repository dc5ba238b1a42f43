/// <summary>
/// Parses the cross-competition main window reply into
/// ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData, then updates the UI from it. Recv reads
/// the fields in a fixed wire order and mirrors the cooling time into m_ColdTimer. It then rebuilds
/// m_matchRoles from a counted list of opponents, each ending in a length-prefixed name. On result
/// 0, Execute re-initialises the competition panel and sets the cross-war red point from the
/// remaining fight count. XCMjlmCrossFightStart later searches the m_matchRoles list filled here
/// for the chosen opponent.
/// </summary>
public class XCMjlmCrossCompetBaseWin : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Local copy of the result, taken from the shared data right after it is read, so Execute can
    /// branch on it.
    /// </summary>
    short m_Result;

    //剩余钻石
    int m_CurDiamond;

    //鼓舞类型
    short m_InspireType;

    //血量加成
    float m_LifeScaling;

    //属性加成
    float m_RewardScaling;

    public XCMjlmCrossCompetBaseWin()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        // Every field here must be read in exactly the server's order, because each read starts
        // where the previous one ended.
        ReadShort(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nResult, out size);
        ptr += size;
        m_Result = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nResult;

        ReadLong(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPlayerId, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nBuyTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCompetMoney, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime, out size);
        ptr += size;

		// Copying the cooling time here means m_ColdTimer starts from the value just received each
		// time this reply arrives.
		ClientDataManager.CurrNewPlayerData.m_ColdTimer = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime;

        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPower, out size);
        ptr += size;
        ReadShort(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPromotion, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount, out size);
        ptr += size;
        // Cleared before filling, so the list holds exactly m_nCount entries from this reply; a
        // count of zero or less leaves it empty.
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
            // The name is sent as one length byte followed by a string of that length, so a name
            // length can be at most 255.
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
                CrossCompetitionPanel.Instance.InitWin();
            }
            // The red point shows while attempts remain: with 3 of 5 fights used isShow is true,
            // and with 5 of 5 (or more) it is false.
            bool isShow = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes >= ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes ? false : true;
            ClientDataManager.CurrNewPlayerData.PlayerInfo.m_CrossWarRedPoint = (byte)(isShow ? 1 : 0);

            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckCrossWarRedPoint(isShow);
            }
        }
        else if (m_Result == 1)
        {
            // Result 1 shows label 28461 and other nonzero results show nothing, but Recv has
            // already overwritten the shared data either way.
            TextLabel.Active.getTextLabel("28461");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossCompetBaseWin();
    }
}
