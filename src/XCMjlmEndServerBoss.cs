/*
 * Parses the server boss state and writes it straight into the current player's shared
 * m_ServerBossData; Execute then shows a notice for non-zero results. The payload is a result
 * short and an open flag. Only when the flag is set does a fixed block of counters follow, then a
 * counted ranking list. Recv must finish before Execute branches on Result, and the ranking list
 * is rebuilt from scratch on every message that reports an open boss.
 */
using System;
using UnityEngine;
using UnityNetwork;

public class XCMjlmEndServerBoss : MessageStruct
{
    public Int16 Result;
    public XCMjlmEndServerBoss()
    {

    }

    /// <summary>
    /// Result is kept on this instance, while every later field is read by ref directly into the
    /// shared boss data.
    /// </summary>
    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curPos = offset;
        UInt32 dataSize = 0;
        ReadShort(bytes, curPos, ref Result, out dataSize);
        curPos += dataSize;

        // A closed report overwrites m_isOpen but leaves every other boss field from the previous
        // message in place.
        ReadShort(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen, out dataSize);
        curPos += dataSize;
        // Returning here, before the Clear below, also keeps the old ranking list when no boss is
        // open.
        if (ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen == 0)//当前没有服务器boss
            return;
        ReadShort(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex, out dataSize);
        curPos += dataSize;
        ReadShort(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBossCount, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nTaskID, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nMyRanking, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nTotalDamage, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuyTimes, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffID, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffTime, out dataSize);
        curPos += dataSize;

        // m_nRankCount drives the loop below. Each entry is a ranking, a damage value, a one-byte
        // name length and then the name. A count of zero or less leaves the list empty.
        ReadInt(bytes, curPos, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nRankCount, out dataSize);
        curPos += dataSize;

        ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_sServerBossCharts.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nRankCount; ++i)
        {
            ClientDefine.ServerBossCharts serverBossChart = new ClientDefine.ServerBossCharts();
            ReadInt(bytes, curPos, ref serverBossChart.m_nRanking, out dataSize);
            curPos += dataSize;
            ReadInt(bytes, curPos, ref serverBossChart.m_nDamage, out dataSize);
            curPos += dataSize;
            // byteSize is passed to ReadString as the length to read, and curPos then advances by
            // whatever dataSize ReadString reports.
            byte byteSize = 0;
            ReadByte(bytes, curPos, ref byteSize, out dataSize);
            curPos += dataSize;
            ReadString(bytes, curPos, ref serverBossChart.m_name, out dataSize, byteSize);
            curPos += dataSize;
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_sServerBossCharts.Add(serverBossChart);
        }
    }

    /// <summary>
    /// Result 0 shows nothing here. Codes 1 to 6 each pick a text label, and other codes are
    /// silent.
    /// </summary>
    public override void Execute (byte[] bytes, UInt32 offset)
	{
		Recv (bytes, offset);
        if (Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("270042");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("28473");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("28474");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("28472");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("28476");
        }
	}

	public static MessageStruct Clone ()
	{
		return new XCMjlmEndServerBoss ();
	}
}
