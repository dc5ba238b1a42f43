/*
 * Handles the reply to a private chat message the player sent. Recv decodes the result, a player
 * ID, the send time, a length-prefixed message and a second player ID into a new ChatToPlayerData.
 * Execute copies the time and text into a history record; on success it appends the record to the
 * player's private-chat history, capped at 20 entries, and updates the address-book panel. Failure
 * codes show text keys, except 4, which shows nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class XCMjlmChatToPlayer : UnityNetwork.MessageStruct
{
    public short m_Result;
    private ChatToPlayerData chattoplayerdata;
    /// <summary>
    /// Created once with this object and filled on each Execute before it is added to the history
    /// list.
    /// </summary>
    private ClientDefine.MjlmAddressBookChatData m_addressBookChatdata = new ClientDefine.MjlmAddressBookChatData();

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadShort(bytes, iRecv, ref m_Result, out addLen);
        iRecv += addLen;

        // A new ChatToPlayerData is made on each Recv, so the object passed to the panel is not
        // shared with earlier decodes.
        chattoplayerdata = new ChatToPlayerData();
        ReadUlong(bytes, iRecv, ref chattoplayerdata.m_Playerid, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref chattoplayerdata.m_SendTime, out addLen);
        iRecv += addLen;

        short msglen = 0;
        // The message length is a 16-bit value read just before the text; the ID used to key the
        // chat dictionary follows the text.
        ReadShort(bytes, iRecv, ref msglen, out addLen);
        iRecv += addLen;

        ReadString(bytes, iRecv, ref chattoplayerdata.m_ChatMsg, out addLen, msglen);
        iRecv += addLen;
        ReadUlong(bytes, iRecv, ref chattoplayerdata.m_CleanPlayerid, out addLen);
        iRecv += addLen;
        Debug.Log("XCMjlmChatToPlayer message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        //服务器没有丢消息
        Recv(bytes, offset);
        // Belong is always set to 1, and the time and text are copied before the result is
        // checked.
        m_addressBookChatdata.m_nBelong = 1;
        m_addressBookChatdata.m_nSendTime = chattoplayerdata.m_SendTime;
        m_addressBookChatdata.m_CharMsg = chattoplayerdata.m_ChatMsg;
        if (m_Result == 0)//成功
        {
            //聊天列表里存入自己发送的对话
            if (ClientDefine.m_chattoplayerDic.ContainsKey(chattoplayerdata.m_CleanPlayerid))
            {
                // Keyed by m_CleanPlayerid; a contact missing from the dictionary is left
                // unchanged.
                ClientDefine.m_chattoplayerDic[chattoplayerdata.m_CleanPlayerid].m_IsHaveRedHint = false;
            }
            List<ClientDefine.MjlmAddressBookChatData> list = ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData;
            list.Add(m_addressBookChatdata);
            // When the new entry makes 21, the oldest is dropped, keeping at most 20, and the
            // whole list is redrawn for m_Playerid. Otherwise only the new line is appended
            // through ShowChatOne, using the player's own guid.
            if (list.Count > 20)
            {
                list.Remove(list[0]);
                if (AddressBookPanel.Active)
                {
                    AddressBookPanel.Active.ShowAddressBookChatList(chattoplayerdata.m_Playerid);
                }
            }
            else
            {
                if (AddressBookPanel.Active)
                {
                    AddressBookPanel.Active.ShowChatOne(chattoplayerdata, (ulong)ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid);
                }               
            }
        }
        else if (m_Result == 1)//本等级以上仙友无此人
        {
            TextLabel.Active.getTextLabel("3000097");
        }
        else if (m_Result == 2)//该仙友已传送至天机处
        {
            TextLabel.Active.getTextLabel("28591");
        }
        else if (m_Result == 3)//该仙友已打开仙镜
        {
            TextLabel.Active.getTextLabel("28592");
        }
        else if (m_Result == 4)//本等级以上仙友无此人
        {
        }
        else if (m_Result == 5)//请输入聊天内容
        {
            TextLabel.Active.getTextLabel("28594");
        }
        else if (m_Result == 6)//操作太频繁
        {
            TextLabel.Active.getTextLabel("28597");
        }
        else if (m_Result == 7)//玩家已将你加入屏蔽
        {
            TextLabel.Active.getTextLabel("2000008");
        }
    }

    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmChatToPlayer();
    }
    public class ChatToPlayerData
    {
        public ulong m_Playerid;
        public int m_SendTime;
        public string m_ChatMsg;
        public ulong m_CleanPlayerid;
        public bool m_IsHaveRedHint; //仙镜红点提示
    }
}
