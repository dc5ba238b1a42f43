/*
 * Handles the reply to raising one talent attribute of a hero. Recv only reads five ints into
 * private fields: the result, the attribute index, the hero table id, the old value and the new
 * value. Execute parses them and then reacts. On result 0 the talent panel shows the change from
 * old to new and redraws, and red points are recomputed for the hero's role info and for the main
 * city. Result 2 swaps the talent panel's material, and the other codes up to 7 show prompts.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// XCMjlmTalentAttrLevelUp. 对话包
/// </summary>
public class XCMjlmTalentAttrLevelUp : UnityNetwork.MessageStruct
{
	// result of message processing
	private int m_result;
	private int m_AttrIndex;
	
	private int m_HeroTabID;
	
	private int m_AttrNumOld;
	private int m_AttrNumNew;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmTalentAttrLevelUp()
	{
	}	

	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;

		ReadInt(bytes, currentOffset, ref m_result, out size);
		currentOffset += size;
		
		ReadInt(bytes, currentOffset, ref m_AttrIndex, out size);
		currentOffset += size;
		
		ReadInt(bytes, currentOffset, ref m_HeroTabID, out size);
		currentOffset += size;
		
		ReadInt(bytes, currentOffset, ref m_AttrNumOld, out size);
		currentOffset += size;
		ReadInt(bytes, currentOffset, ref m_AttrNumNew, out size);
		currentOffset += size;	
	}
	
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv(bytes, offset);
		
		if (m_result == 0)
		{
			//界面显示文字特效显示
			if (TalentPanel.Active != null)
			{
				// The effect receives both the old and the new amount, for example 10 and then 11,
				// rather than their difference.
				TalentPanel.Active.ShowEffect(m_AttrIndex, m_AttrNumOld, m_AttrNumNew);
				TalentPanel.Active.RefreshAll();
			}
			
			//重新武将信息界面显示红点
			if (RoleInfo.Active != null)
			{
				//计算是否显示装备升级界面的红点
				RoleInfo.Active.CanShowRedPoint();
				
				//计算是否显示天赋按钮的红点
				ClientDefine.S_Role tmpRole = ClientDataManager.CurrNewPlayerData.GetRoleByTableID (m_HeroTabID);
				// The hero is looked up by the table id from this reply, so the red point reflects
				// the hero whose talent changed.
				RoleInfo.Active.checkTalentButtonRed(tmpRole);
			}
			
			//刷新主城队伍按钮
			if(UIMainCity.Active)
			{
				UIMainCity.Active.CheckTalentRed();
			}
		}
		else if(m_result == 1)
		{
			//所选武将不存在
			TextLabel.Active.getTextLabel("28337");
		}
		else if(m_result == 2)
		{
			//没有找到对应的天赋属性加点类型，切换图片
			if(TalentPanel.Active)
			{
				TalentPanel.Active.ChangeTheMaterial();	
			}
		}
		else if(m_result == 3)
		{
			//天赋点到达上限
			TextLabel.Active.getTextLabel("28338");
		}
		else if(m_result == 4)
		{
			//天赋该属性到达上限，提示等级不足，需要多级武将
			TextLabel.Active.getTextLabel("28339");
		}
		else if(m_result == 5)
		{
			//武将等级不满足天赋需求
			TextLabel.Active.getTextLabel("28340");
		}
		else if(m_result == 6)
		{
			//至少保留1个点
			TextLabel.Active.getTextLabel("28341");
		}
		else if (m_result == 7) 
		{
			TextLabel.Active.getTextLabel ("2000039");
		}
	}
	
	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmTalentAttrLevelUp();
	}
}
