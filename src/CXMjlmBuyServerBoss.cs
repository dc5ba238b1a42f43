/*
 * Outgoing message 1693 carrying two ints, BuyTimes then SurplusTimes; both are always written in
 * that order, and Send returns the position after them.
 */
using UnityEngine;
using UnityNetwork;

public class CXMjlmBuyServerBoss : MessageStruct
{
    public int BuyTimes;
    public int SurplusTimes;//多次购买时用到，剩余次数

    public override void SetHeaderData()
    {
        m_Msgid = 1693;

    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
        uint readSize = 0U;

        WriteInt(bytes, curSize, BuyTimes, out readSize);
        curSize += readSize;

        WriteInt(bytes, curSize, SurplusTimes, out readSize);
        curSize += readSize;

        return curSize;
    }
}
