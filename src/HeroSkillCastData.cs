/*
 * Container of one int and two ObscuredInt lists, both empty when constructed.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class HeroSkillCastData
{
	public int m_HeroId;

	public List<ObscuredInt> m_PreSkillList = new List<ObscuredInt>();//攻击前战斗

	public List<ObscuredInt> m_BattleSkillList = new List<ObscuredInt>();//战斗中
};
