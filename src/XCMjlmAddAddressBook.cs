/*
 * Handles the reply to adding a player to the address book by decoding a result code and the added
 * player's record. On result 0 it returns the chat window and updates the address book list and
 * UI. On other codes it shows an error text, hides the chat add box, or both. Decoding runs in
 * Recv and every UI effect runs in Execute, which calls Recv first.
 */
using UnityEngine;
using static ClientDefine;

public class XCMjlmAddAddressBook : UnityNetwork.MessageStruct
{
    public short m_Result;
    public ulong m_Playerid;
    /// <summary>
    /// Filled on every reply, whatever the result, but stored in player data only on success.
    /// </summary>
    private MjlmAddressBookData m_AddAddressBookInfo;
    public XCMjlmAddAddressBook()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;
        
        ReadShort(bytes, byteOffset, ref m_Result, out count);
        byteOffset += count;
        m_AddAddressBookInfo = new MjlmAddressBookData();
        ReadUlong(bytes, byteOffset, ref m_AddAddressBookInfo.m_nPlayerid, out count);
        byteOffset += count;

        ReadInt(bytes, byteOffset, ref m_AddAddressBookInfo.m_nTabid, out count);
        byteOffset += count;

        ReadInt(bytes, byteOffset, ref m_AddAddressBookInfo.m_Advancelvl, out count);
        byteOffset += count;

        ReadInt(bytes, byteOffset, ref m_AddAddressBookInfo.m_Viplvl, out count);
        byteOffset += count;

        ReadInt(bytes, byteOffset, ref m_AddAddressBookInfo.m_nPlayerLvl, out count);
        byteOffset += count;

        ReadInt(bytes, byteOffset, ref m_AddAddressBookInfo.m_nLoginTime, out count);
        byteOffset += count;

        // The name length is a one-byte prefix kept only in a local variable; the record stores
        // just the name.
        byte m_PlayerNameSize = 0;
        ReadByte(bytes, byteOffset, ref m_PlayerNameSize, out count);
        byteOffset += count;
        ReadString(bytes, byteOffset, ref m_AddAddressBookInfo.m_PlayerName, out count, m_PlayerNameSize);
        byteOffset += count;

        Debug.Log("XCMjlmAddAddressBook message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // Result 0 applies the contact. Results 1, 2 and 5 show a message and hide the add box, 3
        // and 6 show a message only, 4 hides the box with no message, and any other code does
        // nothing.
        if (m_Result == 0)
        {
            // The main-city address book fetch happens only when the chat window is active,
            // because it is nested inside this check.
            if (ChatMsg.Active)
            {
                ChatMsg.Active.BackChat();
                if(UIMainCity.Active)
                {
                    UIMainCity.Active.GetAddressBook();
                }
            }
            if (AddressBookPanel.Active)
            {
                AddressBookPanel.Active.m_AddressBookBtn.gameObject.GetComponent<UIToggle>().value = true;
            }
            // The new contact goes to the front of the stored list, and the panel is redrawn, only
            // when that list already exists; with a null list the contact is not stored.
            if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData != null)
            {
                ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Insert(0, m_AddAddressBookInfo);
                if(AddressBookPanel.Active)
                {
                    AddressBookPanel.Active.ShowAddressBookList();
                }
            }
        }
        else if (m_Result == 1)
        {
            TextLabel.Active.getTextLabel("3000097");
            SetChatMsgAddBoxState();
        }
        else if (m_Result == 2)
        {
            TextLabel.Active.getTextLabel("28591");
            SetChatMsgAddBoxState();
        }
        else if (m_Result == 3)
        {
            TextLabel.Active.getTextLabel("28592");
        }
        else if (m_Result == 4)
        {
            SetChatMsgAddBoxState();
        }
        else if (m_Result == 5)
        {
            TextLabel.Active.getTextLabel("28594");
            SetChatMsgAddBoxState();
        }
        else if(m_Result == 6)
        {
            TextLabel.Active.getTextLabel("28597");
        }
    }

    /// <summary>
    /// Hides the chat window's add box when a chat window is active; without one it does nothing.
    /// </summary>
    private void SetChatMsgAddBoxState()
    {
        if(ChatMsg.Active)
        {
            ChatMsg.Active.m_AddBox.SetActive(false);
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmAddAddressBook();
    }

    public class AddAddressBookInfo
    {
        public ulong m_Playerid;
        public int m_Tabid;
        public int m_PlayerLvl;
        public int m_LoginTime;
        public string m_PlayerName;
        public byte m_PlayerNameSize;
    }
}
