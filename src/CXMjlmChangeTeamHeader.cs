/// <summary>
/// Sends a fixed message id with the uint m_nObjID; Send writes it at offset and returns the
/// following offset.
/// </summary>
public class CXMjlmChangeTeamHeader : UnityNetwork.MessageStruct
{
	public uint m_nObjID;
	
	public CXMjlmChangeTeamHeader()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1585;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUint(bytes, start, m_nObjID, out result); start += result;

		return start;
	}
}
