/*
 * Outgoing message 1583 whose body is a single ulong, guid; Send writes it at offset and returns
 * the end position.
 */
using UnityEngine;
using UnityNetwork;

public class CXMinePVPFightBack : MessageStruct
{
    public ulong guid;
    public CXMinePVPFightBack()
    {
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1583;
		
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
		uint readSize = 0U;
		
		WriteUlong(bytes, curSize, guid, out readSize);
		curSize += readSize;
		
		return curSize;
    }
}
