/*
 * Handles the reply to starting a boss fight. Recv writes the buff ID, dungeon index and available
 * times into m_LastFightData. It then reads a fixed number of ints, MAX_MJLM_MONCONSUMEDPH_MAXNUM,
 * passes each through Global.XorInt32 and stores them in the boss fight info. On code 0 Execute
 * sets the formation source to BossFight and, when the WowHitInfo panel is open, refreshes its
 * times and starts the fight; codes 1 to 6 each show a label.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmStartServerBoss : UnityNetwork.MessageStruct
{
    public short Result;

    public XCMjlmStartServerBoss()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadShort(bytes, initOffset, ref Result, out readlen);
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_LastFightData.Buffid, out readlen);
        initOffset += readlen;
        ReadShort(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_LastFightData.DungeonIndex, out readlen);
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_LastFightData.AbleTimes, out readlen);
        initOffset += readlen;
        // Cleared first, so the list holds exactly the values just read and does not grow across
        // replies.
        ClientDataManager.CurrNewPlayerData.m_MjlmBossFightInfo.m_nMonConsumedHP.Clear();
        // The count is a constant, not a value read from the message, so this many ints are
        // consumed from every reply whatever the code.
        for (int i = 0; i < ClientDefine.MAX_MJLM_MONCONSUMEDPH_MAXNUM; i++)
        {
            int monHsumedHP = 0;
            ReadInt(bytes, initOffset, ref monHsumedHP, out readlen);
            initOffset += readlen;
            // Each value goes through Global.XorInt32 with true before it is stored, so the list
            // holds the result of that call, not the raw value from the message.
            monHsumedHP = Global.XorInt32(monHsumedHP, true);
            ClientDataManager.CurrNewPlayerData.m_MjlmBossFightInfo.m_nMonConsumedHP.Add(monHsumedHP);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == 0)
        {
            // 成功
            ClientDataManager.CurrNewPlayerData.m_fromToFormation = ClientDefine.FromToFormation.BossFight;
            // If the panel is closed no fight starts, although the fight data and the formation
            // source have already been set.
            if (WowHitInfo.Active != null)
            {
                WowHitInfo.Active.RefreshAvaliableTimes();
                WowHitInfo.Active.goToFight();
            }
        }
        else if (Result == 1)
        {
            // 事件不存在
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == 2)
        {
            // 挑战次数不够，无法开始战斗
            TextLabel.Active.getTextLabel("270042");
        }
        else if (Result == 3)
        {
            // 事件尚未开启
            TextLabel.Active.getTextLabel("28473");
        }
        else if (Result == 4)
        {
            // 事件已关闭
            TextLabel.Active.getTextLabel("28474");
        }
        else if (Result == 5)
        {
            // 不在游戏时间段，无法开始战斗
            TextLabel.Active.getTextLabel("28472");
        }
        else if (Result == 6)
        {
            // 该军团尚未开启
            TextLabel.Active.getTextLabel("28476");
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmStartServerBoss();
    }
}
