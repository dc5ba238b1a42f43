/// <summary>
/// Carries a fixed message id and the int QuestID; Send writes it at offset and returns the offset
/// past it.
/// </summary>
public class CXMjlmGetQuestAward : UnityNetwork.MessageStruct
{
	public int QuestID;
	
	public CXMjlmGetQuestAward()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1549;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, QuestID, out result); start += result;

		return start;
	}
}
