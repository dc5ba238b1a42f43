/*
 * Field-only container whose m_TalkDataIDList starts empty with the object.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class TalkGroupData
{
	public int		m_ID;	
	public List<int>		m_TalkDataIDList = new List<int>();	
	public int		m_Type;	
};
