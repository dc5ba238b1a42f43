/*
 * Decodes a guild-war battle-log reply and acts on its result code. Recv walks the buffer with a
 * running offset. It writes the result, the record count and one GuildFightLogData per record
 * straight into ClientDataManager.CurrNewPlayerData.m_FightLogArr. Execute calls Recv first, so
 * that shared data is filled before anything reads it. On RET_SUCC it then asks GuildPVPRank to
 * build its COMBAT ranking view; on an error it shows a text label chosen by the code.
 */
using System;

using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 工会战战斗记录
/// </summary>
public class XCMJLMCOMPETFIGHTLOG : MessageStruct
{
    public XCMJLMCOMPETFIGHTLOG() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        // idx is the read cursor and len is what each Read call reports it consumed. Adding len
        // after every read keeps fields in wire order; for example, offset 10 plus a reported len
        // of 2 puts the next field at 12.
        UInt32 idx = offset;
        UInt32 len = 0;

        //结果
        ReadShort(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_nResult, out len);
        idx += len;
        //记录数目
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_nCount, out len);
        idx += len;

        // The old list is emptied first so records from an earlier reply do not mix in. A count of
        // 0 or below skips the loop and leaves the list empty.
        ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_GuildFightLogs.Clear();
        // The bound is the count just stored on the shared object, so a count of 3 appends exactly
        // three records in wire order.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_nCount; i++)
        {
            ClientDefine.GuildFightLogData data = new ClientDefine.GuildFightLogData();
            //玩家
            ReadLong(bytes, idx, ref data.m_nPlayerId, out len);
            idx += len;
            //服务器ID
            ReadInt(bytes, idx, ref data.m_nServerId, out len);
            idx += len;
            //tab表ID
            ReadInt(bytes, idx, ref data.m_nTabId, out len);
            idx += len;
            //进阶等级
            ReadInt(bytes, idx, ref data.m_nAdvancedLv, out len);
            idx += len;
            //战力
            ReadInt(bytes, idx, ref data.m_nPower, out len);
            idx += len;
            //对手等级
            ReadInt(bytes, idx, ref data.m_nPlayerLv, out len);
            idx += len;

            //防守或反击{1为防守2为反击}
            ReadShort(bytes, idx, ref data.m_isAttacker, out len);
            idx += len;
            //战斗结果
            ReadShort(bytes, idx, ref data.m_nFightResult, out len);
            idx += len;
            //积分
            ReadInt(bytes, idx, ref data.m_nScore, out len);
            idx += len;

            //距离发生战斗过了多长时间
            ReadInt(bytes, idx, ref data.m_nDiffTime, out len);
            idx += len;
            //名字长度
            byte nameLen = 0;
            // The name is prefixed by a one-byte length, so it can declare at most 255. The length
            // must be read before the string it sizes.
            ReadByte(bytes, idx, ref nameLen, out len);
            idx += len;
            //名字
            ReadString(bytes, idx, ref data.m_PlayerName, out len, nameLen);
            idx += len;

            ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_GuildFightLogs.Add(data);
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // Result codes not listed here fall through with no UI action, but the decoded data is
        // already stored.
        switch (ClientDataManager.CurrNewPlayerData.m_FightLogArr.m_nResult)
        {
            case Global.RET_SUCC:
                GuildPVPRank.Active.InitRankData(GPVPRANK.COMBAT);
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
    /// Each call returns a fresh instance. It keeps no fields, since Recv writes only to the shared
    /// player data.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETFIGHTLOG();
    }
}
