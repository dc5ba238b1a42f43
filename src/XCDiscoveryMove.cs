/*
 * Parses the server's reply to a move on the discovery board and animates it. The payload is the
 * discovery ID, a result and the new position. Then come three parallel
 * MAX_DISCOVERY_ITEM_NUM-sized arrays of item GUIDs, table IDs and counts, read array by array.
 * Execute acts on a success only when its ID matches the discovery the player is in: it updates
 * the stored position, starts the piece's move and grants the items. A stamina shortage opens a
 * prompt, and FAILED changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCDiscoveryMove : MessageStruct
{
    public int m_ID;
    public int m_Result;
    public short m_Pos;
    public List<ulong> m_ItemGuidList = new List<ulong>();
    public List<int> m_ItemIDList = new List<int>();
    public List<int> m_ItemNumList = new List<int>();

    /// <summary>
    /// Values mirror the result int on the wire: 0 is success, 1 is failure and 2 is a stamina
    /// shortage.
    /// </summary>
    public enum MoveResult
    {
        SUCCESS = 0,
        FAILED,
        STAMINA_LESS,
        MAX
    }
    public XCDiscoveryMove()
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
        for (int i = 0; i < ClientDefine.MAX_DISCOVERY_ITEM_NUM; ++i)
        {
            ulong temp = 0;
            ReadUlong(bytes, uiOffset, ref temp, out uiSize);
            uiOffset += uiSize;
            m_ItemGuidList.Add(temp);
        }
        for (int i = 0; i < ClientDefine.MAX_DISCOVERY_ITEM_NUM; ++i)
        {
            int temp = 0;
            ReadInt(bytes, uiOffset, ref temp, out uiSize);
            uiOffset += uiSize;
            m_ItemIDList.Add(temp);
        }
        for (int i = 0; i < ClientDefine.MAX_DISCOVERY_ITEM_NUM; ++i)
        {
            int temp = 0;
            ReadInt(bytes, uiOffset, ref temp, out uiSize);
            uiOffset += uiSize;
            m_ItemNumList.Add(temp);
        }
        Debug.Log("XCDiscoveryMove message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
        if (m_Result == (int)MoveResult.SUCCESS)
        {
            // A success for a discovery other than the current one is dropped, leaving the stored
            // position and the UI untouched.
            if (m_ID == ClientDataManager.CurrNewPlayerData.m_currDiscoveryID)
            {
                ClientDataManager.CurrNewPlayerData.UpdateDiscoveryPos(m_ID, m_Pos);
                UIDiscovery.Active.MoveChessToPos_Begin(m_Pos);
                UIDiscovery.Active.AcquireItem(m_ItemGuidList, m_ItemIDList, m_ItemNumList);
            }
        }
        else if (m_Result == (int)MoveResult.STAMINA_LESS)
        {
            if(UIDiscovery.Active)
                UIDiscovery.Active.AddStaminaMsgBox();
        }
    }

	public static MessageStruct Clone()
	{
		return new XCDiscoveryMove();
	}
}
