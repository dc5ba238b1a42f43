/*
 * Builds request message 1555, which has an empty body, so Send returns the incoming offset as it
 * is.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaRefreshRank : MessageStruct
{
	public CXArenaRefreshRank()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1555;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
		return bodySize;
	}
}
