/*
 * Decodes a private chat history with one player straight into the shared player data. On success
 * it shows that conversation in the address book and clears its unread markers. The record's
 * player ID, message count and message list are overwritten during parsing whatever the result
 * code, and Execute branches on that code only afterwards.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;
public class XCMjlmPrivateChatRecord : UnityNetwork.MessageStruct
{
    public short m_Result;
    public XCMjlmPrivateChatRecord() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;
        ReadShort(bytes, pos, ref m_Result, out size);
        pos += size;
        ReadUlong(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.m_nPlayerid, out size);
        pos += size;
        ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.m_nChatCount, out size);
        pos += size;
        // The stored list is cleared before refilling, so it holds only the messages in this
        // reply, and a count of zero leaves it empty.
        ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.m_nChatCount; ++i)
        {
            ClientDefine.MjlmAddressBookChatData data = new ClientDefine.MjlmAddressBookChatData();
            ReadInt(bytes, pos, ref data.m_nBelong, out size);
            pos += size;
            ReadInt(bytes, pos, ref data.m_nSendTime, out size);
            pos += size;
            short count = 0;
            // Each entry is read as belong, send time, a short length, then text; ReadString uses
            // that length to know how far to read.
            ReadShort(bytes, pos, ref count, out size);
            pos += size;
            ReadString(bytes, pos, ref data.m_CharMsg, out size, count);
            pos += size;

            ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData.Add(data);
        }

        Debug.Log("XCMjlmPrivateChatRecord message");
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // Codes 1, 2, 3 and 5 show text labels, while code 4 and any unlisted code show nothing.
        if (m_Result == 0)
        {
            if (AddressBookPanel.Active)
            {
                AddressBookPanel.Active.ShowAddressBookChatList(ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.m_nPlayerid);
                for (int i = 0; i < AddressBookPanel.Active.m_AddressItemObj.Count; i++)
                {
                    // Only address items for this player whose red point is visible are changed.
                    // The red point is hidden and the matching entry in m_chattoplayerDic has its
                    // red-hint flag cleared.
                    if ((AddressBookPanel.Active.m_AddressItemObj[i].m_PlayerID == (ulong)ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.m_nPlayerid) && (AddressBookPanel.Active.m_AddressItemObj[i].m_RedPoint.gameObject.activeInHierarchy))
                    {
                        AddressBookPanel.Active.m_AddressItemObj[i].m_RedPoint.gameObject.SetActive(false);
                        XCMjlmChatToPlayer.ChatToPlayerData data = ClientDefine.m_chattoplayerDic[AddressBookPanel.Active.m_AddressItemObj[i].m_PlayerID];
                        if (data != null)
                        {
                            data.m_IsHaveRedHint = false;
                        }
                    }
                }
            }
        }
        else if (m_Result == 1)
        {
            TextLabel.Active.getTextLabel("3000097");
        }
        else if (m_Result == 2)
        {
            TextLabel.Active.getTextLabel("28591");
        }
        else if (m_Result == 3)
        {
            TextLabel.Active.getTextLabel("28592");
        }
        else if (m_Result == 4)
        {
        }
        else if (m_Result == 5)
        {
            TextLabel.Active.getTextLabel("28594");
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmPrivateChatRecord();
    }

}
