/// <summary>
/// Sends a fixed message id with the ulong m_ComposeID; Send writes it at offset and returns the
/// offset that follows.
/// </summary>
public class CXMjlmComposeStuffBuy : UnityNetwork.MessageStruct
{
	public ulong m_ComposeID;
	
	public CXMjlmComposeStuffBuy()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1675;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_ComposeID, out result); start += result;

		return start;
	}
}
