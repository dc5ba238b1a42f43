/*
 * Handles the reply to selling an item. Recv reads an int result and a 64-bit item id, then reacts
 * in place. On success it shows a prompt, closes the use-item panel, refills the bag with its
 * current filter, hides the bag action background, and refreshes the main city chest badge when
 * that panel exists. Any nonzero result shows a single failure prompt, and Execute only delegates
 * to Recv.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
///  出售物品
/// </summary>
public class XCMjlmSaleItem : UnityNetwork.MessageStruct
{	
	// result of message processing
	public int Result;
	public ulong ItemID;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmSaleItem()
	{
	}	
	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint loginSize = 0;
		
		ReadInt(bytes, currentOffset, ref Result, out loginSize);
		currentOffset += loginSize;
		ReadUlong(bytes, currentOffset, ref ItemID, out loginSize);
		currentOffset += loginSize;
			
		//出售物品成功
		if(Result == 0)
		{
			//界面提示
			TextLabel.Active.getTextLabel("27060");
			//刷新界面数据
			UseItem.Active.Close();
			Bag.Active.UpdateFilter (Bag.Active.m_currFilter);
			NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);

			if(UIMainCity.Active)
			{
				//刷新宝箱角标
				UIMainCity.Active.checkFreeChestIcon();
			}
		}
		else 
		{
			//界面提示
			TextLabel.Active.getTextLabel("27061");
		}
	}
	
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv (bytes, offset);
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmSaleItem();
	}
}
