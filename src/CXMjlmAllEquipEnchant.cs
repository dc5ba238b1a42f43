/// <summary>
/// Sends a fixed message id with a ulong, an int and a uint in that order (m_EquipID, m_AttrIndex,
/// m_ObjID); Send returns the offset after the last one.
/// </summary>
public class CXMjlmAllEquipEnchant : UnityNetwork.MessageStruct
{
	public ulong m_EquipID;
	public int m_AttrIndex;
	public uint m_ObjID;
	
	public CXMjlmAllEquipEnchant()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1674;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_EquipID, out result); start += result;
        WriteInt(bytes, start, m_AttrIndex, out result); start += result;
        WriteUint(bytes, start, m_ObjID, out result); start += result;

		return start;
	}
}
