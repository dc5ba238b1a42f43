/// <summary>
/// Is a body-less message with its own fixed id; Send leaves the buffer alone and returns offset
/// unchanged.
/// </summary>
public class CXMjlmGetExpedition : UnityNetwork.MessageStruct
{
	public CXMjlmGetExpedition()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1687;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;

		return start;
	}
}
