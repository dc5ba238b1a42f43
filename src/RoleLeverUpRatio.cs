/*
 * Field-only container holding an int level and five float values.
 */
using UnityEngine;
	
public class RoleLeverUpRatio
{
	public int		m_Level;	
	public float		m_Life;	
	public float		m_PhyAttack;	
	public float		m_MagicAttack;	
	public float		m_PhyDefence;	
	public float		m_MagicDefence;		
};
