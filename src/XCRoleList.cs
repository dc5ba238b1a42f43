/*
 * Decodes role records from server messages. readRole parses one role from a byte offset,
 * optionally decoding every field with XOR, attaches its table row, computes its activated talent
 * and hands skill levels to the player data. For a role with no table entry it returns null while
 * still reporting how many bytes it consumed. Recv reads a role count, rebuilds the player's
 * shared role list from that many records and refreshes the main city views. XCRole and
 * XCRecruitRole also call readRole, so its field order is the one wire layout for a role.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;
using static ClientDefine;
using CodeStage.AntiCheat.ObscuredTypes;

public class XCRoleList : MessageStruct
{
    /// <summary>
    /// Shared with the player data, because Recv clears and refills this same list.
    /// </summary>
    List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
    List<short> skillLevelList = new List<short>();

    public XCRoleList()
    {      
    }

    /// <summary>
    /// reader supplies the primitive reads, and beginSize is the start offset. localScopeOutsize
    /// returns the bytes consumed, roleToModify is filled in place instead of a new S_Role when
    /// given, and isXor turns on decoding of each field.
    /// </summary>
    public static S_Role readRole(MessageStruct reader, byte[] bytes, uint beginSize, out uint localScopeOutsize, S_Role roleToModify = null, bool isXor = false)
    {
        uint pos = beginSize;
        uint outsize = 0u;
        List<short> skillLevelList = new List<short>();

        S_Role Role = roleToModify ?? new S_Role();

        uint tmpVal = 0;
        // The object ID is XORed directly with Xorkey4 here, while every later field goes through
        // the Global Xor helpers with the isXor flag.
        reader.ReadUint(bytes, pos, ref tmpVal, out outsize);
        if (isXor)
        {
          tmpVal = tmpVal ^ (uint)ClientDataManager.Xorkey4;
        }
        Role.m_objID = tmpVal;
        pos += outsize;

        int tmpIntVal = 0;
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal,isXor);
        Role.m_tableID = tmpIntVal;
        pos += outsize;

        // tmpShortVal and tmpIntVal are reused for many fields; each read overwrites them before
        // the value is stored, so the order of the reads is the wire order.
        short tmpShortVal = 0;
        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_status = tmpShortVal;
        pos += outsize;
        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_evolutionStage = tmpShortVal;
        pos += outsize;
        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_level = tmpShortVal;
        pos += outsize;

        ulong tmpULongVal = 0;
        reader.ReadUlong(bytes, pos, ref tmpULongVal, out outsize);
        tmpULongVal = Global.XorUInt64(tmpULongVal, isXor);
        Role.m_exp = tmpULongVal;
        pos += outsize;

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_battlePos = tmpShortVal;
        pos += outsize;
        //装备ID
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_weaponID = tmpIntVal;
        pos += outsize;
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_helmetID = tmpIntVal;
        pos += outsize;
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_armorID = tmpIntVal;
        pos += outsize;
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_bootsID = tmpIntVal;
        pos += outsize;
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_ringID = tmpIntVal;
        pos += outsize;
        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_necklaceID = tmpIntVal;
        pos += outsize;
        //技能数
        short SkillStage = 0;
        // SkillStage is not stored on the role; it is only passed to ReadSkillLevel at the end.
        reader.ReadShort(bytes, pos, ref SkillStage, out outsize);
        SkillStage = Global.XorInt16(SkillStage, isXor);
        pos += outsize;


        // 角色技能信息
        skillLevelList.Clear();

        // Always reads MAX_ROLE_SKILL_NUM levels whatever SkillStage says, so the record length
        // does not depend on the skill count.
        for (int i = 0; i < ClientDefine.MAX_ROLE_SKILL_NUM; ++i)
        {
            // 角色技能等级
            short skillLevel = 0;
            reader.ReadShort(bytes, pos, ref skillLevel, out outsize);
            pos += outsize;
            skillLevel = Global.XorInt16(skillLevel, isXor);
            skillLevelList.Add(skillLevel);
        }
        // 角色属性
        Role.m_attrList.Clear();
        // The list was cleared first, so a reused roleToModify ends with exactly MAX_ROLE_ATTR_NUM
        // attribute values.
        for (int i = 0; i < ClientDefine.MAX_ROLE_ATTR_NUM; ++i)
        {
            int attrVal = 0;
            reader.ReadInt(bytes, pos, ref attrVal, out outsize);
            pos += outsize;
            attrVal = Global.XorInt32(attrVal, isXor);
            Role.m_attrList.Add(attrVal);
        }

        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_fightValue = tmpIntVal;
        pos += outsize;

        // 训练等级
        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_trainLevel = tmpShortVal;
        pos += outsize;

        reader.ReadInt(bytes, pos, ref tmpIntVal, out outsize);
        tmpIntVal = Global.XorInt32(tmpIntVal, isXor);
        Role.m_nAdvanceLevel = tmpIntVal;
        pos += outsize;

        // The table row is looked up partway through parsing. A missing row does not stop the
        // reads; it only marks the role as invalid at the end.
        Role.m_data = DataTables.GetBaseAttributeData((int)Role.m_tableID);

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_nTalentHPLevel = tmpShortVal;
        pos += outsize;

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_nTalentGJLevel = tmpShortVal;
        pos += outsize;
        
        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal =Global.XorInt16(tmpShortVal,isXor);
        Role.m_nTalentWLFYLevel = tmpShortVal;
        pos += outsize;

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal =Global.XorInt16(tmpShortVal,isXor);
        Role.m_nTalentMFFYLevel = tmpShortVal;
        pos += outsize;

        // Needs all four talent levels, so it comes after their reads and before the four talent
        // counts.
        Role.m_ActivatedTalentID = Global.GetTalentID((int)Role.m_tableID, Role.m_nTalentHPLevel, Role.m_nTalentGJLevel, Role.m_nTalentWLFYLevel, Role.m_nTalentMFFYLevel);

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_nTalentHPNum = tmpShortVal;
        pos += outsize;

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_nTalentGJNum = tmpShortVal;
        pos += outsize;

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_nTalentWLFYNum = tmpShortVal;
        pos += outsize;

        reader.ReadShort(bytes, pos, ref tmpShortVal, out outsize);
        tmpShortVal = Global.XorInt16(tmpShortVal, isXor);
        Role.m_nTalentMFFYNum = tmpShortVal;
        pos += outsize;

        // A table ID of 0 or no table row yields null, but localScopeOutsize is still set to the
        // full record length so a caller reading a list can skip to the next record. Fields
        // already written to roleToModify stay written.
        int id = Role.m_tableID;
        if (id == 0 || Role.m_data == null)
        {
            localScopeOutsize = pos - beginSize;
            return null;
        }

        // 技能分配
        ClientDataManager.CurrNewPlayerData.ReadSkillLevel( Role, SkillStage, skillLevelList );

        localScopeOutsize = pos - beginSize;
        return Role;
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint outsize = 0u;

        int nRoleNum = 0;
        ReadInt(bytes, pos, ref nRoleNum, out outsize);
        pos += outsize;

        // Cleared before parsing, so a count of 0 or less leaves the player with no roles.
        roleList.Clear();

        for (int i = 0; i < nRoleNum; ++i)
        {
            ClientDefine.S_Role _role = readRole(this, bytes, pos, out outsize);
            // pos advances by the reported size even when the role is null, which keeps later
            // records aligned.
            pos += outsize;
            if (_role != null)
            {
                roleList.Add(_role);
            }
            else
            {
                Debug.LogError(ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount + " recv null role !!!");
            }

        }

        // The main city views refresh once, after the whole list is rebuilt.
        if(UIMainCity.Active)
		{
			UIMainCity.Active.UpdateTeamData();
		}
        if (MainCityScene.Active)
            MainCityScene.Active.RefreshMainActor();
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    public static MessageStruct Clone()
    {
        return new XCRoleList();
    }
}
