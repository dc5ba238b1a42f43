namespace GameData
{
    /// <summary>
    /// ItemData.m_Quality: 1 white to 5 orange (gold) and 6 red.
    /// </summary>
    public static class ITEM_QUALITY
    {
        public const int ITEM_QUALITY_WHITE = 1;
        public const int ITEM_QUALITY_GOLD = 5;
    }
}
