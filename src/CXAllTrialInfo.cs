/*
 * Request for all trial data: it sets message ID 2747 and writes no body, so Send returns the
 * offset it was given.
 */
using UnityEngine;
using UnityNetwork;
using GameDefine;
using static ClientDefine;

// 请求试炼数据的数据包

public class CXAllTrialInfo : UnityNetwork.MessageStruct
{
    public CXAllTrialInfo()
    {
    }

    public override void SetHeaderData()
    {
        this.m_Msgid = 2747;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint writeOffset = offset;

        return writeOffset;
    }
}
