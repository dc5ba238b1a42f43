/// <summary>
/// Sends a fixed message id with the ulong m_EquipID; Send writes it at offset and returns the
/// following offset.
/// </summary>
public class CXMjlmEquipDecompose : UnityNetwork.MessageStruct
{
	public ulong m_EquipID;
	
	public CXMjlmEquipDecompose()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1593;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_EquipID, out result); start += result;

		return start;
	}
}
