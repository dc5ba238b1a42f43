/*
 * Field-only container with no methods; its ints start at 0 and its three strings at null until
 * assigned.
 */
using System;
using UnityEngine;
	
public class AnabasisData
{
    public int		m_ID;
    public String  m_Note;
    public int		m_Name;	
	public String  m_Pic;
    public String  m_Scene;	
	public int		m_Box1Drop;	
	public int		m_Box2Drop;	
	public int		m_Box3Drop;	
	public int		m_HPAdd;	
	public int		m_PAttackAdd;	
	public int		m_MAttackAdd;	
	public int		m_PdefAdd;	
	public int		m_MdefAdd;	
};
