/// <summary>
/// One row of the formula table: what a combination produces, its cost and its materials.
/// </summary>
public class FormulaData
{
    public int m_ID;
    public int m_Default;
    public int m_Type;
    public int m_ProduceItemID;
    public int m_GoldCost;
    public int m_MaterialID1;
    public int m_MaterialNum1;
    public int m_MaterialID2;
    public int m_MaterialNum2;
    public int m_MaterialID3;
    public int m_MaterialNum3;
    public int m_MaterialID4;
    public int m_MaterialNum4;
    public int m_MaterialID5;
    public int m_MaterialNum5;
    public int m_MaterialID6;
    public int m_MaterialNum6;
    public int m_ItemID;
}
