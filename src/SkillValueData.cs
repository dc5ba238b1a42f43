using System.Collections.Generic;

/// <summary>
/// One row of the skill level-up table: five base values and their per-level increments.
/// </summary>
public class SkillValueData
{
    public int       m_ID;
    public List<int> m_ValueList = new List<int>();
    public List<int> m_ValueUpList = new List<int>();
}
