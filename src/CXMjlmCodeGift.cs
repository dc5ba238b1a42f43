/// <summary>
/// Sends a fixed message id with a byte length prefix followed by the string m_DuiHuanMa. Send
/// writes the string after the prefix with no size check, so it goes out even when the size is
/// zero.
/// </summary>
public class CXMjlmCodeGift : UnityNetwork.MessageStruct
{
	public string m_DuiHuanMa;
	public byte m_DuiHuanMaSize;
	
	public CXMjlmCodeGift()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1599;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;

        WriteByte(bytes, start, m_DuiHuanMaSize, out result); start += result;
        WriteString(bytes, start, m_DuiHuanMa, out result); start += result;

		return start;
	}
}
