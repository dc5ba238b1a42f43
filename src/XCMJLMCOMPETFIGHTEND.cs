using UnityEngine;
using UnityNetwork;

/// <summary>
/// Reply to the end of a competition fight. A zero result counts one more finished fight and shows the fight's
/// result screen.
/// </summary>
public class XCMJLMCOMPETFIGHTEND: MessageStruct
{
    private short m_Result;

    public XCMJLMCOMPETFIGHTEND()
    {

    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        ReadShort(bytes, headerOffset, ref m_Result, out size);
        // The result arrives transformed and is passed through XorInt16 before it is compared.
        m_Result = Global.XorInt16(m_Result);
        headerOffset += size;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (m_Result == 0)
        {
            ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_finishTimes++;
            Arena.fightResultReceived();
        }
    }

    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETFIGHTEND();
    }
}
