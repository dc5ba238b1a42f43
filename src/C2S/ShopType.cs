namespace C2S
{
    /// <summary>
    /// Shop ids sent in CXMjlmShopInfo.m_ShopType (SecretShop.m_ShopType).
    /// </summary>
    public enum ShopType
    {
        BASE_SHOP = 0,
        ARENA = 1,
        DIAMOND = 3,
        MICROELEMENT = 4,
        HERO_SHOP = 5,
    }
}
