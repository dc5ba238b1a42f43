/*
 * A request with no body: only the id that SetHeaderData puts in m_Msgid marks it, and Send
 * returns offset unchanged.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmDismissGuild : MessageStruct
{
	public CXMjlmDismissGuild()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1658;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		return pt;
	}

	
}
