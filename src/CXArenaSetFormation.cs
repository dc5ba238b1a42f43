/*
 * Builds request message 1558, whose body is one short, formationIndex. Send writes it at the
 * offset and returns the position just after it.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaSetFormation : MessageStruct
{
	public short formationIndex;

	public CXArenaSetFormation()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1558;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//2
			uint pos = 0;
			WriteShort(bytes, bodySize, formationIndex, out pos);
			bodySize += pos;
		}
		return bodySize;
	}
}
