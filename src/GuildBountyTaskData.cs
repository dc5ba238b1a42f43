/*
 * Field-only container in which m_Icon is the only text field, and m_Name and m_Describe are ints
 * starting at 0.
 */
using System;
using UnityEngine;
	
public class GuildBountyTaskData
{
	public int		m_ID;	
	public int		m_Name;	
	public int		m_Describe;	
	public int		m_Percent;	
	public int		m_Level;	
	public String m_Icon;
	public int		m_ItemNum1;
	public int		m_ItemID2;
	public int		m_ItemNum2;
	public int		m_ItemID3;
	public int		m_ItemNum3;
	public int		m_Type;	
	public int		m_DungeonID;

}
