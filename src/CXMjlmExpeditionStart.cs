/// <summary>
/// Sends a fixed message id with CurBuff, PointID and PlayerID, written in that order through
/// WriteInt, WriteInt and WriteUlong; Send returns the offset after PlayerID.
/// </summary>
public class CXMjlmExpeditionStart : UnityNetwork.MessageStruct
{
	public int CurBuff;
	public int PointID;
	public ulong PlayerID;
	
	public CXMjlmExpeditionStart()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1689;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, (short)CurBuff, out result); start += result;
        WriteInt(bytes, start, PointID, out result); start += result;
        WriteUlong(bytes, start, PlayerID, out result); start += result;

		return start;
	}
}
