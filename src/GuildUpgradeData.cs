/*
 * Field-only container of five ints with no methods, each 0 until assigned.
 */
using UnityEngine;
	
public class GuildUpgradeData
{
	public int		m_GuildLevel;	
	public int		m_ActivityLimit;	
	public int		m_MemberLimit;	
	public int		m_RewardTimes;	
	public int		m_ChallengeTimes;			

};
