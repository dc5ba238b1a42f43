/*
 * Decodes a count followed by that many guild records straight into the shared m_AllGuild data,
 * replacing its previous list. It then asks the join panel to redraw if that panel is active. Recv
 * writes into the shared player data as it reads, so the stored count changes before any record is
 * parsed.
 */
using UnityNetwork;
using UnityEngine;
using static ClientDefine;
public class XCMjlmGetJoinGuilds : MessageStruct
{
    public XCMjlmGetJoinGuilds()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadUint(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_AllGuild.m_GuildNum, out size); tmp += size;
        // Clearing first makes the list hold only this message's records. Without it, entries
        // would pile up across messages.
        ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single.Clear();
        // For example, a count of 3 reads three records back to back, each starting where the
        // previous one ended.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllGuild.m_GuildNum; i++)
        {
            S_SingleDuildData data = new S_SingleDuildData();
            ReadUlong(bytes, tmp, ref data.m_GuildID, out size); tmp += size;
            ReadUshort(bytes, tmp, ref data.m_GuildLevel, out size); tmp += size;
            ReadShort(bytes, tmp, ref data.m_nPicID, out size); tmp += size;
            ReadShort(bytes, tmp, ref data.m_nShadeID, out size); tmp += size;
            ReadInt(bytes, tmp, ref data.m_CurrentPepoleNum, out size); tmp += size;
            ReadInt(bytes, tmp, ref data.m_TotalPepoleNum, out size); tmp += size;
            ReadShort(bytes, tmp, ref data.m_JoinType, out size); tmp += size;
            ReadShort(bytes, tmp, ref data.m_JoinLimitLevel, out size); tmp += size;
            ReadShort(bytes, tmp, ref data.m_ApplyType, out size); tmp += size;
            ReadByte(bytes, tmp, ref data.m_GuildNameSize, out size); tmp += size;
            // A string is skipped when its length byte is 0. The new record's field then stays
            // null and no further bytes are consumed for it.
            if (data.m_GuildNameSize > 0)
            {
                ReadString(bytes, tmp, ref data.m_GuildName, out size, data.m_GuildNameSize); tmp += size;
            }
            ReadByte(bytes, tmp, ref data.m_GuildDesSize, out size); tmp += size;
            if (data.m_GuildDesSize > 0)
            {
                ReadString(bytes, tmp, ref data.m_GuildDes, out size, data.m_GuildDesSize); tmp += size;
            }
            ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single.Add(data);
        }
        Debug.Log("XCMjlmGetJoinGuilds message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Social.Active != null)
        {
            Social.Active.RefreshJoinSocialUI();
        }
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmGetJoinGuilds();
    }
}
