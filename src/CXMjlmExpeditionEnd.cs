/*
 * Serializes an outcome under a fixed message id: the obscured int PointID, the plain ulong
 * PlayerID and the obscured short FightResult, in that order.
 */
using CodeStage.AntiCheat.ObscuredTypes;
public class CXMjlmExpeditionEnd : UnityNetwork.MessageStruct
{
	public ObscuredInt PointID;
	public ulong PlayerID;
	public ObscuredShort FightResult;
	
	public CXMjlmExpeditionEnd()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1690;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        // The obscured fields are cast to plain int and short only as they are written.
        WriteInt(bytes, start, (int)PointID, out result); start += result;
        WriteUlong(bytes, start, PlayerID, out result); start += result;
		WriteShort(bytes, start, (short)FightResult, out result); start += result;

		return start;
	}
}
