/*
 * Plain donation record of public integer fields with no methods.
 */
using ProtoBuf;
using System.Runtime.CompilerServices;
using uLink;
using UnityEngine;

public class DonateData
{
	public int m_ID;

	public int m_Name;

	public int m_ItemID;

	public int m_Number;

	/// <summary>
	/// Rewards are two fixed item-id and count pairs rather than a list.
	/// </summary>
	public int m_RewardItem1ID;

	public int m_RewardItem1Num;

	public int m_RewardItem2ID;

	public int m_RewardItem2Num;

	public int m_Type;

	public int m_LevelLimit;

	public int m_Times;
}
