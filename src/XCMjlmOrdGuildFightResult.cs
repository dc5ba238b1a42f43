using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

/// <summary>
/// Member duel result. Only the code is read; a taken result shows the fight's result screen.
/// </summary>
public class XCMjlmOrdGuildFightResult : UnityNetwork.MessageStruct
{
    public short Result;

    public XCMjlmOrdGuildFightResult()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadShort(bytes, initOffset, ref Result, out readlen); 
        initOffset += readlen;

        Debug.Log("XCMjlmOrdGuildFightResult message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == 0)
        {
            Arena.fightResultReceived();
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmOrdGuildFightResult();
    }
}
