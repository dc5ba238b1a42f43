/*
 * Answers a join application. Send writes m_ApplyType as a ushort, then m_ApplyJoinID as a ulong,
 * and returns the offset past both values.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmJoinGuildHandle : MessageStruct
{
	//请求
	public ushort m_ApplyType;           
	public ulong m_ApplyJoinID;          
	public CXMjlmJoinGuildHandle()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1656;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteUshort(bytes, pt, m_ApplyType, out count_0);
		pt += count_0;
		WriteUlong(bytes, pt, m_ApplyJoinID, out count_0);
		pt += count_0;
		return pt;
	}

	
}
