/// <summary>
/// Sends a fixed message id with one ulong, m_mailID; Send writes it at offset and returns the
/// following offset.
/// </summary>
public class CXGetMailAward : UnityNetwork.MessageStruct
{
	public ulong m_mailID;
	
	public CXGetMailAward()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1545;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_mailID, out result); start += result;

		return start;
	}
}
