/// <summary>
/// Has a fixed message id and no body; Send writes nothing and returns offset.
/// </summary>
public class CXMjlmGuidDonateAllItem : UnityNetwork.MessageStruct
{
	public CXMjlmGuidDonateAllItem()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1640;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
