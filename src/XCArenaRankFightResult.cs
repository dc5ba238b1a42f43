/*
 * Handles the result of an arena rank fight. Recv reads an int result and a short type, and the
 * type is only used for logging. Execute runs Recv, then either passes the result on to Arena or
 * sends the player back to the MainCity scene.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaRankFightResult : MessageStruct
{
    private int result;
    private short type;

    public XCArenaRankFightResult()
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

        Debug.Log(string.Format("rcvd start fight msg, result:{0}, num:{1}", result, type));
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // Only 0 counts as success. Any other code loads MainCity without showing a message.
        if (result == 0)
        {
            Arena.fightResultReceived();
        }
        else
        {
            LoadScene.GotoScene("MainCity");
        }
    }

    public static MessageStruct Clone()
    {
        return new XCArenaRankFightResult();
    }
}
