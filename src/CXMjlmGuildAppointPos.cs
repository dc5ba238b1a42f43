/*
 * Appoints a rank. Send writes m_PlayerID first and m_RankType second, and returns the offset past
 * both, so the pair always goes out in that order.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildAppointPos : MessageStruct
{
	//请求
	public ulong m_PlayerID;             
	public short m_RankType;             
	public CXMjlmGuildAppointPos()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1661;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteUlong(bytes, pt, m_PlayerID, out count_0);
		pt += count_0;
		WriteShort(bytes, pt, m_RankType, out count_0);
		pt += count_0;
		return pt;
	}

	
}
