/*
 * Reports the result of starting a guild fund-raising. Unlike the other replies here, Recv itself
 * shows the message and refreshes the screen, so Execute only forwards to it.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildLaunchCollection : MessageStruct
{
	
	public int m_Result;
	
	public XCMjlmGuildLaunchCollection()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		ReadInt(bytes, offset1, ref m_Result, out outsize);
        offset1 += outsize;
		
    	if(m_Result == 0)
		{
			// On success the label is shown even with no donation screen open, but the refresh
			// needs the screen.
			TextLabel.Active.getTextLabel("28283");//发起募捐成功
			if(GuildNewDonateManager.Active != null)
			{
				GuildNewDonateManager.Active.GuildDonateRefresh();
			}
		}
		else if(m_Result == 1)
		{
			// Codes 1 to 10 use the same labels as XCMjlmGuildDonatedGoods, and other codes show
			// nothing.
			TextLabel.Active.getTextLabel("27661");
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
			TextLabel.Active.getTextLabel("28284");	//剩余物品不足 
		}
	}
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		
	}

	public static MessageStruct Clone()
    {
        return new XCMjlmGuildLaunchCollection();
    }
}
