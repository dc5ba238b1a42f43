/*
 * Field-only container pairing two ints with one m_Icon string.
 */
using System;
using UnityEngine;
	
public class GuildIconData
{
	public int		m_ID;	
	public int		m_Type;	
	public String m_Icon;
};
