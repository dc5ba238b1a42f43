/*
 * Builds request message 1560 with two shorts in a fixed order, opponentIndex and then result.
 * Each write starts where the previous one ended. With the 2-byte widths marked in the code,
 * offset 10 returns 14.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaRankFightResult : MessageStruct
{
	public short opponentIndex;
	public short result;

	public CXArenaRankFightResult()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1560;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//2
			uint pos = 0;
			WriteShort(bytes, bodySize, opponentIndex, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			WriteShort(bytes, bodySize, result, out pos);
			bodySize += pos;
		}
		return bodySize;
	}
}
