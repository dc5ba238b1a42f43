/*
 * Outgoing message 1576 carrying two ints; Send writes mineID first and result second, the reverse
 * of the field declaration order, and returns the end position.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineChallengeFightResult : MessageStruct
{
    public int result;
    public int mineID;
    public CXMineChallengeFightResult()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1576;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteInt(bytes, curSize, mineID, out readSize);
		curSize += readSize;
		
		WriteInt(bytes, curSize, result, out readSize);
		curSize += readSize;
		
		return curSize;
    }
}
