/*
 * Field-only container whose three lists start empty, and nothing here keeps their lengths equal
 * or links them to the Main and Attack fields.
 */
using UnityEngine;
using System.Collections.Generic;
 public class HeroSkillGroupData
{
	public int m_SKillGroupID;
	public int m_MainSkillID;
	public int m_MainLeveLimited;
	public int m_MainCostPoint;
	public int m_AttackSkillID1;
	public int m_AttackSkillID2;
	public  List<int> m_SkillIDList =new List<int>();
	public List<int> m_LevelLimitedList = new List<int>();
	public List<int> m_CostPointList = new List<int>();

};
