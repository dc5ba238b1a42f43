/*
 * Field-only container of three min/max pairs, and nothing orders each pair's bounds.
 */
using UnityEngine;
	
public class ChallengePercentData
{
	public int		m_ID;	
	public int		m_Pos1MinStar;	
	public int		m_Pos1MaxStar;	
	public int		m_Pos2MinStar;	
	public int		m_Pos2MaxStar;	
	public int		m_Pos3MinStar;	
	public int		m_Pos3MaxStar;	
};
