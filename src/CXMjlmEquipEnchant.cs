/*
 * Serializes a request under a fixed message id in this order: ulong m_EquipID, int m_AttrIndex,
 * uint m_ObjID and int m_StuffNum. It then writes m_StuffNum ulong ids followed by m_StuffNum int
 * counts. The two lists go out as separate blocks, not as interleaved pairs.
 */
using System.Collections.Generic;

public class CXMjlmEquipEnchant : UnityNetwork.MessageStruct
{
	public ulong m_EquipID;
	public int m_AttrIndex;
	public List<ulong> m_CostIDList  = new List<ulong>();
	
	public uint m_ObjID;
	public int m_StuffNum;
	public List<int> m_CostNumList  = new List<int>();
	
	public CXMjlmEquipEnchant()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1592;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_EquipID, out result); start += result;
        WriteInt(bytes, start, m_AttrIndex, out result); start += result;
        WriteUint(bytes, start, m_ObjID, out result); start += result;
        WriteInt(bytes, start, m_StuffNum, out result); start += result;
		// Both loops are bounded by m_StuffNum, not by the list counts, so each list needs at
		// least that many entries. For example, with m_StuffNum 2 the tail is id0, id1, num0,
		// num1.
		for(int CostIDIdx = 0; CostIDIdx < m_StuffNum; CostIDIdx++)
		{
        	WriteUlong(bytes, start, m_CostIDList[CostIDIdx], out result); start += result;
		}
		for(int CostNumIdx = 0; CostNumIdx < m_StuffNum; CostNumIdx++)
		{
        	WriteInt(bytes, start, m_CostNumList[CostNumIdx], out result); start += result;
		}

		return start;
	}
}
