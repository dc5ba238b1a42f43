/*
 * A request with an empty body: Send leaves offset as it is, so only the id set in SetHeaderData
 * is sent.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGetJoinGuilds : MessageStruct
{
	public CXMjlmGetJoinGuilds()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1654;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		return pt;
	}

	
}
