/*
 * Outgoing message 1577 carrying one ulong, opponentGuid, written at offset; Send returns offset
 * plus the byte count WriteUlong reports.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineChallengePVPFight : MessageStruct
{
    public ulong opponentGuid;
    public CXMineChallengePVPFight()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1577;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteUlong(bytes, curSize, opponentGuid, out readSize);
		curSize += readSize;
		
		return curSize;
    }
}
