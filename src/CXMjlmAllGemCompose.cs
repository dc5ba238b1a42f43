/// <summary>
/// Has a fixed message id and no body fields, so Send writes nothing and returns offset as given.
/// </summary>
public class CXMjlmAllGemCompose : UnityNetwork.MessageStruct
{
	public CXMjlmAllGemCompose()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1635;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;

		return start;
	}
}
