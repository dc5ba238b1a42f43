/*
 * Handles the server's reply to a role advance. It reads a result code, a hero table ID and a full
 * role record. On success it merges that role into the player's role list and refreshes whichever
 * promote, main city and role info panels are open. Codes 1 to 5 show a text label or a buy-gold
 * message box instead.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;

public class XCMjlmAdvanceRole : UnityNetwork.MessageStruct
{
    public int Result;
    public int m_HeroTableID;
    /// <summary>
    /// Holds the list taken from the current player data when this message object is built, so a
    /// role appended below goes into that same list object.
    /// </summary>
    private List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

    public XCMjlmAdvanceRole() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        // Each Read call reports the bytes it consumed in MoveStep, and the offset is advanced
        // after every read so that fields are taken in wire order.
        uint uiOffSet = offset;
        uint MoveStep = 0;
        this.ReadInt(bytes, uiOffSet, ref Result, out MoveStep);
        uiOffSet += MoveStep;
        this.ReadInt(bytes, uiOffSet, ref m_HeroTableID, out MoveStep);
        uiOffSet += MoveStep;

        // The role record is read whatever the result code is, but it is only used when Result is
        // 0.
        S_Role role = XCRoleList.readRole(this, bytes, uiOffSet, out MoveStep, null, false);
        if (Result == 0)
        {
            // A role with the same table ID is updated field by field rather than replaced, so any
            // other code holding that S_Role object sees the new values.
            S_Role t = ClientDataManager.CurrNewPlayerData.GetRoleByTableID((int)role.m_tableID);
            if (t != null)
            {
                t.m_objID = role.m_objID;
                t.m_tableID = role.m_tableID;
                t.m_status = role.m_status;
                t.m_evolutionStage = role.m_evolutionStage;
                t.m_level = role.m_level;
                t.m_exp = role.m_exp;
                t.m_battlePos = role.m_battlePos;
                t.m_weaponID = role.m_weaponID;
                t.m_helmetID = role.m_helmetID;
                t.m_armorID = role.m_armorID;
                t.m_bootsID = role.m_bootsID;
                t.m_ringID = role.m_ringID;
                t.m_necklaceID = role.m_necklaceID;
                t.m_fightValue = role.m_fightValue;
                t.m_trainLevel = role.m_trainLevel;
                t.m_attrList = role.m_attrList;
                t.m_mainSkillData = role.m_mainSkillData;
                t.m_skillDataList = role.m_skillDataList;
                t.m_nAdvanceLevel = role.m_nAdvanceLevel;
            }
            else
            {
                // If no role with this table ID exists yet, the parsed role object itself is
                // appended.
                roleList.Add(role);
            }

            // Each panel is touched only when its Active instance exists, so a closed panel is
            // simply skipped.
            if (Promote.Active != null)
            {
                Promote.Active.ShowPromoteSuccess();
            }
            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckPromoteRed();
                UIMainCity.Active.UpdateTeamData();
            }
            if (RoleInfo.Active != null)
            {
                RoleInfo.Active.CheckSkillRed(t);
                RoleInfo.Active.CanShowRedPoint();
            }
        }
        else if (Result == 1)
        {
            // Failure codes 1 to 4 map to text labels 27411 to 27414 in order. Any code above 5
            // shows nothing.
            TextLabel.Active.getTextLabel("27411");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27412");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27413");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27414");
        }
        else if (Result == 5)
        {
           // Result 5 opens a message box of the BuyGold type rather than a text label.
           MsgBox.Active.getMsgBox("1000013", MsgBox.MsgBoxType.BuyGold);
        }

        Debug.Log("XCMjlmAdvanceRole message");
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmAdvanceRole();
    }
}
