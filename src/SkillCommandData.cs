/// <summary>
/// One row of the skill command table: the action and event ids of each phase of a skill.
/// </summary>
public class SkillCommandData
{
    public int   m_ID;
    public int   m_ReadyActionID;
    public int   m_ReadySkillEventID;
    public int   m_SpellActionID;
    public int   m_SpellSkillEventID;
    public int   m_EndActionID;
    public int   m_EndSkillEventID;
    public int   m_ExecuteTime;
    public int   m_TargetDeadIfStop;
    public int   m_LinkCommand;
    public float m_SceneBlack;
    public float m_BlackTime;
    public float m_FreezeTime;
}
