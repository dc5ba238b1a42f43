/// <summary>
/// Carries a fixed message id, the short UseDiamond and then the int TaskID; Send writes both in
/// order and returns the next offset.
/// </summary>
public class CXMjlmFinishBountyTask : UnityNetwork.MessageStruct
{
	public short UseDiamond;
	public int TaskID;
	
	public CXMjlmFinishBountyTask()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1664;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteShort(bytes, start, UseDiamond, out result); start += result;
        WriteInt(bytes, start, TaskID, out result); start += result;

		return start;
	}
}
