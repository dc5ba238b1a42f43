/// <summary>
/// Player currencies, as the item id that GetItem shows.
/// </summary>
public enum CONST_PLAYER_ATTR
{
    GOLD_P = 0,
}
