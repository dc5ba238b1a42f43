/*
 * Builds request message 1557, whose body is one int, tableID. Send writes it at the given offset
 * and returns the end position. For example, offset 10 gives 14.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXArenaGetRankAward : MessageStruct
{
	public int tableID;

	public CXArenaGetRankAward()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1557;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//4
			uint pos = 0;
			WriteInt(bytes, bodySize, tableID, out pos);
			bodySize += pos;
		}
		return bodySize;
	}
}
