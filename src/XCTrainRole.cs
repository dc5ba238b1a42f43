/*
 * Handles the reply to a role training request. Recv reads the result and the level before
 * training. On success it parses the role with XCRoleList.readRole and merges it into the role
 * with the same table id, or adds it as new, then updates the recruit window. Result 4 reports a
 * training failure with the earlier level. Execute then always asks the recruit window to check
 * the new weapon type prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCTrainRole : MessageStruct
{
    public XCTrainRole()
    {

    }

    public int m_Result;

    /// <summary>
    /// Captured when the instance is created, so it refers to whatever list CurrNewPlayerData held
    /// at that moment.
    /// </summary>
    List<ClientDefine.S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
    List<short> skillLevelList = new List<short>();

    public override void Recv(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        // The result is kept in a local rather than in m_Result.
        int result = 0;
        ReadInt(bytes, headerOffset, ref result, out size);
        headerOffset += size;

        //训练前的等级，用于客户端显示。
        int preTrainLevel = 0;
        // Sent in both the success and failure cases so the UI can show the level before training.
        ReadInt(bytes, headerOffset, ref preTrainLevel, out size);
        headerOffset += size;

        if (result == 0)
        {
            // The role layout is parsed by the shared reader in XCRoleList, starting right after
            // the two ints above.
            ClientDefine.S_Role role = XCRoleList.readRole(this, bytes, headerOffset, out size);
            // Matched by table id, so the existing role object is updated in place and references
            // to it held elsewhere still see the new values.
            ClientDefine.S_Role roles = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(role.m_tableID);
            if (roles != null)
            {
                roles.m_objID = role.m_objID;
                roles.m_tableID = role.m_tableID;
                roles.m_status = role.m_status;
                roles.m_evolutionStage = role.m_evolutionStage;
                roles.m_level = role.m_level;
                roles.m_exp = role.m_exp;
                roles.m_battlePos = role.m_battlePos;
                roles.m_weaponID = role.m_weaponID;
                roles.m_helmetID = role.m_helmetID;
                roles.m_armorID = role.m_armorID;
                roles.m_bootsID = role.m_bootsID;
                roles.m_ringID = role.m_ringID;
                roles.m_necklaceID = role.m_necklaceID;
                roles.m_fightValue = role.m_fightValue;
                roles.m_trainLevel = role.m_trainLevel;
                // Attribute and skill collections are assigned by reference from the parsed role,
                // replacing the old ones as a whole rather than merging them.
                roles.m_attrList = role.m_attrList;
                roles.m_mainSkillData = role.m_mainSkillData;
                roles.m_skillDataList = role.m_skillDataList;
            }
            else
            {
                // A table id with no existing role means the parsed role is new and is appended to
                // the shared list.
                roleList.Add(role);
            }

            if (UIRecruit.Active)
            {
                // Passes the existing role object, not the parsed one, along with the level before
                // training.
                UIRecruit.Active.RefreshOneData(false, preTrainLevel, roles);
                UIRecruit.Active.UpdateRoleData(false);
                UIRecruit.Active.ShowTrainSuccess(roles);
            }
            Debug.Log("XCTrainRole message");
        }
        else if (result == 4)
        {
            if (UIRecruit.Active)
            {
                UIRecruit.Active.TrainHeroFail( preTrainLevel);
            }
        }
    }

    /// <summary>
    /// The weapon type prompt check runs after Recv whatever the result was.
    /// </summary>
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (UIRecruit.Active != null)
        {
            UIRecruit.Active.checkShouldShowNewWeaponTypePrompt( );
        }
    }

    public static MessageStruct Clone()
    {
        return new XCTrainRole();
    }
}
