/// <summary>
/// Sends a fixed message id with the int QuestID; Send writes it and returns the offset after it.
/// </summary>
public class CXMjlmGetQuest : UnityNetwork.MessageStruct
{
	public int QuestID;
	
	public CXMjlmGetQuest()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1548;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, QuestID, out result); start += result;

		return start;
	}
}
