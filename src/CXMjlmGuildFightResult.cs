/*
 * Reports a fight outcome. Send writes m_Index, then m_IsWin, both as ints, and returns the offset
 * after the second value.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildFightResult : MessageStruct
{
	//请求
	public int m_Index;                  
	public int m_IsWin;                  
	public CXMjlmGuildFightResult()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1646;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteInt(bytes, pt, m_Index, out count_0);
		pt += count_0;
		WriteInt(bytes, pt, m_IsWin, out count_0);
		pt += count_0;
		return pt;
	}

	
}
