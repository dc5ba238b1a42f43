/*
 * Container of ObscuredInt fields plus a plain m_Illustration string.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
	
public class MainPlotData
{
    /// <summary>
    /// Values of m_BattleType.
    /// </summary>
    public enum BATTLETYPE
    {
        /// <summary>
        /// Only one member is declared, so any other m_BattleType value has no name here.
        /// </summary>
        HARD = 2,
    }

	public ObscuredInt		m_ID;	
	public ObscuredInt		m_Explain;	
	public string		m_Illustration;	
	public ObscuredInt      m_Chapter;
	public ObscuredInt		m_ChapterName;	
	public ObscuredInt		m_Index;	
	public ObscuredInt		m_SectionName;	
	/// <summary>
	/// Comparing this field with BATTLETYPE.HARD needs a cast to int, because C# enums do not
	/// convert implicitly.
	/// </summary>
	public ObscuredInt 		m_BattleType;	
	public ObscuredInt		m_Value1;	
	public ObscuredInt		m_Value2;	
	public ObscuredInt		m_Value3;	
	public ObscuredInt		m_DungeonID;
    public ObscuredInt      m_DayLimited;
	public ObscuredInt		m_DropID;


};
