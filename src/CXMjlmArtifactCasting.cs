/// <summary>
/// Sends a fixed message id with two ulong and int pairs: m_CastEquipID and m_CastObjID, then
/// m_StuffEquipID and m_CastStuffObjID. Send writes them in that order and returns the offset after
/// the last int. The write order is the wire layout, so reordering the calls changes the message.
/// </summary>
public class CXMjlmArtifactCasting : UnityNetwork.MessageStruct
{
	public ulong m_CastEquipID;
	public int m_CastObjID;
	public ulong m_StuffEquipID;
	public int m_CastStuffObjID;
	
	public CXMjlmArtifactCasting()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1721;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, m_CastEquipID, out result); start += result;
        WriteInt(bytes, start, m_CastObjID, out result); start += result;
        WriteUlong(bytes, start, m_StuffEquipID, out result); start += result;
        WriteInt(bytes, start, m_CastStuffObjID, out result); start += result;

		return start;
	}
}
