/*
 * Decodes the enemy team for a mine PvE fight and starts it. Recv reads result, position, a level
 * flag and a role count, then that many roles through XCRoleList.readRole, and passes the cursor
 * to XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList. It stores the roles in
 * Book_Mine.mineEnemies. Execute then opens the battle whatever result holds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityNetwork;


public class XCMineFight : MessageStruct
{
	enum Result
	{
		success,
		fail,
		lvl,
	}
	int  				result;
	int					positionIndex;
	public XCMineFight()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;
		
		
		ReadInt(bytes, outsize, ref result, out readsize);
		outsize += readsize;
		
		
		ReadInt(bytes, outsize, ref positionIndex, out readsize);
		outsize += readsize;
		
	    int lvlflag = 0;
		ReadInt(bytes, outsize, ref lvlflag, out readsize);
		outsize += readsize;
		int pl = 0;
		ReadInt(bytes, outsize, ref pl, out readsize);
		outsize += readsize;
		List<ClientDefine.S_Role> roles = new List<ClientDefine.S_Role>();	
        roles.Clear();
		for (int i = 0; i < pl; i ++)
		{
    		ClientDefine.S_Role role = XCRoleList.readRole(this, bytes, outsize, out readsize);
		    outsize += readsize;
            // An empty slot (null or table id 0) is kept as a null entry so list positions follow
            // wire order; with a nonzero flag, each filled slot is swapped for a role that
            // CreateNewRole builds from the same id and level.
            if (lvlflag == 0) // normal
            {
                if (role == null || role.m_tableID == 0)
                {
	                roles.Add(null);
                }
                else
                {
	                roles.Add(role);
                }
            }
            else // lvlflag != 0, use own role lvl
            {
                if (role == null || role.m_tableID == 0)
                {
	                roles.Add(null);
                }
                else
                {
	                ClientDefine.S_Role ownRole = ClientDataManager.CurrNewPlayerData.CreateNewRole(
	                        role.m_data.m_ID, (short)role.m_level, true);
	                roles.Add(ownRole);
                }
            }
		}
		
		XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList(this, bytes, outsize, readsize);

        Book_Mine.mineEnemies = roles;
	}

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
	    
		Book_Mine.Instance.gotoPVEBattle();
    }

    public static MessageStruct Clone()
	{
		
		return new XCMineFight();
	}

	
}
