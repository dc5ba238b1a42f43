/*
 * Opens a box. Send writes BoxIndex, then BoxOpenType, both as ints, and returns the offset just
 * past the second int.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmTempleOpenBox : MessageStruct
{
	//请求
	public int BoxIndex;                 
	public int BoxOpenType;              
	public CXMjlmTempleOpenBox()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1697;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteInt(bytes, pt, BoxIndex, out count_0);
		pt += count_0;
		WriteInt(bytes, pt, BoxOpenType, out count_0);
		pt += count_0;
		return pt;
	}

	
}
