/*
 * Builds the guild search request. Send writes m_Type, then m_GuildID, then the name as a size
 * byte followed by the name bytes. The byte order comes from Send, not from the order the fields
 * are declared in.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmFindGuild : MessageStruct
{
	//请求
	public short m_Type;                 
	public byte[] m_GuildName;        
	public byte m_GuildNameSize;      
	public ulong m_GuildID;              
	public CXMjlmFindGuild()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1653;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteShort(bytes, pt, m_Type, out count_0);
		pt += count_0;
		WriteUlong(bytes, pt, m_GuildID, out count_0);
		pt += count_0;
		WriteByte(bytes, pt, m_GuildNameSize, out count_0);
		pt += count_0;
		// A size of 0 writes only the size byte. Any other size needs m_GuildName to hold at least
		// that many bytes.
		for(int i = 0 ; i < m_GuildNameSize; ++i )
		{
			WriteByte(bytes, pt, m_GuildName[i], out count_0);
			pt += count_0;
		}
		return pt;
	}

	
}
