/*
 * A guild-ranking request with no body: Send writes nothing and returns the offset unchanged, so
 * only the id from SetHeaderData sets it apart.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMCOMPETGUILDRANKING : MessageStruct
{
    public CXMJLMCOMPETGUILDRANKING()
    {

    }

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_GUILD_RANKING);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;

        return headerOffset;
    }
}
