/*
 * Rebuilds the player's whole item inventory from a full snapshot. The item type map and the
 * equipped list are both emptied first. Each decoded item then goes either into the equipped list
 * or into a group for its item table type. Items whose table ID has no entry in DataTables are
 * dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class XCItemInfo : UnityNetwork.MessageStruct
{
    private Dictionary<int, ClientDefine.S_ItemsType> itemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;

    public XCItemInfo()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;

        int _itemsNum = 0;
        ReadInt(bytes, byteOffset, ref _itemsNum, out count);
        byteOffset += count;
        
        itemMap.Clear();
        ClientDataManager.CurrNewPlayerData.m_sItemListEquiped.Clear();
        // The loop stops at the sent count or when the offset reaches the end of the buffer,
        // whichever comes first.
        for (int i = 0; i < _itemsNum && byteOffset < bytes.Length; ++i)
        {
            ClientDefine.S_Item item = new ClientDefine.S_Item();

            ReadUlong(bytes, byteOffset, ref item.m_itemGuid, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref item.m_tableID, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref item.m_num, out count);
            byteOffset += count;
            ReadShort(bytes, byteOffset, ref item.m_pos, out count);
            byteOffset += count;

            item.m_data = DataTables.GetItemData(item.m_tableID);
            if (item.m_data != null)
            {
                // A position above MAX_POS_IN_BAG and up to MAX_POS_IN_ROLE marks an equipped
                // item; these items never enter itemMap.
                if (item.m_pos > ClientDefine.MAX_POS_IN_BAG &&
                    item.m_pos <= ClientDefine.MAX_POS_IN_ROLE)
                {
                    ClientDataManager.CurrNewPlayerData.m_sItemListEquiped.Add(item);
                }
                else if (itemMap.ContainsKey(item.m_data.m_Type))
                {
                    // Within a type, items are kept at positions counting up from 1, and MaxPosNum
                    // is the last position used. For example, three items of one type land at 1, 2
                    // and 3, with MaxPosNum 3.
                    ++itemMap[item.m_data.m_Type].MaxPosNum;
                    itemMap[item.m_data.m_Type].m_itemMapType[itemMap[item.m_data.m_Type].MaxPosNum] = item;
                }
                else
                {
                    ClientDefine.S_ItemsType itemsData = new ClientDefine.S_ItemsType();

                    itemsData.m_itemMapType[1] = item;
                    itemMap[item.m_data.m_Type] = itemsData;
                    itemMap[item.m_data.m_Type].MaxPosNum = 1;
                }
            }
        }

        Debug.Log("XCItemInfo message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCItemInfo();
    }
}
