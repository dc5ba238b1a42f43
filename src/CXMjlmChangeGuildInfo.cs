/*
 * Outgoing message 1650 that packs guild settings: five shorts in a fixed order, then four
 * length-prefixed byte strings, each sent as one size byte followed by that many raw bytes. Every
 * field is sent whatever m_ModifyType holds, so callers must set all four sizes; a size of zero
 * writes just the zero byte and never touches its array.
 */
using UnityEngine;
using UnityNetwork;

public class CXMjlmChangeGuildInfo : MessageStruct
{
    public short m_ModifyType;//0为修改部落名字，1为修改部落图标
    public short m_PicID;
    public short m_ShadeID;

    public short JoinType;
    public short LimitLevel;

    public byte[] m_GuildName;
    public byte m_GuildNameSize;//注意：必须为字节数

    public byte[] m_ChangeHuiZhang;
    public byte m_ChangeHuiZhangSize;//注意：必须为字节数
    
    public byte[] m_ChangeJingYing;
    public byte m_ChangJingYingSize;//注意：必须为字节数

    public byte[] m_ChangeHuiYuan;
    public byte m_ChangeHuiYuanSize;//注意：必须为字节数


    public override void SetHeaderData()
    {
        m_Msgid = 1650;

    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint curSize = offset;
        uint readSize = 0U;

        // The order of these writes is the wire layout; reordering them shifts every later field
        // the receiver decodes.
        WriteShort(bytes, curSize, m_ModifyType, out readSize);
        curSize += readSize;

        WriteShort(bytes, curSize, m_PicID, out readSize);
        curSize += readSize;

        WriteShort(bytes, curSize, m_ShadeID, out readSize);
        curSize += readSize;

        WriteShort(bytes, curSize, JoinType, out readSize);
        curSize += readSize;

        WriteShort(bytes, curSize, LimitLevel, out readSize);
        curSize += readSize;

        WriteByte(bytes, curSize, m_GuildNameSize, out readSize);
        curSize += readSize;
        // Each loop indexes its array up to the size byte, so the array must hold at least that
        // many bytes or indexing throws; because the size is a byte, one string carries at most
        // 255 bytes, e.g. a 6-byte name is sent as 7 bytes.
        for (int i = 0; i < m_GuildNameSize; ++i)
        {
            WriteByte(bytes, curSize, m_GuildName[i], out readSize);
            curSize += readSize;
        }

        //部落长
        WriteByte(bytes, curSize, m_ChangeHuiZhangSize, out readSize);
        curSize += readSize;
        for (int i = 0; i < m_ChangeHuiZhangSize; ++i)
        {
            WriteByte(bytes, curSize, m_ChangeHuiZhang[i], out readSize);
            curSize += readSize;
        }
        
        //副部落长
        WriteByte(bytes, curSize, m_ChangJingYingSize, out readSize);
        curSize += readSize;
        for (int i = 0; i < m_ChangJingYingSize; ++i)
        {
            WriteByte(bytes, curSize, m_ChangeJingYing[i], out readSize);
            curSize += readSize;
        }

        //普通成员
        WriteByte(bytes, curSize, m_ChangeHuiYuanSize, out readSize);
        curSize += readSize;
        for (int i = 0; i < m_ChangeHuiYuanSize; ++i)
        {
            WriteByte(bytes, curSize, m_ChangeHuiYuan[i], out readSize);
            curSize += readSize;
        }

        return curSize;
    }
}
