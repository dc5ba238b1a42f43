/*
 * Builds the guild-creation request. Send writes the picture id and the shade id from offset
 * onward. It then writes the name as one size byte followed by that many bytes. It returns the
 * position just past the last byte.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmCreateGuild : MessageStruct
{
	//请求
	public short m_PicID;                
	public short m_ShadeID;              
	public byte[] m_GuildName;        
	public byte m_GuildNameSize;      
	public CXMjlmCreateGuild()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1649;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteShort(bytes, pt, m_PicID, out count_0);
		pt += count_0;
		WriteShort(bytes, pt, m_ShadeID, out count_0);
		pt += count_0;
		WriteByte(bytes, pt, m_GuildNameSize, out count_0);
		pt += count_0;
		// With m_GuildNameSize 3, this loop writes m_GuildName[0], [1] and [2]. m_GuildName must
		// hold at least m_GuildNameSize bytes.
		for(int i = 0 ; i < m_GuildNameSize; ++i )
		{
			WriteByte(bytes, pt, m_GuildName[i], out count_0);
			pt += count_0;
		}
		return pt;
	}

	
}
