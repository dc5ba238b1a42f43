/*
 * Builds request message 1565 with the int m_ID followed by the short m_Pos. Send returns the
 * position just after the short.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXDiscoveryMove : MessageStruct
{	
    public int m_ID;

	public short m_Pos;

    public CXDiscoveryMove()
	{	
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1565;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;
        WriteInt(bytes, bodySize,  m_ID, out pos);
        bodySize += pos;
        WriteShort(bytes, bodySize, m_Pos, out pos);
        bodySize += pos;

        return bodySize;
	}
}
