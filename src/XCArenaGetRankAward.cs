/*
 * Handles the reply to claiming an arena rank award. Recv reads an int result and the int tableID.
 * Execute tells Arena.Instance about the award only when the result is 0; every other result is
 * only logged.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaGetRankAward : MessageStruct
{
	private int result;
	private int tableID;

	public XCArenaGetRankAward()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//4
			uint pos = 0;
			ReadInt(bytes, bodySize, ref result, out pos);
			bodySize += pos;
		}
        {//4
			uint pos = 0;
			ReadInt(bytes, bodySize, ref tableID, out pos);
			bodySize += pos;
		}

		Debug.Log(string.Format("rcvd add rank fight num msg, result:{0}, id:{1}", result, tableID));
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if (result == 0)
		{
			Arena.Instance.awardGot(tableID);
		}
	}

	public static MessageStruct Clone()
	{
		return new XCArenaGetRankAward();
	}
}
