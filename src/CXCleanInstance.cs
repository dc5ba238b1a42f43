/*
 * Builds request message 1590 with two ints written in order, InstanceID and then Num. Send
 * returns the end position, so offset 0 gives 8.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXCleanInstance : MessageStruct
{
	public int InstanceID;
    public int Num;

	public CXCleanInstance()
	{
	}

	public override void SetHeaderData()
	{
		m_Msgid = 1590;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        var bodySize = offset;
        {
            uint pos = 0;
            WriteInt(bytes, bodySize, InstanceID, out pos);
            bodySize += pos;
        }

        {
            uint pos = 0;
            WriteInt(bytes, bodySize, Num, out pos);
            bodySize += pos;
        }
        
        return bodySize;
	}
}
