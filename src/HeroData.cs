/*
 * Field-only container of ints, one list and four float stats.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class HeroData
{
	public int		m_ID;	
	public int		m_Default;	
	public int		m_Explain;	
	public int		m_ActiveItem;	
	public int		m_ActiveItemNum;	
	public int		m_TeamLvLimited;	
	public int		m_InstanceIDLimited;
	public int      m_VipLevelLimited;	
	public int 		m_ShowType;
	/// <summary>
	/// Starts empty with the object and is separate from m_ShowType, and nothing here links the
	/// two.
	/// </summary>
	public List<int>		m_ShowEnemyList = new List<int>();	
	public float		m_PhyAttack;	
	public float		m_MagicAttack;	
	public float		m_PhyDefence;	
	public float		m_MagicDefence;

};
