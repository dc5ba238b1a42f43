/*
 * Builds the outgoing request to change a competition opponent. SetHeaderData tags it with its
 * message id, and Send packs the four public fields into the buffer in a fixed order.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMCOMPETCHANGEOPPO : MessageStruct
{
    public CXMJLMCOMPETCHANGEOPPO()
    {

    }

    public short m_FightIndex;
    public long m_FightGuid;
    public int m_ChangeTimes;
    public int m_CostDiamond;

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_CHANGE_OPPOS);
    }

    /// <summary>
    /// Writes the fight index, fight guid, change count and diamond cost back to back, moving the
    /// offset on by each size the writer reports. It returns the offset just past the last field.
    /// </summary>
    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        WriteShort(bytes, headerOffset, m_FightIndex, out size);
        headerOffset += size;

        WriteLong(bytes, headerOffset, m_FightGuid, out size);
        headerOffset += size;

        WriteInt(bytes, headerOffset, m_ChangeTimes, out size);
        headerOffset += size;

        WriteInt(bytes, headerOffset, m_CostDiamond, out size);
        headerOffset += size;

        return headerOffset;
    }
}
