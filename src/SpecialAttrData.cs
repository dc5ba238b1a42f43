/// <summary>
/// One row of the special attribute table.
/// </summary>
public class SpecialAttrData
{
    public int m_ID;
    public int m_FightValue;
    public int m_SkillID;
}
