/// <summary>
/// One row of the skill event table: the behaviors run on hit and on activation.
/// </summary>
public class SkillEventData
{
    public int m_ID;
    public int m_HitBehaviorId;
    public int m_SkillActiveBehaviorId;
}
