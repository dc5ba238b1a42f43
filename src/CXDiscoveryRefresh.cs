/*
 * Builds request message 1572, whose body is the int m_ID. Send returns the offset moved past it.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXDiscoveryRefresh : MessageStruct
{	
    public int m_ID;

	public CXDiscoveryRefresh()
	{	
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1572;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;
        WriteInt(bytes, bodySize,  m_ID, out pos);
        bodySize += pos;

        return bodySize;
	}
}
