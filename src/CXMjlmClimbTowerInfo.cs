/// <summary>
/// Has a fixed message id and no body; Send returns offset without writing anything.
/// </summary>
public class CXMjlmClimbTowerInfo : UnityNetwork.MessageStruct
{
	public CXMjlmClimbTowerInfo()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1667;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;

		return start;
	}
}
