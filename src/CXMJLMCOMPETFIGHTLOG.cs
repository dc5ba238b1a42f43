/*
 * A fight-log request that carries only its message id; Send writes no body bytes and returns the
 * offset it was given.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMCOMPETFIGHTLOG : MessageStruct
{
    public CXMJLMCOMPETFIGHTLOG()
    {

    }

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_FIGHT_LOG);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        
        return headerOffset;
    }
}
