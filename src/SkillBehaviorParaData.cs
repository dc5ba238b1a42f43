/// <summary>
/// One row of the skill behavior parameter table: a function id and its parameters as text.
/// </summary>
public class SkillBehaviorParaData
{
    public int    m_ID;
    public int    m_FunctionId;
    public string m_Param1;
    public string m_Param2;
    public string m_Param3;
    public string m_Param4;
    public string m_Param5;
    public string m_Param6;
    public string m_Param7;
    public string m_Param8;
    public string m_Param9;
    public string m_Param10;
    public string m_Param11;
    public int    m_Param12;
}
