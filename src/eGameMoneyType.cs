/// <summary>
/// Currencies by item id, numbered as SecretShop.ShopCostItemType.
/// </summary>
public enum eGameMoneyType
{
    Diamond = 1,
}
