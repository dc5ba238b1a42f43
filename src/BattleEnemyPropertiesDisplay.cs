/*
 * Fills a battle info panel for one target Actor with its name, level, damage type and physical
 * and magic resistance percentages. The text for each caption comes from localized string keys.
 * Each resistance is derived from one of the target's armor attributes and two damage coefficients
 * read from the current player data, then formatted as a percentage with one decimal.
 */
using System;
using static ClientDefine;
using System.Text;
using UnityEngine;


/// <summary>
/// 战斗中怪物属性显示信息
/// </summary>
public class BattleEnemyPropertiesDisplay : MonoBehaviour
{
    public UILabel ActorName, Level;
    public UILabel DmgType, DmgTypeValue;
    public UILabel PhysicalResist, PhysicalResistValue;
    public UILabel MagicResist, MagicResistValue;
    public BattleEnemyPropertiesDisplay()
    {
    }
    public void ShowPropertiesOfActor(Actor target)
    {
        float CoefficientPhysical = ClientDataManager.CurrNewPlayerData.DamageCoefficient3;
        float CoefficientMagic = ClientDataManager.CurrNewPlayerData.DamageCoefficient4;
        // The int cast truncates each armor attribute to a whole number before it is used in float
        // math.
        float equipDefCom = (int)target.m_roleData.m_attrList[(int)CDefine.ROLE_ATTR.ROLE_ATT_PHYSICAL_ARMOR];
        float equipMadcom = (int)target.m_roleData.m_attrList[(int)CDefine.ROLE_ATTR.ROLE_ATT_MAGIC_ARMOR];
        // Cut = armor * cP / (cM + armor * cP). With positive values it lies between 0 and 1:
        // armor 100, cP 1 and cM 300 give 100 / 400 = 0.25, which the P1 format shows as 25.0%.
        float PhysicalDamageCut = equipDefCom * CoefficientPhysical / (CoefficientMagic + equipDefCom * CoefficientPhysical);
        float MagicDamageCut = equipMadcom * CoefficientPhysical / (CoefficientMagic + equipMadcom * CoefficientPhysical);
        ActorName.text = Global.GetString(target.m_roleData.m_data.m_Name);
        Level.text = String.Format("Lv.{0}", target.m_roleData.m_level);
        DmgType.text = Global.GetErrorString("damage_type");
        // Only a weapon type equal to the magic damage type picks the spell text; any other value
        // shows physical.
        DmgTypeValue.text = Global.GetErrorString(target.m_roleData.m_data.m_WeaponType == (int)CDefine.DAMAGE_TYPE.DAMAGE_TYPE_MAGIC ? "damage_type_spell" : "damage_type_physical");
        PhysicalResist.text = Global.GetErrorString("property_physical_resist");
        PhysicalResistValue.text = String.Format("{0:P1}", PhysicalDamageCut);
        MagicResist.text = Global.GetErrorString("property_magic_resist");
        MagicResistValue.text = String.Format("{0:P1}", MagicDamageCut);
    }
}
