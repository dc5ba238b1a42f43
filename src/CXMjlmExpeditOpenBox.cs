/// <summary>
/// Carries a fixed message id and the int PointId; Send writes it at offset and returns the offset
/// past it.
/// </summary>
public class CXMjlmExpeditOpenBox : UnityNetwork.MessageStruct
{
	public int PointId;
	
	public CXMjlmExpeditOpenBox()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1691;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, PointId, out result); start += result;

		return start;
	}
}
