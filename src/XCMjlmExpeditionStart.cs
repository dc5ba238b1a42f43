/*
 * Handles the reply to starting an expedition fight and fills Arena.enemyList with the opponent
 * lineup. Recv reads a result short, passes it through Global.XorInt16 and reads a role count. On
 * success it either parses that many roles from the payload or builds roles locally from the
 * selected opponent, depending on WarExpedition.opponentIsPlayer. Execute starts the fight only
 * after Recv reports success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmExpeditionStart : MessageStruct
{
    public Int16 Result;

    public SocialDelegation.SocialDelegateResult m_resultData = null;

    public XCMjlmExpeditionStart()
    {
    
    }


    public override void Recv(byte[] bytes, UInt32 offset)
    {
		
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		
		
		ReadShort(bytes, curPos, ref Result, out dataSize);
		curPos += dataSize;
		
		// All result checks below compare against this transformed value, not the raw short.
		Result = Global.XorInt16(Result, true);
		
        // count is always read, but it drives the loop only on the payload path; the local path
        // uses the length of the opponent's role list.
        int count = 0;
        ReadInt(bytes, curPos, ref count, out dataSize);
        curPos += dataSize;
        if (Result == 0)
        {
			Arena.enemyList.Clear();
			if(WarExpedition.opponentIsPlayer != 1)
			{
				for (int i = 0; i < count; ++i)
				{
					// Roles that are null or have table id 0 are kept as null entries, so list
					// positions stay aligned with lineup slots.
					ClientDefine.S_Role tempRole=XCRoleList.readRole(this, bytes,curPos, out dataSize,null,true);
					curPos += dataSize;
					if(tempRole != null && tempRole.m_tableID != 0)
					{
						Arena.enemyList.Add(tempRole);
					}else{
						Arena.enemyList.Add(null);
					}
				}
			}
			else
			{
				// Roles come from WarExpedition data already held by the client, indexed by
				// currentOpponentIndex, and are built with CreateNewRole from table id and level.
				List<WarExpedition.WarExpeditionRole> Roles = WarExpedition.Active.m_CurrentPlayerList[WarExpedition.currentOpponentIndex].m_nRole;
				for (int i = 0; i < Roles.Count; ++i)
				{
					WarExpedition.WarExpeditionRole role = Roles[i];
					if(role.m_nTableID == 0)
					{
						Arena.enemyList.Add(null);
					}else{
						ClientDefine.S_Role tempRole = ClientDataManager.CurrNewPlayerData.CreateNewRole(role.m_nTableID, role.m_nLevel, false);
						Arena.enemyList.Add(tempRole);
					}
				}
			}

			// Opponent attribute bonuses are read only on the payload path, starting right after
			// the last role.
			if(WarExpedition.opponentIsPlayer != 1)
			{
				XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList(this, bytes, curPos, dataSize);
			}
        }
		else if (Result == 1)
        {
            TextLabel.Active.getTextLabel ("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel ("28462");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel ("28463");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel ("28464");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel ("28465");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel ("28466");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel ("28467");
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {   
			// startFight relies on enemyList having been filled in Recv just before.
			WarExpedition.Active.startFight();
        }
    }

    public static MessageStruct Clone()
    {
		return new XCMjlmExpeditionStart ();
    }
}
