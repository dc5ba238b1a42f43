/*
 * A request carrying one guild id. Send writes m_GuildID at offset and returns the position just
 * after it.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildBaseInfo : MessageStruct
{
	//请求
	public ulong m_GuildID;              
	public CXMjlmGuildBaseInfo()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1651;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteUlong(bytes, pt, m_GuildID, out count_0);
		pt += count_0;
		return pt;
	}

	
}
