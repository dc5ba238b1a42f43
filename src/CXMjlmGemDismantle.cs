/// <summary>
/// Sends a fixed message id with the int Pos, the ulong EquipID and the uint ObjID, written in that
/// order; Send returns the offset after ObjID.
/// </summary>
public class CXMjlmGemDismantle : UnityNetwork.MessageStruct
{
	public int Pos;
	public ulong EquipID;
	public uint ObjID;
	
	public CXMjlmGemDismantle()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1634;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, Pos, out result); start += result;
        WriteUlong(bytes, start, EquipID, out result); start += result;
        WriteUint(bytes, start, ObjID, out result); start += result;

		return start;
	}
}
