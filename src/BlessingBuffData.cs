/*
 * Field-only container in which m_Name, m_Describe and m_Icon are ints, and m_Note is the only
 * text.
 */
using System;
using UnityEngine;
	
public class BlessingBuffData
{
	public int		m_ID;
    public String  m_Note;
    public int		m_Name;	
	public int		m_Describe;	
	public int		m_Icon;	
	public int		m_BuffID;	
	public int		m_Weight;	
};
