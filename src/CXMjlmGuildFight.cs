/*
 * A request carrying one int index. Send writes m_Index at offset and returns the offset after the
 * written bytes.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildFight : MessageStruct
{
	//请求
	public int m_Index;                  
	public CXMjlmGuildFight()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1645;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteInt(bytes, pt, m_Index, out count_0);
		pt += count_0;
		return pt;
	}

	
}
