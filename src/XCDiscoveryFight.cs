/*
 * Parses the result of a discovery fight and hands its rewards to the player data and the
 * discovery UI. After the ID, result, position and win fields come three parallel arrays of
 * MAX_DISCOVERY_ITEM_NUM entries: all item GUIDs, then all table IDs, then all counts. Index i of
 * each list describes one item. Execute ignores the result and win fields, marks a fight result as
 * available and switches the discovery UI to its box-reward state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCDiscoveryFight : MessageStruct
{
    public int m_ID;
    public int m_Result;
    public short m_Pos;
    public short m_Win;
    public List<ulong> m_ItemGuidList = new List<ulong>();
    public List<int> m_ItemIDList = new List<int>();
    public List<int> m_ItemNumList = new List<int>();
    
    
    public enum MoveResult
    {
        SUCCESS = 0,
        FAILED,
        MAX
    }
    public XCDiscoveryFight()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint uiOffset = offset, uiSize = 0;

        ReadInt(bytes, uiOffset, ref m_ID, out uiSize);
        uiOffset += uiSize;
        ReadInt(bytes, uiOffset, ref m_Result, out uiSize);
        uiOffset += uiSize;
        ReadShort(bytes, uiOffset, ref m_Pos, out uiSize);
        uiOffset += uiSize;
        ReadShort(bytes, uiOffset, ref m_Win, out uiSize);
        uiOffset += uiSize;
        // Recv appends to the lists without clearing them, so each instance must be parsed only
        // once or the entries double.
        for (int i = 0; i < ClientDefine.MAX_DISCOVERY_ITEM_NUM; ++i)
        {
            ulong temp = 0;
            ReadUlong(bytes, uiOffset, ref temp, out uiSize);
            uiOffset += uiSize;
            m_ItemGuidList.Add(temp);
        }
        for(int i=0; i<ClientDefine.MAX_DISCOVERY_ITEM_NUM; ++i)
        {
            int temp = 0;
            ReadInt(bytes, uiOffset, ref temp, out uiSize);
            uiOffset += uiSize;
            m_ItemIDList.Add(temp);
        }
        for(int i=0; i<ClientDefine.MAX_DISCOVERY_ITEM_NUM; ++i)
        {
            int temp = 0;
            ReadInt(bytes, uiOffset, ref temp, out uiSize);
            uiOffset += uiSize;
            m_ItemNumList.Add(temp);
        }

        Debug.Log("XCDiscoveryFight message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
        ClientDataManager.CurrNewPlayerData.m_haveFightRes = true;
        // The lists are handed over by reference, not copied, so the player data and this message
        // share the same list objects.
        ClientDataManager.CurrNewPlayerData.m_itemGuidList = m_ItemGuidList;
        ClientDataManager.CurrNewPlayerData.m_tableIDList = m_ItemIDList;
        ClientDataManager.CurrNewPlayerData.m_itemNumList = m_ItemNumList;
        UIDiscovery.Active.EnterState(UIDiscovery.State.GetBoxReward);
        
    }

	public static MessageStruct Clone()
	{
		return new XCDiscoveryFight();
	}

}
