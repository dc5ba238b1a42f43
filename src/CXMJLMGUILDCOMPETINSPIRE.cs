/*
 * Builds the inspire request. SetHeaderData sets its id, and Send writes the inspire type followed
 * by the diamond amount, returning the offset after the amount.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMGUILDCOMPETINSPIRE : MessageStruct
{
    public CXMJLMGUILDCOMPETINSPIRE()
    {

    }

    public short m_InspireType;
    public int m_InspireDiamond;

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_INSPIRE);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        // The type goes first and the amount second; this order is the layout of the body.
        WriteShort(bytes, headerOffset, m_InspireType, out size);
        headerOffset += size;

        WriteInt(bytes, headerOffset, m_InspireDiamond, out size);
        headerOffset += size;

        return headerOffset;
    }
}
