/*
 * Receives a chat update and merges it into the shared chat list. Recv reads the header (result, a
 * clear flag and a message count), may empty the list, appends each parsed message, and then
 * refreshes the open chat views according to the result and the count. Each message has the same
 * layout, with an optional equipment block when its equip flag is 1. Execute only calls Recv, so
 * all parsing and all UI work happen inside Recv.
 */
using UnityEngine;
using UnityNetwork;

public class XCSendChatMsg : MessageStruct
{
    public XCSendChatMsg()
    {
    }

    /// <summary>
    /// Status of the update: 0 refreshes the chat views, 2 shows an error text, and any other value
    /// only reaches the log.
    /// </summary>
    public int Result;
    /// <summary>
    /// When 1, the stored chat list is emptied before this message's entries are added, so the
    /// update replaces the list instead of extending it.
    /// </summary>
    public int Clear;
    /// <summary>
    /// The number of chat entries that follow. A value of 1 and a value above 1 take separate
    /// branches that parse the same layout, and 0 or a negative value parses none.
    /// </summary>
    public short m_nNum;

    /// <summary>
    /// Parsing and UI updates are mixed here: the list changes before the views are told to redraw,
    /// so the views read data that is already current.
    /// </summary>
    public override void Recv(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        ReadInt(bytes, headerOffset, ref Result, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref Clear, out size);
        headerOffset += size;

        ReadShort(bytes, headerOffset, ref m_nNum, out size);
        headerOffset += size;

        // The clear happens before any append, so with Clear equal to 1 and m_nNum equal to 3 the
        // list ends with exactly the 3 new entries.
        if (Clear == 1)
        {
            ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Clear();
        }

        // The single-entry branch; later in the method its count also picks the ShowChatMsgOne
        // calls rather than the full redraw.
        if (m_nNum == 1)
        {
            // A new object per entry, so entries added to the shared list never share state.
            ClientDefine.S_ChatMsg m_ChatMsg = new ClientDefine.S_ChatMsg();
            // Fixed order: vip, then time, then the length-prefixed name and the length-prefixed
            // text, then the role table id, advance level, message type, attribute value, player
            // id and equip flag.
            ReadShort(bytes, headerOffset, ref m_ChatMsg.m_nVip, out size);
            headerOffset += size;

            ReadUint(bytes, headerOffset, ref m_ChatMsg.m_nTime, out size);
            headerOffset += size;

            // Each string has a one-byte length just before it, so a name or text is at most 255
            // units long; the length is kept on the message as well.
            ReadByte(bytes, headerOffset, ref m_ChatMsg.m_NameSize, out size);
            headerOffset += size;

            // The name length read above bounds this read. If the wrong length is used, every
            // later field is read from the wrong position.
            ReadString(bytes, headerOffset, ref m_ChatMsg.m_Name, out size, (int)(m_ChatMsg.m_NameSize));
            headerOffset += size;

            ReadByte(bytes, headerOffset, ref m_ChatMsg.m_ChatMsgSize, out size);
            headerOffset += size;

            ReadString(bytes, headerOffset, ref m_ChatMsg.m_ChatMsg, out size, (int)(m_ChatMsg.m_ChatMsgSize));
            headerOffset += size;

            // Role table id and advance level are plain ints taken from the sender's data.
            ReadInt(bytes, headerOffset, ref m_ChatMsg.m_RoleTableID, out size);
            headerOffset += size;

            ReadInt(bytes, headerOffset, ref m_ChatMsg.m_nAdvanceLevel, out size);
            headerOffset += size;

            ReadInt(bytes, headerOffset, ref m_ChatMsg.m_nMsgType, out size);
            headerOffset += size;

            ReadLong(bytes, headerOffset, ref m_ChatMsg.m_attrType, out size);
            headerOffset += size;

            ReadUlong(bytes, headerOffset, ref m_ChatMsg.m_Playerid, out size);
            headerOffset += size;

            // An equip flag of 1 means an equipment block follows; any other value means the next
            // entry, or the end, comes straight after.
            ReadInt(bytes, headerOffset, ref m_ChatMsg.m_nEquipShow, out size);
            headerOffset += size;

            // The equipment block is the item table id, its level, three enchant experience values
            // and then MAX_GEM_NUM gem ids, all ints.
            if (1 == m_ChatMsg.m_nEquipShow)
            {
                int tableId = 0;
                ReadInt(bytes, headerOffset, ref tableId, out size);
                headerOffset += size;

                m_ChatMsg.m_Item.m_tableID = tableId;
                // The item and equip data are looked up from the local tables using the table id
                // received, not sent in full.
                m_ChatMsg.m_Item.m_data = DataTables.GetItemData(tableId);
                // A new equip object is created so that the enchant and gem lists below start out
                // with only what this entry adds.
                m_ChatMsg.m_Item.m_equip = new ClientDefine.S_Equip();
                m_ChatMsg.m_Item.m_equip.m_data = DataTables.GetEquipData(tableId);

                int equipLevel = 0;
                ReadInt(bytes, headerOffset, ref equipLevel, out size);
                headerOffset += size;
                m_ChatMsg.m_Item.m_equip.m_level = equipLevel;

                int weaponExpLevel = 0;
                ReadInt(bytes, headerOffset, ref weaponExpLevel, out size);
                headerOffset += size;
                // Enchant experience values are added in slot order 0, 1, 2 (weapon, armor, boot),
                // so list index matches slot.
                m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(weaponExpLevel);
                // The level is derived from the experience, the slot index and the item's quality.
                // The derived list stays index-aligned with m_EnchantExp.
                m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(weaponExpLevel, 0, m_ChatMsg.m_Item.m_data.m_Quality));

                int armorExpLevel = 0;
                ReadInt(bytes, headerOffset, ref armorExpLevel, out size);
                headerOffset += size;
                m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(armorExpLevel);
                m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(armorExpLevel, 1, m_ChatMsg.m_Item.m_data.m_Quality));

                int bootExpLevel = 0;
                ReadInt(bytes, headerOffset, ref bootExpLevel, out size);
                headerOffset += size;
                m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(bootExpLevel);
                m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(bootExpLevel, 2, m_ChatMsg.m_Item.m_data.m_Quality));

                // Exactly MAX_GEM_NUM gem ids are always read, and empty sockets included; the
                // count is fixed, not sent.
                for (int i = 0; i < ClientDefine.MAX_GEM_NUM; i++)
                {
                    int gemTableId = 0;
                    ReadInt(bytes, headerOffset, ref gemTableId, out size);
                    headerOffset += size;
                    m_ChatMsg.m_Item.m_equip.m_nGemTableID.Add(gemTableId);
                }
            }

            // Appended after any clear above, so the new entry ends up at the end of the shared
            // list.
            ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Add(m_ChatMsg);
        }
        else if (m_nNum > 1)
        {
            // Same layout as the single-entry branch, repeated m_nNum times; each entry begins
            // where the previous one ended.
            for (int i = 0; i < m_nNum; i++)
            {
                ClientDefine.S_ChatMsg m_ChatMsg = new ClientDefine.S_ChatMsg();
                ReadShort(bytes, headerOffset, ref m_ChatMsg.m_nVip, out size);
                headerOffset += size;

                ReadUint(bytes, headerOffset, ref m_ChatMsg.m_nTime, out size);
                headerOffset += size;

                ReadByte(bytes, headerOffset, ref m_ChatMsg.m_NameSize, out size);
                headerOffset += size;

                ReadString(bytes, headerOffset, ref m_ChatMsg.m_Name, out size, (int)(m_ChatMsg.m_NameSize));
                headerOffset += size;

                ReadByte(bytes, headerOffset, ref m_ChatMsg.m_ChatMsgSize, out size);
                headerOffset += size;

                ReadString(bytes, headerOffset, ref m_ChatMsg.m_ChatMsg, out size, (int)(m_ChatMsg.m_ChatMsgSize));
                headerOffset += size;

                ReadInt(bytes, headerOffset, ref m_ChatMsg.m_RoleTableID, out size);
                headerOffset += size;

                ReadInt(bytes, headerOffset, ref m_ChatMsg.m_nAdvanceLevel, out size);
                headerOffset += size;

                ReadInt(bytes, headerOffset, ref m_ChatMsg.m_nMsgType, out size);
                headerOffset += size;

                ReadLong(bytes, headerOffset, ref m_ChatMsg.m_attrType, out size);
                headerOffset += size;

                ReadUlong(bytes, headerOffset, ref m_ChatMsg.m_Playerid, out size);
                headerOffset += size;

                ReadInt(bytes, headerOffset, ref m_ChatMsg.m_nEquipShow, out size);
                headerOffset += size;

                // Same optional equipment block as above, present only for entries whose flag is
                // 1.
                if (1 == m_ChatMsg.m_nEquipShow)
                {
                    int tableId = 0;
                    ReadInt(bytes, headerOffset, ref tableId, out size);
                    headerOffset += size;

                    m_ChatMsg.m_Item.m_tableID = tableId;
                    m_ChatMsg.m_Item.m_data = DataTables.GetItemData(tableId);
                    m_ChatMsg.m_Item.m_equip = new ClientDefine.S_Equip();
                    m_ChatMsg.m_Item.m_equip.m_data = DataTables.GetEquipData(tableId);

                    int equipLevel = 0;
                    ReadInt(bytes, headerOffset, ref equipLevel, out size);
                    headerOffset += size;
                    m_ChatMsg.m_Item.m_equip.m_level = equipLevel;

                    int weaponExpLevel = 0;
                    ReadInt(bytes, headerOffset, ref weaponExpLevel, out size);
                    headerOffset += size;
                    m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(weaponExpLevel);
                    m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(weaponExpLevel, 0, m_ChatMsg.m_Item.m_data.m_Quality));

                    int armorExpLevel = 0;
                    ReadInt(bytes, headerOffset, ref armorExpLevel, out size);
                    headerOffset += size;
                    m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(armorExpLevel);
                    m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(armorExpLevel, 1, m_ChatMsg.m_Item.m_data.m_Quality));

                    int bootExpLevel = 0;
                    ReadInt(bytes, headerOffset, ref bootExpLevel, out size);
                    headerOffset += size;
                    m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(bootExpLevel);
                    m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(bootExpLevel, 2, m_ChatMsg.m_Item.m_data.m_Quality));

                    // Uses j because i is the outer entry counter.
                    for (int j = 0; j < ClientDefine.MAX_GEM_NUM; j++)
                    {
                        int gemTableId = 0;
                        ReadInt(bytes, headerOffset, ref gemTableId, out size);
                        headerOffset += size;
                        m_ChatMsg.m_Item.m_equip.m_nGemTableID.Add(gemTableId);
                    }
                }

                // Entries are appended in the order they arrive, so the list keeps the sender's
                // order.
                ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Add(m_ChatMsg);
            }
        }

        // UI updates run only on success; the list changes above happen for every result.
        if (Result == 0)
        {
            if (UIMainCity.Active != null)
            {
                // One new entry takes the single-message display path and several take the full
                // redraw; a count of 0 redraws nothing.
                if (m_nNum == 1)
                {
                    UIMainCity.Active.ShowChatMsgOne();
                }
                else if (m_nNum > 1)
                {
                    UIMainCity.Active.ShowChatMsg();
                }
            }

            // The chat window is handled separately from the main city view, and either one may be
            // open.
            if (ChatMsg.Active != null)
            {
                if (m_nNum == 1)
                {
                    ChatMsg.Active.ShowChatMsgOne();
                }
                else if (m_nNum > 1)
                {
                    ChatMsg.Active.ShowChatMsg();
                }

                // The red point is set only when the chat window is active and at least one entry
                // arrived. The main city indicator then mirrors the stored flag.
                if (m_nNum > 0)
                {
                    ClientDataManager.CurrNewPlayerData.m_ChatRedPoint = true;
                    if (UIMainCity.Active != null)
                    {
                        UIMainCity.Active.chatRedPoint.SetActive(ClientDataManager.CurrNewPlayerData.m_ChatRedPoint);
                    }
                }
            }
        }
        else if (Result == 2)
        {
            // Result 2 shows this error text and leaves the views as they are.
            TextLabel.Active.getTextLabel("2000008");
        }

        // Logged for every update, whatever the result.
        Debug.Log("XCSendChatMsg message");
    }

    /// <summary>
    /// Delegates entirely to Recv, which both parses and drives the UI.
    /// </summary>
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    /// <summary>
    /// Factory returning a new instance for each incoming chat message.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCSendChatMsg();
    }

    /// <summary>
    /// Fills a chat message's item and equip from the given array, reading from offset 0 in the
    /// same order as the equipment block in Recv. It keeps its own running offset.
    /// </summary>
    private void ReadByte( ClientDefine.S_ChatMsg m_ChatMsg, byte[] bytes)
    {
        uint offset_ = 0;
        uint size_ = 0;

        int tableId = 0;
        ReadInt(bytes, offset_, ref tableId, out size_);
        offset_ += size_;

        m_ChatMsg.m_Item.m_tableID = tableId;
        m_ChatMsg.m_Item.m_data = DataTables.GetItemData(tableId);
        m_ChatMsg.m_Item.m_equip = new ClientDefine.S_Equip();
        m_ChatMsg.m_Item.m_equip.m_data = DataTables.GetEquipData(tableId);

        int equipLevel = 0;
        ReadInt(bytes, offset_, ref equipLevel, out size_);
        offset_ += size_;
        m_ChatMsg.m_Item.m_equip.m_level = equipLevel;

        int weaponExpLevel = 0;
        ReadInt(bytes, offset_, ref weaponExpLevel, out size_);
        offset_ += size_;
        m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(weaponExpLevel);
        m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(weaponExpLevel, 0, m_ChatMsg.m_Item.m_data.m_Quality));

        int armorExpLevel = 0;
        ReadInt(bytes, offset_, ref armorExpLevel, out size_);
        offset_ += size_;
        m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(armorExpLevel);
        m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(armorExpLevel, 1, m_ChatMsg.m_Item.m_data.m_Quality));

        int bootExpLevel = 0;
        ReadInt(bytes, offset_, ref bootExpLevel, out size_);
        offset_ += size_;
        // The boot slot is index 2, matching the order used in Recv.
        m_ChatMsg.m_Item.m_equip.m_EnchantExp.Add(bootExpLevel);
        m_ChatMsg.m_Item.m_equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(bootExpLevel, 2, m_ChatMsg.m_Item.m_data.m_Quality));

        for (int i = 0; i < ClientDefine.MAX_GEM_NUM; i++)
        {
            int gemTableId = 0;
            ReadInt(bytes, offset_, ref gemTableId, out size_);
            offset_ += size_;
            m_ChatMsg.m_Item.m_equip.m_nGemTableID.Add(gemTableId);
        }
    }
}
