/*
 * A request with an empty body: SetHeaderData sets its id, and Send returns offset without writing
 * anything.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildPlayerInfo : MessageStruct
{
	public CXMjlmGuildPlayerInfo()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1644;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		return pt;
	}

	
}
