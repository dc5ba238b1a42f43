/*
 * Handles the reply to an enchant request on one piece of equipment. Recv reads the result,
 * equipment GUID, attribute index and owner object id. On success it refreshes the star display of
 * the open role panel and finds the enchanted item in the owning role's slots or in the bag. It
 * then pushes that item to the equipment, bag and enchant views before showing a success notice.
 * Failure codes map to text labels or, for code 7, a gold purchase box. Execute only forwards to
 * Recv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmEquipEnchant : MessageStruct
{
    public int Result;
    public UInt64 m_EquipID;
    public int m_AttrIndex;
    public uint m_ObjID;

    public XCMjlmEquipEnchant()
    {
    }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curPos = offset;
        UInt32 dataSize = 0;
        ReadInt(bytes, curPos, ref Result, out dataSize);
        curPos += dataSize;
        ReadUlong(bytes, curPos, ref m_EquipID, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref m_AttrIndex, out dataSize);
        curPos += dataSize;

        ReadUint(bytes, curPos, ref m_ObjID, out dataSize);
        curPos += dataSize;

        if (Result == 0)
        {
            List<ClientDefine.S_Role> roles = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            ClientDefine.S_Item equip = null;

            // The role is chosen by the panel's current index into m_sRoleList, and CheckStartNum
            // runs only for icons whose slot is filled on that role.
            if (RoleInfo.Active != null)
			{
                ClientDefine.S_Role role = roles [RoleInfo.Active.m_currRoleIndex];
				foreach(RoleInfo.EquipIcon icon in RoleInfo.Active.m_RoleEquipList)
				{
					if ( icon != null && role.m_ItemMap.ContainsKey(icon.pos))
                    RoleInfo.Active.CheckStartNum (icon,role.m_ItemMap [icon.pos].m_equip);
				}
			}
            
            // A non-zero m_ObjID means the item is worn, so that role's slots 301 to 306 are
            // searched for the GUID. Zero means the GUID is looked up in the bag instead.
            if (m_ObjID > 0)
            {
                for (int i = 0; i < roles.Count; i++)
                {
                    if ((uint)roles[i].m_objID != m_ObjID)
                        continue;
                    // The slot loop does not break, so if the GUID sat in several slots, the
                    // highest-numbered one wins.
                    for (int j = 301; j <= 306; j++)
                    {
                        if (roles[i].m_ItemMap.ContainsKey(j) && roles[i].m_ItemMap[j].m_itemGuid == m_EquipID)
                        {
                            equip = roles[i].m_ItemMap[j];
                        }
                    }
                }
            }else{
                equip = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(m_EquipID);
            }

			// equip stays null when no match was found, and in that case the equipment panel is
			// left untouched.
			if (EquipP.Active != null && equip!=null)
			{
                EquipP.Active.m_equipInfo.itemData = equip;
				EquipP.Active.RefreshEquipInfo (equip, false);
				EquipP.Active.myEnchantTip (m_AttrIndex);
			}

            if (Bag.Active != null)
            {
                Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
            }
			// EquipEnchantSuccess runs whenever the enchant instance exists, even when no item was
			// found to assign.
			if(NewEquipEnchant.Instance!=null)
			{
                if (equip != null)
				    NewEquipEnchant.Instance.m_Item = equip;
				NewEquipEnchant.EquipEnchantSuccess();
			}
			// The success text goes through SetTextLabel with a string from Global.GetErrorString,
			// not through getTextLabel.
			TextLabel.Active.SetTextLabel(Global.GetErrorString("28227"));
			
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27301");
            Debug.Log("E_MJLM_EQUIP_ENCHANT_RESULT_FAILED");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27302");
            Debug.Log("E_MJLM_EQUIP_ENCHANT_RESULT_QUALITY");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27303");
            Debug.Log("E_MJLM_EQUIP_ENCHANT_RESULT_ATTR");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27304");
            Debug.Log("E_MJLM_EQUIP_ENCHANT_RESULT_LEVELMAX");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27305");
            Debug.Log("E_MJLM_EQUIP_ENCHANT_RESULT_STUFF");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27306");
        }
        else if (Result == 7)
        {
            // Code 7 opens a BuyGold message box instead of a text notice. Codes above 9 only log.
            MsgBox.Active.getMsgBox("1000013", MsgBox.MsgBoxType.BuyGold);
        }else if(Result == 8)
        {
            TextLabel.Active.getTextLabel("27308");
        }else if(Result == 9)
        {
            TextLabel.Active.getTextLabel("27309");
        }
        else
        {
            Debug.Log("E_MJLM_EQUIP_ENCHANT_RESULT_MAX");
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmEquipEnchant();
    }
}
