/// <summary>
/// Sends a fixed message id with four ints written back to back: ActivityID, TaskIndex, TaskID and
/// IsAll. IsAll goes out as a full int, not a bool, and Send returns the offset after it.
/// </summary>
public class CXMjlmGetActivityReward : UnityNetwork.MessageStruct
{
	public int ActivityID;
	public int TaskIndex;
	public int TaskID;
	public int IsAll;
	
	public CXMjlmGetActivityReward()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1581;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, ActivityID, out result); start += result;
        WriteInt(bytes, start, TaskIndex, out result); start += result;
        WriteInt(bytes, start, TaskID, out result); start += result;
        WriteInt(bytes, start, IsAll, out result); start += result;

		return start;
	}
}
