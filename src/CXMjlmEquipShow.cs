/// <summary>
/// Sends a fixed message id with the ulong m_EquipID and then m_ObjID, which is cast from uint to
/// int and written with WriteInt; Send returns the offset after both.
/// </summary>
public class CXMjlmEquipShow : UnityNetwork.MessageStruct
{
	public ulong m_EquipID;
	public uint m_ObjID;
	
	public CXMjlmEquipShow()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1676;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_EquipID, out result); start += result;
        WriteInt(bytes, start, (int)m_ObjID, out result); start += result;

		return start;
	}
}
