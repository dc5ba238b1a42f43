/*
 * Bodiless outgoing request tagged with message id 1701; Send writes nothing and returns offset
 * unchanged.
 */
using UnityEngine;
using UnityNetwork;

public class CXGetAllCharts : MessageStruct
{
    public CXGetAllCharts()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1701;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		
		return curSize;
    }
}
