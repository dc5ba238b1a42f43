/*
 * Rebuilds the player's guild donation items from a server message. Recv clears
 * m_AllGuildDonateData.m_GuildDonateData and appends eight records of ten ints each. Execute then
 * asks the donation screen to redraw when both the social and donation screens exist.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildDonateALLItem : MessageStruct
{
	//全部物品
	
	
	public XCMjlmGuildDonateALLItem()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		// The leading count is read only to move past it, and the loop reads exactly eight records
		// whatever it holds.
		int length = 0;
		
		ReadInt(bytes, offset1, ref length, out outsize);
		offset1 += outsize;
		
		// Clearing first means the list holds just this message's eight records, never a merge
		// with older ones.
		ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData.Clear();
		
		for(int i=0;i < 8;i++)
		{
			ClientDefine.S_GuildDonateData oneData = new ClientDefine.S_GuildDonateData();
			
			ReadInt(bytes, offset1, ref oneData.m_nID, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneData.m_nItemID, out outsize);
            offset1 += outsize;
           
            ReadInt(bytes, offset1, ref oneData.m_nNumber, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nRewardItem1Num, out outsize);
            offset1 += outsize;
			
            ReadInt(bytes, offset1, ref oneData.m_nRewardItem2ID, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nRewardItem2Num, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneData.m_nType, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nLevelLimit, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nTimesLimit, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nCurTimes, out outsize);
            offset1 += outsize;

			ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData.Add(oneData);
		}
		Debug.Log("XCAllAchievement message");
		
	}
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		
		// The redraw needs both screens; with either one missing, the data is stored but nothing
		// is shown.
		if(HasSocial.Active != null)
		{
			if(GuildDonateManager.Active != null)
			{
				GuildDonateManager.Active.ShowAllGuildDonate();
			}
		}
	}
	
	public static MessageStruct Clone()
    {
        return new XCMjlmGuildDonateALLItem();
    }
}
