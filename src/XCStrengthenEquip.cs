/*
 * Handles the reply to an equipment strengthening request. Recv reads the result, slot position,
 * equipment guid, new level and role object id. On success Execute finds the item, either in the
 * role's equipped map by slot or in the bag's equipment map by guid, sets its level and refreshes
 * whichever windows are open. Each listed failure code shows its own text or message box.
 */
using UnityEngine;
using UnityNetwork;

public class XCStrengthenEquip : MessageStruct
{
    public XCStrengthenEquip()
    {

    }

    public int m_Result;
    public int m_Pos;
    public ulong m_EquipID;
    public int m_Level;
    /// <summary>
    /// A value above 0 means the item is worn by that role; 0 means it is in the bag and is found
    /// by m_EquipID.
    /// </summary>
    public uint m_ObjID;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        ReadInt(bytes, headerOffset, ref m_Result, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref m_Pos, out size);
        headerOffset += size;

        ReadUlong(bytes, headerOffset, ref m_EquipID, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref m_Level, out size);
        headerOffset += size;

        ReadUint(bytes, headerOffset, ref m_ObjID, out size);
        headerOffset += size;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (m_Result == 0)
        {
            ClientDefine.S_Item strengItem = null;
            // The object id picks the lookup: worn items by slot position, bag items by guid.
            if (m_ObjID > 0)
            {
                ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByObjID((int)m_ObjID);
                if (role != null)
                {
                    // Worn items are keyed by slot position in the role's item map.
                    strengItem = role.m_ItemMap[m_Pos];

                    if (strengItem != null)
                    {
                        strengItem.m_equip.m_level = m_Level;
                    }
                }
            }
            else
            {
                // Bag equipment is searched linearly by guid, and the search stops at the first
                // match.
                ClientDefine.S_ItemsType _Items = ClientDataManager.CurrNewPlayerData.m_sItemMap[(int)(ClientDefine.E_ItemType.E_IT_EQUIP)];
                foreach (ClientDefine.S_Item item in _Items.m_itemMapType.Values)
                {
                    if (item.m_itemGuid == m_EquipID)
                    {
                        strengItem = item;
                        item.m_equip.m_level = m_Level;
                        break;
                    }
                }
            }

            // The role window refresh runs only when the equipment panel is closed or was not
            // opened from the bag; the bag case is handled below.
            if (RoleInfo.Active != null && (EquipP.Active == null || !EquipP.Active.IsBagClick))
            {
                RoleInfo.Active.UpdateRoleData(false, true);
                if (strengItem != null && EquipP.Active != null)
                {
                    EquipP.Active.RefreshEquipInfo(strengItem, true);
                }
                RoleInfo.Active.CanShowRedPoint();
                RoleInfo.Active.EquipRedPoint();
            }

            // Opened from the bag, only the equipment panel is refreshed, with the item found
            // above.
            if (EquipP.Active != null && EquipP.Active.IsBagClick && strengItem != null)
            {
                EquipP.Active.RefreshEquipInfo(strengItem, true);
            }

            if (UIMainCity.Active)
            {
                UIMainCity.Active.CheckEquipStrengthenRed();
            }

			// Marks tutorial step 602 as done on every successful strengthening.
			TutorialManager.finishStep(602, true);
        }
        else if (m_Result == (int)MjlmStrengthResult.E_MJLM_STRENGTH_RESULT_MONEY_NOT_SUFFICIENT)
        {
            TextLabel.Active.getTextLabel("26851");
            UnityEngine.Debug.Log("E_MJLM_STRENGTH_RESULT_FAILED");
        }
        else if (m_Result == (int)MjlmStrengthResult.E_MJLM_STRENGTH_RESULT_GOLD_NOT_SUFFICIENT)
        {
            // Lack of gold opens a buy-gold message box instead of a plain text label.
            MsgBox.Active.getMsgBox("1000013", MsgBox.MsgBoxType.BuyGold);
        }
        else if (m_Result == (int)MjlmStrengthResult.E_MJLM_STRENGTH_RESULT_LEVEL)
        {
            TextLabel.Active.getTextLabel("26853");
            UnityEngine.Debug.Log("E_MJLM_STRENGTH_RESULT_LEVEL");
        }
        else if (m_Result == (int)MjlmStrengthResult.E_MJLM_STRENGTH_RESULT_TEAMLEVEL)
        {
            TextLabel.Active.getTextLabel("26854");
            UnityEngine.Debug.Log("E_MJLM_STRENGTH_RESULT_TEAMLEVEL");
        }
    }

    public static MessageStruct Clone()
    {
        return new XCStrengthenEquip();
    }
}
