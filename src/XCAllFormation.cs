/*
 * Decodes a server message carrying the role IDs of every formation and rebuilds the player's
 * shared formation list from it. It then refreshes the preloader and any open formation or role
 * screens. Recv reads the whole flat block of IDs before clearing the list, then slices the block
 * into formations. Execute only delegates to Recv, and Clone supplies a fresh instance.
 */
using UnityEngine;
using UnityNetwork;
using System;
using System.Collections.Generic;

public class XCAllFormation : MessageStruct
{
    /// <summary>
    /// Bound to the list object current when this message is constructed; Recv clears and refills
    /// that same object in place, so other holders of it see the new formations.
    /// </summary>
    private List<ClientDefine.S_Formation> formationList = ClientDataManager.CurrNewPlayerData.m_sFormationList;

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curIndex = (UInt32)offset;
        UInt32 uProcSize = 0;

        List<int> formationRoleIDList = new List<int>();
        for (int n = 0; n < Global.MAX_ROLE_ALL_FORMATION; n++)
        {
            int tempValue = 0;
            ReadInt(bytes, curIndex, ref tempValue, out uProcSize);
            curIndex += uProcSize;

            formationRoleIDList.Add(tempValue);
        }

        formationList.Clear();
        for (int n = 0; (n < Global.MAX_ROLE_ALL_FORMATION / Global.MAX_ROLE_POS_FORMATION); n++)
        {
            ClientDefine.S_Formation formation = new ClientDefine.S_Formation();
            for (int i = 0; i < Global.CURR_ROLE_FORMATION; i++)
            {
                // Slots use a stride of MAX_ROLE_POS_FORMATION, but only CURR_ROLE_FORMATION of
                // them are filled; with a stride of 6 and 5 used, for example, formation 2 reads
                // indices 12 to 16 and skips 17.
                int formationRoleIndex = n * Global.MAX_ROLE_POS_FORMATION + i;
                int formationRoleID = formationRoleIDList[formationRoleIndex];
                ClientDefine.S_Role currRole = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(formationRoleID);
                formation.unitMap[i] = currRole;
            }
            formationList.Add(formation);
        }

        Preloader.preloadCurrentFormation(false);
        if (Formation.Active)
        {
            Formation.Active.ChooseFormation(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_currFormation);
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
        return new XCAllFormation();
    }
}
