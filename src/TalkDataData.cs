/*
 * Field-only container in which three numbered button groups each pair a string picture with an
 * int name.
 */
using System;
using UnityEngine;
	
public class TalkDataData
{
	public int		m_ID;	
	public int		m_Name;	
	public int		m_Dialogue;
	public String m_Pic;
	public int	m_IsRight;	
	public String		m_ButtonPic1;
	public int		m_ButtonName1;	
	public String		m_ButtonPic2;
	public int		m_ButtonName2;	
	public String		m_ButtonPic3;
	public int		m_ButtonName3;	
};
