/*
 * Outgoing message 1575 whose body is a single int, mineID; Send writes it at offset and returns
 * the position just past it.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineChallengeFight : MessageStruct
{
    public int mineID;

    public CXMineChallengeFight()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1575;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		
		WriteInt(bytes, curSize, mineID, out readSize);
		curSize += readSize;
		
		return curSize;
    }
}
