using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

/// <summary>
/// Fight result reply. All three fields are read so the offset stays correct; a taken result (code 0)
/// shows the fight's result screen.
/// </summary>
public class XCMjlmGuildFightResult : UnityNetwork.MessageStruct
{
    public int Result;
    public int m_IsWin;
    public int m_FightInstance;

    public XCMjlmGuildFightResult()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadInt(bytes, initOffset, ref Result, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref m_IsWin, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref m_FightInstance, out readlen); 
        initOffset += readlen;

        Debug.Log("XCMjlmGuildFightResult message");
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
        return new XCMjlmGuildFightResult();
    }
}
