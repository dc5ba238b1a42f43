/*
 * Decodes the full state of the player's own guild straight into the shared m_SelfSocialAllInfo.
 * The message holds an int result, scalar guild fields and five strings with length prefixes, then
 * a member list and a log list whose lengths come from fields read earlier in the same message.
 * Both lists are cleared before they are refilled, so each message replaces them. On result 0
 * Execute refreshes the guild panel, and refreshes the room only while its game object is active.
 * On a listed nonzero code it shows a label keyed by that code.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;
public class XCMjlmGuildBaseInfo : MessageStruct
{
    public int Result;
    public XCMjlmGuildBaseInfo()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        // Recv does not check Result. Every field is read and stored whatever code arrives, so a
        // nonzero result still overwrites the guild data with the contents of the message.
        ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Clear();

        ReadInt(bytes, tmp, ref Result, out size); tmp += size;
        ReadUlong(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildID, out size); tmp += size;
        ReadUshort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nGuildEnliven, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nSelfEnliven, out size); tmp += size;
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_PicID, out size); tmp += size;
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_ShadeID, out size); tmp += size;
        // m_CurrentPeopleNum is both a stored value and the number of member records read below.
        // For example, 5 here means five member records follow the five strings.
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_TotalPeopleNum, out size); tmp += size;
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_JoinType, out size); tmp += size;
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_LimitLevel, out size); tmp += size;
        // m_nLogCount is read at this point but used only after the member records, to set how
        // many log entries the last loop reads.
        ReadUint(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nCurTime, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nLogCount, out size); tmp += size;

        // Each of the five strings is optional. A 0 length byte skips the read and leaves the
        // earlier value in the shared field, because these fields are not reset before parsing.
        ReadByte(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildNameSize, out size); tmp += size;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildNameSize > 0)
        {
            ReadString(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildName, out size, ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildNameSize); tmp += size;
        }
        // m_GuildHuiZhang and m_GuildHuiYuan are the titles that the president-transfer handler
        // copies into a member's m_Position.
        ReadByte(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhangSize, out size); tmp += size;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhangSize > 0)
        {
            ReadString(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhang, out size, ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhangSize); tmp += size;
        }
        ReadByte(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildJingYingSize, out size); tmp += size;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildJingYingSize > 0)
        {
            ReadString(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildJingYing, out size, ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildJingYingSize); tmp += size;
        }
        ReadByte(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuanSize, out size); tmp += size;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuanSize > 0)
        {
            ReadString(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuan, out size, ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuanSize); tmp += size;
        }
        ReadByte(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_NoticeSize, out size); tmp += size;
        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_NoticeSize > 0)
        {
            ReadString(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Notice, out size, ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_NoticeSize); tmp += size;
        }
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum; i++)
        {
            // Each member record is read in a fixed order: the ID, the int and uint stats, the
            // rank type, and then the position and team name strings, each with its own length
            // byte.
            S_MemberData tmpMemberData = new S_MemberData();
            ReadUlong(bytes, tmp, ref tmpMemberData.m_nPlayerID, out size); tmp += size;
            ReadInt(bytes, tmp, ref tmpMemberData.m_HeroLevel, out size); tmp += size;
            ReadInt(bytes, tmp, ref tmpMemberData.m_HeroTableID, out size); tmp += size;
            ReadInt(bytes, tmp, ref tmpMemberData.m_nAdvanceLevel, out size); tmp += size;
            ReadUint(bytes, tmp, ref tmpMemberData.m_nLoginTime, out size); tmp += size;
            ReadInt(bytes, tmp, ref tmpMemberData.m_nTodayEnliven, out size); tmp += size;
            ReadInt(bytes, tmp, ref tmpMemberData.m_nPower, out size); tmp += size;
            
            // m_RankType holds the same values that the other handlers write, such as the 1 and 3
            // set when the top rank is transferred.
            ReadShort(bytes, tmp, ref tmpMemberData.m_RankType, out size); tmp += size;

            ReadByte(bytes, tmp, ref tmpMemberData.m_PositionSize, out size); tmp += size;
            if (tmpMemberData.m_PositionSize > 0)
            {
                ReadString(bytes, tmp, ref tmpMemberData.m_Position, out size, tmpMemberData.m_PositionSize); tmp += size;
            }
            ReadByte(bytes, tmp, ref tmpMemberData.m_TeamNameSize, out size); tmp += size;
            if (tmpMemberData.m_TeamNameSize > 0)
            {
                ReadString(bytes, tmp, ref tmpMemberData.m_TeamName, out size, tmpMemberData.m_TeamNameSize); tmp += size;
            }
            ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Add(tmpMemberData);
        }
        // The log list is cleared here instead of at the start, but nothing earlier in this method
        // reads it, so each message still replaces it.
        ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nLogCount; i++)
        {
            S_Log tmpLog = new S_Log();

            // Each log entry is a uint time and an optional text. With a log count of 0 the list
            // ends up empty.
            ReadUint(bytes, tmp, ref tmpLog.m_Time, out size); tmp += size;
            ReadByte(bytes, tmp, ref tmpLog.m_TextSize, out size); tmp += size;
            if(tmpLog.m_TextSize>0)
            {
                ReadString(bytes, tmp, ref tmpLog.m_Text, out size, tmpLog.m_TextSize); tmp += size;
            }
            ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Log.Add(tmpLog);
        }
        Debug.Log("XCMjlmGuildBaseInfo message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            if (HasSocial.Active != null)
            {
                HasSocial.Active.RefreshUI();
            }
            // The room is refreshed only when its own game object is active (activeSelf). The
            // HasSocial panel is refreshed whenever it exists.
            if (SocialRoom.Active != null&&SocialRoom.Active.gameObject.activeSelf)
            {
                SocialRoom.Active.RefreshUI();
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27721");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27722");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27723");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27724");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27725");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27726");
        }
        else if (Result == 13)
        {
            TextLabel.Active.getTextLabel("277213");
        }
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmGuildBaseInfo();
    }
}
