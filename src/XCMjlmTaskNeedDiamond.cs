/*
 * Handles the reply to claiming a bounty task reward by paying diamonds. Recv reads a short
 * result, the task id and the diamond cost. Execute parses first; on result 0 it stores the cost
 * in SocialDelegation's shared result data before asking the active panel to finish the task, and
 * for results 1 to 7 it shows a prompt.
 */
using UnityEngine;

/// <summary>
/// 协议名称：赏金任务消耗钻石领取奖励
/// </summary>
public class XCMjlmTaskNeedDiamond : UnityNetwork.MessageStruct
{
	/// <summary>
	/// 执行结果
	/// </summary>
	private short Result;
	
	/// <summary>
	/// 任务ID
	/// </summary>
	private int TaskID;

	/// <summary>
	/// 消耗钻石
	/// </summary>
	private int Diamond;
	

	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmTaskNeedDiamond()
	{
	}	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;

		ReadShort(bytes, currentOffset, ref Result, out size);
		currentOffset += size;
		// TaskID has to be read even though it is not used afterwards, because it sits before the
		// diamond cost in the payload.
		ReadInt(bytes, currentOffset, ref TaskID, out size);
		currentOffset += size;
		ReadInt(bytes, currentOffset, ref Diamond, out size);
		currentOffset += size;
	}
	
	public override void Execute (byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(Result == 0)
		{
			//消耗钻石完成赏金任务，刷新界面
			SocialDelegation.m_resultData.m_Diamond = Diamond;
			// The cost is stored first, so the panel finishing the task sees the diamond amount
			// from this reply.
			SocialDelegation.Active.FinishBountyTaskByDiamond();
		}
		else if(Result == 1)
		{
			//没有这个任务
			TextLabel.Active.getTextLabel("28260");
		}
		else if(Result == 2)
		{
			//任务未完成
			TextLabel.Active.getTextLabel("28267");
		}
		else if(Result == 3)
		{
			//任务已经超时
			TextLabel.Active.getTextLabel("28262");
		}
		else if(Result == 4)
		{
			//奖励不可再领取
			TextLabel.Active.getTextLabel("28263");
		}
		else if(Result == 5)
		{
			//任务奖励已经领取
			TextLabel.Active.getTextLabel("28264");
		}
		else if(Result == 6)
		{
			//当前钻石不足
			TextLabel.Active.getTextLabel("28265");
		}
		else if(Result == 7)
		{
			TextLabel.Active.getTextLabel("28266");
		}
	}
	
	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmTaskNeedDiamond();
	}
}
