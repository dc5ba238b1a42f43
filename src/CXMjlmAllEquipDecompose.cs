/*
 * Serializes a counted list of ulong ids under a fixed message id: an int count, then that many
 * entries taken from m_ObjID.
 */
using System.Collections.Generic;

public class CXMjlmAllEquipDecompose : UnityNetwork.MessageStruct
{
	public int m_num;
	public List<ulong> m_ObjID  = new List<ulong>();
	
	public CXMjlmAllEquipDecompose()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1637;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, m_num, out result); start += result;
		// The loop is bounded by m_num, not m_ObjID.Count, so the list must hold at least m_num
		// ids. A count of zero writes only the count.
		for(int ObjIDIdx = 0; ObjIDIdx < m_num; ObjIDIdx++)
		{
        	WriteUlong(bytes, start, m_ObjID[ObjIDIdx], out result); start += result;
		}

		return start;
	}
}
