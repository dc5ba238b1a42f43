/*
 * Field-only container of three ints, each 0 until assigned.
 */
using UnityEngine;
	
public class AttrEnumData
{
	public int		m_Enum;	
	public int		m_EnumExplain;	
	public int		m_FightValueParam;	
};
