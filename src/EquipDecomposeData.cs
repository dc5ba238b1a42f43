/*
 * Field-only container holding two numbered item ID/count pairs and a gold amount.
 */
using UnityEngine;
	
public class EquipDecomposeData
{
	public int		m_ID;
	
	public int		m_ItemID1;	
	
	public int		m_ItemNum1;
	
	public int		m_ItemID2;	
	
	public int		m_ItemNum2;
	
	public int		m_Gold;
};
