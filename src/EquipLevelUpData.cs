/*
 * Container of two lists, both empty when the object is created.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class EquipLevelUpData
{
	public int		m_ID;

	public List<float>		m_PromotionList = new List<float>();

	public List<int>		m_MoneyList = new List<int>();

};
