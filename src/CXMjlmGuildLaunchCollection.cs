/// <summary>
/// Carries a fixed message id and the int m_TabID; Send writes it at offset and returns the offset
/// just past it.
/// </summary>
public class CXMjlmGuildLaunchCollection : UnityNetwork.MessageStruct
{
	public int m_TabID;
	
	public CXMjlmGuildLaunchCollection()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1681;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, m_TabID, out result); start += result;

		return start;
	}
}
