/*
 * Bodiless outgoing request tagged with message id 1579; Send adds no bytes and returns offset as
 * given.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineRefreshChallenge : MessageStruct
{
    public CXMineRefreshChallenge()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1579;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		
		return curSize;
    }
}
