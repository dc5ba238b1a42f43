/*
 * Handles the server's reply to a change-opponent request. Recv parses the reply straight into the
 * shared player data: the result code, the fight index, a newly built opponent record and the
 * challenge point count. Execute then acts on the result code: zero refreshes the competition
 * window if it is open, and each known failure code shows its own text label. All fields are read
 * whatever the result, so the stored opponent is replaced even when the change failed.
 */
using UnityEngine;
using UnityNetwork;

/// <summary>
/// Received-only message; it overrides Recv and Execute but not Send or SetHeaderData.
/// </summary>
public class XCMJLMCOMPETCHANGEOPPO: MessageStruct
{
    public XCMJLMCOMPETCHANGEOPPO()
    {

    }

    /// <summary>
    /// Reads fields in a fixed order, each starting where the previous one ended. Any change to the
    /// order or to a field's width moves every later field.
    /// </summary>
    public override void Recv(byte[] bytes, uint offset)
    {
        // Running read position; each read adds the size reported through size, so the next field
        // starts right after the last.
        uint headerOffset = offset;
        uint size = 0;

        // The result code is stored in the shared m_ChangeOppo, where Execute reads it back after
        // parsing.
        ReadShort(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult, out size);
        headerOffset += size;

        // The fight index is a short, like the one the client sends in the change-opponent
        // request.
        ReadShort(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nFightIndex, out size);
        headerOffset += size;

        // A fresh record replaces any earlier opponent, so no field of the previous opponent
        // survives into this one.
        ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer = new ClientDefine.GuildCompetitionPlayerData();

        // The opponent's server id, player id and table id come first. The player id is read as a
        // long while the ids around it are ints.
        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nServerId, out size);
        headerOffset += size;

        ReadLong(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nPlayerid, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nTabid, out size);
        headerOffset += size;


        // The advance level, power, win count, loss count and player level follow as five ints in
        // this order.
        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nAdvancelvl, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nPower, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nSuccess, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nFailed, out size);
        headerOffset += size;

        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nPlayerLvl, out size);
        headerOffset += size;

        // The fight result sits between the ints as a short, so it takes a different width from
        // the fields around it.
        ReadShort(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nFightRet, out size);
        headerOffset += size;

        // The diamond cost for this opponent is read last among the fixed-width fields.
        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_nNeedDiamond, out size);
        headerOffset += size;

        // The name is sent with a one-byte length prefix, so a name is at most 255 units long; the
        // prefix is read into this local first.
        byte sizetest = 0;
        ReadByte(bytes, headerOffset, ref sizetest, out size);
        headerOffset += size;

        // The length read just above is passed in so that ReadString reads exactly that much; a
        // zero length gives an empty name.
        ReadString(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_guildCompetPlayer.m_playerName, out size, (int)sizetest);
        headerOffset += size;

        // This value goes into m_GuildCompetitionData rather than into the opponent record, so it
        // updates the player's own competition data.
        ReadInt(bytes, headerOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nChallengeEnemyPoint, out size);
        headerOffset += size;
    }

    /// <summary>
    /// Parses first and then branches on the stored result code. A nonzero code that matches none
    /// of the branches leaves the UI as it is.
    /// </summary>
    public override void Execute(byte[] bytes, uint offset)
    {
        // Recv must run first, because the result checked below exists only in the shared data
        // that Recv fills.
        Recv(bytes, offset);

        // Zero is success; the opponent data is already stored, so only the open window needs to
        // redraw.
        if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == 0)
        {
            // The competition window is refreshed only while it is active; otherwise the stored
            // data waits until it is next shown.
            if (GuildWin_Competition.Active != null)
            {
                GuildWin_Competition.Active.UpdateCompetitionInfo();
            }
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_DIAMOND))
        {
            // The diamond failure shows its text label and also refreshes the recharge window if
            // it is open.
            TextLabel.Active.getTextLabel("270042");
            // Null check because the recharge window may not exist; the text label above is shown
            // either way.
            if (GoRecharge.Active != null)
            {
                GoRecharge.Active.RefreshUI();
            }
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_ILLEGAL))
        {
            //非法错误
            TextLabel.Active.getTextLabel("3000097");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_VIP_LEVEL))
        {
            //VIP等级不足
            TextLabel.Active.getTextLabel("27766");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_GOLD))
        {
            //金币不足
            TextLabel.Active.getTextLabel("27662");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_FIGHT_NUM))
        {
            //当前决斗次数限制
            TextLabel.Active.getTextLabel("28651");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_POWER))
        {
            //体力不足
            TextLabel.Active.getTextLabel("28264");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_GUILD))
        {
            //军团不存在
            TextLabel.Active.getTextLabel("28652");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_ROLE))
        {
            //没角色军团
            TextLabel.Active.getTextLabel("28653");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_ALREADY_WIN))
        {
            //已抢占
            TextLabel.Active.getTextLabel("28654");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_WIN_NONE))
        {
            //兑战除名玩家
            TextLabel.Active.getTextLabel("28655");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_OWN_CENTRIST))
        {
            //战据点
            TextLabel.Active.getTextLabel("28656");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_REDUCE_FIGHTS))
        {
            //已少挑战两位
            TextLabel.Active.getTextLabel("28659");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_REDUCE_OWN))
        {
            //挑战军团犹在
            TextLabel.Active.getTextLabel("28660");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_NO_ENEMY))
        {
            //敌人列表不足
            TextLabel.Active.getTextLabel("28661");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_CHANCE))
        {
            //挑战余额不足
            TextLabel.Active.getTextLabel("28662");
        }
        else if (ClientDataManager.CurrNewPlayerData.m_ChangeOppo.m_nResult == (int)(MjlmCompetitionChangeOppoResult.E_MJLM_COMPET_CODE_CHANGE_OPPOS_HAS_CENTRIST))
        {
            //已有兑战主
            TextLabel.Active.getTextLabel("28663");
        }
    }

    /// <summary>
    /// Factory that returns a new, empty instance for each incoming message of this type.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETCHANGEOPPO();
    }
}
