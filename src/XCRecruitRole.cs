/*
 * Handles the reply to recruiting a hero. Recv reads a result code and the hero's table ID, and on
 * success decodes the role with XCRoleList.readRole, adds it to the player's role list and updates
 * the recruit screen. Result 4 and every other non-zero code go to separate failure calls on that
 * screen. Execute then asks the screen whether to show a new-weapon-type prompt, whatever the
 * result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCRecruitRole : MessageStruct
{
    List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
    List<short> skillLevelList = new List<short>();

    public XCRecruitRole()
    {
        ;
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint outsize = 0u;

        int _result = 0;
        ReadInt(bytes, pos, ref _result, out outsize);
        pos += outsize;

        int _tableID = 0;
        ReadInt(bytes, pos, ref _tableID, out outsize);
        pos += outsize;
        if (_result == 0)
        {
            // A hero already owned stops processing here, before the role bytes are decoded.
            if (null != ClientDataManager.CurrNewPlayerData.GetRoleByTableID(_tableID))
                return;

            ClientDefine.S_Role _role = XCRoleList.readRole(this, bytes, pos, out outsize);
            if (_role == null)
            {
                // A role that decodes to null is logged with the account prefix and table ID and
                // never added.
                Debug.LogError(string.Format("{0} recv null RecruitRole : {1}", ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount, _tableID));
                return;
            }

            if (UIRecruit.Active)
            {
                // Runs while roleList does not yet hold the new role.
                UIRecruit.Active.RefreshOneData(false, _tableID, _role);
            }

            roleList.Add(_role);
            if (UIRecruit.Active)
                UIRecruit.Active.OnRecruitRole(_tableID);

            // Counts filled positions in the current formation. Having 1 to 4 heroes outside the
            // tutorial sets m_HasRecruitNewRole, so 0 heroes, or 5 or more, leaves it unset.
            int heroNum = 0;
            foreach (S_Role _unit in ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap.Values)
            {
                if (_unit != null)
                    heroNum++;
            }
            if (heroNum >= 1 && heroNum < 5 && !TutorialManager.isActive)
            {
                ClientDataManager.CurrNewPlayerData.m_HasRecruitNewRole = true;
            }            
        }
        else if (_result == 4)
        {
            if (UIRecruit.Active)
                UIRecruit.Active.RecruiteHeroFail(_tableID);
        }
        else
        {
            if (UIRecruit.Active)
                UIRecruit.Active.RecruiteHeroLimited(_tableID);
        }
        Debug.Log("XCRecruitRole message");
    }

 

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (UIRecruit.Active != null)
        {
            UIRecruit.Active.checkShouldShowNewWeaponTypePrompt();
        }
    }

    public static MessageStruct Clone()
    {
        return new XCRecruitRole();
    }
}
