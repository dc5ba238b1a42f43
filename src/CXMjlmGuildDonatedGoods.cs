/// <summary>
/// Sends a fixed message id with the ulong m_DonateID followed by the int m_TabID; Send writes both
/// in order and returns the next offset.
/// </summary>
public class CXMjlmGuildDonatedGoods : UnityNetwork.MessageStruct
{
	public ulong m_DonateID;
	public int m_TabID;
	
	public CXMjlmGuildDonatedGoods()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1682;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_DonateID, out result); start += result;
        WriteInt(bytes, start, m_TabID, out result); start += result;

		return start;
	}
}
