/*
 * Loads the guild shop stock into CurrNewPlayerData.m_AllGuildShopData. Recv skips one leading
 * int, reads the item count, clears the list and reads nine ints per item. Execute redraws the
 * shop when both the social and store screens exist.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildShopALLItem : MessageStruct
{
	//全部物品
	
	
	public XCMjlmGuildShopALLItem()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		// The first int is read only to move the offset past it.
		int elementNo = 0;
		
		ReadInt(bytes, offset1, ref elementNo, out outsize);
		offset1 += outsize;
		
		// The count is written directly into player data and bounds the loop; for example, a count
		// of 3 reads 27 ints after the two header ints.
		ReadInt(bytes, offset1, ref ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_nGuildShopItemNum, out outsize);
		offset1 += outsize;
		
		ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData.Clear();
		
		for(int i=0;i < ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_nGuildShopItemNum;i++)
		{
			ClientDefine.S_GuildShopData oneData = new ClientDefine.S_GuildShopData();
			
			ReadInt(bytes, offset1, ref oneData.m_nID, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneData.m_nItemID, out outsize);
            offset1 += outsize;

            ReadInt(bytes, offset1, ref oneData.m_nNumber, out outsize);
            offset1 += outsize;
			
            ReadInt(bytes, offset1, ref oneData.m_nType, out outsize);
            offset1 += outsize;
           
			ReadInt(bytes, offset1, ref oneData.m_nCostItemID, out outsize);
            offset1 += outsize;

            ReadInt(bytes, offset1, ref oneData.m_nCostItemNum, out outsize);
            offset1 += outsize;

			ReadInt(bytes, offset1, ref oneData.m_nLevelLimit, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nTimesLimit, out outsize);
            offset1 += outsize;
            
            ReadInt(bytes, offset1, ref oneData.m_nCurTimes, out outsize);
            offset1 += outsize;
            
			ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData.Add(oneData);
		}
		Debug.Log("XCAllAchievement message");
	}
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		
		if(HasSocial.Active != null)
		{
			if(GuildStoreManager.Active != null)
			{
				GuildStoreManager.Active.ShowAllGuildStore();
			}
		}
	}
	
	public static void checkGuildShop()
	{
		bool isNeedPrompt1 = false;

		// The prompt check runs only while a store screen exists, and its answer stays in the
		// local flag.
		if(GuildStoreManager.Active != null)
		{
			isNeedPrompt1 = GuildStoreManager.checkShouldShowNewGuildStorePrompt();
		}
	}
	
	public static MessageStruct Clone()
    {
        return new XCMjlmGuildShopALLItem();
    }
}
