/*
 * Serializes a fight result kept in anti-cheat obscured values under a fixed message id. The body
 * is two shorts, two int lists and a trailing short, and Send casts each obscured value back to
 * its plain type only as it writes it.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class CXMjlmClimbTowerFightResult : UnityNetwork.MessageStruct
{
	public ObscuredShort IsWin = 0;
	public ObscuredShort FloorNum = 0;
	/// <summary>
	/// Both lists start with six zeros, so a fresh instance writes twelve ints in total. The loops
	/// follow Count, so adding or removing entries changes the message length.
	/// </summary>
	public List<ObscuredInt> m_nMonsterTID =new List<ObscuredInt>(){0,0,0,0,0,0};
	public List<ObscuredInt> m_nMonConsumedHP =new List<ObscuredInt>(){0,0,0,0,0,0};
	public short m_IsClear;
	
	public CXMjlmClimbTowerFightResult()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1669;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;

		WriteShort(bytes, start, (short)IsWin, out result); start += result;
		WriteShort(bytes, start, (short)FloorNum, out result); start += result;

        for (int i = 0; i < m_nMonsterTID.Count; i++)
        {
            WriteInt(bytes, start, (int)m_nMonsterTID[i], out result); start += result;
        }

        for (int i = 0; i < m_nMonConsumedHP.Count; i++)
        {
            WriteInt(bytes, start, (int)m_nMonConsumedHP[i], out result); start += result;
        }

		WriteShort(bytes, start, m_IsClear, out result); start += result;

		return start;
	}
}
