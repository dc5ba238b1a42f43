/// <summary>
/// One row of the rune table.
/// </summary>
public class RuneData
{
    public int m_ID;
    public int m_Part;
    public int m_LevelLimited;
    public int m_Unique;
    public int m_SpecialAttrID;
    public int m_FormularID;
    public int m_ItemID;
}
