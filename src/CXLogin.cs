/// <summary>
/// Sends a fixed message id with one long, m_RoleGUID, written at offset; Send returns the offset
/// after the written bytes.
/// </summary>
public class CXLogin : UnityNetwork.MessageStruct
{
	public long m_RoleGUID;
	
	public CXLogin()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1367;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteLong(bytes, start, m_RoleGUID, out result); start += result;

		return start;
	}
}
