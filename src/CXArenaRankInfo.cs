/*
 * Builds request message 1554, which has an empty body, so Send returns the incoming offset as it
 * is.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaRankInfo : MessageStruct
{
	public CXArenaRankInfo()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1554;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
		return bodySize;
	}
}
