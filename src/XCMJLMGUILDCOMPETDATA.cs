/*
 * Decodes the guild-competition status reply into
 * ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData and updates the UI to match. Recv
 * reads the result and query type, then stops on failure. On success it reads four common fields
 * and a stage-specific block chosen by the status just read. Execute runs Recv, then uses the
 * query type and stage to decide on a window switch through GuildPVPRank.RecvWinState, a text
 * label, or red-point state. SetRedRes keeps PlayerInfo.m_GuildCompeteRedPoint and the HasSocial
 * indicator in step. CloseWin hides the competition windows on some errors.
 */
using System;
using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 工会赛战报数据
/// </summary>
public class XCMJLMGUILDCOMPETDATA : MessageStruct
{
    /// <summary>
    /// Result and query type are kept on the instance so that Execute can branch on them after
    /// Recv.
    /// </summary>
    private Int16 m_nResult = 0;
    private Int16 m_QusetType = 0;

    public XCMJLMGUILDCOMPETDATA() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 idx = offset;
        UInt32 len = 0;

        //结果
        ReadShort(bytes, idx, ref m_nResult, out len);
        idx += len;
        //查询类型
        ReadShort(bytes, idx, ref m_QusetType, out len);
        idx += len;

        // On any failure nothing more is read, so the shared competition data keeps the values
        // from the last successful reply.
        if (m_nResult != Global.RET_SUCC)
            return;

        //活动状态 { 0-未开始(不发排名) 1-报名阶段 2-鼓舞阶段 3-战斗阶段 4-已结束}
        ReadShort(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nStatus, out len);
        idx += len;
        //我的积分
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nMyScore, out len);
        idx += len;
        //我的战力
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nPower, out len);
        idx += len;
        //当前公会排名
        ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nGuildRanking, out len);
        idx += len;

        // Only the enrol, inspire and combat stages carry extra fields. For other statuses, and
        // for fields of stages not current, older values stay in place.
        if (ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nStatus == Global.GUILDCOMPET_BEGIN_ENROL)
        {
            //报名数目
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nEnrolCount, out len);
            idx += len;
            //总公会数目
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nGuildMemberCount, out len);
            idx += len;
            //距离活动开始时间 单位(秒)
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nCountdown, out len);
            idx += len;

            // The enrol countdown is also copied into m_GuildEnter.m_times.
            ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nCountdown;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nStatus == Global.GUILDCOMPET_BEGIN_INSPIRE)
        {
            //玩家血量加成
            ReadFloat(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_LifeScaling, out len);
            idx += len;
            //玩家获取奖励加成倍数
            ReadFloat(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_RewardScaling, out len);
            idx += len;
            //离本次鼓舞阶段结束时间
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nCountdown, out len);
            idx += len;

            // The inspire countdown is mirrored into m_GuildInspire.m_inspireOpenTime.
            ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nCountdown;


            //记录数目
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nLogCount, out len);
            idx += len;
            
            // Inspire logs are cleared and refilled. A count of zero or less leaves the list
            // empty.
            ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_InspireLogs.Clear();
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nLogCount; ++i)
            {
                ClientDefine.GuildInspireLogData data = new ClientDefine.GuildInspireLogData();
                //距离鼓舞时间
                ReadInt(bytes, idx, ref data.m_nLogTime, out len);
                idx += len;
                //文本长度
                Int16 textLen = 0;
                // Log text uses an Int16 length prefix here, unlike the one-byte prefix used for
                // names.
                ReadShort(bytes, idx, ref textLen, out len);
                idx += len;
                //文本
                ReadString(bytes, idx, ref data.m_nLogText, out len, textLen);
                idx += len;

                ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_InspireLogs.Add(data);
            }
        }
        else if (ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nStatus == Global.GUILDCOMPET_BEGIN_COMBAT)
        { 
            //已进行战斗场次
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nFightTimes, out len);
            idx += len;
            //总战斗场次
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nMaxFightTimes, out len);
            idx += len;
            //玩家数目
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nPlayerCount, out len);
            idx += len;

            // The combat player list is rebuilt from scratch; each record ends with a
            // byte-length-prefixed name.
            ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_MjlmGuildCompetPlayers.Clear();
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nPlayerCount; ++i)
            {
                ClientDefine.GuildCompetitionPlayerData data = new ClientDefine.GuildCompetitionPlayerData();
                //服务器ID
                ReadInt(bytes, idx, ref data.m_nServerId, out len);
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
                idx += len;
                //战斗操作
                ReadShort(bytes, idx, ref data.m_nFightRet, out len);
                idx += len;
                //需要钻石数
                ReadInt(bytes, idx, ref data.m_nNeedDiamond, out len);
                idx += len;

                //名字长度
                byte nameLen = 0;
                ReadByte(bytes, idx, ref nameLen, out len);
                idx += len;
                //名字
                ReadString(bytes, idx, ref data.m_playerName, out len, nameLen);
                idx += len;

                ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_MjlmGuildCompetPlayers.Add(data);
            }
            //激励挑战价格
            ReadInt(bytes, idx, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nChallengeEnemyPoint, out len);
            idx += len;
        }
    }

    /// <summary>
    /// Maps a stage to the red-point flag and the HasSocial indicator: enrol turns it on, inspire
    /// turns it off, combat depends on remaining fights, and any other stage turns it off.
    /// </summary>
    private void SetRedRes(int _res)
    {
        if (_res == Global.GUILDCOMPET_BEGIN_ENROL)
        {
            // In the enrol stage the flag is written only when HasSocial.Active exists. The other
            // branches write it regardless.
            if (null != HasSocial.Active)
            {
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint = 1;
                HasSocial.Active.UpdateGuildComeRedState(true);
            }
        }
        else if (_res == Global.GUILDCOMPET_BEGIN_INSPIRE)
        {
            ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint = 0;
            if (null != HasSocial.Active)
            {
                HasSocial.Active.UpdateGuildComeRedState(false);
            }
        }
        else if (_res == Global.GUILDCOMPET_BEGIN_COMBAT)
        {
            int nFightTimes = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nFightTimes;
            int nFightMaxTimes = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nMaxFightTimes;
            // Example: 3 fights done out of 5 keeps the red point on, while 5 of 5 turns it off. A
            // maximum of 0 with 0 done also turns it off.
            if (nFightTimes >= nFightMaxTimes)
            {
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint = 0;
                if (null != HasSocial.Active)
                {
                    HasSocial.Active.UpdateGuildComeRedState(false);
                }
            }
            else
            {
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint = 1;
                if (null != HasSocial.Active)
                {
                    HasSocial.Active.UpdateGuildComeRedState(true);
                }
            }            
        }
        else
        {
            ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint = 0;
            if (null != HasSocial.Active)
            {
                HasSocial.Active.UpdateGuildComeRedState(false);
            }
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        if (m_nResult == Global.RET_SUCC)
        {
            // The stage is read back from shared data that Recv has just filled, so Recv must come
            // first.
            int tmpState = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nStatus;

            // 是否来自活动按钮查询
            if (m_QusetType > 0)
            {
                // Unstarted shows a label without switching windows. A stage outside the four
                // listed leaves everything unchanged on this path.
                if (tmpState == Global.GUILDCOMPET_BEGIN_UNSTART)
                {
                    TextLabel.Active.getTextLabel("28645");
                    SetRedRes(tmpState);
                }
                else if (tmpState == Global.GUILDCOMPET_BEGIN_ENROL)
                {
                    GuildPVPRank.Active.RecvWinState(EGPVPLEVEL.LEVEL2.GetHashCode());
                    SetRedRes(tmpState);
                }
                else if (tmpState == Global.GUILDCOMPET_BEGIN_INSPIRE)
                {
                    // Inspire values and the log history are copied into m_GuildInspire before
                    // RecvWinState runs, so they are already set when the window switch happens.
                    ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_hpAddVal      = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_LifeScaling;
                    ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_awardAddVal   = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_RewardScaling;
                    ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_historyInfo.Clear();
                    ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_historyInfo.AddRange(ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_InspireLogs);

                    GuildPVPRank.Active.RecvWinState(EGPVPLEVEL.LEVEL1.GetHashCode());
                    SetRedRes(tmpState);
                }
                else if (tmpState == Global.GUILDCOMPET_BEGIN_COMBAT)
                {
                    GuildPVPRank.Active.RecvWinState(EGPVPLEVEL.LEVEL3.GetHashCode());
                    SetRedRes(tmpState);
                }
            }
            else
	        {
                // Any non-positive query type, negative included, only refreshes the red point,
                // with no label or window change.
                SetRedRes(tmpState);
	        }
        }
        else
        {
            // 是否来自活动按钮查询
            if (m_QusetType == 0)
                return;

            // Only a nonzero query type reaches here, negative values included. A failure with
            // type 0 is silent.
            switch (m_nResult)
            {
                case Global.RET_ERR_PARAM:
                    TextLabel.Active.getTextLabel("3000097");
                    // Parameter, type, state and win-max errors also close the competition
                    // windows; the other codes only show a label.
                    CloseWin();
                    break;
                case Global.RET_ERR_TYPE:
                    TextLabel.Active.getTextLabel("27766");
                    CloseWin();
                    break;
                case Global.RET_ERR_MYSTATE:
                    TextLabel.Active.getTextLabel("27662");
                    CloseWin();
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
                    // A win-max failure also clears the red point, matching what SetRedRes does
                    // for a finished combat stage.
                    ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint = 0;
                    if (null != HasSocial.Active)
                    {
                        HasSocial.Active.UpdateGuildComeRedState(false);
                    }
                    CloseWin();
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
    }

    /// <summary>
    /// Each call returns a new instance with both result fields at zero.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMJLMGUILDCOMPETDATA();
    }

    /// <summary>
    /// Hides each competition window that currently exists. GuildPVPRank is hidden by deactivating
    /// its GameObject, the others through HideWin. The null checks let it run when none are open.
    /// </summary>
    private void CloseWin()
    {
        if (null != GuildPVPRank.Active)
        {
            GuildPVPRank.Active.gameObject.SetActive(false);
        }
        if (null != GuildWin_BaseInfo.Active)
        {
            GuildWin_BaseInfo.Active.HideWin();
        }
        if (null != GuildWin_UploadYourName.Active)
        {
            GuildWin_UploadYourName.Active.HideWin();
        }
        if (null != GuildWin_Competition.Active)
        {
            GuildWin_Competition.Active.HideWin();
        }
        if (null != GuildWin_Inspire.Active)
        {
            GuildWin_Inspire.Active.HideWin();
        }
    }
}
