/*
 * Field-only container holding an item and count, a cost item and count, and two limits.
 */
using System;
using UnityEngine;
	
public class GuildStoreData
{
	public int		m_ID;	
	public String m_Note;
	public int		m_ItemID;	
	public int		m_Number;	
	public int		m_Type;	
	public int		m_CostItemID;	
	public int		m_CostItemNum;	
	public int		m_LevelLimit;	
	public int		m_TimesLimit;	
};
