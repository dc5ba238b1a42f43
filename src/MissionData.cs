/*
 * Field-only containers, in which each MissionData owns a list of MissionActorData entries.
 */
using UnityEngine;
using System.Collections.Generic;
public class MissionActorData
{
    public  int heroId;
    public  int level;
    public  int aiType;
};
public class MissionData
{
    public int	    m_MissionId;
    public int	    m_MissionType;
    public int	    m_MissionName;
    public string   m_MissionScene;
    public int 	    m_WinGoldReward;
    public int      m_WinDiamondReward;
    public int 	    m_LostGoldReward;
    /// <summary>
    /// Set separately from m_actorList, so it may differ from that list's Count.
    /// </summary>
    public int      m_EnemyCount;

    /// <summary>
    /// Starts empty with the object.
    /// </summary>
    public List<MissionActorData>  m_actorList = new List<MissionActorData>();

};
