/*
 * Field-only container of five ints with no methods or checks.
 */
using UnityEngine;
	
public class DiscoveryCellData
{
	public int		m_ID;	
	public int		m_TextureID;	
	public int		m_ChestExist;	
	public int		m_BaseDropID;	
	public int		m_CellItemID;	
};
