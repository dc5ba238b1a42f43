/*
 * A player-ranking request with no body: Send writes nothing and returns the offset unchanged, so
 * only the id from SetHeaderData sets it apart.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMCOMPETPLAYERRANKING : MessageStruct
{
    public CXMJLMCOMPETPLAYERRANKING()
    {

    }

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_PLR_RANKING);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;

        return headerOffset;
    }
}
