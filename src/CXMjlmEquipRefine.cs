/// <summary>
/// Carries a fixed message id, the ulong m_RefineEquipID, the int m_RefineObjID and two ulong
/// material ids, written in that order. Send returns the offset after m_StuffEquipID2, and
/// reordering the writes changes the wire layout.
/// </summary>
public class CXMjlmEquipRefine : UnityNetwork.MessageStruct
{
	public ulong m_RefineEquipID;
	public int m_RefineObjID;
	public ulong m_StuffEquipID1;
	public ulong m_StuffEquipID2;
	
	public CXMjlmEquipRefine()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1673;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_RefineEquipID, out result); start += result;
        WriteInt(bytes, start, m_RefineObjID, out result); start += result;
        WriteUlong(bytes, start, m_StuffEquipID1, out result); start += result;
        WriteUlong(bytes, start, m_StuffEquipID2, out result); start += result;

		return start;
	}
}
