/*
 * Receives the turntable state. Recv reads an open flag into ClientDefine.m_IsOpen and, only when
 * that flag is nonzero, the free spin count plus fixed-size lists of item ids and item amounts
 * into the player's shared turntable data. Execute then shows or hides the main city turntable
 * button according to the flag and redraws the turntable view if it exists.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// XCMjlmTurnTable. 对话包
/// </summary>
public class XCMjlmTurnTable : UnityNetwork.MessageStruct
{	
	public static int m_FreeNum;//免费旋转次数

	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmTurnTable()
	{
	}
	
	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;
		
		ReadInt(bytes, currentOffset, ref ClientDefine.m_IsOpen, out size);
		currentOffset += size;
		
		ClientDefine.SMjlmTurnGetItem sturngetitem = ClientDataManager.CurrNewPlayerData.m_TurnGetItemData;
		
		if(ClientDefine.m_IsOpen == 0)
		{
			// Nothing else is read when the turntable is closed, so the cached free count and item
			// lists keep their previous values.
			return ;
		}
		
		ReadInt(bytes, currentOffset, ref sturngetitem.m_FreeNum, out size);
		currentOffset += size;

		//开始清空物品ID列表
		sturngetitem.m_ItemIDList.Clear();
		
		//开始读取物品ID及个数逻辑
		for(int i = 0; i < ClientDefine.MAX_MJLM_TURNTABLE_ITEMMAXNUM ; i ++)
		{
			int itemID = 0;
			ReadInt(bytes, currentOffset, ref itemID, out size);
			currentOffset += size;			
			
			//把读取到的物品ID添加到列表中
			sturngetitem.m_ItemIDList.Add(itemID);
		}
		//开始清空物品ID个数列表
		sturngetitem.m_ItemNumList.Clear();
        // All the amounts follow all the ids, so entry i in each list describes the same slot.
        for (int i = 0; i < ClientDefine.MAX_MJLM_TURNTABLE_ITEMMAXNUM; i++)
        {
			int itemID = 0;
			ReadInt(bytes, currentOffset, ref itemID, out size);
			currentOffset += size;
			
			//把读取到的物品个数添加到列表中
			sturngetitem.m_ItemNumList.Add(itemID);
		}
		
		Debug.Log("XCMjlmTurnTable message");
	}
	/// <summary>
	/// 执行
	/// </summary>
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv(bytes, offset);
		if(UIMainCity.Active != null)
		{
			// A flag other than 0 or 1 leaves the button's alpha unchanged.
			if(ClientDefine.m_IsOpen == 1)
			{
				//转盘等级开启，开启转盘按钮
				UIMainCity.Active.m_TurnBtn.GetComponent<UIWidget>().alpha = 1;
			}
			else if(ClientDefine.m_IsOpen == 0)
			{
				//关闭按钮
				UIMainCity.Active.m_TurnBtn.GetComponent<UIWidget>().alpha = 0;
			}
		}
		//转盘界面刷新
		if(Turn.Instance != null)
		{
			Turn.Instance.ShowTurnTable();
		}
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmTurnTable();
	}
}
