/// <summary>
/// Has a fixed message id and an empty body; Send returns offset unchanged.
/// </summary>
public class CXMjlmAllActivity : UnityNetwork.MessageStruct
{
	public CXMjlmAllActivity()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1580;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
