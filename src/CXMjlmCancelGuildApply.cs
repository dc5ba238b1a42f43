/*
 * Outgoing message 1671 whose body is a single ulong, m_GuildID; Send writes it at offset and
 * returns the end position.
 */
using UnityEngine;
using UnityNetwork;

public class CXMjlmCancelGuildApply : MessageStruct
{
    public ulong m_GuildID;//如果是搜索界面的搜索，则给出m_GuildID


    public override void SetHeaderData()
    {
        m_Msgid = 1671;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteUlong(bytes, curSize, m_GuildID, out readSize);
		curSize += readSize;
		
		
		return curSize;
    }
}
