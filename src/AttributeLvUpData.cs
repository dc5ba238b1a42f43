/*
 * Field-only container with no methods, mixing int fields with two string fields.
 */
using System;
using UnityEngine;
	
public class AttributeLvUpData
{
    public int      m_ID;
    public String   m_Note;
    public int		m_AttributeEnum;
    public String m_Icon;
    public int		m_Level;
    public int      m_Value;
	public int		m_BasicPro;	
	/// <summary>
	/// Min and max are separate fields, and nothing here keeps the minimum at or below the maximum.
	/// </summary>
	public int		m_IntervalMin;	
	public int		m_IntervalMax;	
	public int		m_NeedItemID1;	
	public int		m_NeedItemNum1;	
	public int		m_NeedItemID2;	
	public int		m_NeedItemNum2;	
	public int		m_NeedItemID3;	
	public int		m_NeedItemNum3;	
};
