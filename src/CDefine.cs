/// <summary>
/// Role attribute indices and damage types, as HeroData and S_Role.m_attrList number them.
/// </summary>
public class CDefine
{
    public enum ROLE_ATTR
    {
        ROLE_ATT_PHYSICAL_ARMOR = Actor.ActorAttribute.PHY_DEFENCE,
        ROLE_ATT_MAGIC_ARMOR = Actor.ActorAttribute.MAGIC_DEFENCE,
    }

    /// <summary>
    /// HeroData.m_WeaponType: heroes with weapon type 3 deal magic damage.
    /// </summary>
    public enum DAMAGE_TYPE
    {
        DAMAGE_TYPE_MAGIC = 3,
    }
}
