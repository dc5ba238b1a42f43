/*
 * Field-only container of ints and four float stats, with no methods.
 */
using UnityEngine;
	
public class HeroGrowthData
{
	public int		m_ID;	
	public int		m_ActiveItemID;	
	public int		m_ActiveItemNum;	
	public float		m_PhyAttack;	
	public float		m_MagicAttack;	
	public float		m_PhyDefence;	
	public float		m_MagicDefence;	
	public int m_DecomposeItem;
    public int m_ItemNum;
};
