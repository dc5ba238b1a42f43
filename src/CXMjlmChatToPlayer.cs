/// <summary>
/// Carries a fixed message id, a target ulong m_PlayerID, a short length prefix and the chat text.
/// The text is written only when m_ChatMsgSize is positive, so a size of zero or less sends just
/// the id and the prefix. The caller sets the prefix rather than Send taking it from m_ChatMsg.
/// </summary>
public class CXMjlmChatToPlayer : UnityNetwork.MessageStruct
{
	public ulong m_PlayerID;
	public string m_ChatMsg;
	public short m_ChatMsgSize;
	
	public CXMjlmChatToPlayer()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1704;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_PlayerID, out result); start += result;

        WriteShort(bytes, start, m_ChatMsgSize, out result); start += result;
        if (m_ChatMsgSize > 0)
        {
            WriteString(bytes, start, m_ChatMsg, out result); start += result;
        }

		return start;
	}
}
