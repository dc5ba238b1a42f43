/*
 * Field-only container holding a RankingMin/RankingMax span plus three numbered item ID and count
 * pairs.
 */
using UnityEngine;
	
public class CrossFightRewardData
{
	public int		m_ID;	
	public int		m_RankingMin;	
	public int		m_RankingMax;	
	public int		m_CurrentStage;	
	public int		m_Item1ID;	
	public int		m_Item1Num;	
	public int		m_Item2ID;	
	public int		m_Item2Num;	
	public int		m_Item3ID;	
	public int		m_Item3Num;	
};
