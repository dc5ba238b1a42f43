/*
 * A request carrying one player id. Send writes m_PlayerID at offset and returns the offset that
 * follows it.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmOrdGuildFight : MessageStruct
{
	//请求
	public ulong m_PlayerID;             
	public CXMjlmOrdGuildFight()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1665;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteUlong(bytes, pt, m_PlayerID, out count_0);
		pt += count_0;
		return pt;
	}

	
}
