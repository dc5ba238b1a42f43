/*
 * Rebuilds the player's equipment cache from the server. It links each equipment record to the bag
 * item and the equipped slot that share its item GUID. Each record holds the GUID, owner ID, item
 * GUID, table ID, level, rune ID, three enchant experience values and MAX_GEM_NUM gem table IDs.
 * Enchant levels are derived locally from the experience. Records are keyed by item GUID, so a
 * later record with the same item GUID replaces an earlier one.
 */
using static ClientDefine;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCEquipInfo : MessageStruct
{
	/// <summary>
	/// The reference is captured at construction, and Recv clears and refills this dictionary in
	/// place.
	/// </summary>
	private Dictionary<ulong, S_Equip> equipMap = ClientDataManager.CurrNewPlayerData.m_sEquipMap;

	public XCEquipInfo()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint uiOffset = offset, uiSize = 0;
		int count = 0;
		ReadInt(bytes, uiOffset, ref count, out uiSize);
		uiOffset += uiSize;
        equipMap.Clear();

		for (int i = 0; i < count; i++) 
		{
            S_Equip SEquip = new S_Equip();
            ReadUlong(bytes, uiOffset, ref SEquip.m_GUID, out uiSize);
            uiOffset += uiSize;
            ReadInt(bytes, uiOffset, ref SEquip.m_objID, out uiSize);
			uiOffset += uiSize;
            ReadUlong(bytes, uiOffset, ref SEquip.m_itemGuid, out uiSize);
            uiOffset += uiSize;
            ReadInt(bytes, uiOffset, ref SEquip.m_tableID, out uiSize);
			uiOffset += uiSize;
            ReadInt(bytes, uiOffset, ref SEquip.m_level, out uiSize);
			uiOffset += uiSize;
            ReadInt(bytes, uiOffset, ref SEquip.m_runeID, out uiSize);
			uiOffset += uiSize;

			SEquip.m_EnchantExp.Clear();
		    for(int j=0; j<3; ++j)
		    {
		        int exp = 0;
                ReadInt(bytes, uiOffset, ref exp, out uiSize);
		        uiOffset += uiSize;
		        SEquip.m_EnchantExp.Add(exp);
		    }

		    SEquip.m_EnchantLevel.Clear();
		    // This loop reads no bytes: it turns the experience values just read into levels using
		    // the item's quality. The gem IDs therefore follow the third experience value directly
		    // on the wire.
		    for (int j = 0; j < 3; ++j)
		    {
		        ItemData refItemData = DataTables.GetItemData(SEquip.m_tableID);
                // If the item data is missing, level 0 is added.
                if (refItemData != null)
                {
                    SEquip.m_EnchantLevel.Add(DataTables.GetEnchantLevelFromEnchantExp(SEquip.m_EnchantExp[j], j, refItemData.m_Quality));
                }
                else
                {
                    SEquip.m_EnchantLevel.Add(0);
                }

		        // Each level is also copied into its own numbered field: index 0 to
		        // m_nEnchantLevel1, index 1 to m_nEnchantLevel2 and index 2 to m_nEnchantLevel3.
		        switch (j)
		        {
		            case 0:
		                SEquip.m_nEnchantLevel1 = SEquip.m_EnchantLevel[j];
		                break;
		            case 1:
		                SEquip.m_nEnchantLevel2 = SEquip.m_EnchantLevel[j];
		                break;
		            case 2:
		                SEquip.m_nEnchantLevel3 = SEquip.m_EnchantLevel[j];
		                break;
		        }
		    }

		    SEquip.m_nGemTableID.Clear();
		    for (int j = 0; j < ClientDefine.MAX_GEM_NUM; j++)
		    {
		        int gemTableID = 0;
                ReadInt(bytes, uiOffset, ref gemTableID, out uiSize);
		        uiOffset += uiSize;
		        SEquip.m_nGemTableID.Add(gemTableID);
		    }

            // Only the first bag item with a matching item GUID is linked.
            if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey((int)ClientDefine.S_Item.ToolType.TOOL_EQUIP))
            {
                var equipItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap[(int)ClientDefine.S_Item.ToolType.TOOL_EQUIP].m_itemMapType;
                foreach (var pair in equipItemMap)
                {
                    S_Item item = pair.Value;
                    if (item.m_itemGuid == SEquip.m_itemGuid)
                    {
                        item.m_equip = SEquip;
                        break;
                    }
                }
            }

            foreach (var itemEquiped in ClientDataManager.CurrNewPlayerData.m_sItemListEquiped)
            {
                if (itemEquiped.m_itemGuid == SEquip.m_itemGuid)
                {
                    itemEquiped.m_equip = SEquip;
                    // The owner is looked up by m_objID as a role table ID. When the role is
                    // found, the item is placed in that role's slot and the scan stops. Otherwise
                    // an error is logged and the scan goes on to later matches.
                    S_Role SRole = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(SEquip.m_objID);
                    if (SRole != null)
                    {
                        SRole.m_ItemMap[itemEquiped.m_pos] = itemEquiped;
                        break;
                    }
                    else
                    {
                        Debug.LogError("role ID is not exist :" + SEquip.m_objID);
                    }
                }
            }
            
            SEquip.m_data = DataTables.GetEquipData(SEquip.m_tableID);
            equipMap[SEquip.m_itemGuid] = SEquip;
		}
		Debug.Log("XCEquipInfo message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCEquipInfo();
	}
}
