/*
 * Field-only container holding a kill count plus three numbered item ID/count pairs.
 */
using UnityEngine;
	
public class ServerReward
{
	public int		m_ID;	
	public int		m_KillNum;	
	public int		m_Item1ID;	
	public int		m_Item1Num;	
	public int		m_Item2ID;	
	public int		m_Item2Num;	
	public int		m_Item3ID;	
	public int		m_Item3Num;	
};
