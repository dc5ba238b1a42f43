/*
 * Builds the guild competition data request. SetHeaderData sets its id, and Send writes the quest
 * type and then the test type, each moving the offset on by the size the writer reports.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMGUILDCOMPETDATA : MessageStruct
{
    public CXMJLMGUILDCOMPETDATA()
    {

    }

    public short m_QuestType;
    public short m_TestType;

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_GUILD_DATA);
    }

    /// <summary>
    /// Returns the offset after both shorts, so a caller can keep writing from there.
    /// </summary>
    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        WriteShort(bytes, headerOffset, m_QuestType, out size);
        headerOffset += size;

        WriteShort(bytes, headerOffset, m_TestType, out size);
        headerOffset += size;

        return headerOffset;
    }
}
