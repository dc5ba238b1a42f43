/*
 * Plain boss-fight record of public fields with no methods; unset numbers stay zero and strings
 * null.
 */
using ProtoBuf;
using System.Runtime.CompilerServices;
using uLink;
using UnityEngine;

public class BossFight
{
	public int m_ID;

	public int m_Weekday;

	public int m_DungeonID;

	public int m_Index;

	public string m_Note;

	public string m_Pic;

	public string m_Model;

	public int m_CamY;

	public int m_CamView;

	public int m_ScaleParam;
}
