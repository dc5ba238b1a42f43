/// <summary>
/// Loads the cross-competition shop listing. Recv stores the result in m_AllCrossShopData, updates
/// the player's group in m_CrossBaseWinData and rebuilds m_CrossShopData from a counted list of
/// entries of nine ints each. Execute shows the panel's shop tab on result 0. It maps results 1 to
/// 6 to text labels, and result 3 also refreshes GoRecharge if it is open.
/// </summary>
public class XCMjlmCrossCompetShop : UnityNetwork.MessageStruct
{
    short m_Result;
    public XCMjlmCrossCompetShop()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        // The result lands in the shared shop data first and is then copied to m_Result for
        // Execute.
        ReadShort(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nResult, out size);
        ptr += size;
        m_Result = ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nResult;
        // The group is written into the main window data, not the shop data, so opening the shop
        // also overwrites m_CrossBaseWinData.m_nGroup.
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nShopItemNum, out size);
        ptr += size;
        // Cleared before filling: with m_nShopItemNum 4 the loop reads 4 entries of nine ints
        // each, and with 0 the shop list is left empty.
        ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nShopItemNum; i++)
        {
            ClientDefine.S_CrossShopData item = new ClientDefine.S_CrossShopData();
            ReadInt(bytes, ptr, ref item.m_nID, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nItemID, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nNumber, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nType, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nCostItemID, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nCostItemNum, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nStageLimit, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nTimesLimit, out size);
            ptr += size;
            ReadInt(bytes, ptr, ref item.m_nCurTimes, out size);
            ptr += size;
            ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Add(item);
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (m_Result == 0)
        {
            if (null != CrossCompetitionPanel.Instance)
            {
                // The panel's own SHOPTAGINDEX is passed back in, so the tab shown is whichever
                // one the panel currently holds.
                CrossCompetitionPanel.Instance.ShowShop(CrossCompetitionPanel.Instance.SHOPTAGINDEX);
            }
        }
        else if (1 == m_Result)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (2 == m_Result)
        {
            TextLabel.Active.getTextLabel("28474");
        }
        else if (3 == m_Result)
        {
            TextLabel.Active.getTextLabel("270042");
            // GoRecharge is refreshed only if it is open; the label is shown either way.
            if (GoRecharge.Active != null)
                GoRecharge.Active.RefreshUI();
        }
        else if (4 == m_Result)
        {
            TextLabel.Active.getTextLabel("28495");
        }
        else if (5 == m_Result)
        {
            TextLabel.Active.getTextLabel("28746");
        }
        else if (6 == m_Result)
        {
            // Result 6 is the last code handled; any other value leaves the UI unchanged, apart
            // from the data Recv stored.
            TextLabel.Active.getTextLabel("28739");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossCompetShop();
    }
}
