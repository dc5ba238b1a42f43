/*
 * Applies a single guild value pushed by the server. Recv reads a short type ID and an int
 * parameter. Execute maps the type onto the nested enum and writes the parameter to the matching
 * field: the player's own member entry for today's activity, the guild's daily activity total, or
 * the guild level.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmGuildMsgUpdata : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Only values 1 to 3 are handled. Value 0, value 4 and any other value fall through the switch
    /// and change nothing.
    /// </summary>
    enum E_MJLM_GUILD_MSG_UPDATA_TYPE
    {
        E_MJLM_GUILD_MSG_UPDATA_TYPE_NULL = 0,
        E_MJLM_GUILD_MSG_UPDATA_TYPE_PLAYERENLIVEN = 1,	// m_Param为玩家今日军团活跃度
        E_MJLM_GUILD_MSG_UPDATA_TYPE_GUILDENLIVEN = 2,	// m_Param为本日军团已获得活跃度
        E_MJLM_GUILD_MSG_UPDATA_TYPE_GUILDLEVEL = 3,	// m_Param为军团等级
        E_MJLM_GUILD_MSG_UPDATA_TYPE_MAX = 4,
    }

    public short m_TypeID;
    public int m_Param;

    public XCMjlmGuildMsgUpdata()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadShort(bytes, initOffset, ref m_TypeID, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref m_Param, out readlen); 
        initOffset += readlen;

        Debug.Log("XCMjlmExitGuild message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        switch ((E_MJLM_GUILD_MSG_UPDATA_TYPE)m_TypeID)
        {
            case E_MJLM_GUILD_MSG_UPDATA_TYPE.E_MJLM_GUILD_MSG_UPDATA_TYPE_PLAYERENLIVEN:
                {
                    S_Player player_info = ClientDataManager.CurrNewPlayerData.PlayerInfo;

                    // The whole member list is scanned, and every entry whose ID matches the
                    // player's guid is set. If the list does not contain the player, nothing
                    // changes.
                    for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count; i++)
                    {
                        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_nPlayerID == player_info.m_guid)
                        {
                            ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_nTodayEnliven = m_Param;
                        }
                    }
                }
                break;
            case E_MJLM_GUILD_MSG_UPDATA_TYPE.E_MJLM_GUILD_MSG_UPDATA_TYPE_GUILDENLIVEN:
                {
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nGuildEnliven = m_Param;
                }
                break;
            case E_MJLM_GUILD_MSG_UPDATA_TYPE.E_MJLM_GUILD_MSG_UPDATA_TYPE_GUILDLEVEL:
                {
                    // The cast to ushort wraps a parameter outside 0 to 65535; for example, 65536
                    // becomes 0.
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel = (ushort)m_Param;
                }
                break;
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmGuildMsgUpdata();
    }
}
