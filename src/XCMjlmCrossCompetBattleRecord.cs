/// <summary>
/// Reads the cross-competition battle history reply into m_CrossBattleRecordData and, on success,
/// asks the competition panel to show it. Recv stores the result, then clears m_records and appends
/// m_nCount entries. Each entry is a fixed run of ints and shorts followed by a length-prefixed
/// player name.
/// </summary>
public class XCMjlmCrossCompetBattleRecord : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Copy of the shared m_nResult, used by Execute to choose between showing the records and
    /// showing an error label.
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
    public XCMjlmCrossCompetBattleRecord()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        ReadShort(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nResult, out size);
        ptr += size;
        m_Result = ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nResult;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nCount, out size);
        ptr += size;
        // Clearing first means a reply with count 0 leaves an empty history rather than the
        // previous one.
        ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_records.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nCount; i++)
        {
            ClientDefine.S_CrossBattleRecordItem item = new ClientDefine.S_CrossBattleRecordItem();
            ReadLong(bytes, ptr, ref item.m_nPlayerId, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nTabId, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nAdvancedLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nPlayerLv, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nPower, out size);
            ptr += size;
            // These three shorts sit between int fields on the wire; changing the read type of any
            // of them would shift every following read in the entry.
            ReadShort(bytes, ptr, ref item.m_isAttacker, out size);
            ptr += size;
            ReadShort(bytes, ptr, ref item.m_nFightResult, out size);
            ptr += size;
            ReadShort(bytes, ptr, ref item.m_nRankingInc, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nRanging, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nDiffTime, out size);
            ptr += size;
            // Name length comes as a single byte before the string, as in the other
            // cross-competition lists.
            byte temLen = 0;
            ReadByte(bytes, ptr, ref temLen, out size);
            ptr += size;
            ReadString(bytes, ptr, ref item.m_PlayerName, out size, temLen);
            ptr += size;
            ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_records.Add(item);
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (m_Result == 0)
        {
            if (CrossCompetitionPanel.Instance != null)
            {
                // ShowRecord runs after Recv has refilled m_records, so the panel sees this
                // reply's history.
                CrossCompetitionPanel.Instance.ShowRecord();
            }
        }
        else if (m_Result == 1)
        {
            // Result 1 shows label 28461; any other nonzero result shows nothing.
            TextLabel.Active.getTextLabel("28461");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossCompetBattleRecord();
    }
}
