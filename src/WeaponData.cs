/*
 * Field-only container of three ints and two strings.
 */
using System;
using UnityEngine;

public class WeaponData
{
	public int m_WeaponID;
	public int m_Name;
	public String m_Weapon_Icon;
	public int m_Weapon_Type;
	public String m_Weapon_Prefab;
};
