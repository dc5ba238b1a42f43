/// <summary>
/// Has a fixed message id and an empty body, so Send returns offset without writing.
/// </summary>
public class CXMjlmGuildDonateList : UnityNetwork.MessageStruct
{
	public CXMjlmGuildDonateList()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1680;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
