/// <summary>
/// Item types and qualities as the item and equipment tables number them.
/// </summary>
public class SuperConstants
{
    public enum ITEMTYPE
    {
        ITEMTYPE_EQUIP = ClientDefine.ITEM_TYPE_EQUIP,
        ITEMTYPE_EQUIP_BOX = 6,
    }

    /// <summary>
    /// ItemData.m_Quality: 1 white to 5 orange (gold) and 6 red.
    /// </summary>
    public enum QUALITY
    {
        QUALITY_GOLD = 5,
    }
}
