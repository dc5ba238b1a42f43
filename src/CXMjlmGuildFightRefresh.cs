/*
 * A request with no payload: only m_Msgid, set in SetHeaderData, tells it apart, and Send returns
 * offset untouched.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildFightRefresh : MessageStruct
{
	public CXMjlmGuildFightRefresh()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1647;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		return pt;
	}

	
}
