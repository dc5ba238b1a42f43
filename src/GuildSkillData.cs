/*
 * Field-only container whose first field is m_GuildSkillID, not m_ID.
 */
using System;
using UnityEngine;
	
public class GuildSkillData
{
	public int		m_GuildSkillID;	
	public int		m_WeaponType;	
	public int		m_Name;	
	public int		m_Describe;	
	public int		m_LevelUpDescribe;	
	public String m_Icon;
	public int		m_NeedItemID;	
	public int		m_NeedItemNum;	
	public int		m_ItemAddition;	
	public int		m_AttributeType;	
	/// <summary>
	/// Base and addition are separate ints, and nothing here combines them or caps them at
	/// m_LevelMax.
	/// </summary>
	public int		m_AttributeBase;	
	public int		m_AttributeAddition;	
	public int		m_LevelMax;	
};
