/// <summary>
/// Sends a fixed message id with the short m_FindType, the ulong m_PlayerID, a byte length, and
/// that many raw bytes from m_PlayerName. The id and the length are written whatever m_FindType
/// holds. m_PlayerNameSize drives the loop, so m_PlayerName must hold at least that many bytes, and
/// a size of zero sends no name bytes.
/// </summary>
public class CXMjlmFindChatPlayer : UnityNetwork.MessageStruct
{
	public short m_FindType;
	public ulong m_PlayerID;
	public byte[] m_PlayerName;
	public byte m_PlayerNameSize;
	
	public CXMjlmFindChatPlayer()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1707;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteShort(bytes, start, m_FindType, out result); start += result;
        WriteUlong(bytes, start, m_PlayerID, out result); start += result;
        WriteByte(bytes, start, m_PlayerNameSize, out result); start += result;
        for (int i = 0; i < m_PlayerNameSize; i++)
        {
            WriteByte(bytes, start, m_PlayerName[i], out result); start += result;
        }
        
		return start;
	}
}
