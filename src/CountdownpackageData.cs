/*
 * Field-only container of four ints, all 0 until assigned.
 */
using UnityEngine;
	
public class CountdownpackageData
{
	public int		m_ID;	
	public int		m_Time;	
	public int		m_ItemId;	
	public int		m_Number;	
};
