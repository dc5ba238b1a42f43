/*
 * Field-only container in which three Chance/DropID/DungeonID groups sit beside the chest count
 * bounds.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class DiscoveryData
{
	public int		m_ID;	
	public int		m_ChapterIDLimited;	
	public int		m_ChestMin;	
	public int		m_ChestMax;	
	public int		m_GoldBoxNumMin;	
	public int		m_GoldChance;	
	public int		m_GoldenBoxDropID;	
	public int		m_GoldenBoxDungeonID;	
	public int		m_SilverChance;	
	public int		m_SilverBoxDropID;	
	public int		m_SilverBoxDungeonID;	
	public int		m_CopperChance;	
	public int		m_CopperBoxDropID;	
	public int		m_CopperBoxDungeonID;	
	/// <summary>
	/// Created empty with the object, so readers can iterate it without a null check unless it is
	/// replaced.
	/// </summary>
	public List<int>		m_DropItemIDList = new List<int>();	
};
