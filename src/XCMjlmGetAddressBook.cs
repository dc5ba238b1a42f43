/*
 * Decodes the full address book and chat list straight into the current player's shared data, then
 * redraws the address-book panel. Recv reads a short result and a player count, followed by that
 * many player records holding ids, levels, login time and a byte-length-prefixed name. It then
 * reads a chat count, followed by that many chat entries holding owner, send time and a
 * short-length-prefixed message. Each target list is cleared just before it is refilled, so stored
 * entries come only from the latest reply. Execute only touches the UI when the result is success
 * and the panel exists.
 */
using UnityEngine;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGetAddressBook : MessageStruct
{
    public short m_Result;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;

        ReadShort(bytes, pos, ref m_Result, out bytesRead);
        pos += bytesRead;

        // The count is written straight into the shared data and then drives the loop, so it stays
        // stored next to the list.
        ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_AddressBookListData.m_nPlayerCount, out bytesRead);
        pos += bytesRead;
        ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Clear();
        for (int nPlayerVelue = 0; nPlayerVelue < ClientDataManager.CurrNewPlayerData.m_AddressBookListData.m_nPlayerCount; nPlayerVelue++)
        {
            MjlmAddressBookData MjlmAddressBookDataValue = new MjlmAddressBookData();
            ReadUlong(bytes, pos, ref MjlmAddressBookDataValue.m_nPlayerid, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref MjlmAddressBookDataValue.m_nTabid, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref MjlmAddressBookDataValue.m_Advancelvl, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref MjlmAddressBookDataValue.m_Viplvl, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref MjlmAddressBookDataValue.m_nPlayerLvl, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref MjlmAddressBookDataValue.m_nLoginTime, out bytesRead);
            pos += bytesRead;

            // The name length is a single byte here, while chat messages below use a short, so the
            // two strings are framed differently.
            byte nByteValue = 0;
            ReadByte(bytes, pos, ref nByteValue, out bytesRead);
            pos += bytesRead;

            ReadString(bytes, pos, ref MjlmAddressBookDataValue.m_PlayerName, out bytesRead, nByteValue);
            pos += bytesRead;

            ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Add(MjlmAddressBookDataValue);
        }

        // The chat block follows the last player record directly, so this offset is only right if
        // the player loop consumed every byte of its records.
        ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_AddressBookListData.m_nChatCount, out bytesRead);
        pos += bytesRead;
        ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddrBookChatData.Clear();
        for (int nChatValue = 0; nChatValue < ClientDataManager.CurrNewPlayerData.m_AddressBookListData.m_nChatCount; nChatValue++)
        {
            MjlmAddressBookChatData MjlmAddrBookChatDataValue = new MjlmAddressBookChatData();
            ReadInt(bytes, pos, ref MjlmAddrBookChatDataValue.m_nBelong, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref MjlmAddrBookChatDataValue.m_nSendTime, out bytesRead);
            pos += bytesRead;

            short nShortValue = 0;
            ReadShort(bytes, pos, ref nShortValue, out bytesRead);
            pos += bytesRead;

            ReadString(bytes, pos, ref MjlmAddrBookChatDataValue.m_CharMsg, out bytesRead, nShortValue);
            pos += bytesRead;

            ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddrBookChatData.Add(MjlmAddrBookChatDataValue);
        }

        Debug.Log("XCMjlmGetAddressBook message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (m_Result == (short)GET_ADDRESS_BOOK_LIST_RESULT.E_GET_ADDRESS_BOOK_LIST_RESULT_SUCCESS && AddressBookPanel.Active)
        {
            // An empty contact list switches the panel's add toggle on before the list is drawn.
            if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count == 0)
            {
                AddressBookPanel.Active.m_AddBtn.GetComponent<UIToggle>().value = true;
            }
            AddressBookPanel.Active.ShowAddressBookList();
        }
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmGetAddressBook();
    }
}
