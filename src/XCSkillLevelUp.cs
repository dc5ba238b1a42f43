/*
 * Handles the reply to a skill upgrade. Recv reads the result, the role's object id, the skill
 * group, the skill id and the new level. On success Execute finds the skill on the role, first as
 * its main skill and then in its skill list, sets the level and refreshes the skill and role
 * windows that are open. Every result also shows a text label whose key is built from the result
 * code.
 */
using UnityEngine;
using UnityNetwork;

public class XCSkillLevelUp : MessageStruct
{
    public XCSkillLevelUp()
    {

    }

    private int result;
    private uint ObjID;
    private int skillGroupID;
    private int skillID;
    private int level;

    /// <summary>
    /// Members take their default values 0 through 7 in declared order, so success is 0 and is
    /// compared against the raw int result.
    /// </summary>
    private enum Results
    {
        success,
        failed,
        skillpoint,
        role,
        level,
        roleLvl,
        teamLvl,

        max,
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        ReadInt(bytes, headerOffset, ref result, out size);
        headerOffset += size;

        ReadUint(bytes, headerOffset, ref ObjID, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref skillGroupID, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref skillID, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref level, out size);
        headerOffset += size;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (result == (int)(Results.success))
        {
            Debug.Log("upgrade skill succeeded, sgid: " + skillGroupID + " skillid: " + skillID);

            ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByObjID((int)ObjID);
            ClientDefine.S_Skill skill = null;

            // The main skill is checked first; only when it does not match is the skill list
            // searched by id.
            if (skillID == role.m_mainSkillData.m_data.m_ID)
            {
                skill = role.m_mainSkillData;
            }
            else
            {
                skill = role.m_skillDataList.Find(obj => obj.m_data.m_ID == skillID);
            }

            // If no skill matches, nothing is changed, but the UI refresh below still runs.
            if (skill != null)
            {
                // The level arrives as an int and is narrowed to short here.
                skill.m_level = (short)level;
            }

            if (RoleSkills.instance != null)
            {
                RoleSkills.instance.upgradeSuccess();
            }

            if (RoleInfo.Active)
            {
                RoleInfo.Active.CheckSkillRed(role);
                RoleInfo.Active.CanShowRedPoint();
            }
        }
        else
        {
            Debug.Log(string.Format("upgrade skill {0} failed, error no.: {1}", skillID, result));
        }
        // Runs for success and failure alike. The result is appended as text, so result 0 gives
        // key "26760" and result 2 gives "26762".
        TextLabel.Active.getTextLabel("2676" + result.ToString());
    }

    public static MessageStruct Clone()
    {
        return new XCSkillLevelUp();
    }
}
