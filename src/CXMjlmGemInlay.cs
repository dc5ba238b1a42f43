/// <summary>
/// Carries a fixed message id with the int Pos, ulong EquipID and uint ObjID, followed by a
/// trailing ulong GemID. Send writes them in that order and returns the offset after GemID.
/// </summary>
public class CXMjlmGemInlay : UnityNetwork.MessageStruct
{
	public int Pos;
	public ulong EquipID;
	public uint ObjID;
	public ulong GemID;
	
	public CXMjlmGemInlay()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1633;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, Pos, out result); start += result;
        WriteUlong(bytes, start, EquipID, out result); start += result;
        WriteUint(bytes, start, ObjID, out result); start += result;
        WriteUlong(bytes, start, GemID, out result); start += result;

		return start;
	}
}
