/*
 * Decodes a result code and one guild's search record into a nested SearchGuildInfo object. On
 * result 0 it shows a label and, if the search panel is active, passes that record to it. The
 * record is read field by field in a fixed order, with each string preceded by a one-byte length.
 * Listed nonzero codes only show a label keyed by the code.
 */
using UnityEngine;
using UnityNetwork;
public class XCMjlmFindGuild : MessageStruct
{
    public short Result;
    private SearchGuildInfo m_SearchInfo;
    public XCMjlmFindGuild()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        // A new record is allocated on every Recv, so a record already handed to the search panel
        // is not overwritten by a later message.
        m_SearchInfo = new SearchGuildInfo();
        ReadUlong(bytes, tmp, ref m_SearchInfo.m_GuildID, out size); tmp += size;
        ReadShort(bytes, tmp, ref m_SearchInfo.m_PicID, out size); tmp += size;
        ReadShort(bytes, tmp, ref m_SearchInfo.m_ShadeID, out size); tmp += size;
        ReadShort(bytes, tmp, ref m_SearchInfo.m_JoinType, out size); tmp += size;
        ReadShort(bytes, tmp, ref m_SearchInfo.m_LimitLevel, out size); tmp += size;
        ReadShort(bytes, tmp, ref m_SearchInfo.m_GuildLevel, out size); tmp += size;
        // The member counts are read as ints, unlike the shorts around them. Each field's Read
        // call must match the message, or every later offset shifts.
        ReadInt(bytes, tmp, ref m_SearchInfo.m_MemberCount, out size); tmp += size;
        ReadInt(bytes, tmp, ref m_SearchInfo.m_MemberMax, out size); tmp += size;
        ReadShort(bytes, tmp, ref m_SearchInfo.m_ApplyStatus, out size); tmp += size;
        byte nameSize = 0;
        // The name length goes into a local and is passed to ReadString, so the record's
        // m_GuildNameSize field is not set by this method.
        ReadByte(bytes, tmp, ref nameSize, out size); tmp += size;
        ReadString(bytes, tmp, ref m_SearchInfo.m_GuildName, out size, nameSize); tmp += size;
        byte desSize = 0;
        ReadByte(bytes, tmp, ref desSize, out size); tmp += size;
        ReadString(bytes, tmp, ref m_SearchInfo.m_Des, out size, desSize); tmp += size;
        Debug.Log("XCMjlmFindGuild message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            TextLabel.Active.getTextLabel("27740");
            if (SearchSocial.Active != null && m_SearchInfo != null)
            {
                SearchSocial.Active.RefreshSearchSocialUI(m_SearchInfo);
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27741");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27742");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27743");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27744");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27745");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27746");
        }
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmFindGuild();
    }
    /// <summary>
    /// SearchGuildInfo holds the decoded search fields. Recv fills every field except the two size
    /// fields, which keep their defaults.
    /// </summary>
    public class SearchGuildInfo
    {
        public ulong m_GuildID;
        public short m_PicID;
        public short m_ShadeID;
        public short m_JoinType;
        public short m_LimitLevel;
        public short m_GuildLevel;
        public int m_MemberCount;
        public int m_MemberMax;
        public short m_ApplyStatus;
        public string m_GuildName;
        public byte m_GuildNameSize;
        public string m_Des;
        public byte m_DesSize;
    }
}
