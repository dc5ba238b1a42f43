/// <summary>
/// First and last worn-equipment slot keys of S_Role.m_ItemMap.
/// </summary>
public enum equipBelongRole
{
    eEquip_Weapon = 301,
    eEquip_Foot = 306,
}
