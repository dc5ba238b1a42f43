namespace MJLM
{
    /// <summary>
    /// HeroData.m_WeaponType of the ranged heroes: 3 staff (magic), 4 bow.
    /// </summary>
    public enum eWeaponType
    {
        Wand = 3,
        Bow = 4,
    }
}
