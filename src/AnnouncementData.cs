/*
 * Plain announcement record: six public fields, no methods or validation.
 */
using ProtoBuf;
using System.Runtime.CompilerServices;
using uLink;
using UnityEngine;

public class AnnouncementData
{
	public int m_ID;

	public string m_Remarks;

	public int m_Type;

	public int m_Priority;

	public int m_Limit;

	public string m_Describe;
}
