/*
 * Handles a private chat message pushed by the server. Recv decodes the sender details and the
 * text into a ChatToPlayerData. Execute stores it in ClientDefine.m_chattoplayerDic, sets unread
 * markers, and appends the text to the private chat record when the sender is already in the
 * address book. When the address book is empty or lacks the sender, it instead asks the server for
 * the address book, and the message is not recorded. Execute depends on Recv running first,
 * because chattoplayerdata is created there.
 */
using UnityEngine;
using UnityNetwork;
using System;
using System.Collections.Generic;

public class XCBroadcastPrivateChat : MessageStruct
{
    public UInt64 m_Playerid;
    public int m_TabId;
    public int m_Playerlvl;
    public int m_Advancelvl;
    public int m_Viplvl;
    public int m_LoginTime;
    public string m_PlayerName;
    public string m_ChatMsg;
    public UInt64 m_CleanPlayerid;
    /// <summary>
    /// Rebuilt on each Recv and stored in the shared dictionary by reference, so flag changes made
    /// through the dictionary act on this same object.
    /// </summary>
    private  XCMjlmChatToPlayer.ChatToPlayerData chattoplayerdata;
    /// <summary>
    /// Created once per message instance and filled in Execute before it is added to the chat
    /// record.
    /// </summary>
    private ClientDefine.MjlmAddressBookChatData m_addressBookChatdata = new ClientDefine.MjlmAddressBookChatData();
    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curIndex = (UInt32)offset;
        UInt32 uProcSize = 0;

        chattoplayerdata = new XCMjlmChatToPlayer.ChatToPlayerData();
        // The sender ID, send time, text and clean-player ID go into chattoplayerdata, while the
        // tab, level, VIP and login-time values land in this object's own fields.
        ReadUlong(bytes, curIndex, ref chattoplayerdata.m_Playerid, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref m_TabId, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref m_Playerlvl, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref m_Advancelvl, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref m_Viplvl, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref m_LoginTime, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref chattoplayerdata.m_SendTime, out uProcSize);
        curIndex += uProcSize;

        // The name length is a single byte and the message length a short, each read just before
        // its string.
        byte temp1 = 0;
        ReadByte(bytes, curIndex, ref temp1, out uProcSize);
        curIndex += uProcSize;

        ReadString(bytes, curIndex, ref m_PlayerName, out uProcSize, temp1);
        curIndex += uProcSize;

        short temp2 = 0;
        ReadShort(bytes, curIndex, ref temp2, out uProcSize);
        curIndex += uProcSize;

        ReadString(bytes, curIndex, ref chattoplayerdata.m_ChatMsg, out uProcSize, temp2);
        curIndex += uProcSize;

        ReadUlong(bytes, curIndex, ref chattoplayerdata.m_CleanPlayerid, out uProcSize);
        curIndex += uProcSize;
        Debug.Log("XCBroadcastPrivateChat message");
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
        // New messages start out unread; the checks below clear the marker when the sender's chat
        // is already open, or for the player named by the clean-player ID.
        chattoplayerdata.m_IsHaveRedHint = true;
        ClientDefine.m_chattoplayerDic[chattoplayerdata.m_Playerid] = chattoplayerdata;
        // When the sender's chat is the one open in the address book panel, the message counts as
        // read at once.
        if (AddressBookPanel.Active!= null && chattoplayerdata.m_Playerid == AddressBookPanel.Active.m_CurrentPlayerid)
        {
            if (ClientDefine.m_chattoplayerDic.ContainsKey(chattoplayerdata.m_Playerid))
            {
                ClientDefine.m_chattoplayerDic[chattoplayerdata.m_Playerid].m_IsHaveRedHint = false;
            }
        }

        if (ClientDefine.m_chattoplayerDic.ContainsKey(chattoplayerdata.m_CleanPlayerid))
        {
            ClientDefine.m_chattoplayerDic[chattoplayerdata.m_CleanPlayerid].m_IsHaveRedHint = false;
        }
        
        if (UIMainCity.Active)
        {
            // The main city and chat icons are lit for every incoming message, even one that was
            // just marked read.
            UIMainCity.Active.m_addressBookNewIcon.SetActive(true);
        }

        if (ChatMsg.Active)
        {
            ChatMsg.Active.m_AddressBookRedPoint.SetActive(true);
        }
        m_addressBookChatdata.m_nBelong = 2;
        m_addressBookChatdata.m_nSendTime = chattoplayerdata.m_SendTime;
        m_addressBookChatdata.m_CharMsg = chattoplayerdata.m_ChatMsg;
        List<ClientDefine.MjlmAddressBookChatData> mjlmAddressBookChatDataList = ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData;
        List<int> m_PlayerFriendIndex = new List<int>();
        m_PlayerFriendIndex.Clear();
        if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count > 0)
        {
            for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count; j++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[j].m_nPlayerid == chattoplayerdata.m_Playerid)
                {
                    m_PlayerFriendIndex.Add(j);
                }
            }
            if (m_PlayerFriendIndex.Count == 0)//addressbook not have the playerid data
            {
                SendGetAddressBookMsg();
            }
            else
            {
                mjlmAddressBookChatDataList.Add(m_addressBookChatdata);
                // The record is capped at 20 entries: on the 21st, the oldest is dropped and the
                // sender's whole chat list is redrawn. Under the cap, only an open chat with the
                // sender gets the new line; otherwise the red points of the listed contacts are
                // resynced from the dictionary.
                if (mjlmAddressBookChatDataList.Count > 20)
                {
                    mjlmAddressBookChatDataList.Remove(mjlmAddressBookChatDataList[0]);
                    if (AddressBookPanel.Active)
                    {
                        AddressBookPanel.Active.ShowAddressBookChatList(chattoplayerdata.m_Playerid);
                    }
                }
                else
                {
                    if (AddressBookPanel.Active)
                    {
                        if (chattoplayerdata.m_Playerid == AddressBookPanel.Active.m_CurrentPlayerid)
                        {
                            AddressBookPanel.Active.ShowChatOne(chattoplayerdata, chattoplayerdata.m_Playerid);
                        }
                        else
                        {
                            for (int i = 0; i < AddressBookPanel.Active.m_AddressItemObj.Count; i++)
                            {
                                if (ClientDefine.m_chattoplayerDic.ContainsKey(AddressBookPanel.Active.m_AddressItemObj[i].m_PlayerID))
                                {
                                    XCMjlmChatToPlayer.ChatToPlayerData currItem = ClientDefine.m_chattoplayerDic[AddressBookPanel.Active.m_AddressItemObj[i].m_PlayerID];
                                    if (currItem != null)
                                    {
                                        AddressBookPanel.Active.m_AddressItemObj[i].m_RedPoint.gameObject.SetActive(currItem.m_IsHaveRedHint);
                                    }
                                }
                            }
                        }
                    }
                }
                if (AddressBookPanel.Active&&chattoplayerdata.m_CleanPlayerid == AddressBookPanel.Active.m_CurrentPlayerid)//对方的聊天信息创建时，添加选项卡
                {
                    AddressBookPanel.Active.GetPrivateChatRecord();
                }
                
            }

        }
        else
        {
            SendGetAddressBookMsg();
        }
    }


    public static MessageStruct Clone()
    {
        return new XCBroadcastPrivateChat();
    }
    /// <summary>
    /// Requests the address book with player ID 0, filling the header after the payload field and
    /// before sending.
    /// </summary>
    private void SendGetAddressBookMsg()
    {
        CXMjlmGetAddressBook msg = new CXMjlmGetAddressBook();
        msg.m_PlayerID = 0;
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }

}
