/*
 * Parses the reply to an item decomposition request: an int result and then a 64-bit item id, read
 * back to back with each read's size advancing the offset. Recv itself closes the decompose panel
 * on success, so Execute only delegates to it.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
///  分解物品
/// </summary>
public class XCMjlmResolveItem : UnityNetwork.MessageStruct
{	
	// result of message processing
	public int Result;	
	public ulong ItemID;

	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmResolveItem()
	{
	}	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint loginSize = 0;
		ReadInt(bytes, currentOffset, ref Result, out loginSize);
		currentOffset += loginSize;
		ReadUlong(bytes, currentOffset, ref ItemID, out loginSize);
		currentOffset += loginSize;
		
		if(Result == 0)
		{
			// 分解装备成功
			EquipDecompose.Active.Close(null);
		}
	}
	
	/// <summary>
	/// 执行
	/// </summary>
	public override void Execute (byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmResolveItem();
	}
}
