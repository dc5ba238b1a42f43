/// <summary>
/// One row of the item table.
/// </summary>
public class ItemData
{
    public int    m_ID;
    public int    m_Name;
    public int    m_Explain;
    public string m_Icon;
    public int    m_Quality;
    public int    m_Superposition;
    public int    m_Price;
    /// <summary>
    /// Compared with ITEM_TYPE values, such as ITEM_TYPE_EQUIPMENT for equipment.
    /// </summary>
    public int    m_Type;
    public int    m_ClassID;
    public int    m_ClassValue1;
    public int    m_ClassValue2;
    /// <summary>
    /// Four numbered pairs follow, where each GetTypeN goes with the GetMethodN of the same number.
    /// </summary>
    public int    m_GetType1;
    public int    m_GetMethod1;
    public int    m_GetType2;
    public int    m_GetMethod2;
    public int    m_GetType3;
    public int    m_GetMethod3;
    public int    m_GetType4;
    public int    m_GetMethod4;
    public int    m_Diamond;
    public int    m_EnchantExp;
}
