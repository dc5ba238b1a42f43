/// <summary>
/// Carries a fixed message id and the ulong m_PlayerID; Send writes it at offset and returns the
/// following offset.
/// </summary>
public class CXMjlmGetAddressBook : UnityNetwork.MessageStruct
{
	public ulong m_PlayerID;
	
	public CXMjlmGetAddressBook()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1709;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_PlayerID, out result); start += result;

		return start;
	}
}
