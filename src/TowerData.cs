/*
 * Field-only container of seventeen ints with no methods.
 */
using UnityEngine;
	
public class TowerData
{
	public int		m_ID;	
	public int		m_IsBoss;	
	public int		m_MonsterPoolType;	
	public int		m_WaveLevel;	
	public int		m_PlayExp;	
	public int		m_HeroExp;	
	public int		m_Gold;	
	public int		m_Rmb;	
	public int		m_ConsumeStrength;	
	public int		m_DropId;	
	public int		m_Reward;	
	public int		m_RewardNumber;	
	/// <summary>
	/// These five numbered values have no names or ranges set here.
	/// </summary>
	public int		m_Value1;	
	public int		m_Value2;	
	public int		m_Value3;	
	public int		m_Value4;	
	public int		m_Value5;	
};
