/*
 * Field-only container holding a ranking span and two numbered item ID/count pairs.
 */
using UnityEngine;
	
public class GuildWarRewardData
{
	public int		m_ID;	
	public int		m_RankingMin;	
	public int		m_RankingMax;	
	public int		m_Item1ID;	
	public int		m_Item1Num;	
	public int		m_Item2ID;	
	public int		m_Item2Num;	
};
