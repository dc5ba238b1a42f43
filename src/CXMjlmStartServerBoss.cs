/*
 * Starts the server boss. Send writes Buffid as an int, then DungeonIndex as a short, and returns
 * the offset after the short.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmStartServerBoss : MessageStruct
{
	//请求
	public int Buffid;                   
	public short DungeonIndex;           
	public CXMjlmStartServerBoss()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1694;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteInt(bytes, pt, Buffid, out count_0);
		pt += count_0;
		WriteShort(bytes, pt, DungeonIndex, out count_0);
		pt += count_0;
		return pt;
	}

	
}
