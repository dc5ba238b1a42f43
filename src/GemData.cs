/*
 * Field-only container in which AttIndex1/AttNum1 and AttIndex2/AttNum2 lack the m_ prefix that
 * the other fields use.
 */
using UnityEngine;
	
public class GemData
{
	public int		m_ID;	
	public int		m_Weapon;	
	public int		m_Ring;	
	public int		m_NeckLace;	
	public int		m_Hat;	
	public int		m_Clothes;	
	public int		m_Shoes;	
	public int		AttIndex1;	
	public int		AttNum1;	
	public int		AttIndex2;	
	public int		AttNum2;		
};
