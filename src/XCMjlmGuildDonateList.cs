/*
 * Replaces the guild fund-raising list with a full snapshot from the server. Recv reads a count
 * into m_nShowNum, clears GuildDonateData and reads that many records, and Execute refreshes the
 * new donation screen if it is open. XCMjlmGuildDonateInfo reads the same per-record layout for
 * single updates.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildDonateList : MessageStruct
{
	public XCMjlmGuildDonateList()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		// The count is stored straight into player data and also bounds the loop, so zero or a
		// negative value leaves the list empty.
		ReadInt(bytes, offset1, ref ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.m_nShowNum, out outsize);
        offset1 += outsize;

		ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Clear();

		// Each record is a ulong donate id, int tab, int donate number, int buy times, ulong
		// player guid, uint time and int type, then a one-byte name length followed by the name.
		for(int i=0;i < ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.m_nShowNum;i++)
		{
			ClientDefine.S_MjlmGuildDonateListData oneData = new ClientDefine.S_MjlmGuildDonateListData();
			
			ReadUlong(bytes, offset1, ref oneData.m_nDonateID, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneData.m_nTabID, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneData.m_nDonateNumber, out outsize);
            offset1 += outsize;
   
            ReadInt(bytes, offset1, ref oneData.m_nBuyTimes, out outsize);
            offset1 += outsize;

            ReadUlong(bytes, offset1, ref oneData.m_PlayerGuid, out outsize);
            offset1 += outsize;
            
            ReadUint(bytes, offset1, ref oneData.m_DonateTime, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_Type, out outsize);
            offset1 += outsize;

            byte nameLength = 0;

            ReadByte(bytes, offset1, ref nameLength, out outsize);
            offset1 += outsize;

            ReadString(bytes, offset1, ref oneData.m_PlayerName, out outsize, nameLength);
            offset1 += outsize;
            
			ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Add(oneData);
		}
        Debug.Log("XCMjlmGuildDonateList message");
	}
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		
		if(GuildNewDonateManager.Active != null)
		{
			GuildNewDonateManager.Active.GuildDonateRefresh();
		}
	}

	public static MessageStruct Clone()
    {
        return new XCMjlmGuildDonateList();
    }
}
