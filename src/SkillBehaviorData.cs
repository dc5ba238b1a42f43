/// <summary>
/// One row of the skill behavior table: how targets are chosen and which effects are shown.
/// </summary>
public class SkillBehaviorData
{
    public int m_ID;
    public int m_TargetLayout;
    public int m_TargetSelectLogicType;
    public int m_ShapeId;
    public int m_TargetLimited;
    public int m_BehaviorParaId;
    public int m_SourceAniEffectId;
    public int m_TargetAniEffectId;
    public int m_ShapeAniEffectId;
    public int m_ForBoss;
    public int m_RaceSet;
}
