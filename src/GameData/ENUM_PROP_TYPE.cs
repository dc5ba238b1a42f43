namespace GameData
{
    /// <summary>
    /// ItemData.m_Type of equipment.
    /// </summary>
    public static class ENUM_PROP_TYPE
    {
        public const int ENUM_PROP_TYPE_WEAPON = ClientDefine.ITEM_TYPE_EQUIP;
    }
}
