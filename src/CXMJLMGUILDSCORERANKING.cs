/*
 * Builds the guild score ranking request. Send writes the guild id as the only body field and
 * returns the offset just past it.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJLMGUILDSCORERANKING : MessageStruct
{
    public CXMJLMGUILDSCORERANKING()
    {

    }

    /// <summary>
    /// Unsigned and written with WriteUlong, so the full unsigned range goes out unchanged.
    /// </summary>
    public ulong m_GuildID;

    public override void SetHeaderData()
    {
        m_Msgid = (ushort)(MjlmCompetitionOperateFunc.E_MJLM_COMPET_CODE_GUILD_TOP);
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint headerOffset = offset;
        uint size = 0;

        WriteUlong(bytes, headerOffset, m_GuildID, out size);
        headerOffset += size;

        return headerOffset;
    }
}
