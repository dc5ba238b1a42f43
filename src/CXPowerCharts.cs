/*
 * Bodiless outgoing request tagged with message id 1685; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXPowerCharts : MessageStruct
{
    public CXPowerCharts()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1685;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
