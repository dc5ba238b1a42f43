/*
 * Field-only container holding an ID, a type, a string pool ID and ten numbered int pool group
 * IDs.
 */
using System;
using UnityEngine;
	
public class TowerEnemyGroupData
{
	public int		m_ID;	
	public int		m_Type;	
	/// <summary>
	/// Unlike the ten group IDs below, this field is a string.
	/// </summary>
	public String		m_MonsterPoolId;	
	public int		m_MonsterPoolGroupId1;	
	public int		m_MonsterPoolGroupId2;	
	public int		m_MonsterPoolGroupId3;	
	public int		m_MonsterPoolGroupId4;	
	public int		m_MonsterPoolGroupId5;	
	public int		m_MonsterPoolGroupId6;	
	public int		m_MonsterPoolGroupId7;	
	public int		m_MonsterPoolGroupId8;	
	public int		m_MonsterPoolGroupId9;	
	public int		m_MonsterPoolGroupId10;	
};
