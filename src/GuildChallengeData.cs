/*
 * Field-only container of ten ints, and nothing here checks m_Percent or m_Level against any
 * range.
 */
using UnityEngine;
	
public class GuildChallengeData
{
	public int		m_ID;	
	public int		m_Type;	
	public int		m_Percent;	
	public int		m_Level;	
	public int		m_RewardItemNum1;	
	public int		m_RewardItemID2;	
	public int		m_RewardItemNum2;	
	public int		m_DungeonID;	
	public int		m_BuffType;	
	public int		m_BuffCalue;	
};
