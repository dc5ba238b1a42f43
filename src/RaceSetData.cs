/*
 * Field-only container of seven ints, with the five race fields numbered rather than held in a
 * list.
 */
using UnityEngine;
	
public class RaceSetData
{
	public int		m_RaceSetID;
	public int		m_WratherTheForce;
	public int		m_Race1;	
	public int		m_Race2;	
	public int		m_Race3;	
	public int		m_Race4;	
	public int		m_Race5;	
};
