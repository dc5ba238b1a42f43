/*
 * Builds request message 1546, whose body is the ulong m_mailID. Send returns the end position,
 * which is offset plus the width of the ulong.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXDeleteMail : MessageStruct
{
    public ulong m_mailID;                    

    public CXDeleteMail()
    {
 
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1546;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = 0;
        uint bodySize = offset;

        WriteUlong(bytes, bodySize, m_mailID, out pos);
        bodySize += pos;
       
        return bodySize;
    }
}
