/// <summary>
/// Carries a fixed message id and a single int, m_TabID, written at offset; Send returns the offset
/// after it.
/// </summary>
public class CXGetAchievementAward : UnityNetwork.MessageStruct
{
	public int m_TabID;
	
	public CXGetAchievementAward()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1541;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, m_TabID, out result); start += result;

		return start;
	}
}
