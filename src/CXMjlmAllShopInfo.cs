/// <summary>
/// Carries a fixed message id and an empty body; Send returns offset unchanged.
/// </summary>
public class CXMjlmAllShopInfo : UnityNetwork.MessageStruct
{
	public CXMjlmAllShopInfo()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1622;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
