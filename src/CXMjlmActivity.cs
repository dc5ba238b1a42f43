/// <summary>
/// Carries a fixed message id and the int ActivityID; Send writes it at offset and returns the
/// offset after it.
/// </summary>
public class CXMjlmActivity : UnityNetwork.MessageStruct
{
	public int ActivityID;
	
	public CXMjlmActivity()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1582;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, ActivityID, out result); start += result;

		return start;
	}
}
