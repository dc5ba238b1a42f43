/*
 * Builds request message 1543, whose body is the single short m_currIndex. Send returns the offset
 * moved past it.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXCurrIndexFormation : MessageStruct
{
    public short m_currIndex;

	public CXCurrIndexFormation()
	{
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1543;       //更改当前队形
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        WriteShort(bytes, bodySize, m_currIndex, out pos);
        bodySize += pos;
     
        return bodySize;
	}
}
