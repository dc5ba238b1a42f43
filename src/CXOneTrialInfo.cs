/*
 * Request for one trial dungeon's shared data: it sets message ID 1630 and writes m_typeID then
 * m_trialID as two ints, in that order.
 */
using UnityEngine;
using UnityNetwork;
using GameDefine;
using static ClientDefine;

// 请求试炼副本通用数据的数据包

public class CXOneTrialInfo : UnityNetwork.MessageStruct
{
    public int m_typeID;    // 副本类型ID 1 ~ 4
    public int m_trialID;   // 获取的类型ID

    public CXOneTrialInfo()
    {
    }

    public override void SetHeaderData()
    {
        this.m_Msgid = 1630;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint writeOffset = offset;
        uint writelen = 0;
        WriteInt(bytes, writeOffset, m_typeID, out writelen);
        writeOffset += writelen;
        WriteInt(bytes, writeOffset, m_trialID, out writelen);
        writeOffset += writelen;

        // The returned offset is just past the second int, where the packet body ends.
        return writeOffset;
    }
}
