/*
 * Bodiless outgoing request tagged with message id 1683; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXGuildGetRank : MessageStruct
{
    public CXGuildGetRank()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1683;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
