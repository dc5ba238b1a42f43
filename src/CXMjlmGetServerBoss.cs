/*
 * A bodiless request: SetHeaderData sets its id, and Send writes nothing and returns offset
 * unchanged.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGetServerBoss : MessageStruct
{
	public CXMjlmGetServerBoss()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1692;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		return pt;
	}

	
}
