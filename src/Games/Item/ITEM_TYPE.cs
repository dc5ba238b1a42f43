/*
 * Gives names to ItemData.m_Type values, taking equipment's value from ClientDefine.
 */
namespace Games.Item
{
    /// <summary>
    /// ItemData.m_Type.
    /// </summary>
    public enum ITEM_TYPE
    {
        ITEM_TYPE_EQUIPMENT = ClientDefine.ITEM_TYPE_EQUIP,
    }
}
