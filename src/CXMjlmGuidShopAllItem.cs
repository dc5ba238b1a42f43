/// <summary>
/// Is a body-less message with its own fixed id; Send returns offset untouched.
/// </summary>
public class CXMjlmGuidShopAllItem : UnityNetwork.MessageStruct
{
	public CXMjlmGuidShopAllItem()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1638;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
