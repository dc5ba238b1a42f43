/*
 * Outgoing message 1598 whose body is one int, positionIndex; Send writes it at offset and returns
 * the position just past it.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineRefreshRegion : MessageStruct
{
    public int positionIndex;
    public CXMineRefreshRegion()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1598;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteInt(bytes, curSize, positionIndex, out readSize);
		curSize += readSize;
		
		
		return curSize;
    }
}
