/// <summary>
/// One row of the equipment table: base, extra and enchant attributes of a piece of gear.
/// </summary>
public class EquipData
{
    public int    m_ID;
    public int    m_Name;
    public string m_Icon;
    public int    m_Type;
    public string m_Prefab;
    public int    m_Part;
    public int    m_LevelLimited;
    public int    m_BaseAttrType;
    public int    m_BaseAttrValue;
    public int    m_BaseAttrGrowup;
    /// <summary>
    /// Three extra-attribute slots follow, each a type, a base value and a growth value that share
    /// the slot's number.
    /// </summary>
    public int    m_ExAttrType1;
    public int    m_ExAttrValue1;
    public int    m_ExAttrGrowth1;
    public int    m_ExAttrType2;
    public int    m_ExAttrValue2;
    public int    m_ExAttrGrowth2;
    public int    m_ExAttrType3;
    public int    m_ExAttrValue3;
    public int    m_ExAttrGrowth3;
    /// <summary>
    /// The three enchant slots have a type and a value but no growth field.
    /// </summary>
    public int    m_EnchantAttrType1;
    public int    m_EnchantAttrValue1;
    public int    m_EnchantAttrType2;
    public int    m_EnchantAttrValue2;
    public int    m_EnchantAttrType3;
    public int    m_EnchantAttrValue3;
    public int    m_SpecialAttrId;
    public int    m_FormulaID;
    public int    m_ItemID;
    public int    m_SuitID;
}
