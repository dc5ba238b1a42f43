/*
 * Builds request message 1559, whose body is one short, opponentIndex. Send writes it at the
 * offset and returns the position just after it.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaStartRankFight : MessageStruct
{
	public short opponentIndex;

	public CXArenaStartRankFight()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1559;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//2
			uint pos = 0;
			WriteShort(bytes, bodySize, opponentIndex, out pos);
			bodySize += pos;
		}
		return bodySize;
	}
}
