/*
 * Applies a single role update from the server. Recv decodes one role with XCRoleList.readRole and
 * either merges it into the cached role with the same table ID or appends it as a new role. It
 * then refreshes the role info panel and the main city team view. A role that fails to decode is
 * dropped silently with no UI refresh.
 */
using System.Collections.Generic;
using static ClientDefine;
using UnityNetwork;

public class XCRole : MessageStruct
{
	List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
    List<short> skillLevelList = new List<short>();

	public XCRole()
	{
		
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint outsize = 0u;

        // Decodes with the default arguments, a fresh S_Role and no XOR. The byte count it reports
        // is not used, since only one role is read.
        ClientDefine.S_Role _role = XCRoleList.readRole(this, bytes, pos, out outsize);
        if (_role == null)
        {
            return;
        }
        ClientDefine.S_Role cachedRole = ClientDataManager.CurrNewPlayerData.GetRoleByTableID((int)_role.m_tableID);
        if (cachedRole != null)
        {
            // Copies fields one by one so the cached object's identity is kept for anything that
            // holds it.
            cachedRole.m_objID = _role.m_objID;
            // This field list must stay in step with what the role holds after decoding; any field
            // left out here keeps its old cached value.
            cachedRole.m_nAdvanceLevel = _role.m_nAdvanceLevel;
            cachedRole.m_data = _role.m_data;
            cachedRole.m_tableID = _role.m_tableID;
            cachedRole.m_status = _role.m_status;
            cachedRole.m_evolutionStage = _role.m_evolutionStage;
            cachedRole.m_level = _role.m_level;
            cachedRole.m_exp = _role.m_exp;
            cachedRole.m_battlePos = _role.m_battlePos;
            cachedRole.m_weaponID = _role.m_weaponID;
            cachedRole.m_helmetID = _role.m_helmetID;
            cachedRole.m_armorID = _role.m_armorID;
            cachedRole.m_bootsID = _role.m_bootsID;
            cachedRole.m_ringID = _role.m_ringID;
            cachedRole.m_necklaceID = _role.m_necklaceID;
            cachedRole.m_fightValue = _role.m_fightValue;
            cachedRole.m_trainLevel = _role.m_trainLevel;
            cachedRole.m_attrList = _role.m_attrList;
            cachedRole.m_mainSkillData = _role.m_mainSkillData;
            cachedRole.m_skillDataList = _role.m_skillDataList;

            cachedRole.m_nTalentHPLevel = _role.m_nTalentHPLevel;
            cachedRole.m_nTalentGJLevel = _role.m_nTalentGJLevel;
            cachedRole.m_nTalentWLFYLevel = _role.m_nTalentWLFYLevel;
            cachedRole.m_nTalentMFFYLevel = _role.m_nTalentMFFYLevel;
            cachedRole.m_ActivatedTalentID = _role.m_ActivatedTalentID;

            cachedRole.m_nTalentHPNum = _role.m_nTalentHPNum;
            cachedRole.m_nTalentGJNum = _role.m_nTalentGJNum;
            cachedRole.m_nTalentWLFYNum = _role.m_nTalentWLFYNum;
            cachedRole.m_nTalentMFFYNum = _role.m_nTalentMFFYNum;
        }
        else
        {
            // A role not yet cached is appended, so later messages for the same table ID take the
            // merge path.
            roleList.Add(_role);
        }
        // The UI refresh runs after both the merge and the append.
        if (RoleInfo.Active != null)
        {
            RoleInfo.Active.UpdateRoleData(false,false);
        }
		if(UIMainCity.Active)
		{
			UIMainCity.Active.UpdateTeamData();
		}
		UnityEngine.Debug.Log("XCRole message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
    }

    public static MessageStruct Clone()
	{
		return new XCRole();
	}
}
