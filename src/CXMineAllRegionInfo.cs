/*
 * Bodiless outgoing request tagged with message id 1594; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineAllRegionInfo : MessageStruct
{
    public CXMineAllRegionInfo()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1594;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
