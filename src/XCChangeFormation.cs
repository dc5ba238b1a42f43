/*
 * Applies a server update to a single formation. Recv reads a table ID, a formation index, and
 * then CURR_ROLE_FORMATION role IDs that replace that formation's slots in the shared list. It
 * then preloads the formation, completes tutorial step 302, and refreshes the main city team data
 * and red-dot checks plus any open formation or role screens.
 */
using UnityEngine;
using UnityNetwork;
using System;
using System.Collections.Generic;

public class XCChangeFormation : MessageStruct
{
    private List<ClientDefine.S_Formation> formationList = ClientDataManager.CurrNewPlayerData.m_sFormationList;

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curIndex = (UInt32)offset;
        UInt32 uProcSize = 0;

        int tableId = 0;
        ReadInt(bytes, curIndex, ref tableId, out uProcSize);
        curIndex += uProcSize;

        short index = 0;
        ReadShort(bytes, curIndex, ref index, out uProcSize);
        curIndex += uProcSize;

        // index must be a valid position in the already filled list; the entry is updated in
        // place, not replaced.
        ClientDefine.S_Formation type = formationList[index];
        for (int i = 0; i < Global.CURR_ROLE_FORMATION; i++)
        {
            int roleId = 0;
            ReadInt(bytes, curIndex, ref roleId, out uProcSize);
            curIndex += uProcSize;

            // Each ID is resolved through GetRoleByTableID, the same lookup the all-formation
            // message uses.
            ClientDefine.S_Role currRole = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(roleId);
            type.unitMap[i] = currRole;
        }

        Preloader.preloadCurrentFormation(false);

        TutorialManager.finishStep(302, true);

        if (UIMainCity.Active)
        {
            UIMainCity.Active.UpdateTeamData();
            UIMainCity.Active.CheckEquipRed();
            UIMainCity.Active.CheckEquipStrengthenRed();

            UIMainCity.Active.CheckTalentRed();
            UIMainCity.Active.CheckPromoteRed();
            UIMainCity.Active.CheckSkillRed();
        }

        if (Formation.Active)
        {
            Formation.Active.UpdateHeadIcon();
        }

        if (RoleInfo.Active)
        {
            RoleInfo.Active.UpdateRoleList();
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
    {
        return new XCChangeFormation();
    }
}
