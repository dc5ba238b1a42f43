/*
 * Outgoing message 1597 carrying two ints, positionIndex then won, written back to back; Send
 * returns the position just past the second one.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineFightResult : MessageStruct
{
    public int positionIndex;
    public int won;
    public CXMineFightResult()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1597;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteInt(bytes, curSize, positionIndex, out readSize);
		curSize += readSize;
		
		
		
		WriteInt(bytes, curSize, won, out readSize);
		curSize += readSize;
		
		
		return curSize;
    }
}
