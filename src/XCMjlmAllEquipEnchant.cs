/*
 * Handles the reply to an equipment enchant. It reads a result code, a 64-bit equipment guid, an
 * attribute index and an owner object ID. On success it refreshes the star display for the current
 * role's equipment and locates the enchanted item. It then hands that item to the open equipment,
 * bag and enchant panels and shows success label 27300. Codes 1 to 9 show labels 27301 to 27309,
 * and other codes show nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;

public class XCMjlmAllEquipEnchant : UnityNetwork.MessageStruct
{
    public int Result;
    public ulong m_EquipID;
    public int m_AttrIndex;
    public uint m_ObjID;
    public XCMjlmAllEquipEnchant() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint uiOffSet = offset;
        uint MoveStep = 0;
        ReadInt(bytes, uiOffSet, ref Result, out MoveStep);
        uiOffSet += MoveStep;

        ReadUlong(bytes, uiOffSet, ref m_EquipID, out MoveStep);
        uiOffSet += MoveStep;

        ReadInt(bytes, uiOffSet, ref m_AttrIndex, out MoveStep);
        uiOffSet += MoveStep;

        ReadUint(bytes, uiOffSet, ref m_ObjID, out MoveStep);
        uiOffSet += MoveStep;
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);

        if (Result == 0)
        {
            List<S_Role> sRole = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            S_Item currentItem = null;
          
            if (RoleInfo.Active != null)
            {
                // The role shown in RoleInfo is found by using its m_currRoleIndex as an index
                // into the player's role list.
                S_Role currentRole = sRole[RoleInfo.Active.m_currRoleIndex];

                // Each equipment slot in the panel whose position holds an item on that role gets
                // its star count re-checked from the item's equipment data.
                foreach (var VARIABLE in RoleInfo.Active.m_RoleEquipList)
                {
                    if (currentRole.m_ItemMap.ContainsKey(VARIABLE.pos))
                    {
                        RoleInfo.Active.CheckStartNum(VARIABLE, currentRole.m_ItemMap[VARIABLE.pos].m_equip);
                    }
                }
            }

            // A non-zero object ID means the item is worn by the role with that objID. Zero means
            // it is looked up among the player's items by guid.
            if (m_ObjID > 0)
            {
                for (int j = 0; j < sRole.Count; j++)
                {
                    if ((uint)sRole[j].m_objID == m_ObjID)
                    {
                        // Slots 301 to 306 are scanned for the matching guid. If several slots
                        // match, the last one scanned wins.
                        for (int k = 301; k <= 306; k++)
                        {
                            if (sRole[j].m_ItemMap.ContainsKey(k) && sRole[j].m_ItemMap[k].m_itemGuid == m_EquipID)
                            {
                                currentItem = sRole[j].m_ItemMap[k];
                            }
                        }
                    }
                }
            }
            else
            {
                currentItem = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(m_EquipID);
            }
           
            // The equipment panel is updated only when the item was found. The enchant tip
            // receives the attribute index from the reply.
            if (EquipP.Active != null && currentItem != null)
            {
                EquipP.Active.m_equipInfo.itemData = currentItem;
                EquipP.Active.RefreshEquipInfo(currentItem,false);
                EquipP.Active.myEnchantTip(m_AttrIndex);
            }
            if (Bag.Active != null)
            {
                Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
            }

            // The enchant panel's item is replaced only when one was found, but AllEquipRefresh
            // runs either way.
            if (NewEquipEnchant.Instance != null)
            {
                if (currentItem != null)
                {
                    NewEquipEnchant.Instance.m_Item = currentItem;
                }
                NewEquipEnchant.AllEquipRefresh();
            }
            TextLabel.Active.getTextLabel("27300");
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27301");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27302");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27303");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27304");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27305");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27306");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel("27307");
        }
        else if (Result == 8)
        {
            TextLabel.Active.getTextLabel("27308");
        }
        else if (Result == 9)
        {
            TextLabel.Active.getTextLabel("27309");
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmAllEquipEnchant();
    }
}
