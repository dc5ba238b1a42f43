/*
 * Decodes a server message with one dungeon instance's progress and stores it in the current
 * player's dungeon data, as the only instance of the chapter under key 51. The payload is five
 * ints read in a fixed order: instance ID, completion, today's times, total times and today's buy
 * times. The instance also becomes the player's current instance ID.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;
using System.Collections.Generic;

public class XCMjlmInstance : UnityNetwork.MessageStruct
{
    public int m_nInstanceID;
    public int m_nComplete;
    public int m_nTodayNum;
    public int m_nAllNum;
    public int m_nTodayBuyNum;

    /// <summary>
    /// Holds the player's dungeon dictionary as captured when the message object is constructed, so
    /// writes through it change the shared player data.
    /// </summary>
    private Dictionary<int, ClientDefine.S_Chapter> chapterMap = ClientDataManager.CurrNewPlayerData.DungeonInfo;

	public override void Recv(byte[] bytes, uint offset)
	{
        uint pos = offset;
        uint size = 0;

        S_Chapter chapter = new S_Chapter();
        S_Instance instance = new S_Instance();

        ReadInt(bytes, pos, ref instance.m_instanceID, out size);
        pos += size;

        ReadInt(bytes, pos, ref m_nComplete, out size);
        pos += size;
        // The completion value is narrowed to a short to fill the star count.
        instance.m_stars = (short)m_nComplete;

        ReadInt(bytes, pos, ref instance.m_todayTimes, out size);
        pos += size;

        ReadInt(bytes, pos, ref instance.m_totalTimes, out size);
        pos += size;

        ReadInt(bytes, pos, ref instance.m_todayBuyTimes, out size);
        pos += size;

        instance.m_plotData = DataTables.GetMainPlotData(instance.m_instanceID);

        chapter.m_instanceMap[instance.m_instanceID] = instance;

        // A new chapter replaces whatever chapter key 51 held, so any instances stored there
        // earlier are dropped.
        chapterMap[51] = chapter;

        PageBase.m_FightType = PageBase.FightType.Elite;

        ClientDataManager.CurrNewPlayerData.InstanceID = instance.m_instanceID;

        PageBase.m_FightType = PageBase.FightType.Normal;


	}

    public override void Execute(byte[] bytes, uint offset)
	{		
		Recv(bytes,offset);
	}

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmInstance();
    }
	

}
