/*
 * Builds request message 1621, which has an empty body, so Send returns the given offset
 * unchanged.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXConnectOK : MessageStruct 
{

	
    public CXConnectOK()
    {


    }


    public override void SetHeaderData()
    {
        m_Msgid = 1621;
    }


    public override uint Send(byte[] bytes, uint offset)
    {
        uint bodySize = offset;
   

        return bodySize;
    }
}
