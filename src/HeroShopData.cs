/*
 * Field-only containers, in which each HeroShopData holds its HeroInfo entries in a list.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class HeroInfo
{
	public int  heroId;
	public int	level;
	public int	goldPrice;
	public int 	diamondPrice;
}
public class HeroShopData
{
	public int		m_pageId;	
	public int		m_name;
	/// <summary>
	/// Set separately from m_heroInfoList, so it need not match that list's Count.
	/// </summary>
	public int 	m_heroNumInPage;	
	public List<HeroInfo> m_heroInfoList = new List<HeroInfo>();
};
