/*
 * A bodiless request: Send writes nothing and returns offset, so the message is identified only by
 * its m_Msgid.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGuildFightStarRankList : MessageStruct
{
	public CXMjlmGuildFightStarRankList()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1648;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		return pt;
	}

	
}
