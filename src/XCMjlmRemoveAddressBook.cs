/*
 * Handles the server's reply to removing a contact from the address book. Recv reads a short
 * result and then a 64-bit player id, each read's size advancing the offset. Execute calls Recv
 * first and then applies the reply to the shared player data held by ClientDataManager. On result
 * 0 it drops the matching contacts, clears the temporary chat records and redraws the address book
 * panel if it is open; on result 1 it shows a text prompt.
 */
using UnityEngine;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// XCMjlmRemoveAddressBook. 对话包
/// </summary>
public class XCMjlmRemoveAddressBook : UnityNetwork.MessageStruct
{	
	public short m_Result;
	public ulong m_Playerid;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmRemoveAddressBook()
	{
	}	
	
	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;
		ReadShort(bytes, currentOffset, ref m_Result, out size);
		currentOffset += size;
		ReadUlong(bytes, currentOffset, ref m_Playerid, out size);
		currentOffset += size;
		
		Debug.Log("XCMjlmRemoveAddressBook message");
	}
	
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv (bytes, offset);
				
		if (m_Result == 0)
		{
			//删除通讯录
			if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count > 0)
			{
				// Walks from the end so that removing an entry does not shift the indexes still to
				// be visited.
				for (int i = ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count - 1; i >= 0; i --) 
				{
					if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[i].m_nPlayerid == m_Playerid)
					{
						ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Remove(ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[i]);
					}
				}
			}
			
			//删除临时聊天数据
			ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData.Clear();
			
			//刷新界面
			if (AddressBookPanel.Active)
			{
				AddressBookPanel.Active.ShowAddressBookList();
				// The chat list is redrawn for the removed player's id only after the contact list
				// has been rebuilt.
				AddressBookPanel.Active.ShowAddressBookChatList(m_Playerid);
			}		
		}
		else if (m_Result == 1)
		{
			//无效玩家操作
			TextLabel.Active.getTextLabel("3000097");
		}
	}	
	
	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmRemoveAddressBook();
	}
}
