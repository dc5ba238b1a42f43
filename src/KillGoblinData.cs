/*
 * Container of six ObscuredInt fields, each stored encoded in memory and read back as int.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class KillGoblinData
{
	public ObscuredInt m_ID;
	public ObscuredInt m_MonsterID;
	public ObscuredInt m_Level;
	public ObscuredInt m_GoldPoint;
	public ObscuredInt m_LineIndex;
	public ObscuredInt m_Time;
};
