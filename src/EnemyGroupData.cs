/*
 * Container of ObscuredInt and ObscuredFloat fields, which keep their values encoded in memory and
 * convert implicitly to int and float when read.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class EnemyGroupData
{
	public ObscuredInt m_GroupID;
	public ObscuredInt m_SceneModuleID;

	//boss位置
	public ObscuredInt m_BossPos;

	//属性加成比
	public ObscuredFloat m_ExtraRateHP;
	public ObscuredFloat m_ExtraRatePA;
	public ObscuredFloat m_ExtraRateMA;
	public ObscuredFloat m_ExtraRatePD;
	public ObscuredFloat m_ExtraRateMD;

	//属性加成量
	public ObscuredFloat m_HPFix;
	public ObscuredFloat m_PAFix;
	public ObscuredFloat m_MAFix;
    public ObscuredFloat m_PDFix;
    public ObscuredFloat m_MDFix;
   // 战前对话id
    public ObscuredInt m_StartTalkID;
   // 战后对话id
    public ObscuredInt m_EndTalkID;

	/// <summary>
	/// Both lists start empty with the object, and nothing here keeps them the same length.
	/// </summary>
	public List<ObscuredInt> m_IDList = new List<ObscuredInt>();

	public List<ObscuredInt> m_LevelList = new List<ObscuredInt>();
};
