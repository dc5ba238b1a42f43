/// <summary>
/// Sends a fixed message id with a one-int body, m_ID, written at offset; Send returns the offset
/// just past it.
/// </summary>
public class CXDiscoverySetCur : UnityNetwork.MessageStruct
{
	public int m_ID;
	
	public CXDiscoverySetCur()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1567;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, m_ID, out result); start += result;

		return start;
	}
}
