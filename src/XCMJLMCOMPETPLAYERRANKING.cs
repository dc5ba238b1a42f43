/*
 * Decodes the guild-war personal ranking reply into
 * ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr. The header holds the result, a
 * per-round diamond cost, a daily match status and a record count. One
 * GuildCompetPlayerRankingData per record follows, read field by field with a running offset.
 * Execute runs Recv first. On RET_SUCC it asks GuildPVPRank to show the PERSONAL ranking built
 * from that shared data; other listed codes show an error text label.
 */
using System;

using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 工会战战斗个人排名
/// </summary>
public class XCMJLMCOMPETPLAYERRANKING : MessageStruct
{
    public XCMJLMCOMPETPLAYERRANKING() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 idx = offset;
        // Every Read call reports its consumed size in len, and idx advances by that amount. A
        // skipped or reordered read would misalign every later field.
        UInt32 len = 0;

        //结果
        ReadShort(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nResult, out len);
        idx += len;
        //每轮需要钻石数
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nNeedDiamond, out len);
        idx += len;
        //1-当天没匹配 2-当天已匹配
        ReadShort(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nStatus, out len);
        idx += len;
        //记录数目
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nCount, out len);
        idx += len;

        // The previous rows are cleared before the loop. If the count is 0 or negative, the list
        // ends up empty.
        ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_CompetPlayerRanking.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nCount; i++)
        {
            // A new object per record keeps each row independent in the list.
            ClientDefine.GuildCompetPlayerRankingData data = new ClientDefine.GuildCompetPlayerRankingData();
            //服务器ID
            ReadInt(bytes, idx, ref data.m_nServerId, out len);
            idx += len;
            //排名
            ReadInt(bytes, idx, ref data.m_nRanking, out len);
            idx += len;
            //玩家ID
            ReadLong(bytes, idx, ref data.m_nPlayerid, out len);
            idx += len;
            //tab表ID
            ReadInt(bytes, idx, ref data.m_nTabid, out len);
            idx += len;
            //进阶等级
            ReadInt(bytes, idx, ref data.m_nAdvancelvl, out len);
            idx += len;
            //战力
            ReadInt(bytes, idx, ref data.m_nPower, out len);
            idx += len;
            //成功
            ReadInt(bytes, idx, ref data.m_nSuccess, out len);
            idx += len;
            //失败
            ReadInt(bytes, idx, ref data.m_nFailed, out len);
            idx += len;
            //玩家等级
            ReadInt(bytes, idx, ref data.m_nPlayerLvl, out len);
            // Player level and score follow the win and loss counts; the name always comes last in
            // the record.
            idx += len;

            //积分
            ReadInt(bytes, idx, ref data.m_nScore, out len);
            idx += len;
            //名字长度
            byte nameLen = 0;
            // A one-byte length precedes each name, which limits the declared length to 255.
            ReadByte(bytes, idx, ref nameLen, out len);
            idx += len;
            //名字
            ReadString(bytes, idx, ref data.m_PlayerName, out len, nameLen);
            idx += len;

            // Rows are appended in wire order, so their list order matches the order the server
            // sent them.
            ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_CompetPlayerRanking.Add(data);
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // Codes not listed here do nothing beyond the data already stored by Recv.
        switch (ClientDataManager.CurrNewPlayerData.m_CopetPlayerRankingArr.m_nResult)
        {
            case Global.RET_SUCC:
                GuildPVPRank.Active.InitRankData(GPVPRANK.PERSONAL);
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
    /// Each call returns a new, stateless handler instance.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETPLAYERRANKING();
    }
}
