namespace CrossBowPacket
{
    /// <summary>
    /// Keys of NewPlayerData.m_sItemMap, the item's m_Type.
    /// </summary>
    public enum ItemBagType
    {
        Material = 1,
    }
}
