/*
 * Builds request message 1542: a short formation index, followed by exactly
 * Global.MAX_ROLE_POS_FORMATION ints taken from m_currFormationTableIDList. The pos value is
 * reused, because every write sets it through its out parameter.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXChangeFormation : MessageStruct
{
    public short m_formationIndex;
    public List<int> m_currFormationTableIDList = new List<int>();
	public CXChangeFormation()
	{	
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1542;       //更改队形
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        WriteShort(bytes, bodySize, this.m_formationIndex, out pos);
        bodySize += pos;
        // The count is fixed and does not depend on the list length. The list must hold at least
        // Global.MAX_ROLE_POS_FORMATION entries or the indexer throws, and entries beyond that
        // count are not sent.
        for ( int i = 0; i < Global.MAX_ROLE_POS_FORMATION; i++) 
        {
             WriteInt(bytes, bodySize, this.m_currFormationTableIDList[i], out pos);
             bodySize += pos;
        }
        return bodySize;
	}
}
