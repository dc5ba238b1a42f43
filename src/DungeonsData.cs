/*
 * Container whose numeric fields are ObscuredInt from the CodeStage anti-cheat library, which
 * keeps each value encoded in memory and converts implicitly to and from int.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class DungeonsData
{
    public ObscuredInt m_ID;
    public ObscuredInt m_Type;
    public ObscuredInt m_Name;
    /// <summary>
    /// This is a plain string and is not obscured like its neighbors.
    /// </summary>
    public string m_Scene;
    public ObscuredInt m_CameraType;
	public ObscuredInt m_EnterType;
    public ObscuredInt m_GroupCount;
    public ObscuredInt m_TeamExp;
    public ObscuredInt m_RoleExp;
    public ObscuredInt m_AchievePoint;
    public ObscuredInt m_SkillPoint;
    public ObscuredInt m_ConsumeStrength;
	public ObscuredInt m_BattleType;

    /// <summary>
    /// All four lists start empty with the object, and nothing here keeps their lengths equal.
    /// </summary>
    public List<ObscuredInt> m_EnemyGroupList = new List<ObscuredInt>();

    public List<ObscuredInt> m_AppearTypeList = new List<ObscuredInt>();

    public List<ObscuredInt> m_ItemIDList = new List<ObscuredInt>();

    public List<ObscuredInt> m_ValueList = new List<ObscuredInt>();

};
