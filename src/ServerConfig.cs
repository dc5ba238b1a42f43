/*
 * Field-only container of ints with no methods.
 */
using UnityEngine;

public class ServerConfig
{
    public int		m_ServerID;
    public int      m_EnemyGroupFix;
    public  int		m_HideRankingButton;

	/// <summary>
	/// The settings are numbered from 2 to 10, and there is no m_Set1 field.
	/// </summary>
	public int		m_Set2;	
	public int		m_Set3;	
	public int		m_Set4;	
	public int		m_Set5;	
	public int		m_Set6;	
	public int		m_Set7;	
	public int		m_Set8;	
	public int		m_Set9;	
	public int		m_Set10;	
};
