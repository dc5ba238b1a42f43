/*
 * Handles the reply to giving goods to a guild fund-raising. Recv reads a result code and a tab
 * id, and Execute reacts to the result. Result codes 1 to 10 map to the same text labels used by
 * XCMjlmGuildLaunchCollection.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildDonatedGoods : MessageStruct
{
	public int m_Result;//0馈赠物品成功  1服务器出错  2募捐ID不存在或到期 3等级不够3000 4物品ID不匹配 5次数不够 
                        //6未知公会  7突破次数上限  8捐献次数满  9物品不存在
	public int m_TabID;
	
	public XCMjlmGuildDonatedGoods()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		ReadInt(bytes, offset1, ref m_Result, out outsize);
        offset1 += outsize;

		ReadInt(bytes, offset1, ref m_TabID, out outsize);
        offset1 += outsize;

		
	}

	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		//成功刷新信息
		if(m_Result == 0)
		{
			// Rewards are shown only while the donation screen is open. The tab id picks the
			// DonateChangeData row: its second reward item is granted, and its second reward count
			// is also used for item 805.
			if(GuildNewDonateManager.Active != null)
			{
				GuildNewDonateManager.Active.getAllMedal();
				
				DonateChangeData oneData = DataTables.GetDonateChangeData(m_TabID);
				GetItem.instance.get(oneData.m_RewardItem2ID,oneData.m_RewardItem2Num);
				//增加勋章
				GetItem.instance.get(805,oneData.m_RewardItem2Num);
			}
		}
		else if(m_Result == 1)
		{
			TextLabel.Active.getTextLabel("27661");	//服务器出错
		}
		else if(m_Result == 2)
		{
			TextLabel.Active.getTextLabel("28275");	//募捐ID不存在或到期
		}
		else if(m_Result == 3)
		{
			TextLabel.Active.getTextLabel("28276");	//等级不够3000
		}
		else if(m_Result == 4)
		{
			TextLabel.Active.getTextLabel("28277");	//物品ID不匹配
		}
		else if(m_Result == 5)
		{
			TextLabel.Active.getTextLabel("28278");	//次数不够 
		}
		else if(m_Result == 6)
		{
			TextLabel.Active.getTextLabel("28279");	//未知公会
		}
		else if(m_Result == 7)
		{
			TextLabel.Active.getTextLabel("28280");	//突破次数上限
		}
		else if(m_Result == 8)
		{
			TextLabel.Active.getTextLabel("28281");	//捐献次数满
		}
		else if(m_Result == 9)
		{
			TextLabel.Active.getTextLabel("28282");	//物品不存在
		}
		else if(m_Result == 10)
		{
			// Code 10 is handled as well, beyond the list noted on m_Result, and any other code
			// shows nothing.
			TextLabel.Active.getTextLabel("28284");	//剩余物品不足 
		}
	}

	public static MessageStruct Clone()
    {
        return new XCMjlmGuildDonatedGoods();
    }
}
