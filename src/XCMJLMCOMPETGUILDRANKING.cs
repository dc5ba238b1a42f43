/*
 * Decodes the guild-war guild ranking reply into
 * ClientDataManager.CurrNewPlayerData.m_GuildRankingArr. It reads a header first: the result, the
 * player's own guild rank, the guild name and the own score. A counted list of
 * GuildCompetRankingData follows. Execute runs Recv first. On RET_SUCC it asks GuildPVPRank to
 * show its GUILD ranking from that shared data; otherwise it shows an error label.
 */
using System;

using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 工会战战斗工会排名
/// </summary>
public class XCMJLMCOMPETGUILDRANKING : MessageStruct
{
    public XCMJLMCOMPETGUILDRANKING() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 idx = offset;
        // len receives the byte count of each read, and idx advances by it so each field starts
        // where the previous one ended.
        UInt32 len = 0;

        //结果
        ReadShort(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nResult, out len);
        idx += len;
        //自己排名
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nSelfRanking, out len);
        idx += len;
        //公会
        byte nameLen = 0;
        // The guild name is length-prefixed by a single byte. That byte must be read into nameLen
        // before ReadString uses it.
        ReadByte(bytes, idx, ref nameLen, out len);
        idx += len;
        ReadString(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nGuildName, out len, nameLen);
        idx += len;
        //自己积分
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nSelfScore, out len);
        idx += len;
        //排名记录数目
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nCount, out len);
        idx += len;

        // The list is cleared before refilling so stale rows do not survive. A count of zero or
        // less leaves it empty.
        ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_RankingDatas.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nCount; i++)
        {
            // Each row is a new object, so rows added earlier are not overwritten by later reads.
            ClientDefine.GuildCompetRankingData data = new ClientDefine.GuildCompetRankingData();
            //服务器ID
            ReadInt(bytes, idx, ref data.m_ServerId, out len);
            idx += len;
            //名次
            ReadInt(bytes, idx, ref data.m_nRanking, out len);
            idx += len;
            //积分
            ReadInt(bytes, idx, ref data.m_nScore, out len);
            idx += len;            
            //工会ID
            ReadUlong(bytes, idx, ref data.m_nGuildID, out len);
            idx += len;
            //名字长度
            nameLen = 0;
            ReadByte(bytes, idx, ref nameLen, out len);
            idx += len;
            //名称
            ReadString(bytes, idx, ref data.m_guildName, out len, nameLen);
            idx += len;

            ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_RankingDatas.Add(data);
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // The switch reads the result stored by Recv, so Recv has to run first.
        switch (ClientDataManager.CurrNewPlayerData.m_GuildRankingArr.m_nResult)
        {
            case Global.RET_SUCC:
                // The success path calls GuildPVPRank.Active without a null check, unlike the
                // checked calls in sibling handlers.
                GuildPVPRank.Active.InitRankData(GPVPRANK.GUILD);
                break;
            case Global.RET_ERR_PARAM:
                TextLabel.Active.getTextLabel("3000097");
                break;
            case Global.RET_ERR_TYPE:
                TextLabel.Active.getTextLabel("27766");
                break;
            case Global.RET_ERR_MYSTATE:
                TextLabel.Active.getTextLabel("27662");
                break;
            case Global.RET_ERR_NOGUILD:
                TextLabel.Active.getTextLabel("28651");
                break;
            case Global.RET_ERR_NOOPENSYS:
                TextLabel.Active.getTextLabel("28264");
                break;
            case Global.RET_ERR_NOMATCH:
                TextLabel.Active.getTextLabel("28652");
                break;
            case Global.RET_ERR_NOFIND:
                TextLabel.Active.getTextLabel("28653");
                break;
            case Global.RET_ERR_NOSELF:
                TextLabel.Active.getTextLabel("28654");
                break;
            case Global.RET_ERR_ENEMYFIRZADAN:
                TextLabel.Active.getTextLabel("28655");
                break;
            case Global.RET_ERR_WINMAX:
                TextLabel.Active.getTextLabel("28656");
                break;
            case Global.RET_ERR_NOGEM:
                TextLabel.Active.getTextLabel("28659");
                break;
            case Global.RET_ERR_INCD:
                TextLabel.Active.getTextLabel("28660");
                break;
            case Global.RET_ERR_NOENOUGH:
                TextLabel.Active.getTextLabel("28661");
                break;
            case Global.RET_ERR_FIGHTING:
                TextLabel.Active.getTextLabel("28662");
                break;
            case Global.RET_ERR_ISINTEAM:
                TextLabel.Active.getTextLabel("28663");
                break;
        }
    }

    /// <summary>
    /// Each call returns a fresh instance; all decoded state lives in the shared player data.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETGUILDRANKING();
    }
}
