/// <summary>
/// One row of the Skill table. m_preSkill is not read from the table: the AI marks the skills it
/// casts before the battle sequence.
/// </summary>
public class SkillData
{
    /// <summary>
    /// The values of m_ConditionType: what must hold before the AI casts the skill.
    /// </summary>
    public static class ConditionType
    {
        public const int NONE = 0;
        public const int MYSELF_HP_PER = 1;
        public const int MYSELF_HP_VALUE = 2;
        public const int TARGET_HP_PER = 3;
        public const int TARGET_HP_VALUE = 4;
        public const int NEAR_ENEMY_COUNT = 5;
        public const int ENEMY_INJURED_COUNT = 6;
    }

    public int    m_ID;
    public int    m_NameId;
    public int    m_Desc;
    public int    m_LevelUpDesc;
    public string m_IconName;
    public int    m_IsPassive;
    public int    m_CommandID;
    public int    m_PassiveType;
    public int    m_AIDataID;
    public float  m_CDTime;
    public int    m_CanBeBreak;
    public int    m_MPCost;
    public int    m_ConditionType;
    public string m_Operation;
    public int    m_OperationData;
    public float  m_MinDistance;
    public float  m_MaxDistance;
    public bool   m_preSkill;
}
