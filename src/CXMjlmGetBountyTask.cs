/// <summary>
/// Has a fixed message id and no body fields, so Send writes nothing and returns offset unchanged.
/// </summary>
public class CXMjlmGetBountyTask : UnityNetwork.MessageStruct
{
	public CXMjlmGetBountyTask()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1663;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;

		return start;
	}
}
