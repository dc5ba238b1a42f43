/*
 * Field-only container in which each of five Required int fields is followed by an Icon string
 * field, and m_Note is the only other text.
 */
using System;
using UnityEngine;
	
public class TalentGroupData
{
    public int      m_TalentID;
    public String m_Note;
    public int		m_Name;	
	public int		m_Desc;	
	public int		m_BuffID;	
	public int		m_LifeRequired;
    public String m_LifeIcon;
    public int		m_PAttackRequired;
    public String m_PAttackIcon;
    public int		m_MAttackRequired;
    public String m_MAttackIcon;
    public int		m_PDefenseRequired;
    public String m_PDefenseIcon;
    public int		m_MDefenseRequired;
    public String m_MDefenseIcon;
};
