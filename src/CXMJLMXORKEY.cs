/// <summary>
/// Has a fixed message id and no body; Send writes nothing and returns offset unchanged.
/// </summary>
public class CXMJLMXORKEY : UnityNetwork.MessageStruct
{
	public CXMJLMXORKEY()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 2906;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;

		return start;
	}
}
