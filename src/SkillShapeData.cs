/// <summary>
/// One row of the skill shape table: the shape type, its offset and its size parameters.
/// </summary>
public class SkillShapeData
{
    public int   m_ID;
    public int   m_shapType;
    public float m_OffsetX;
    public float m_OffsetY;
    public float m_OffsetZ;
    public float m_Param1;
    public float m_Param2;
    public float m_Param3;
}
