/// <summary>
/// Sends a fixed message id with one ulong, m_PlayerID; Send writes it and returns the offset just
/// past it.
/// </summary>
public class CXMjlmAddAddressBook : UnityNetwork.MessageStruct
{
	public ulong m_PlayerID;
	
	public CXMjlmAddAddressBook()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1705;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_PlayerID, out result); start += result;

		return start;
	}
}
