/*
 * Handles the reply to setting the arena formation. Recv reads an int result and a short type.
 * Execute applies that type as the formation when the result is 0 and shows a success or failure
 * text either way.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaSetFormation : MessageStruct
{
	private int result;
	private short type;

	public XCArenaSetFormation()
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
        {//2
			uint pos = 0;
			ReadShort(bytes, bodySize, ref type, out pos);
			bodySize += pos;
		}

		Debug.Log(string.Format("rcvd set active formation msg, result:{0}, num:{1}", result, type));
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);

        if (result == 0)
        {
            // The type echoed back by the reply is passed to Arena.Instance as the formation index
            // to apply.
            Arena.Instance.formationSet(type);
            TextLabel.Active.SetTextLabel(Global.GetErrorString("arena_formation_set_success"));
        }
        else
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("arena_formation_set_failure"));
        }
	}

	public static MessageStruct Clone()
	{
		return new XCArenaSetFormation();
	}
}
