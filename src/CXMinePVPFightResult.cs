/*
 * Outgoing message 1578: Send writes guid as a ulong, then the bool won converted to an int (1 for
 * true, 0 for false), and returns the end position.
 */
using UnityEngine;
using UnityNetwork;

public class CXMinePVPFightResult : MessageStruct
{
    public ulong guid;
    public bool won;
    public CXMinePVPFightResult()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1578;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteUlong(bytes, curSize, guid, out readSize);
		curSize += readSize;
		
		
		
		int intWon = won ? 1 : 0;
		WriteInt(bytes, curSize, intWon, out readSize);
		curSize += readSize;
		
		
		return curSize;
    }
}
