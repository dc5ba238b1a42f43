/// <summary>
/// Carries a fixed message id whose body is a single short, treasureType; Send writes it and
/// returns the offset just past it.
/// </summary>
public class CXGetTreasure : UnityNetwork.MessageStruct
{
	public short treasureType;
	
	public CXGetTreasure()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1552;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteShort(bytes, start, treasureType, out result); start += result;

		return start;
	}
}
