/*
 * Outgoing message 1655 that sends a ushort apply type followed by a ulong guild id; both fields
 * are always written regardless of m_ApplyType, and Send returns the end position.
 */
using UnityEngine;
using UnityNetwork;

public class CXMjlmApplyForJoin : MessageStruct
{
    public ushort m_ApplyType;//0:申请list界面进行的申请加入；1:搜索界面申请；2:一键加入；
    public ulong m_GuildID;//如果搜索界面申请加入的话，这个才有用

    public override void SetHeaderData()
    {
        m_Msgid = 1655;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
        uint readSize = 0U;

        WriteUshort(bytes, curSize, m_ApplyType, out readSize);
        curSize += readSize;

        WriteUlong(bytes, curSize, m_GuildID, out readSize);
        curSize += readSize;

        return curSize;
    }
}
