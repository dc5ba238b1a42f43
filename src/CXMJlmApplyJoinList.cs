/*
 * Bodiless outgoing request tagged with message id 1659; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXMJlmApplyJoinList : MessageStruct
{
    public CXMJlmApplyJoinList()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1659;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
