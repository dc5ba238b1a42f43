/*
 * Decodes two binary guild competition replies. Each class is a MessageStruct whose Recv walks the
 * byte buffer from the given offset with the base class Read helpers. Each read reports its size,
 * and index advances by that much. Recv writes the fields straight into
 * ClientDataManager.CurrNewPlayerData. Execute calls Recv first and then picks a UI reaction from
 * the result code. The inspire reply also copies its values into the player's inspire summary and
 * updates open guild windows, while the ranking reply rebuilds the score list and asks the rank
 * window to show it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityNetwork;
using FenriVio;
using static ClientDefine;

//丰厚信息（返回）
public class XCMJLMGUILDCOMPETINSPIRE : MessageStruct
{
    public XCMJLMGUILDCOMPETINSPIRE() { }

    /// <summary>
    /// Wire layout, in order: short result, int diamond count, short inspire type, float life
    /// scaling, float reward scaling, int power, int log count, then that many logs of int time,
    /// short text length and text. Fields go straight into shared player data, so a message cut
    /// short leaves the earlier fields already overwritten.
    /// </summary>
    public override void Recv(byte[] bytes, UInt32 offset)
    {
        //初始化数据结构
        UInt32 index = offset;
        UInt32 length = 0;

        ReadShort(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nResult, out length);
        index += length;
        // The result is also kept on the instance so Execute can branch on it without reading
        // shared data again.
        m_Result = ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nResult;
        ReadInt(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nCurDiamond, out length);
        index += length;
        ReadShort(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nInspireType, out length);
        index += length;
        ReadFloat(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_fLifeScaling, out length);
        index += length;
        ReadFloat(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_fRewardScaling, out length);
        index += length;
        ReadInt(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nPower, out length);
        index += length;
        ReadInt(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nLogCount, out length);
        index += length;
        // Logs are cleared before the loop, so a count of 0 or a negative count leaves an empty
        // list.
        ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_InspireLogs.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nLogCount; i++)
        {
            // If the buffer runs out before the declared count, the loop stops early and the logs
            // read so far are kept.
            if (index >= bytes.Length)
                break;
            ClientDefine.GuildInspireLogData tmpLog = new ClientDefine.GuildInspireLogData();
            ReadInt(bytes, index, ref tmpLog.m_nLogTime, out length);
            index += length;
            Int16 tmpStrLen = 0;
            ReadShort(bytes, index, ref tmpStrLen, out length);
            index += length;
            // A negative length, or one that runs past the end, ends the loop without adding this
            // log; the sum is done in long. For example, with a 100-byte buffer, index 95 and
            // length 10 give 105 > 100, so the log is dropped.
            if (tmpStrLen < 0 || (long)index + tmpStrLen > bytes.Length)
                break;
            ReadString(bytes, index, ref tmpLog.m_nLogText, out length, tmpStrLen);
            index += length;
            ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_InspireLogs.Add(tmpLog);
        }
    }

    /// <summary>
    /// Any open message box is closed before the result is reported, whatever the result. Results 2
    /// to 16, except 6, each map to one fixed text key. Any value outside the listed ones shows
    /// nothing.
    /// </summary>
    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        if (MsgBox.Active != null)
            MsgBox.Active.CloseOKClick();
        // On success, inspire type 2 and type 1 each show their own text; other types, such as 0,
        // show none.
        if (m_Result == 0)
        {
            if (ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nInspireType == (Int16)2)
                TextLabel.Active.getTextLabel("28747");
            else if (ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nInspireType == (Int16)1)
                TextLabel.Active.getTextLabel("28748");

            // The summary in m_GuildInspire is replaced from the parsed data, and the history is
            // cleared before it is refilled, so entries from an earlier reply do not remain.
            ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_hpAddVal = ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_fLifeScaling;
            ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_awardAddVal = ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_fRewardScaling;
            ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_battle = ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_nPower;
            ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_historyInfo.Clear();
            ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_historyInfo.AddRange(ClientDataManager.CurrNewPlayerData.m_GuildInspireData.m_InspireLogs);
            // RecvWinState is called only when GuildPVPRank.Active exists, like the other view
            // calls in this method.
            if (GuildPVPRank.Active != null)
                GuildPVPRank.Active.RecvWinState((byte)1);
            // The base info window gets the new power only if it is open.
            if (GuildWin_BaseInfo.Active != null)
                GuildWin_BaseInfo.Active.UpdateBattle(ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_battle);
        }
        else if (m_Result == 6)
        {
            // Result 6 shows its text and then refreshes the recharge window.
            TextLabel.Active.getTextLabel("270042");
            GoRecharge.Active.RefreshUI();
        }
        else if (m_Result == 1)
        {
            // Result 1 shows its text and sends a win state of 1 through the rank window, if open,
            // where the success path calls RecvWinState instead.
            TextLabel.Active.getTextLabel("3000097");
            if (GuildPVPRank.Active != null)
                GuildPVPRank.Active.SendWinState((byte)1);
        }
        else if (m_Result == 2)
            TextLabel.Active.getTextLabel("27766");
        else if (m_Result == 3)
            TextLabel.Active.getTextLabel("27662");
        else if (m_Result == 4)
            TextLabel.Active.getTextLabel("28651");
        else if (m_Result == 5)
            TextLabel.Active.getTextLabel("28264");
        else if (m_Result == 7)
            TextLabel.Active.getTextLabel("28652");
        else if (m_Result == 8)
            TextLabel.Active.getTextLabel("28653");
        else if (m_Result == 9)
            TextLabel.Active.getTextLabel("28654");
        else if (m_Result == 10)
            TextLabel.Active.getTextLabel("28655");
        else if (m_Result == 11)
            TextLabel.Active.getTextLabel("28656");
        else if (m_Result == 12)
            TextLabel.Active.getTextLabel("28659");
        else if (m_Result == 13)
            TextLabel.Active.getTextLabel("28660");
        else if (m_Result == 14)
            TextLabel.Active.getTextLabel("28661");
        else if (m_Result == 15)
            TextLabel.Active.getTextLabel("28662");
        else if (m_Result == 16)
            TextLabel.Active.getTextLabel("28663");
    }

    /// <summary>
    /// Returns a new instance. The parsed data lives in shared player data, not in the instance, so
    /// only m_Result is per message.
    /// </summary>
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMJLMGUILDCOMPETINSPIRE();
    }

    private Int16 m_Result = 0;				                                        //返回值    0:成功  1:非公会成员 2:未冲榜 3:积分已领取
    private Int32 m_CurDiamond = 0;                                                 //玩家结束时元宝数量
    private Int16 m_InspireType = 0;                                                //鼓舞类型（0：免费鼓舞，1：元宝鼓舞，2：道具鼓舞）
    private float m_LifeScaling = 0.0f;                                             //加的血量 
    private float m_RewardScaling = 0.0f;                                           //加的奖惩点数
}

//公会竞赛积分排行（返回）
public class XCMJLMGUILDSCORERANKING : MessageStruct
{
    public XCMJLMGUILDSCORERANKING() { }

    /// <summary>
    /// Wire layout: short result, int count, then count entries of int ranking, long player id,
    /// then six ints (tab id, advanced level, power, player level, score, score ranking), then a
    /// one-byte name length and the name. The list is cleared first, so a count of 0 or an early
    /// stop leaves only the entries read so far.
    /// </summary>
    public override void Recv(byte[] bytes, UInt32 offset)
    {
        //初始化数据结构
        UInt32 index = offset;
        UInt32 length = 0;
        ReadShort(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_nResult, out length);
        index += length;
        ReadInt(bytes, index, ref ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_nCount, out length);
        index += length;
        ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_GuildScoreRanks.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_nCount; i++)
        {
            // If the buffer is used up before the declared count, the loop stops early and the
            // entries already read are kept.
            if (index >= bytes.Length)
                break;
            ClientDefine.GuildScoreRankingData tmpInfo = new ClientDefine.GuildScoreRankingData();
            ReadInt(bytes, index, ref tmpInfo.m_nRanking, out length);
            index += length;
            ReadLong(bytes, index, ref tmpInfo.m_nPlayerId, out length);
            index += length;
            ReadInt(bytes, index, ref tmpInfo.m_nTabId, out length);
            index += length;
            ReadInt(bytes, index, ref tmpInfo.m_nAdvancedLv, out length);
            index += length;
            ReadInt(bytes, index, ref tmpInfo.m_nPower, out length);
            index += length;
            ReadInt(bytes, index, ref tmpInfo.m_nPlayerLv, out length);
            index += length;
            ReadInt(bytes, index, ref tmpInfo.m_nScore, out length);
            index += length;
            ReadInt(bytes, index, ref tmpInfo.m_nScoreRanking, out length);
            index += length;
            // The name length is a single unsigned byte, so it ranges from 0 to 255 and needs no
            // negative check, unlike the short length in the inspire logs.
            Byte tmpStrLen = 0;
            ReadByte(bytes, index, ref tmpStrLen, out length);
            index += length;
            // A name running past the end ends the loop without adding this entry. For example,
            // with index 90, name length 20 and a 100-byte buffer, 110 > 100 stops it.
            if ((long)index + tmpStrLen > bytes.Length)
                break;
            ReadString(bytes, index, ref tmpInfo.m_PlayerName, out length, tmpStrLen);
            index += length;
            ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_GuildScoreRanks.Add(tmpInfo);
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        //收到数据
        Recv(bytes, offset);

        // The result is read back from shared player data. A result of 0 asks the rank window to
        // show the point ranking. Results 1 to 16, except 6, show fixed texts that match the
        // inspire reply's. Result 6 and any other value show nothing here.
        short tmpRes = ClientDataManager.CurrNewPlayerData.m_GuildScoreRankingArr.m_nResult;
        if (tmpRes == 0)
            GuildPVPRank.Active.InitRankData(GPVPRANK.POINT);
        else if (tmpRes == 1)
            TextLabel.Active.getTextLabel("3000097");
        else if (tmpRes == 2)
            TextLabel.Active.getTextLabel("27766");
        else if (tmpRes == 3)
            TextLabel.Active.getTextLabel("27662");
        else if (tmpRes == 4)
            TextLabel.Active.getTextLabel("28651");
        else if (tmpRes == 5)
            TextLabel.Active.getTextLabel("28264");
        else if (tmpRes == 7)
            TextLabel.Active.getTextLabel("28652");
        else if (tmpRes == 8)
            TextLabel.Active.getTextLabel("28653");
        else if (tmpRes == 9)
            TextLabel.Active.getTextLabel("28654");
        else if (tmpRes == 10)
            TextLabel.Active.getTextLabel("28655");
        else if (tmpRes == 11)
            TextLabel.Active.getTextLabel("28656");
        else if (tmpRes == 12)
            TextLabel.Active.getTextLabel("28659");
        else if (tmpRes == 13)
            TextLabel.Active.getTextLabel("28660");
        else if (tmpRes == 14)
            TextLabel.Active.getTextLabel("28661");
        else if (tmpRes == 15)
            TextLabel.Active.getTextLabel("28662");
        else if (tmpRes == 16)
            TextLabel.Active.getTextLabel("28663");
    }

    /// <summary>
    /// Returns a new instance. Parsed state lives in shared player data, so nothing from one
    /// message is held on the instance.
    /// </summary>
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMJLMGUILDSCORERANKING();
    }
}
