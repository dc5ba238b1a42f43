/*
 * Builds the outgoing fight-end request. SetHeaderData sets its message id, and Send packs the
 * fight type, index, guid and result in that order, each written where the previous one ended.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMCOMPETFIGHTEND : MessageStruct
{
    public CXMJLMCOMPETFIGHTEND()
    {

    }

    public short m_FightType;
    public short m_FightIndex;
    public long m_FightGuid;
    public short m_FightRes;

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_FIGHT_END);
    }

    /// <summary>
    /// The return value is the starting offset plus every reported size, which is the end of the
    /// written body.
    /// </summary>
    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        WriteShort(bytes, headerOffset, m_FightType, out size);
        headerOffset += size;

        WriteShort(bytes, headerOffset, m_FightIndex, out size);
        headerOffset += size;

        WriteLong(bytes, headerOffset, m_FightGuid, out size);
        headerOffset += size;

        WriteShort(bytes, headerOffset, m_FightRes, out size);
        headerOffset += size;

        return headerOffset;
    }
}
