/*
 * Outgoing message 1574 whose body is one short, formationIndex, written with WriteShort; Send
 * returns the position just past it.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineChallengeFormation : MessageStruct
{
    public short formationIndex;
    public CXMineChallengeFormation()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1574;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteShort(bytes, curSize, formationIndex, out readSize);
		curSize += readSize;
		
		
		return curSize;
    }
}
