/// <summary>
/// EquipData.m_Part: 1 to 4 weapons, then the armour parts.
/// </summary>
public static class ENUM_ITEMPART
{
    public const int ITEMPART_WEAPON = 1;
    public const int ITEMPART_WEAPONFOUR = 4;
    public const int ITEMPART_HAT = 5;
    public const int ITEMPART_COAT = 6;
    public const int ITEMPART_SHOES = 7;
    public const int ITEMPART_RING = 8;
    public const int ITEMPART_NECKLACE = 9;
}
