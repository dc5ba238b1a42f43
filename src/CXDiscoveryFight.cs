/*
 * Builds request message 1566 with three fields in order: the int m_ID, the short m_Pos and the
 * ObscuredShort m_Win. m_Win is converted to short implicitly for the write.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXDiscoveryFight : MessageStruct
{	
    public int m_ID;

	public short m_Pos;

	public ObscuredShort m_Win;

	public CXDiscoveryFight()
	{	
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1566;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;
        WriteInt(bytes, bodySize,  m_ID, out pos);
        bodySize += pos;
        WriteShort(bytes, bodySize, m_Pos, out pos);
        bodySize += pos;
        WriteShort(bytes, bodySize,  m_Win, out pos);
        bodySize += pos;

        return bodySize;
	}
}
