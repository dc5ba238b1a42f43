/// <summary>
/// Sends a fixed message id with the short FloorNum followed by the int MonsterID; Send writes both
/// in order and returns the offset after MonsterID.
/// </summary>
public class CXMjlmClimbTowerFight : UnityNetwork.MessageStruct
{
	public short FloorNum;
	public int MonsterID;
	
	public CXMjlmClimbTowerFight()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1668;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteShort(bytes, start, FloorNum, out result); start += result;
        WriteInt(bytes, start, MonsterID, out result); start += result;

		return start;
	}
}
