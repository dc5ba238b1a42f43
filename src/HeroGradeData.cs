/*
 * Field-only container holding six numbered item ID/count field pairs alongside two lists.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class HeroGradeData
{
	public int		m_HeroID;	
	public int		m_Grade;	
	public int		m_Levellimit;
	public int 	m_OpenSkillID;
	public int		m_LifeAdd;	
	public int		m_AttackAdd;	
	public int		m_PDefense;	
	public int		m_MDefense;	
	public int		m_NeedGold;
	public int		m_ItemID1;	
	public int		m_ItemNum1;	
	public int		m_ItemID2;	
	public int		m_ItemNum2;	
	public int		m_ItemID3;	
	public int		m_ItemNum3;	
	public int		m_ItemID4;	
	public int		m_ItemNum4;	
	public int		m_ItemID5;	
	public int		m_ItemNum5;	
	public int		m_ItemID6;	
	public int		m_ItemNum6;		
	/// <summary>
	/// Both lists start empty and are separate from the numbered fields above, and nothing here
	/// copies between them or keeps the two lists the same length.
	/// </summary>
	public List<int>		m_ItemID = new List<int>();		
	public List<int>		m_ItemNum= new List<int>();		
};
