/*
 * Field-only container of one string and five ints, with no behavior.
 */
using System;
using UnityEngine;
	
public class BoxPreviewData
{
	public int		m_ID;
    public String  m_Note;	
	public int		m_BoxType;	
	public int		m_ItemID;	
	public int		m_Quality;	
	public int		m_Type;	
};
