/*
 * Builds the fight-start request. SetHeaderData sets its message id, and Send writes the fight
 * type, fight index and fight guid in that order, returning the offset after the guid.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMCOMPETFIGHTSTART : MessageStruct
{
    public CXMJLMCOMPETFIGHTSTART()
    {

    }

    public short m_FightType;
    public short m_FightIndex;
    public long m_FightGuid;

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_FIGHT_START);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        // The order of these writes is the byte layout that gets sent; swapping two of them
        // changes the message.
        WriteShort(bytes, headerOffset, m_FightType, out size);
        headerOffset += size;

        WriteShort(bytes, headerOffset, m_FightIndex, out size);
        headerOffset += size;

        WriteLong(bytes, headerOffset, m_FightGuid, out size);
        headerOffset += size;

        return headerOffset;
    }
}
