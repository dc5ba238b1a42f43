/*
 * Field-only container with five numbered equip IDs and three attribute type/value pairs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
	
public class SuitData
{
	public int		m_ID;	
	public int		m_SuitName;	
	public int		m_ComSetNumber;	
	public int		m_EquipID1;	
	public int		m_EquipID2;	
	public int		m_EquipID3;	
	public int		m_EquipID4;	
	public int		m_EquipID5;

	/// <summary>
	/// Holds strings and starts empty, and nothing here fills it from the int m_EquipID fields.
	/// </summary>
	public List<String>		m_EquipID = new List<String>();
	public int		m_SetAttrType1;	
	public int		m_Value1;	
	public int		m_SetAttrType2;	
	public int		m_Value2;	
	public int		m_SetAttrType3;	
	public int		m_Value3;	
};
