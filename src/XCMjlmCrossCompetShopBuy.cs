/*
 * Handles the reply to buying one cross-competition shop item. Recv reads the result, currency,
 * shop index and buy counts into fields of this message only, without touching shared player data.
 * On result 0, Execute passes the index and new buy count to the open CrossShop, looks the entry
 * up in DataTables to show the gained item, and asks the panel to refresh its coin count. Nonzero
 * results map to the same labels as the shop listing reply.
 */
using System;


public class XCMjlmCrossCompetShopBuy : UnityNetwork.MessageStruct
{
    short m_Result;
    int CompetMoney;
    int BuyTimes;
    int MaxBuyTimes;
    int Index;

    public XCMjlmCrossCompetShopBuy()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        ReadShort(bytes, ptr, ref m_Result, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref CompetMoney, out size);
        ptr += size;
        // On the wire the index comes between the money and the buy counts, which differs from the
        // order the fields are declared in.
        ReadInt(bytes, ptr, ref Index, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref BuyTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref MaxBuyTimes, out size);
        ptr += size;
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (m_Result == 0)
        {
            if (CrossShop.Active != null)
            {
                // CrossShop receives the shop index and the buy count from the server, so its
                // display follows the server's count rather than a local increment.
                CrossShop.Active.RefreshData(Index, BuyTimes);
            }
            // The gained item is shown from the table entry for Index; if DataTables returns null,
            // nothing is shown, but the coin refresh below still runs.
            ClientDefine.S_CrossShopData Item = DataTables.GetCrossShopData(Index);
            if (null != Item)
            {
                GetItem.instance.get(Item.m_nItemID,Item.m_nNumber);
            }
            if (CrossCompetitionPanel.Instance != null)
            {
                CrossCompetitionPanel.Instance.HowmuchCoins();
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
            // Result 3 shows label 270042 and also refreshes GoRecharge when it is open, as in the
            // shop listing reply.
            TextLabel.Active.getTextLabel("270042");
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
            TextLabel.Active.getTextLabel("28739");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossCompetShopBuy();
    }
}
