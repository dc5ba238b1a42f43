/// <summary>
/// Serializes a variable-length request under a fixed message id in this order: account size byte,
/// account, cookie size short, cookie, m_rand, PlatformType, osType, then each short in version.
/// Each string is written only when its prefix is positive, and the caller sets the prefixes rather
/// than Send computing them from the strings. version must be non-null, and an empty array adds
/// nothing after osType.
/// </summary>
public class CXLoginServer : UnityNetwork.MessageStruct
{
	public string m_Account;
	public byte m_AccountSize;
	public long m_rand;

    public string m_cookie;
    public short m_cookieSize;
    public int PlatformType;

	public byte osType;
	public short[] version;

	public CXLoginServer()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1906;
		}
	
	public override uint Send(byte[] bytes, uint offset) 
	{ 
        uint start = offset;
        uint result = 0;

        WriteByte(bytes, start, m_AccountSize, out result); start += result;
        if (m_AccountSize > 0)
        {
            WriteString(bytes, start, m_Account, out result); start += result;
        }

        WriteShort(bytes, start, m_cookieSize, out result); start += result;
        if(m_cookieSize>0)
        {
            WriteString(bytes, start, m_cookie, out result); start += result;
        }

        WriteLong(bytes, start, m_rand, out result); start += result;
        WriteInt(bytes, start,PlatformType ,out result);start +=result;

		WriteByte(bytes, start, osType, out result); start += result;
		for(int i = 0; i < version.Length; i++)
		{
			WriteShort(bytes, start, version[i], out result); start += result;
		}

        return start;
    }
}
