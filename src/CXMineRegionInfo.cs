/*
 * Outgoing message 1595 whose body is one int, positionIndex; Send writes it at offset and returns
 * the position after it.
 */
using UnityEngine;
using UnityNetwork;

public class CXMineRegionInfo : MessageStruct
{
    public int positionIndex;
    public CXMineRegionInfo()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1595;
		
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
