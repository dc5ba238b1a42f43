/*
 * A request carrying one short type id. Send writes m_TypeID at offset and returns the position
 * just past it.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildMsgUpdata : MessageStruct
{
	//请求
	public short m_TypeID;               
	public CXMjlmGuildMsgUpdata()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1670;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteShort(bytes, pt, m_TypeID, out count_0);
		pt += count_0;
		return pt;
	}

	
}
