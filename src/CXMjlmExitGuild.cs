/*
 * A bodiless request: SetHeaderData sets its id, and Send writes no fields and hands back offset
 * as it came in.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmExitGuild : MessageStruct
{
	public CXMjlmExitGuild()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1657;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
        uint count_0 = 0;
		return pt;
	}

	
}
