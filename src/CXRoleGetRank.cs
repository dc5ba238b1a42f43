/*
 * Bodiless outgoing request tagged with message id 1684; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXRoleGetRank : MessageStruct
{
    public CXRoleGetRank()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1684;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
