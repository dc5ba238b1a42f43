/// <summary>
/// Has a fixed message id and an empty body, so Send writes nothing and returns offset unchanged.
/// </summary>
public class CXGetDiscoveryInfo : UnityNetwork.MessageStruct
{
	public CXGetDiscoveryInfo()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1564;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
