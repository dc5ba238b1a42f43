/*
 * Serializes a fight outcome under a fixed message id: two obscured shorts, FightResult and
 * DungeonIndex, then every entry of m_nMonConsumedHP as an int. Obscured values are cast to plain
 * types only at write time.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class CXMjlmEndServerBoss : UnityNetwork.MessageStruct
{
	public ObscuredShort FightResult;
	public ObscuredShort DungeonIndex;
	/// <summary>
	/// The list starts with six zeros, so a fresh instance writes six ints. The loop follows Count,
	/// so a resized list changes the message length.
	/// </summary>
	public List<ObscuredInt> m_nMonConsumedHP =new List<ObscuredInt>(){0,0,0,0,0,0};
	
	public CXMjlmEndServerBoss()
	{
		FightResult = 0;
		DungeonIndex = 0;
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1695;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
		
		WriteShort(bytes, start, (short)FightResult, out result); start += result;
		WriteShort(bytes, start, (short)DungeonIndex, out result); start += result;
		for(int m_nMonConsumedHPIdx = 0; m_nMonConsumedHPIdx < m_nMonConsumedHP.Count; m_nMonConsumedHPIdx++)
		{
        	WriteInt(bytes, start, (int)m_nMonConsumedHP[m_nMonConsumedHPIdx], out result); start += result;
		}

		return start;
	}
}
