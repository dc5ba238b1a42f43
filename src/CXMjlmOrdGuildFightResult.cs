/*
 * Reports a fight outcome against a player. Send writes m_PlayerID as a ulong, then m_IsWin as a
 * short, and returns the offset past both.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmOrdGuildFightResult : MessageStruct
{
	//请求
	public ulong m_PlayerID;             
	public short m_IsWin;                
	public CXMjlmOrdGuildFightResult()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1666;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteUlong(bytes, pt, m_PlayerID, out count_0);
		pt += count_0;
		WriteShort(bytes, pt, m_IsWin, out count_0);
		pt += count_0;
		return pt;
	}

	
}
