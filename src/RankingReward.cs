/*
 * Field-only container holding a ranking span, three numbered item pairs and a weekday int.
 */
using UnityEngine;
	
public class RankingReward
{
	public int		m_ID;	
	public int		m_RankingMin;	
	public int		m_RankingMax;	
	public int		m_Item1ID;	
	public int		m_Item1Num;	
	public int		m_Item2ID;	
	public int		m_Item2Num;	
	public int		m_Item3ID;	
	public int		m_Item3Num;
	public int		m_Weekday;
};
