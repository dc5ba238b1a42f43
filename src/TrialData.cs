/*
 * Container of ObscuredInt and ObscuredString fields, which keep their values encoded in memory
 * and convert implicitly to plain types.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
	
public class TrialData
{
	public ObscuredInt		m_ID;	
	public ObscuredInt		m_TrialID;
	public ObscuredInt		m_TiliCost;
	public ObscuredInt		m_Name;	
	public ObscuredInt		m_SuggestedFormation;	
	public ObscuredString		m_Pic;
	
	public ObscuredInt		m_TimesLimit;	
	public ObscuredInt		m_Difficulty;
	public ObscuredInt		m_LevelLimit;
	public ObscuredInt		m_Type;	
					
	public ObscuredInt		m_StartDesc;
	
	/// <summary>
	/// Start and end are split into separate month and day ints with no year, and nothing here
	/// validates them.
	/// </summary>
	public ObscuredInt		m_StartMonth;
	public ObscuredInt		m_StartDay;
	
	public ObscuredInt		m_EndMonth;
	public ObscuredInt		m_EndDay;
	
	public ObscuredString		m_AvailableWeekday;
	public ObscuredInt		m_ShowBeforeStart;
	public ObscuredInt		m_DungeonID;	
	public ObscuredInt		m_DropID;
	/// <summary>
	/// Starts empty with the object.
	/// </summary>
	public List<ObscuredInt>		m_ShowDropItemList =new List<ObscuredInt>();
};
