/// <summary>
/// Sends a name as raw bytes under a fixed message id: a byte length, then that many bytes copied
/// one by one from TeamName, then the short m_NameType. Because m_ChangeTeamNameSize drives the
/// loop, TeamName must hold at least that many bytes. A size of zero sends no name bytes.
/// </summary>
public class CXMjlmChangeTeamName : UnityNetwork.MessageStruct
{
	public string m_ChangeTeamName;
	public byte[] TeamName;
	public int totalByte;
	
	public byte m_ChangeTeamNameSize;
	public short m_NameType;
	
	public CXMjlmChangeTeamName()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1586;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
       uint start = offset;
        uint result = 0;

        WriteByte(bytes, start, m_ChangeTeamNameSize, out result); start += result;

        for (int i = 0; i < m_ChangeTeamNameSize; i++)
        {
            WriteByte(bytes, start, TeamName[i], out result); start += result;
        }

		WriteShort(bytes, start, m_NameType, out result); start += result;
		
		return start;
	}
}
