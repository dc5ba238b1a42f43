/*
 * Handles the reply to wearing or taking off equipment. Recv reads the result, the operation, the
 * slot position, the role object id, the equipment guid and the new position. It then removes the
 * item at that slot from the role when the equipment panel is open and the action is not a wear.
 * On success Execute may reload the formation for non-ring parts, finishes two tutorial steps and
 * refreshes the views that are open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCWearEquip : MessageStruct
{
    public XCWearEquip()
    {

    }

    public int m_Result;
    /// <summary>
    /// Compared with E_EOT_TAKEDOWN to tell a take-off from other operations.
    /// </summary>
    public short m_Opt;
    /**
     * 当英雄身上的该部位存在道具，当前参数为该部位上的道具位置，否则，值为-1
     */
    public int m_pos;
    public uint m_ObjID;
    public ulong m_EquipID;
    public int m_NewPos;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        ReadInt(bytes, headerOffset, ref m_Result, out size);
        headerOffset += size;

        ReadShort(bytes, headerOffset, ref m_Opt, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref m_pos, out size);
        headerOffset += size;

        ReadUint(bytes, headerOffset, ref m_ObjID, out size);
        headerOffset += size;

        ReadUlong(bytes, headerOffset, ref m_EquipID, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref m_NewPos, out size);
        headerOffset += size;

        // The slot entry is removed during parsing, and only while the equipment panel is open, so
        // with the panel closed the role's item map is left alone.
        if (EquipP.Active != null)
        {
            // Removal happens when the panel reports a non-wear action or the operation is a
            // take-off; ContainsKey guards against a slot that is already empty.
            if (EquipP.Active.IsNotWearEquip || m_Opt == (short)(ClientDefine.E_EquipOPType.E_EOT_TAKEDOWN))
            {
                ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByObjID((int)m_ObjID);
                if (role.m_ItemMap.ContainsKey(m_pos))
                {
                    role.m_ItemMap.Remove(m_pos);
                }
            }
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (m_Result == 0)
        {
            // The equipment is looked up by guid in the player's equip map to decide whether its
            // part needs a reload.
            ClientDefine.S_Equip equip = ClientDataManager.CurrNewPlayerData.m_sEquipMap[m_EquipID];
            // Parts ordered before E_EP_RING trigger a preload of the current formation; rings and
            // anything ordered after them do not.
            if (equip != null && (ClientDefine.E_EquipPart)(equip.m_data.m_Part) < ClientDefine.E_EquipPart.E_EP_RING)
            {
                Debug.Log("change weapon");
                Preloader.preloadCurrentFormation();
            }

            // Both tutorial steps are marked done on every success.
            TutorialManager.finishStep(502, true);
            TutorialManager.finishStep(803, true);
            if (RoleInfo.Active != null)
            {
                RoleInfo.Active.UpdateData();
            }

            if (Formation.Active != null)
            {
                Formation.Active.UpdateData();
            }

            if (MainCityScene.Active != null)
            {
                MainCityScene.Active.RefreshMainActorWeapon();
            }

            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckEquipRed();
                UIMainCity.Active.CheckEquipStrengthenRed();
            }
        }
        else if (m_Result == (int)MjlmWearResult.E_MJLM_WEAR_RESULT_FAILED)
        {
            // Failures look up their text through Global.GetErrorString, unlike the other
            // handlers, which call getTextLabel.
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28237"));
            UnityEngine.Debug.Log("E_MJLM_WEAR_RESULT_FAILED");
        }
        else if (m_Result == (int)MjlmWearResult.E_MJLM_WEAR_RESULT_LEVEL_LESS)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28238"));
        }
    }

    public static MessageStruct Clone()
    {
        return new XCWearEquip();
    }
}
