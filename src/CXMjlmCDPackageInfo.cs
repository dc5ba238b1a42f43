/// <summary>
/// Is a body-less message with its own fixed id; Send leaves the buffer untouched and returns
/// offset.
/// </summary>
public class CXMjlmCDPackageInfo : UnityNetwork.MessageStruct
{
	public CXMjlmCDPackageInfo()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1677;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
