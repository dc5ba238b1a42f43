/*
 * Builds request message 1568, whose body is the single int ShuJu written at the given offset.
 * Send returns the offset moved past that int, which is an end position and not a length.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaGetRank : MessageStruct
{
	public int ShuJu;

	public CXArenaGetRank()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1568;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//4
			uint pos = 0;
			WriteInt(bytes, bodySize, ShuJu, out pos);
			bodySize += pos;
		}
		return bodySize;
	}
}
