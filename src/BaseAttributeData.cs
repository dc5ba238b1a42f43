/*
 * Serializable bundle of unit attribute values: asset names, default equipment ids, base stats
 * paired with float growth factors, and other integer settings. It has no methods or constructor,
 * so any field left unset keeps its default of zero or null.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
using uLink;
using UnityEngine;

/// <summary>
/// This attribute lets serializers that honour it, such as Unity's, include the class; its public
/// fields are what gets stored.
/// </summary>
[Serializable]
public class BaseAttributeData
{
	public int m_ID;

	public string m_Prefab;

	/// <summary>
	/// Held as an integer, unlike the string fields m_Prefab and m_HeadIcon.
	/// </summary>
	public int m_Name;

	public int m_Desc;

	public string m_HeadIcon;

	public float m_AttackRange;

	public float m_PublicCD;

	public int m_HurtThreshold;

	public int m_WeaponType;

	public int m_RaceMark;

	public int m_BossMark;

	public int m_DefaultWeapon;

	public int m_DefaultHelmet;

	public int m_DefaultArmor;

	public int m_DefaultCaliga;

	public int m_DefaultRing;

	public int m_DefaultNecklace;

	/// <summary>
	/// ObscuredInt keeps its value encrypted in memory and converts implicitly to and from int, so
	/// code reads and writes it like a plain int.
	/// </summary>
	public ObscuredInt m_SkillGroup;

	public int m_SkillSequence;

	public int m_Health;

	public int m_Armor;

	public int m_PhysicalAttack;

	public int m_MagicAttack;

	public int m_PhysicalDefense;

	public int m_MagicDefense;

	public int m_Crit;

	public int m_Tenacity;

	public float m_HealthGrowth;

	public float m_ArmorGrowth;

	public float m_PhysicalAttackGrowth;

	public float m_MagicAttackGrowth;

	public float m_PhysicalDefenseGrowth;

	public float m_MagicDefenseGrowth;

	public int m_PhysicalAttackDeepen;

	public int m_PhysicalDefenseDeepen;

	public int m_MagicAttackDeepen;

	public int m_MagicDefenseDeepen;

	public int m_CritDamage;

	public int m_EnergySpeed;

	public int m_SkillDamage;

	public float m_Scale;

	public int m_AutoSkill;

	public int m_HideWeaponWhenDie;

	public int m_Quality;
}
