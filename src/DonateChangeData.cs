using UnityEngine;
	
/// <summary>
/// One donation exchange row.
/// </summary>
public class DonateChangeData
{
	public int		m_ID;	
	public int		m_Name;	
	public int		m_ItemID;	
	public int		m_Number;	
	/// <summary>
	/// The first reward has a count but no ID field.
	/// </summary>
	public int		m_RewardItem1Num;	
	public int		m_RewardItem2ID;	
	public int		m_RewardItem2Num;	
	public int		m_LevelLimit;	
	public int		m_NumberLimit;	
	public int		m_TimeLimit;	
};
