/// <summary>
/// Equipment part ids whose material drops UIInstanceItemDrop lists; part n owns item ids n001 to n999.
/// </summary>
public enum MaterialType
{
    s_WeaponBegin = 1,
    s_ArmorBegin = 2,
    s_ShoesBegin = 3,
    s_ITEMBegin = 4,
    s_NeckaceBegin = 5,
    s_RingBegin = 6,
    s_BeltBegin = 7,
    s_EarringBegin = 8,
    s_AmuletBegin = 9,
}
