/*
 * Applies one guild fund-raising update to
 * CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData. Recv reads a type id, then one
 * record in the same layout as each entry of XCMjlmGuildDonateList. Execute then replaces, appends
 * or removes entries by donate id according to the type, and refreshes the new donation screen if
 * it is open.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildDonateInfo : MessageStruct
{//(type0 is default)type1 is clientRequest;type2 is donate;type3 is finish
    public int m_TypeID;
    /// <summary>
    /// Filled by Recv and read by Execute, so Recv must run first.
    /// </summary>
    private ClientDefine.S_MjlmGuildDonateListData data = new ClientDefine.S_MjlmGuildDonateListData();
	
	public XCMjlmGuildDonateInfo()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		ReadInt(bytes, offset1, ref m_TypeID, out outsize);
		offset1 += outsize;
		
		ReadUlong(bytes, offset1, ref data.m_nDonateID, out outsize);
        offset1 += outsize;
		
		ReadInt(bytes, offset1, ref data.m_nTabID, out outsize);
        offset1 += outsize;
		
		ReadInt(bytes, offset1, ref data.m_nDonateNumber, out outsize);
        offset1 += outsize;
        
        int tempBuyTimes = 0;
        ReadInt(bytes, offset1, ref tempBuyTimes, out outsize);
        //因为此消息不发送购买次数，使用暂时的变量
        if(tempBuyTimes >= 0)
            data.m_nBuyTimes = tempBuyTimes;
        // A negative value leaves data.m_nBuyTimes as it was, and the offset still moves past the
        // field either way.
        offset1 += outsize;

        ReadUlong(bytes, offset1, ref data.m_PlayerGuid, out outsize);
        offset1 += outsize;
        
        ReadUint(bytes, offset1, ref data.m_DonateTime, out outsize);
        offset1 += outsize;
        
        ReadInt(bytes, offset1, ref data.m_Type, out outsize);
        offset1 += outsize;

        // The name is preceded by a single length byte, which is passed to ReadString.
        byte nameLength = 0;

        ReadByte(bytes, offset1, ref nameLength, out outsize);
        offset1 += outsize;

        ReadString(bytes, offset1, ref data.m_PlayerName, out outsize, nameLength);
        offset1 += outsize;
    }
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
        //刷新界面
        if(m_TypeID == 1 )
		{
			if(GuildNewDonateManager.Active != null)
			{
				// Type 1 overwrites every entry with the same donate id. The whole type 1 block
				// runs only while the screen is open; otherwise the list is not touched.
				for(int i=0;i < ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Count;i++)
				{
					if(data.m_nDonateID == ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[i].m_nDonateID)
					{
						ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[i] = data;
					}
				}

				// Every entry's owned count is pushed to the screen, and the matching entry is
				// also refreshed with the new donate number and pushed again with the new buy
				// count.
				foreach(ClientDefine.S_MjlmGuildDonateListData oneData in ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData)
				{
                     GuildNewDonateManager.Active.MyHaveNum(oneData.m_nDonateID,oneData.m_nBuyTimes);

                    if(data.m_nDonateID == oneData.m_nDonateID)
                    {
                        GuildNewDonateManager.Active.RefreshOneData(data.m_nDonateNumber, data.m_nDonateID,data.m_nBuyTimes);
                        GuildNewDonateManager.Active.MyHaveNum(data.m_nDonateID,data.m_nBuyTimes);
                    }
				}
				
                GuildNewDonateManager.Active.ShowAllGuildDonateMuJuan();
			}
		}
        //捐献物品
		else if(m_TypeID == 2)
		{
			// Type 2 appends without checking for an existing id, and the list grows even when no
			// screen is open.
			ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Add(data);
			if(GuildNewDonateManager.Active != null)
			{
				GuildNewDonateManager.Active.GuildDonateRefresh();
			}
		}
        //完成募捐
		else if(m_TypeID == 3)
		{
			// Walks from the end so removals do not shift entries still to be visited.
			for(int i=ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Count-1;i>=0;i--)
			{
				if(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[i].m_nDonateID == data.m_nDonateID)
				{
					ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Remove(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[i]);
				}
			}

			if(GuildNewDonateManager.Active != null)
			{
				GuildNewDonateManager.Active.GuildDonateRefresh();
			}
		}
	}

	public static MessageStruct Clone()
    {
        return new XCMjlmGuildDonateInfo();
    }
}
