/*
 * Bodiless outgoing request tagged with message id 1573; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineChallengeInfo : MessageStruct
{
    public CXMineChallengeInfo()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1573;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
