/*
 * Builds request message 1556, which has an empty body: Send writes nothing and returns the offset
 * it was given unchanged.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaAddRankFightNum : MessageStruct
{
	public CXArenaAddRankFightNum()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1556;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
		return bodySize;
	}
}
