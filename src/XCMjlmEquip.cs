/*
 * Applies one equipment record from the server to the client's item data. Recv decodes GUIDs, ids,
 * level and rune, then three enchant experience values, derives enchant levels from them through
 * the item table, and reads the gem ids. The new record is attached to the matching bag item in
 * category 5 and to the matching worn item and its role slot. It is then stored in the equip map
 * keyed by item GUID, and open role and main-city panels refresh their red points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmEquip : MessageStruct
{
    /// <summary>
    /// The map reference is taken when the instance is constructed, so it points at whatever
    /// m_sEquipMap the current player data holds at that moment.
    /// </summary>
    Dictionary<UInt64, ClientDefine.S_Equip> equipMap = ClientDataManager.CurrNewPlayerData.m_sEquipMap;

	public XCMjlmEquip()
	{

	}

	public override void Recv(byte[] bytes, UInt32 offset)
	{
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		ClientDefine.S_Equip equip = new ClientDefine.S_Equip();
		ReadUlong(bytes, curPos, ref equip.m_GUID, out dataSize);
		curPos += dataSize;
		ReadInt(bytes, curPos, ref equip.m_objID, out dataSize);
		curPos += dataSize;
        ReadUlong(bytes, curPos, ref equip.m_itemGuid, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref equip.m_tableID, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref equip.m_level, out dataSize);
		curPos += dataSize;
		ReadInt(bytes, curPos, ref equip.m_runeID, out dataSize);
		curPos += dataSize;
        equip.m_EnchantExp.Clear();
        // Exactly three enchant experience ints are read; the count is fixed in code, not taken
        // from the payload.
        for (int i = 0; i < 3; ++i)
		{
            int enchantExp = 0;
            ReadInt(bytes, curPos, ref enchantExp, out dataSize);
			curPos += dataSize;
            equip.m_EnchantExp.Add(enchantExp);
		}

        equip.m_EnchantLevel.Clear();
        for (int i = 0; i < 3; ++i)
        {
            // If the item table has no entry, level 0 is added so m_EnchantLevel below stays
            // indexable.
            ItemData AA = DataTables.GetItemData(equip.m_tableID);
            if (null != AA)
            {
                equip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(equip.m_EnchantExp[i], i, AA.m_Quality));
            }
            else
            {
                equip.m_EnchantLevel.Add(0);
            }

            // The three derived levels are also mirrored into separate fields: index 0 goes to
            // m_nEnchantLevel1, 1 to m_nEnchantLevel2 and 2 to m_nEnchantLevel3.
            switch (i)
            {
                case 0:
                    equip.m_nEnchantLevel1 = equip.m_EnchantLevel[i];
                    break;
                case 1:
                    equip.m_nEnchantLevel2 = equip.m_EnchantLevel[i];
                    break;
                case 2:
                    equip.m_nEnchantLevel3 = equip.m_EnchantLevel[i];
                    break;
            }
         }
       
		equip.m_nGemTableID.Clear();
		// ClientDefine.MAX_GEM_NUM gem ints follow, so the payload must carry exactly that many.
		for (int i = 0; i < ClientDefine.MAX_GEM_NUM; ++i)
		{
			int nGemID = 0;

			ReadInt (bytes, curPos, ref nGemID, out dataSize);
			curPos += dataSize;

			equip.m_nGemTableID.Add (nGemID);
		}

        // Only the first bag entry in category 5 with the same item GUID receives the record.
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            Dictionary<int, ClientDefine.S_Item> temp = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
            foreach (var kv in temp)
            {
                if (kv.Value.m_itemGuid == equip.m_itemGuid)
                {
                    kv.Value.m_equip = equip;
                    break;
                }
            }
        }

        foreach (var equiped in ClientDataManager.CurrNewPlayerData.m_sItemListEquiped)
        {
            if (equiped.m_itemGuid == equip.m_itemGuid)
            {
                // When the table id changed, the cached item data is fetched again so it matches
                // the new id.
                if (equiped.m_tableID != equip.m_tableID)
                {
                    equiped.m_tableID = equip.m_tableID;
                    equiped.m_data = DataTables.GetItemData(equiped.m_tableID);
                }
                equiped.m_equip = equip;
                // The loop breaks only once the owning role is found. A GUID match whose role
                // lookup returns null keeps scanning the worn list.
                ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(equip.m_objID);
                if (role != null)
                {
                    role.m_ItemMap[(int)equiped.m_pos] = equiped;
                    break;
                }
            }
        }

		// m_data comes from the equip table, unlike the item table used above for the enchant
		// levels.
		equip.m_data = DataTables.GetEquipData(equip.m_tableID);
        // Indexer assignment adds or replaces, so a repeated GUID overwrites the older record.
        equipMap[equip.m_itemGuid] = equip;
		
		//该界面有可能不存在——所以不要把功能
		//放在这里
		if (RoleInfo.Active != null)
		{
            RoleInfo.Active.CheckEquipChange(RoleInfo.Active.m_currRoleIndex);
            RoleInfo.Active.CanShowRedPoint();
            RoleInfo.Active.EquipRedPoint();
		}
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.CheckEquipRed();
        }
		Debug.Log("XCMjlmEquip message");
	}

	public override void Execute(byte[] bytes, UInt32 offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmEquip();
	}
}
