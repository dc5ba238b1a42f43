/*
 * Field-only container in which m_Note is the only text and the other eight fields are ints.
 */
using System;
using UnityEngine;
public class HeroBoxData
{
	public int		m_ID;
	public String m_Note;
	public int		m_BoxName;	
	public int		m_NeedItemID;	
	public int		m_NeedItemNum;	
	public int		m_DiamondsNum;	
	public int		m_FreeType;	
	public int		m_FreeCycle;
	public int		m_Parameter;

}
