/// <summary>
/// One row of the strengthen table: the gold and materials for one level.
/// </summary>
public class StrengthenData
{
    public int m_Level;
    public int m_GoldCost;
    public int m_BaseID1;
    public int m_BaseNum1;
    public int m_BaseID2;
    public int m_BaseNum2;
    public int m_BigSwordID;
    public int m_BigSwordNum;
    public int m_SwordShieldID;
    public int m_SwordShieldNum;
    public int m_BowID;
    public int m_BowNum;
    public int m_StaffID;
    public int m_StaffNum;
}
