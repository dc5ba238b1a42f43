/*
 * Field-only container mixing lists with numbered scalar fields.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class EquipEnchantData
{
	public int		m_ID;

	/// <summary>
	/// Starts empty and is separate from m_PropertyPromotion3 to 5, and nothing ties them together.
	/// </summary>
	public List<float>		m_PropertyPromotion=new List<float>();
	public float		m_PropertyPromotion3;
	public float		m_PropertyPromotion4;
	public float		m_PropertyPromotion5;

	
	public List<int>		m_Exp =new List<int>();
	public List<float>		m_Gold=new List<float>();

	public int		m_ItemID3;

	/// <summary>
	/// These counts are float while the matching item IDs are int.
	/// </summary>
	public float		m_ItemNum3;

	public int		m_ItemID4;

	public float		m_ItemNum4;

	public int		m_ItemID5;

	public float		m_ItemNum5;


};
