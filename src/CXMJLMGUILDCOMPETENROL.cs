/*
 * An enrolment request with no body: Send writes nothing and returns the offset it received, so
 * the id set in SetHeaderData is all that tells it apart.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMGUILDCOMPETENROL : MessageStruct
{
    public CXMJLMGUILDCOMPETENROL()
    {

    }

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_ENROL);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;

        return headerOffset;
    }
}
