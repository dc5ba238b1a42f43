/*
 * Field-only container of mostly ints, with three string picture fields for the accept, target and
 * complete groups.
 */
using System;
using UnityEngine;
	
public class QuestData
{
	public int		m_ID;	
	public int		m_QuestName;	
	public int		m_QuestExplain;	
	public int		m_QusetTargetExplain;
	public int 	m_Type;	
	public int		m_OpenLv;	
	public int		m_PreQuestID;	
	public int		m_AcceptTalkGroup;	
	public int		m_TrackingTalkGroup;	
	public int		m_CompleteTalkGroup;	
	public int		m_TargetType;	
	/// <summary>
	/// These are two plain ints, and no rule here ties them to m_TargetType.
	/// </summary>
	public int		m_TargetValue1;	
	public int		m_TargetValue2;	
	public int		m_Exp_Award;	
	public int		m_Item1_Award;	
	public int		m_Item1_Num;	
	public int		m_Item2_Award;	
	public int		m_Item2_Num;


	/// <summary>
	/// The three Pic/Name/Index groups below share one layout, a string followed by two ints.
	/// </summary>
	public String m_AcceptNpcPic;
	public int		m_AcceptNpcName;	
	public int		m_AcceptNpcIndex;	

	public String m_TargetPic;
	public int		m_TargetName;	
	public int		m_TargetIndex;

	public String m_CompletNpcPic;
	public int		m_CompletNpcName;	
	public int		m_CompletNpcIndex;	
};
